/*
 * Opens the pause dialog, stacked, after the base click handling.
 */
using UnityEngine;

public class ButtonPause : MyButton {

    public override void OnButtonClick()
    {
        base.OnButtonClick();
        DialogController.instance.ShowDialog(DialogType.Pause, DialogShow.STACK);
    }
}
