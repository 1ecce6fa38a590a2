/*
 * Shows one calendar day: its day number, up to three stars and a selection marker, all set by the
 * calendar through UpdateUI.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoreGameWords.DailyChallenge
{
    public class DayIconView : MonoBehaviour
    {
        public Text levelNumber;
        public GameObject star1Icon;
        public GameObject star2Icon;
        public GameObject star3Icon;
        public GameObject selectedIcon;
        
        void Start()
        {

        }

        void Update()
        {

        }

        public void UpdateUI(int monthDay, int stars, bool selected)
        {
            selectedIcon.SetActive(selected);
 
            // A day with any stars shows only its stars and no number; for example, 2 stars hides
            // the number and lights star1 and star2.
            if (stars > 0)
            {
                levelNumber.text = string.Empty;
            }
            else
            {
                levelNumber.text = monthDay.ToString();
            }

            star1Icon.SetActive(stars >= 1);
            star2Icon.SetActive(stars >= 2);
            star3Icon.SetActive(stars >= 3);
        }

        public void Select()
        {
            selectedIcon.SetActive(true);
        }

        public void Deselect()
        {
            selectedIcon.SetActive(false);
        }
    }
}
