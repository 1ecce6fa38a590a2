/// <summary>
/// Toggle button that starts from Sound's enabled state and writes IsOn back to Sound after base
/// click handling.
/// </summary>
public class ButtonSoundToggle : TButton
{
    protected override void Start()
    {
        base.Start();
        IsOn = Sound.instance.IsEnabled();
    }

    public override void OnButtonClick()
    {
        base.OnButtonClick();
        
        Sound.instance.SetEnabled(IsOn);
    }
}
