using EllaNex.UI;

/// <summary>
/// Base of the game's buttons: a click plays the button sound before the subclass acts.
/// </summary>
public class MyButton : ButtonClickListener
{
    public override void OnButtonClick()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
    }
}
