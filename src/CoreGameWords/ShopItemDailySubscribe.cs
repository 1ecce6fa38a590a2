/*
 * Daily subscription product. On purchase it marks the player as a payer and copies the current
 * daily bonus initial, increment and multiplier from the config into saved storage.
 */
using EllaNex;
using EllaNex.Saves;
using SCore;
using UnityEngine;

namespace CoreGameWords
{
	[CreateAssetMenu(fileName = "ShopItemDailySubscribe", menuName = "Shop/Items/DailySubscribe")]
	public class ShopItemDailySubscribe : ShopItemRealWords
	{

		public override void OnBuyProduct ()
		{

			CPlayerPrefs.SetBool ("isPayer", true);
			SaveStorageManager.SetInt ("Daily_initial", ConfigController.Instance.dailyBonusInitial);
			SaveStorageManager.SetInt ("Daily_increment", ConfigController.Instance.dailyBonusIncrement);
			SaveStorageManager.SetInt ("Daily_multiplier", ConfigController.Instance.dailyBonusMultiplier);


		}
	}
}
