/*
 * On scene start, pays out the daily challenge prize once: if the saved prize flag is set, it
 * clears the flag and opens a stacked bonus chest dialog with a random coin count in the manager's
 * reward range.
 */
using CoreGameWords;
using EllaNex.Saves;
using UnityEngine;

namespace CoreGameWords.DailyChallenge
{
    public class DailyChallengeSceneController : MonoBehaviour
    {
        void Start()
        {
            TryShowChallengeReward();
        }

        void Update()
        {

        }

        public void TryShowChallengeReward()
        {
            Debug.Log("DailyChallengeSceneController:TryShowChallengeReward " + SaveStorageManager.GetBool(DailyChallengeManager.KEY_PRIZE_GET).ToString());

            if (SaveStorageManager.GetBool(DailyChallengeManager.KEY_PRIZE_GET))
            {
                // The flag is cleared before the dialog opens, so each setting of the flag yields
                // a single prize.
                SaveStorageManager.SetBool(DailyChallengeManager.KEY_PRIZE_GET, false);

                DialogBonusChest bonusChestDialog = DialogController.instance.ShowDialog(DialogType.BonusChest, DialogShow.STACK) as DialogBonusChest;

                // Unity's int Random.Range leaves out the maximum, so one is added to draw the
                // highest coin count shown.
                int count = Random.Range(DailyChallengeManager.GetMinRewardCount(), DailyChallengeManager.GetMaxRewardCount() + 1);
  
                // The range bounds are passed again as strings alongside the drawn count.
                bonusChestDialog.SetUpBonus(5, count, CurrencyController.REASON.reward, "BonusTitle",
                                        DailyChallengeManager.GetMinRewardCount().ToString(), DailyChallengeManager.GetMaxRewardCount().ToString());
             
            }
        }
    }
}
