/*
 * Fills a shop row for a sale pack with its price and coin amount, and wires the buy button to the
 * item's OnBuy.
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
	public class ShopItemSaleView : ShopItemView
	{
		public void SetupView(ShopItemSale itemSale)
		{
			IAPItem iapItem = Purchaser.instance.GetProductMetaInfo(itemSale.productID);
			Product product = Purchaser.instance.GetProductInfo(itemSale.productID);
			// Uses the manual price and currency when the store product or its localized price is
			// missing, or on WebGL.
			if (product == null || product.metadata.localizedPriceString == string.Empty || Application.platform == RuntimePlatform.WebGLPlayer)
			{
				price.text = iapItem.priceManual + " " + Purchaser.instance.priceManualCurrency;
			}
			else
			{
				price.text = product.metadata.localizedPriceString;
			}
					
			amount.text = itemSale.value + LanguageManager.Get("Coins");
			button.onClick.AddListener(itemSale.OnBuy);
		}
	}
}
