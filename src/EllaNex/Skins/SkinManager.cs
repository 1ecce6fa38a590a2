/*
 * Central lookup table for skin assets edited in the inspector: sprites, fonts, text colors and
 * prefabs, each found by Id. Components that ask before it exists subscribe to the static
 * Initialized event, which is raised in Start, so their deferred lookups run once this object is
 * set up.
 */
using System;
using System.Collections.Generic;
using SCore;
using UnityEngine;

namespace EllaNex.Skins
{
    public class SkinManager : MonoBehaviourSingleton<SkinManager>
    {
        [SerializeField] private List<SkinImage> skinImages;
        [SerializeField] private List<SkinFont> skinFonts;
        [SerializeField] private List<SkinTextColor> skinTextColors;
        [SerializeField] private List<SkinGameObject> skinGameObjects;

        public static event Action Initialized;

        private void Start()
        {
            Initialized.SafeInvoke();
        }

        public Sprite GetSprite(string id)
        {
            // Lookups are linear; with duplicate ids the first entry wins, and a missing id or an
            // empty list gives null.
            if (skinImages != null && skinImages.Count > 0)
            {
                foreach (var skinImage in skinImages)
                {
                    if (skinImage.Id == id) return skinImage.Image;
                }
                return null;
            }
            return null;
        }
        
        public Font GetFont(string id)
        {
            if (skinFonts != null && skinFonts.Count > 0)
            {
                foreach (var skinFont in skinFonts)
                {
                    if (skinFont.Id == id) return skinFont.FontType;
                }
                return null;
            }
            return null;
        }

        public GameObject GetGameObject(string id)
        {
            if (skinGameObjects != null && skinGameObjects.Count > 0)
            {
                foreach (var skinGameObject in skinGameObjects)
                {
                    if (skinGameObject.Id == id) return skinGameObject.Prefab;
                }
                return null;
            }
            return null;
        }

        public Color GetColor(string id)
        {
            if (skinTextColors != null && skinTextColors.Count > 0)
            {
                foreach (var skinTextColor in skinTextColors)
                {
                    if (skinTextColor.Id == id) return skinTextColor.Color;
                }
                // Color is a value type, so a missing id falls back to white instead of null.
                return Color.white;
            }

            return Color.white;
        }

        public string GetIdForImage(Texture2D tex)
        {
            if (skinImages != null && skinImages.Count > 0)
            {
                foreach (var skinImage in skinImages)
                {
                    // The reverse lookup compares each sprite's texture, so sprites cut from one
                    // shared texture all match the first entry; failure returns the text "Not
                    // found".
                    if (skinImage.Image.texture == tex) return skinImage.Id;
                }
                return "Not found";
            }
            return "Not found";
        }
    }
}
