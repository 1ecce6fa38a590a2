/*
 * Keeps daily challenge progress: one completed-level count per day over a window of the last
 * monthCount calendar months, ending with the current month. Init, run from Start, sizes the
 * static days array to the window, loads saved days and shifts them into the current window, then
 * saves the whole window back. Day IDs are whole days since the first day of the window's oldest
 * month. The views read days, stars and rewards through the static getters, which reach the
 * serialized settings via Instance.
 */
using EllaNex.Saves;
using SCore;
using UnityEngine;

namespace CoreGameWords.DailyChallenge
{
    public class DailyChallengeManager : MonoBehaviourSingleton<DailyChallengeManager>
    {
        /// <summary>
        /// Index is a day ID and value the number of levels done that day, 0 to MAX_DAY_LEVEL;
        /// allocated by Init, so readers need Init to have run.
        /// </summary>
        static int[] days;

        public const string KEY_START_DATE = "DCHALLENGE_START_DATE";
        public const string KEY_DAYS_COUNT = "DCHALLENGE_DAYS_COUNT";
        public const string KEY_DAY_LEVEL  = "DCHALLENGE_DAY_LEVEL_";
        public const string KEY_PRIZE_GET  = "DCHALLENGE_PRIZE_GET";

        static bool isInited = false;
             
        public const int MAX_DAY_LEVEL = 3;
        public const int STAR_1_LEVEL = 1;
        public const int STAR_2_LEVEL = 2;
        public const int STAR_3_LEVEL = 3;

        /// <summary>
        /// Cached total day count; zero means not yet computed, and once set it is reused for the
        /// rest of the session.
        /// </summary>
        static int allDaysCountBakedValue = 0;

        [SerializeField]
        int monthRewardOneStars = 25;
        [SerializeField]
        int monthRewardTwoStars = 50;
        [SerializeField]
        int monthRewardThreeStars = 80;

        [SerializeField]
        int monthCount = 3;

        [SerializeField]
        int rewardCount = 400;

        void Start()
        {
            Debug.Log("DailyChallengeManager:Start");
            Init();
        }

        void Update()
        {
        }

        static void Init()
        {
            Debug.Log("DailyChallengeManager:TryInit");

            // A second call leaves the loaded array untouched.
            if (isInited == false)
            {
                Debug.Log("DailyChallengeManager:Init");
                days = new int[GeAllDaysCount()];
                LoadAllFromStorage();
                isInited = true;
            }
            else
                Debug.LogWarning("DailyChallengeManager:Already Inited");
        }

        public static int GetMonthCount()
        {
            return Instance.monthCount;
        }

        public static int GetMonthRewardOneStars()
        {
            return Instance.monthRewardOneStars;
        }

        public static int GetMonthRewardTwoStars()
        {
            return Instance.monthRewardTwoStars;
        }

        public static int GetMonthRewardThreeStars()
        {
            return Instance.monthRewardThreeStars;
        }

        public static int GetMinRewardCount()
        {
            // With rewardCount 400 the range is 200 to 600; integer division rounds half of an odd
            // count down.
            return Instance.rewardCount - Instance.rewardCount / 2;
        }

        public static int GetMaxRewardCount()
        {
            return Instance.rewardCount + Instance.rewardCount / 2;
        }

        private static void LoadAllFromStorage()
        {
            Debug.Log("DailyChallengeManager:LoadAllFromStorage");

            bool newMonthChallenge = true;

            if (SaveStorageManager.HasKey(KEY_START_DATE))
            {
                newMonthChallenge = false; 
            }

            // Without a saved start date there is nothing to migrate, and the fresh zero-filled
            // window is saved as is.
            if (newMonthChallenge == false)
            {
              
                // Finds where the saved window begins relative to the current one: if the saved
                // start was 31 days earlier, startDayID is -31, so saved days 0 to 30 fall outside
                // and are dropped, and saved day 31 becomes day 0.
                int startDayID = GetDayIDByDate(System.DateTime.Parse(SaveStorageManager.GetString(KEY_START_DATE)));
                int oldDaysCount = SaveStorageManager.GetInt(KEY_DAYS_COUNT);
                int allDaysCount = GeAllDaysCount();

                Debug.Log("DailyChallengeManager:not newMonthChallenge " + startDayID + " " + oldDaysCount);

                for (int i = 0; i < oldDaysCount; i++)
                { 
                    if (startDayID + i >= 0 && startDayID + i < allDaysCount)
                        days[startDayID + i] = LoadDayFromStorage(i);

                    // Every old key is removed whether or not its day was kept, since
                    // SaveAllToStorage rewrites the keys under the new numbering.
                    SaveStorageManager.DeleteKey(KEY_DAY_LEVEL + i.ToString());
                }
            }

            SaveAllToStorage();
        }

