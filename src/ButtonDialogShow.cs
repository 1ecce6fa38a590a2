/*
 * Shows the dialog of the chosen type and show mode through the shared DialogController when
 * clicked.
 */
using UnityEngine;

public class ButtonDialogShow : MonoBehaviour
{
    public DialogType dialogType;
    public DialogShow dialogShow;

    private void Start()
    {
        
    }

    private void Update()
    {
        
    }

    public void OnClick()
	{
        DialogController.instance.ShowDialog(dialogType, dialogShow);
    }
}
