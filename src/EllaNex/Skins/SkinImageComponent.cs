/*
 * Shows the sprite registered under Id on a UI Image, resolving it through SkinManager, or waiting
 * for the manager's Initialized event if it is not up yet.
 */
using SCore;
using UnityEngine;
using UnityEngine.UI;

namespace EllaNex.Skins
{
    public class SkinImageComponent : SkinComponent
    {
        [SerializeField] private Image Image;

        private void Awake()
        {
            if (!string.IsNullOrEmpty(Id)) 
                SetSprite(Id);
        }

        public void SetGraphicsById(string id)
        {
            Id = id;
            SetSprite(id);
        }

        public override void ApplyIdChange()
        {
            SetSprite(Id);
        }

        public Sprite GetSprite()
        {
            return Image.sprite;
        }
        /// <summary>
        /// Sets the sprite directly, bypassing the Id lookup, and leaves Id unchanged.
        /// </summary>
        public void SetSprite(Sprite sprite)
        {
            Image.sprite = sprite;
        }

        private void SetSprite(string id)
        {
            if(SkinManager.Instance==null)
            {
                SkinManager.Initialized += () => SetSprite(id);
                return;
            }
            // An unknown id clears the image, since GetSprite returns null.
            Image.sprite = SkinManager.Instance.GetSprite(id);
        }
    }
}
