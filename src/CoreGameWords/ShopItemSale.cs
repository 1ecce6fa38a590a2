/*
 * Sale coin pack. OnBuy starts the store purchase, and OnBuyProduct runs the shared purchase
 * handling, then credits value coins tagged with the purchased product ID and plays the large
 * reward effect.
 */
using UnityEngine;
using EllaNex.Shop;
using EllaNex;

namespace CoreGameWords
{
	[CreateAssetMenu(fileName = "ShopItemSale", menuName = "Shop/Items/Sale")]
	public class ShopItemSale : ShopItemRealWords
	{
		public int value;

		#region IAP
		public override void OnBuy()
		{
			Purchaser.instance.BuyProduct(productID);
		}
		
		public override void OnBuyProduct()
		{
			base.OnBuyProduct();
			
			CurrencyController.CreditBalance (value, CurrencyController.REASON.purchase, Purchaser.lastPurchaseMeta.productID);
			
			EffectsController.AddHugeReward();
			

		}
		#endregion
	}
}
