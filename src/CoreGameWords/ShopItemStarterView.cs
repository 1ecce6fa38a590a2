/*
 * Fills a shop row for the starter pack with the price, the coin amount from the config and a
 * fixed discount label, then wires the buy button to OnBuy.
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
	public class ShopItemStarterView : ShopItemView
	{
		public void SetupView(ShopItemStarter itemStarterPack)
		{
			IAPItem iapItem = Purchaser.instance.GetProductMetaInfo(itemStarterPack.productID);
			Product product = Purchaser.instance.GetProductInfo(itemStarterPack.productID);
			// The manual price and currency are used when the store has no product or localized
			// price, or on WebGL.
			if (product == null || product.metadata.localizedPriceString == string.Empty || Application.platform == RuntimePlatform.WebGLPlayer)
			{
				price.text = iapItem.priceManual + " " + Purchaser.instance.priceManualCurrency;
			}
			else
			{
				price.text = product.metadata.localizedPriceString;
			}

			amount.text = ConfigController.Instance.starterPackCoins + LanguageManager.Get("Coins");

			discount.text = "200 % " + LanguageManager.Get("sale_discount");

			button.onClick.AddListener(itemStarterPack.OnBuy);
		}
	}
}
