/*
 * Base for real-money items. On purchase it shows a success toast for 1.5 seconds, calls
 * CUtils.SetBuyItem and flags the player as a payer.
 */
using EllaNex.Shop;
using UnityEngine;
using EllaNex;
using SCore;

namespace CoreGameWords
{
	public class ShopItemRealWords : ShopItemReal
	{
		#region IAP
		public override void OnBuyProduct()
		{
			base.OnBuyProduct();
			Toast.instance.ShowMessage(LanguageManager.Get("PurchaseSuccessful"), 1.5f);
			CUtils.SetBuyItem ();
			CPlayerPrefs.SetBool("isPayer", true);

		}
		#endregion
	}
}
