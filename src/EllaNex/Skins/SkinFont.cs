/*
 * Skin entry pairing an Id with a Font for SkinManager.GetFont.
 */
using System;
using UnityEngine;

namespace EllaNex.Skins
{
    [Serializable]
    public class SkinFont : Skin
    {
        public Font FontType;
    }
}
