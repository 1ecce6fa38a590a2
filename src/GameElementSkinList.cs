/*
 * Serializable sprite array, wrapped so an array of these can be serialized as a nested table.
 */
using System;
using UnityEngine;

[Serializable]
public class GameElementSkinList
{
    public Sprite[] skins;
}
