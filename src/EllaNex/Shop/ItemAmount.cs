using System;

namespace EllaNex.Shop
{
    /// <summary>
    /// An inventory item id and how many of it a pack gives.
    /// </summary>
    [Serializable]
    public class ItemAmount
    {
        public string ItemID;
        public int Amount;
    }
}
