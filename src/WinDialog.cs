/*
 * Shows the level-win dialog: a delayed title animation with a random compliment, an animated
 * sub-world progress bar and a continue action. NextClick runs from the overlay click event or the
 * Escape key, closes the dialog and loads scene 2 or 4. Start subscribes to DialogOverlay.OnClick
 * and OnDestroy unsubscribes.
 */
using CoreGameWords;
using SCore;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class WinDialog : Dialog
{
    public Animator titleAnim;
    public Text titleText;
    public Text chapterProgressText;
    public Slider chapterProgressBar;
    public float chapterProgressAnimTime;
    public string[] complimentsKeys;

    private int levelsCount;
    private int world;
    private int subWorld;
    private int level;

    protected override void Start()
    {
        base.Start();

        DialogOverlay.OnClick += NextClick;

        Invoke("ShowTitle", 0.35f);
        titleText.text = LanguageManager.Get(complimentsKeys[Random.Range(0, complimentsKeys.Length)]);

        ShowChapterProgress();
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            NextClick();
    }
    private void ShowTitle()
    {
        if (titleAnim != null)
            titleAnim.SetTrigger("show");
    }

    private void ShowChapterProgress()
    {
        int current = Prefs.unlockedLevel - 1;
        int target = Prefs.unlockedLevel;
        int max = LevelManager.GetNumLevelsInSubworld(Prefs.unlockedWorld, Prefs.unlockedSubWorld);

        if (chapterProgressText != null)
        {
            // An unlocked level of 0 makes current negative, so the bar shows a full chapter,
            // animating from max - 1 to max, and the text shows only the title.
            if (current < 0)
            {
                current = max - 1;
                target = max;
                chapterProgressText.text = LanguageManager.Get("ChapterBonusTitle");
            }
            else
            {
                // Example: unlocked level 3 of 10 shows "3/10" and animates from 2 to 3.
                chapterProgressText.text = target.ToString() + "/" + max.ToString() + " " + LanguageManager.Get("ChapterBonusTitle");
            }

            StartCoroutine(RefreshCoroutine(current, target, max));
        }
    }

    private IEnumerator RefreshCoroutine(int current, int target, int max)
    {
        // With maxValue 1, max 10, current 2 and target 3, the bar moves from 0.2 to 0.3 in steps
        // of 0.1 / (chapterProgressAnimTime * 60), one step per sixtieth of a real second; the
        // last step may pass finishSize.
        float startSize = chapterProgressBar.maxValue / max * current;
        float finishSize = chapterProgressBar.maxValue / max * target;

        float difference = Mathf.Abs(finishSize - startSize);
        float frameTime = 1f / 60f;
        float maxSteps = chapterProgressAnimTime / frameTime;
        float stepValue = difference / maxSteps;

        while (startSize < finishSize)
        {
            startSize += stepValue;
            chapterProgressBar.value = startSize;
            yield return new WaitForSecondsRealtime(frameTime);
        }

        StopAllCoroutines();
    }

    void OnDestroy()
    {
        StopAllCoroutines();
        DialogOverlay.OnClick -= NextClick; 
    }

    public void NextClick()
    {
        // Both the overlay and Escape can call this, so the IsShowing check keeps it from acting
        // when the dialog isn't showing.
        if (IsShowing())
        {
            Sound.instance.PlayButton(Sound.Button.Default);
            StopAllCoroutines();
            Close();

            if (ConfigController.Instance.win_redirect)
            {
                // Scene 2 loads only with win_redirect on, outside challenge mode, when the
                // current level ends a sub-world; every other case loads scene 4.
                if (IsLastLevel(LevelManager.GetNumCurrenLevel(Prefs.currentWorld, Prefs.currentSubWorld, Prefs.currentLevel)) && GameController.GetGameMode() != GameController.GAME_MODE.CHALLENGE)
                    CUtils.LoadScene(2);
                else
                    CUtils.LoadScene(4);
            }
            else
            {
                CUtils.LoadScene(4);
            }
        }
    }

    private bool IsLastLevel(int lvl)
    {
        int count = 0;
        for (int i = 0; i < LevelManager.GetNumSubWorldsInWorld(Prefs.unlockedWorld); i++)
        {
            count += LevelManager.GetNumLevelsInSubworld(Prefs.unlockedWorld, i);
            // Returns true when lvl equals a running total of sub-world sizes in the unlocked
            // world, e.g. sizes 10 and 12 give true for 10 and 22 and false for 5 or 15.
            if (count > lvl)
                return false;
            if (lvl == count)
                return true;
        }

        return false;
    }
}
