/*
 * Shows a connection notice with one button; clicking it plays the default button sound and closes
 * the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckConnectionDialog : Dialog
{
    [SerializeField]
	private Text errorConnectionText;

    [SerializeField]
    private Button gotIt;

    protected override void Start()
    {
        base.Start();
        
        gotIt.onClick.AddListener(OnApllyButtonClick);
    }

    private void OnApllyButtonClick()
    {
        Sound.instance.PlayButton(Sound.Button.Default);

        Close();
    }

    public override void Close()
    {
        // Listeners are detached on any close, not only on closes started by the button.
        gotIt.onClick.RemoveAllListeners();
        base.Close();
    }
}
