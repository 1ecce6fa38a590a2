/*
 * Holds one text label whose content is replaced through SetText.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoreGameWords.DailyChallenge
{
    public class WeekDayIconView : MonoBehaviour
    {
        public Text weekText;

        void Start()
        {

        }

        void Update()
        {

        }

        public void SetText(string text)
        {
            weekText.text = text;
        }
    }
}