        private static void SaveAllToStorage()
        {
            Debug.Log("DailyChallengeManager:SaveAllToStorage");

            var startDate = GetStartDate();
            int allDaysCount = GeAllDaysCount(); 
            // The start date and day count saved here are what the next load uses to shift the
            // stored days.
            SaveStorageManager.SetString(KEY_START_DATE, startDate.ToString());
            SaveStorageManager.SetInt(KEY_DAYS_COUNT, allDaysCount);

            for (int i = 0; i < allDaysCount; i++)
            {
                SaveDayToStorage(i);
            }
 
        }
        
        private static void SaveDayToStorage(int id)
        {
            if (days.Length > id && id > -1)
            {
                SaveStorageManager.SetInt(KEY_DAY_LEVEL + id.ToString(), days[id]);
            }
        }

        private static int LoadDayFromStorage(int id)
        {
            return SaveStorageManager.GetInt(KEY_DAY_LEVEL + id.ToString());
        }

        public static void UpdateChallengeProgress(int level)
        {
            Debug.Log("DailyChallengeManager:UpdateChallengeProgress " + level);

            // Only levels 1 to MAX_DAY_LEVEL are stored for today; reaching MAX_DAY_LEVEL also
            // sets the prize flag that DailyChallengeSceneController consumes.
            if (level > 0 && level <= MAX_DAY_LEVEL)
            {
                days[GetTodayID()] = level;
            }

            if (level == MAX_DAY_LEVEL)
            {
                SaveStorageManager.SetBool(KEY_PRIZE_GET, true);
            }

            SaveDayToStorage(GetTodayID());
        }

        public static int GeAllDaysCount()
        {
            int count = 0;

            if (allDaysCountBakedValue != 0)
            {
                count = allDaysCountBakedValue;
            }
            else
            {
                for (int i = 0; i < Instance.monthCount; i++)
                {
                    count += GetMonthDaysCountByID(i);
                }

                allDaysCountBakedValue = count;
            }

            return count;
        }
        
        public static int GetMonthDaysCountByID(int ID)
        {
            // ID 0 is the oldest month; with monthCount 3, ID 2 is the current month.
            var date = System.DateTime.Now.AddMonths(-Instance.monthCount + 1 + ID);
            return System.DateTime.DaysInMonth(date.Year, date.Month); 
        }

        public static int GetTodayID()
        {
            return GetDayIDByDate(System.DateTime.Now);
        }

        public static int GetDayIDByDate(System.DateTime date)
        {
            // The cast truncates: with a start of 1 March at midnight, 3 March at 15:00 gives
            // 2.625 days and so day ID 2.
            return (int)(date - GetStartDate()).TotalDays;
        }

        public static int GetDayIDByMonthDay(int monthID, int day)
        {
            var date = System.DateTime.Now.AddMonths(-GetMonthCount() + 1 + monthID);

            // day is a zero-based offset from the month's first day.
            return (int)(new System.DateTime(date.Year, date.Month, 1).AddDays(day) - GetStartDate()).TotalDays;
        }

        public static System.DateTime GetDayDateById(int ID)
        {
            var date = System.DateTime.Now.AddMonths(-Instance.monthCount + 1);

            return new System.DateTime(date.Year, date.Month, 1).AddDays(ID);
        }
        
        public static System.DateTime GetStartDate()
        {
            return GetDayDateById(0);
        }

        public static int GetDayLevel(int ID)
        {
            int level = 0;
       
            // IDs outside the window read as 0 levels done.
            if(ID >= 0 && ID < days.Length)
            {
                level = days[ID];
            }

            return level;
        }

        public static int GetTodayLevel()
        {
            return GetDayLevel(GetTodayID());
        }

        public static int GetDayStars(int ID)
        {
            int stars = 0;
            int level = GetDayLevel(ID);

            // Each level reached gives one star, so the result stays between 0 and 3 even if a
            // higher level were stored.
            if(level >= 1) stars++;
            if(level >= 2) stars++;
            if(level >= 3) stars++;

            return stars;
        }

        public static int GetMonthStars(int ID)
        {
            int stars = 0;

            int daysInMonth = GetMonthDaysCountByID(ID);
            
            // Sums the stars of every day in the month, using the same day IDs as the calendar.
            for (int i = 0; i < daysInMonth; i++)
            {
                stars += GetDayStars(GetDayIDByMonthDay(ID, i));
            }
            
            return stars;
        }
    }
}
