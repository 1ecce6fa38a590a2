/*
 * Serializable group of ShopItem entries under a ListName.
 */
using System;

namespace EllaNex.Shop
{
    [Serializable]
    public class ShopItemList
    {
        public string ListName;
        public ShopItem[] Items;
    }
}
