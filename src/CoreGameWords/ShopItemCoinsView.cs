/*
 * Fills a shop row for a coin pack with its price, an optional bonus label, the sticker, the image
 * and the coin amount, then wires the buy button to the item's OnBuy.
 */
using UnityEngine;
using UnityEngine.UI;
using SCore;
using UnityEngine.Events;
using EllaNex;
using UnityEngine.Purchasing;
using EllaNex.Shop;

namespace CoreGameWords
{
	public class ShopItemCoinsView : ShopItemView
	{
		public void SetupView(ShopItemCoins itemCoins)
		{
			IAPItem iapItem = Purchaser.instance.GetProductMetaInfo(itemCoins.productID);
			Product product = Purchaser.instance.GetProductInfo(itemCoins.productID);
			// Falls back to the manually set price and currency when the store has no product or
			// no localized price, or when the game runs on WebGL.
			if (product == null || product.metadata.localizedPriceString == string.Empty || Application.platform == RuntimePlatform.WebGLPlayer)
			{
				price.text = iapItem.priceManual + " " + Purchaser.instance.priceManualCurrency;
			}
			else
			{
				price.text = product.metadata.localizedPriceString;
			}
			
			if (itemCoins.bonusPercent > 0)
			{
				discount.text = itemCoins.bonusPercent + " % " + LanguageManager.Get("sale_discount");
			}
			else
			{
				discount.text = string.Empty;
			}
			
			if (itemCoins.isStickerEnabled)
			{
				Sticker.color = itemCoins.stickerColor;
				StickerText.text = itemCoins.stickerText;
			}
			else
			{
				// With the sticker off, it is hidden here, and only SetSticker makes it visible
				// again.
				Sticker.gameObject.SetActive(false);
			}

			img.sprite = itemCoins.image;
			amount.text = itemCoins.value + LanguageManager.Get("Coins");
			button.onClick.AddListener(itemCoins.OnBuy);
		}

		public void SetSticker(string textLocal, Color color, Color textColor)
		{
			Sticker.gameObject.SetActive(true);
			Sticker.color = color;
			// textLocal is a localization key, not display text.
			StickerText.text = LanguageManager.Get(textLocal);
			StickerText.color = textColor;
		}
	}
}
