/*
 * Same lookup flow as SkinImageComponent but for a SpriteRenderer: Awake applies Id when it is
 * set, and SetGraphicsById stores and applies a new one.
 */
using SCore;
using UnityEngine;

namespace EllaNex.Skins
{
    public class SkinSpriteRendererComponent : SkinComponent
    {
        [SerializeField] private SpriteRenderer Renderer;

        private void Awake()
        {
            if (!string.IsNullOrEmpty(Id))
            {
                SetSprite(Id);
            }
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

        private void SetSprite(string id)
        {
            // Without a SkinManager instance the lookup waits for its Initialized event; an
            // unknown id clears the sprite.
            if(SkinManager.Instance==null)
            {
                SkinManager.Initialized += () => SetSprite(id);
                return;
            }
            Renderer.sprite = SkinManager.Instance.GetSprite(id);
        }
    }
}
