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
    /// <summary>
    /// Letters opened from the start by hints.
    /// </summary>
    public int hintLetters;

    public void SetAnswer(string word)
    {
        answer = word;
        isShown = false;
        text.text = new string('_', word.Length);
    }

    /// <summary>
    /// Opens the first hidden letter and returns its position.
    /// </summary>
    public int ShowHint()
    {
        hintLetters++;
        text.text = answer.Substring(0, hintLetters) + new string('_', answer.Length - hintLetters);
        return hintLetters - 1;
    }

    public void Show()
    {
        isShown = true;
        text.text = answer;
    }
}
