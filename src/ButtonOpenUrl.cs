/*
 * Opens the configured url with Application.OpenURL each time the Button on the same object is
 * clicked; the listener is attached in Start.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonOpenUrl : MonoBehaviour
{
    public string url;

    Button button;
    void Start()
    {
        button = GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(GotoUrl);
        }

    }

    void GotoUrl()
    {
        Application.OpenURL(url);
    }


}
