/*
 * Skin entry pairing an Id with a text Color for SkinManager.GetColor.
 */
using System;
using UnityEngine;

namespace EllaNex.Skins
{
    [Serializable]
    public class SkinTextColor : Skin
    {
        public Color Color;
    }
}
