using UnityEngine;

namespace CoreGameWords.DailyChallenge
{
    public class DailyChallengeNotifyView : MonoBehaviour
    {

        void Start()
        {
            // Hides the notice once all three of today's levels are done.
            if (DailyChallengeManager.GetTodayLevel() >= 3)
            {
                this.gameObject.SetActive(false);
            }
        }

        void Update()
        {

        }
    }
}
