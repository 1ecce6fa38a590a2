/*
 * On click, reloads the current scene through CUtils, either at once or only after the player
 * accepts a stacked yes/no dialog when showConfirmDialog is set.
 */
using System;
using SCore;
using UnityEngine;

public class ButtonReplay : MyButton
{
    public bool showConfirmDialog;
    public bool useScreenFader;

    public override void OnButtonClick()
    {
        base.OnButtonClick();

        if (showConfirmDialog)
        {
            Action del = () => {
                Replay();
            };

            // The no callback is null, so declining leaves the scene as it is.
            DialogController.instance.ShowYesNoDialog(null, "Do you want to replay the game ?", del, null, DialogShow.STACK);
        }
        else
        {
            Replay();
        }
    }

    private void Replay()
    {
        CUtils.ReloadScene(useScreenFader);
    }
}
