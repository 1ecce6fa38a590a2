using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short message shown in messageText for a few seconds of real time.
/// </summary>
public class Toast : MonoBehaviour
{
    public static Toast instance;

    public Text messageText;

    void Awake()
    {
        instance = this;
    }

    public void ShowMessage(string message, float seconds)
    {
        messageText.text = message;
        messageText.gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(HideAfter(seconds));
    }

    private IEnumerator HideAfter(float seconds)
    {
        yield return new WaitForSecondsRealtime(seconds);
        messageText.gameObject.SetActive(false);
    }
}
