/*
 * Dialog button that is active only when the current level number plus one reaches the special
 * level set for ExtraWord, and hidden otherwise.
 */
using CoreGameWords;

public class ButtonOpenPrizeBox : ButtonOpenDialog
{
    protected override void Start()
    {
        base.Start();

        if (LevelManager.GetNumCurrenLevel(Prefs.currentWorld, Prefs.currentSubWorld, Prefs.currentLevel) + 1 >=
            MainController.GetSpecialLvl(DialogType.ExtraWord)) gameObject.SetActive(true);
        else gameObject.SetActive(false);
    }
}
