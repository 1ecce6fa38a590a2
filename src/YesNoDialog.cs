/*
 * A yes/no dialog that runs an optional caller callback, plays the button sound and closes.
 */
using System;

public class YesNoDialog : Dialog
{
    public Action onYesClick;
    public Action onNoClick;

    public virtual void OnYesClick()
    {
        // The callback runs before the sound and the close.
        if (onYesClick != null)
            onYesClick();
        Sound.instance.PlayButton(Sound.Button.Default);
        Close();
    }

    public virtual void OnNoClick()
    {
        if (onNoClick != null)
            onNoClick();
        Sound.instance.PlayButton(Sound.Button.Default);
        Close();
    }
}
