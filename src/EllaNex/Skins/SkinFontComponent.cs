/*
 * Applies the font, and optionally a text color, named by Id to a Text, looked up through
 * SkinManager.
 */
using SCore;
using UnityEngine;
using UnityEngine.UI;

namespace EllaNex.Skins
{
    public class SkinFontComponent : SkinComponent
    {
        [SerializeField] private Text Text;
        [SerializeField] private string idColorText;

        private void Awake()
        {
            if (!string.IsNullOrEmpty(Id))
            {
                SetFont(Id);
            }
        }

        public void SetGraphicsById(string id)
        {
            Id = id;
            SetFont(id);
        }

        public override void ApplyIdChange()
        {
            SetFont(Id);
        }

        private void SetFont(string id)
        {
            // Without a SkinManager instance the call waits on its Initialized event, which the
            // manager raises in Start, and then retries with the same id.
            if(SkinManager.Instance==null)
            {
                SkinManager.Initialized += () => SetFont(id);
                return;
            }
            Text.font = SkinManager.Instance.GetFont(id);
            if (!string.IsNullOrEmpty(idColorText))
            {
                // Unknown color ids give white from GetColor.
                Text.color = SkinManager.Instance.GetColor(idColorText);
            }
        }
    }
}
