using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One answer line of the word grid: one '_' per letter while hidden, the answer once shown.
/// </summary>
public class LineWord : MonoBehaviour
{
    public Text text;
    public string answer;
    public bool isShown;

    public void SetAnswer(string word)
    {
        answer = word;
        isShown = false;
        text.text = new string('_', word.Length);
    }

    public void Show()
    {
        isShown = true;
        text.text = answer;
    }
}
