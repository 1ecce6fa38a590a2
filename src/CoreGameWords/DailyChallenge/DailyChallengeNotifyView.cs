/*
 * Hides this notice at start once today's challenge has reached MAX_DAY_LEVEL; the check is not
 * repeated later.
 */
using UnityEngine;

namespace CoreGameWords.DailyChallenge
{
    public class DailyChallengeNotifyView : MonoBehaviour
    {

        void Start()
        {
            if (DailyChallengeManager.GetTodayLevel() >= DailyChallengeManager.MAX_DAY_LEVEL)
            {
                this.gameObject.SetActive(false);
            }
        }

        void Update()
        {

        }
    }
}
