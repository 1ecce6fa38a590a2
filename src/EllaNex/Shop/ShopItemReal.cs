/*
 * Base for real-money items; productID names the store product, and OnBuyProduct runs after
 * payment succeeds.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace EllaNex.Shop
{
    public class ShopItemReal : ShopItem
    {
        public string productID;

        public override void OnBuy()
        {
        }

        public override void SetupView(ShopItemView view)
        {
        }

        public virtual void OnBuyProduct()
        {
        }
    }
}
