/*
 * Shows one challenge level: its number, a star marker for star levels and a completed marker, all
 * set through UpdateUI.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoreGameWords.DailyChallenge
{
    public class LevelIconView : MonoBehaviour
    {
        public Text levelNumber;
        public GameObject starIcon;
        public GameObject completedIcon;
        
        void Start()
        {

        }

        void Update()
        {

        }

        public void UpdateUI(int level, bool star, bool completed)
        {
            levelNumber.text = level.ToString();

            starIcon.SetActive(star);
            completedIcon.SetActive(completed);
        }
    }
}
