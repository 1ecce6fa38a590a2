/*
 * Builds a level caption once at Start and writes it to this object. Flags choose whether to force
 * classic mode, show the last completed number instead of the current one, break the line and
 * append the total.
 */
using CoreGameWords.DailyChallenge;
using SCore;
using UnityEngine;
using CoreGameWords;

public class FieldLevelLabel : MonoBehaviour
{
    public bool showMaxLevel;
    public bool showCompletedLevel;
    public bool twoLines;
    public bool showOnlyClassicMode;

    void Start()
    {
        UpdateField();
    }

    private void UpdateField()
    {
        string text = string.Empty;
        var gameMode = GameController.GetGameMode();
        if (showOnlyClassicMode)
        {
            // Forces the classic wording, even during a daily challenge.
            gameMode = GameController.GAME_MODE.CLASSIC;
        }

        switch (gameMode)
        {
            case GameController.GAME_MODE.CLASSIC:
            // Any mode other than challenge falls into the classic branch.
            default:
                // Example: an index of 9 gives "Level 10", "Level 9" with showCompletedLevel, and
                // "Level 10 / N" with showMaxLevel.
                int numCurrenLevel = LevelManager.GetNumCurrenLevel(Prefs.currentWorld, Prefs.currentSubWorld, Prefs.currentLevel) + 1;
                if (showCompletedLevel)
                {
                    numCurrenLevel -= 1;
                }
                text = LanguageManager.Get("Level");
                if (twoLines)
                {
                    // Only the classic caption can split over two lines; the challenge caption is
                    // always one line.
                    text += " \n";
                }
                else
                {
                    text += ' ';
                }

                text += numCurrenLevel;

                if (showMaxLevel)
                {
                    text += " / " + LevelManager.GetNumAllLevels();
                }
                break;
            case GameController.GAME_MODE.CHALLENGE:
                // Today's index of 0 shows as 1, or as 0 when showCompletedLevel is set.
                int todayLevel = DailyChallengeManager.GetTodayLevel() + 1;
                if (showCompletedLevel)
                {
                    todayLevel -= 1;
                }
                text = LanguageManager.Get("DailyTitle") + ' ' + todayLevel;
                if (showMaxLevel)
                {
                    text += " / " + DailyChallengeManager.MAX_DAY_LEVEL;
                }
                break;
        }
        this.gameObject.SetText(text);
    }
}
