/*
 * Store item that sells a real-money product for an amount of in-game currency. SetupView fills
 * the view with price, bonus label, sticker, icon and amount, and wires its button to OnBuy, which
 * only starts the store purchase. The currency is credited later in OnBuyProduct, which
 * ShopManager calls once the payment succeeds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using EllaNex.Saves;
using EllaNex.Currency;
using SCore;

namespace EllaNex.Shop
{
    [CreateAssetMenu(fileName = "ShopItemCurrency", menuName = "Shop/Items/Currency")]
    public class ShopItemCurrency : ShopItemReal
    {
        public Sprite image;
        public int currencyID;
        public int value;
        public int bonusPercent;

        [Header("Sticker")]
        public bool isStickerEnabled;
        public string stickerText;
        public Color stickerColor;

        public override void SetupView(ShopItemView view)
        {
            IAPItem ia = Purchaser.instance.GetProductMetaInfo(productID);
            UnityEngine.Purchasing.Product pr = Purchaser.instance.GetProductInfo(productID);


            //Цена
            if (pr == null ||
                pr.metadata.localizedPriceString == string.Empty ||
                Application.platform == RuntimePlatform.WebGLPlayer)
            {
                // Falls back to the manually configured price and currency when there is no store
                // product, its localized price is empty, or the game runs as WebGL.
                view.price.text = ia.priceManual + " " + Purchaser.instance.priceManualCurrency;
            }
            else
            {
                view.price.text = pr.metadata.localizedPriceString;
            }

            if (bonusPercent > 0)
            {
                // For bonusPercent 20 this shows "20% " followed by the localized "free" word and
                // "!".
                view.discount.text = bonusPercent + "% " + SCore.LanguageManager.Get("free") + "!";
            }
            else
            {
                view.discount.text = string.Empty;
            }


            // Отображение лейбла Sticker 
            if (isStickerEnabled)
            {
                view.Sticker.color = stickerColor;
                view.StickerText.text = stickerText;
            }
            else
            {
                view.Sticker.gameObject.SetActive(false);
            }

            view.img.sprite = image;

            //Кол-во
            view.amount.text = value.ToString();            

            view.button.onClick.AddListener(OnBuy);
        }

        public override void OnBuy()
        {
            Purchaser.instance.BuyProduct(productID);
        }

        public override void OnBuyProduct()
        {
            // Credits exactly value units of currencyID, tagging the entry with the product ID.
            CurrencyManager.CreditBalance(currencyID, value, "Purchase", productID);
        }
    }
}
