/*
 * Fills a Text label with the player's social user ID once the Facebook SDK reports a login. Until
 * then it checks every frame while the label is empty.
 */
using SCore;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class FieldFBuid : MonoBehaviour
{
    private Text textComponent;

    void Start()
    {
        textComponent = GetComponent<Text>();
    }

    void Update()
    {
        // Checking for empty text stops the polling once the ID has been written.
        if(textComponent != null && textComponent.text == string.Empty && FB.IsLoggedIn)
        {
            UpdateField();
        }
    }

    public void UpdateField()
    {
        textComponent.text = "Your id: " + SocialManager.GetUserID();
    }
}
