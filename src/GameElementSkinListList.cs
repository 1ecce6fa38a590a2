/*
 * Serializable array of sprite lists, forming a two-level sprite table.
 */
using System;

[Serializable]
public class GameElementSkinListList
{
    public GameElementSkinList[] lists;
}
