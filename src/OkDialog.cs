/*
 * Dialog whose main button plays the default click sound, runs the optional onOkClick callback and
 * then closes.
 */
using UnityEngine;

public class OkDialog : Dialog
{
    public System.Action onOkClick;

    /// <summary>
    /// Вызывается при нажатии кнопки генеральной.
    /// </summary>
    public virtual void OnOkClick()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        if (onOkClick != null)
        {
            onOkClick.Invoke();
        }
        this.Close();
    }
}
