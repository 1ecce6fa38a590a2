/*
 * Base asset for shop entries: SetupView fills a ShopItemView, OnBuy handles its button.
 */
using UnityEngine;
using UnityEngine.Events;
using EllaNex.Saves;
using EllaNex.Currency;

namespace EllaNex.Shop
{
    public abstract class ShopItem : ScriptableObject
    {
        public abstract void OnBuy();
        public abstract void SetupView(ShopItemView view);
    }
}
