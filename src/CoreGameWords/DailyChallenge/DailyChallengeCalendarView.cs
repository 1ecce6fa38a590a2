/*
 * Drives the daily challenge calendar screen, reading all data from the static
 * DailyChallengeManager. Start selects the newest month and today's day ID, fills the month grid,
 * the day panel and the play button, then hooks up the month arrows. The arrows only change
 * selectedMonth and rebuild the grid; the selected day stays on today, so the day panel and play
 * button are not refreshed again. Day IDs count days from the first day of the oldest month in the
 * window, which is how grid cells are matched to stored progress.
 */
using SCore;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CoreGameWords.DailyChallenge
{
    public class DailyChallengeCalendarView : MonoBehaviour
    {
        private const int DAYS_IN_WEEK = 7;

        public DayIconView dayPrefab;
        public RectTransform daysContainer;

        public Text DayRewardText;  
        public Text DayText;
        public Text MonthText;
        public Button MonthButtonPrevius;
        public Button MonthButtonNext;

        public Text MonthReward1TaskText;
        public Text MonthReward2TaskText;
        public Text MonthReward3TaskText;

        public GameObject MonthReward1;
        public GameObject MonthReward2;
        public GameObject MonthReward3;

        public LevelIconView[] dayLevelsIcons;

        public Button PlayButton;

        /// <summary>
        /// selectedMonth indexes the window of months, 0 being the oldest and GetMonthCount() - 1
        /// the current month; selectedDay is a manager day ID.
        /// </summary>
        int selectedMonth;
        int selectedDay;

        List<Button> dayButtons = new List<Button>();
 
        void Start()
        {
            // Starts on the newest month, which is the one containing today.
            selectedMonth = DailyChallengeManager.GetMonthCount() - 1;
            selectedDay = DailyChallengeManager.GetTodayID();

            RefreshCalendarPanel();
            RefreshDayPanel();
            RefreshPlayButton();

            MonthButtonNext.onClick.AddListener(OnNextMonthButtonClick);
            MonthButtonPrevius.onClick.AddListener(OnPrevMonthButtonClick);
        }

        void Update()
        {

        }

        private void RefreshCalendarPanel()
        {
            // Maps the index back to a calendar month: with three months, index 2 gives
            // AddMonths(0), the current month, and index 0 gives two months back.
            var date = System.DateTime.Now.AddMonths(-DailyChallengeManager.GetMonthCount() + 1 + selectedMonth);
            var monthFirstDay = new System.DateTime(date.Year, date.Month, 1);

            //Set Month
            if (MonthText != null)
            { 
                // The month's full name is passed to LanguageManager.Get as the text to localize.
                MonthText.text = LanguageManager.Get(monthFirstDay.ToString("MMMM"));
            }

            if (MonthButtonPrevius != null)
            {
                // The arrows are hidden at the ends of the window, and the click handlers repeat
                // the same bounds checks.
                if (selectedMonth > 0)
                {
                    MonthButtonPrevius.gameObject.SetActive(true);
                }
                else
                {
                    MonthButtonPrevius.gameObject.SetActive(false);
                }
            }

            if (MonthButtonNext != null)
            {
                if (selectedMonth < DailyChallengeManager.GetMonthCount() - 1)
                {
                    MonthButtonNext.gameObject.SetActive(true);
                }
                else
                {
                    MonthButtonNext.gameObject.SetActive(false);
                }
            }

            //Monthly tasks
            if (MonthReward1TaskText != null)
            {
               MonthReward1TaskText.text = DailyChallengeManager.GetMonthRewardOneStars().ToString();
               MonthReward2TaskText.text = DailyChallengeManager.GetMonthRewardTwoStars().ToString();
               MonthReward3TaskText.text = DailyChallengeManager.GetMonthRewardThreeStars().ToString();
            }

            // Each reward marker turns on once the month's star total reaches its threshold; with
            // thresholds 25, 50 and 80, a month with 60 stars shows the first two.
            if(MonthReward1 != null)
            {
                MonthReward1.SetActive(false);
                MonthReward2.SetActive(false);
                MonthReward3.SetActive(false);

                int stars = DailyChallengeManager.GetMonthStars(selectedMonth);

                if (stars >= DailyChallengeManager.GetMonthRewardOneStars())
                {
                    MonthReward1.SetActive(true);
                }

                if (stars >= DailyChallengeManager.GetMonthRewardTwoStars())
                {
                    MonthReward2.SetActive(true);
                }

                if (stars >= DailyChallengeManager.GetMonthRewardThreeStars())
                {
                    MonthReward3.SetActive(true);
                }
            }
            
            //Instantiate Days
            dayButtons.Clear();

            // Old day icons are destroyed before the month's icons are created again, on every
            // refresh.
            foreach (Transform child in daysContainer.transform)
            {
                Destroy(child.gameObject);
            }

            int monthDaysCount = DailyChallengeManager.GetMonthDaysCountByID(selectedMonth);

            for (int i = 0; i < monthDaysCount; i++)
            {
                GameObject dayIcon = UnityEngine.Object.Instantiate(dayPrefab.gameObject, daysContainer.transform);
    
                DayIconView dayIconView = dayIcon.GetComponent<DayIconView>();

                // i is a zero-based day of the month; the manager turns it into a day ID so stars
                // are read from the matching slot.
                var day = DailyChallengeManager.GetDayIDByMonthDay(selectedMonth, i);

                // Icons get 1-based day numbers, and only the icon whose ID equals selectedDay is
                // marked as selected.
                dayIconView.UpdateUI(i + 1, DailyChallengeManager.GetDayStars(day), day == selectedDay);

                Button dayButton = dayIcon.GetComponent<Button>();

                dayButtons.Add(dayButton);
            }
        }

        private void RefreshDayPanel()
        {
            int levelDone = DailyChallengeManager.GetDayLevel(selectedDay); 
            int starsDone = DailyChallengeManager.GetDayStars(selectedDay);

            // Shows the selected day as the localized month name followed by the two-digit day of
            // the month.
            DayText.text = LanguageManager.Get(DailyChallengeManager.GetDayDateById(selectedDay).ToString("MMMM")) + " " + DailyChallengeManager.GetDayDateById(selectedDay).ToString("dd");

            // Shows the reward range; a manager reward count of 400 gives "200-600".
            DayRewardText.text = DailyChallengeManager.GetMinRewardCount() + "-" + DailyChallengeManager.GetMaxRewardCount();

            for (int i = 0; i < dayLevelsIcons.Length; i++)
            {
                LevelIconView levelIcon = dayLevelsIcons[i];

                int level = i + 1; 

                // Levels 1, 2 and 3 are star levels; completion comes from the saved day level, so
                // a level of 2 marks the first two icons completed.
                bool isStar = level == DailyChallengeManager.STAR_1_LEVEL || level == DailyChallengeManager.STAR_2_LEVEL || level == DailyChallengeManager.STAR_3_LEVEL;
                bool isCompleted =  i < levelDone;
 
                levelIcon.UpdateUI(level, isStar, isCompleted);
            }
        }

        private void RefreshPlayButton()
        {
            // Play is offered only for today, and only while fewer than MAX_DAY_LEVEL levels are
            // done.
            if(selectedDay == DailyChallengeManager.GetTodayID() && DailyChallengeManager.GetDayLevel(selectedDay) < DailyChallengeManager.MAX_DAY_LEVEL)
            {
                PlayButton.gameObject.SetActive(true);
            }
            else
            {
                PlayButton.gameObject.SetActive(false);
            }
        }

        private void OnNextMonthButtonClick()
        { 
            // Only the grid is rebuilt; the day panel keeps showing selectedDay.
            if (selectedMonth < DailyChallengeManager.GetMonthCount() - 1)
            {
                selectedMonth++;
                RefreshCalendarPanel();
            }      
        }

        private void OnPrevMonthButtonClick()
        {
            if (selectedMonth > 0)
            {
                selectedMonth--;
                RefreshCalendarPanel();
            }       
        }

        /// <summary>
        /// Detaches the arrow handlers added in Start.
        /// </summary>
        void OnDestroy()
        {
            MonthButtonNext.onClick.RemoveListener(OnNextMonthButtonClick);
            MonthButtonPrevius.onClick.RemoveListener(OnPrevMonthButtonClick);
        }
    }
}
