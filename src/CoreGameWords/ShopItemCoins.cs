/*
 * Coin pack sold for real money. OnBuy starts the store purchase, and OnBuyProduct runs the shared
 * purchase handling, then credits value coins and plays the large reward effect.
 */
using UnityEngine;
using EllaNex.Shop;
using EllaNex;

namespace CoreGameWords
{
	[CreateAssetMenu(fileName = "ShopItemCoins", menuName = "Shop/Items/Coins")]
	public class ShopItemCoins : ShopItemRealWords
	{
		public Sprite image;
		public int value;
		/// <summary>
		/// The view shows a bonus label only when this is above zero.
		/// </summary>
		public int bonusPercent;

		[Header("Sticker")]
		public bool isStickerEnabled;
		public string stickerText;
		public Color stickerColor;

		#region IAP
		public override void OnBuy()
		{
			Purchaser.instance.BuyProduct(productID);
		}

		public override void OnBuyProduct()
		{
			base.OnBuyProduct();
			
			// Tags the credit with the product ID of the last purchase.
			CurrencyController.CreditBalance (value, CurrencyController.REASON.purchase, Purchaser.lastPurchaseMeta.productID);
			
			EffectsController.AddHugeReward();
		}
		#endregion
	}
}
