using UnityEngine;
using UnityEngine.UI;

public static class GameObjectTextExtension
{
    /// <summary>
    /// Sets the text of the Text component on this object.
    /// </summary>
    public static void SetText(this GameObject gameObject, string text)
    {
        gameObject.GetComponent<Text>().text = text;
    }
}
