/// <summary>
/// On/off button: each click flips IsOn, and the subclass applies the new value.
/// </summary>
public class TButton : MyButton
{
    public bool IsOn { get; set; }

    public override void OnButtonClick()
    {
        base.OnButtonClick();
        IsOn = !IsOn;
    }
}
