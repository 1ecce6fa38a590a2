/// <summary>
/// Button that runs the base click handling and then asks the shared DialogController to show the
/// dialog type and show mode set in the inspector.
/// </summary>
public class ButtonOpenDialog : MyButton
{
    public DialogType dialogType;
    public DialogShow dialogShow;

    protected override void Start()
    {
        base.Start();
    }

    public override void OnButtonClick()
    {
        base.OnButtonClick();
        DialogController.instance.ShowDialog(dialogType, dialogShow);
    }
}
