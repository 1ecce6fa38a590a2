using System;
using System.Collections;
using SCore;
using UnityEngine;
using UnityEngine.UI;

namespace EllaNex.FacebookSocial.View
{
    /// <summary>
    /// One friend row: name, picture and a button whose click reports the row's id.
    /// </summary>
    public class FacebookTopUser : MonoBehaviour
    {
        public string id;
        public Text nameText;
        public Text levelText;
        public Text button;
        public Image icon;
        public Button sendRequest;

        public event Action<string> OnSendButtonClick;

        public void Init(SocialUser user, int index)
        {
            nameText.text = user.name;
            // Reads id at click time: the list sets it after Init.
            sendRequest.onClick.AddListener(() =>
            {
                if (OnSendButtonClick != null)
                {
                    OnSendButtonClick(id);
                }
            });
            StartCoroutine(LoadIcon(user.pictureUrl));
        }

        private IEnumerator LoadIcon(string url)
        {
            WWW loading = new WWW(url);
            yield return loading;
            icon.sprite = Sprite.Create(loading.texture, new Rect(0, 0, loading.texture.width, loading.texture.height), Vector2.one * 0.5f);
        }
    }
}
