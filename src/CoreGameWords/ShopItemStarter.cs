/*
 * Starter pack. OnBuy starts the store purchase, and OnBuyProduct runs the shared purchase
 * handling, then credits the coin count set in ConfigController, not a field on this asset, and
 * plays the large reward effect.
 */
using UnityEngine;
using EllaNex.Shop;
using EllaNex;
using SCore;

namespace CoreGameWords
{
	[CreateAssetMenu(fileName = "ShopItemStarter", menuName = "Shop/Items/StarterPack")]
	public class ShopItemStarter : ShopItemRealWords
	{
		#region IAP
		public override void OnBuy()
		{
			Purchaser.instance.BuyProduct(productID);
		}
		
		public override void OnBuyProduct()
		{
			base.OnBuyProduct();

			CurrencyController.CreditBalance (ConfigController.Instance.starterPackCoins, CurrencyController.REASON.purchase, Purchaser.lastPurchaseMeta.productID);
			
			EffectsController.AddHugeReward();
		}
		#endregion
	}
}
