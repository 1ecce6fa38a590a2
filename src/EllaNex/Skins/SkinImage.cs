/*
 * Skin entry pairing an Id with a Sprite for SkinManager.GetSprite.
 */
using System;
using UnityEngine;


namespace EllaNex.Skins
{
    [Serializable]
    public class SkinImage : Skin
    {
        public Sprite Image;
    }
}
