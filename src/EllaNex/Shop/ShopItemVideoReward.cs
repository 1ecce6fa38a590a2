/*
 * Shop entry shown with a localized "Watch" label in place of a store price; SetupView sets its
 * icon and amount and wires the button to OnBuy, while Reward credits value units of currencyID
 * with the "Bonus" reason.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using EllaNex.Saves;
using EllaNex.Currency;
using SCore;

namespace EllaNex.Shop
{
    [CreateAssetMenu(fileName = "ShopItemVideoReward", menuName = "Shop/Items/VideoReward")]
    public class ShopItemVideoReward : ShopItem
    {
        public Sprite image;
        public int currencyID;
        public int value;

        public override void SetupView(ShopItemView view)
        {
            view.img.sprite = image;
            view.amount.text = value.ToString();
            view.button.onClick.AddListener(OnBuy);
            view.price.text = LanguageManager.Get("Watch");
        }

        public override void OnBuy()
        {
        }

        void Reward()
        {
            CurrencyManager.CreditBalance(currencyID, value, "Bonus", "VideoReward");
        }
    }
}
