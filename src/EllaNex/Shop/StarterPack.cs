/*
 * Runs a time-limited starter offer kept in static fields and in SaveStorageManager so it survives
 * restarts. Enable opens it once per save with a deadline StarterPackDurationHours ahead, and
 * Update refreshes TimeLeft each frame. At the deadline the offer gets one optional extension of
 * StarterPackExtraMinutes or is disabled. Listeners follow it through the three static events.
 */
using System;
using EllaNex.Saves;
using UnityEngine;

namespace EllaNex.Shop
{
    public class StarterPack : MonoBehaviour
    {
        public string StarterPackID;
        public int StarterPackLvl;
        public int StarterPackDurationHours;

        public bool isExtraTime;
        public int StarterPackExtraMinutes;
        public float StarterPackMultiplier;

        public static TimeSpan TimeLeft;
        public static bool AutoShow;

        public static event Action OnStarterPackEnabled;
        public static event Action OnStarterPackDisabled;
        public static event Action OnStarterPackExtraTime;

        public static StarterPack Instance = null;

        /// <summary>
        /// Every assignment, even of the same value, raises the enabled or disabled event, so
        /// loading state in Awake already notifies current listeners.
        /// </summary>
        public static bool Available
        {
            get
            {
                return available;
            }
            private set
            {
                available = value;
                if (available)
                {

                    OnStarterPackEnabled?.Invoke();
                }
                else
                {
                    OnStarterPackDisabled?.Invoke();
                }
            }
        }

        private static DateTime spDate;
        private static bool available;

        private const string KEY_AVAILABLE = "StarterPack_Available";
        private const string KEY_DATE = "StarterPack_Date";
        private const string KEY_EXTRA = "StarterPack_Extra";

        private void Awake()
        {
            if (Instance == null)
                Instance = this;

            Available = SaveStorageManager.GetBool(KEY_AVAILABLE);
            string spDateStr = SaveStorageManager.GetString(KEY_DATE);
            // The deadline is saved with DateTime.ToString and read back with TryParse; if the key
            // is missing or parsing fails, spDate becomes DateTime.MinValue, which reads as
            // already expired.
            DateTime.TryParse(spDateStr, out spDate);
        }

        private void Update()
        {
            if (Available)
            {
                TimeSpan leftTime = spDate - DateTime.Now;


                if (leftTime > new TimeSpan(0, 0, 0))
                {
                    TimeLeft = leftTime;
                }
                else
                {
                    if (!ExtraTime())
                    {
                        Disable();
                    }
                }
            }
        }

        private bool ExtraTime()
        {
            // The extension is granted only when isExtraTime is set and KEY_EXTRA has never been
            // saved, so it happens at most once per save.
            if (SaveStorageManager.HasKey(KEY_EXTRA) || !isExtraTime)
            {
                return false;
            }
            else
            {
                AutoShow = true;
                // With StarterPackExtraMinutes 30 the new deadline is 30 minutes from now;
                // returning true keeps Update from disabling the offer.
                spDate = DateTime.Now.AddMinutes(StarterPackExtraMinutes);
                SaveStorageManager.SetString(KEY_DATE, spDate.ToString());
                SaveStorageManager.SetBool(KEY_EXTRA, true);
                OnStarterPackExtraTime?.Invoke();
                return true;
            }
        }

        public static void Enable()
        {
            if (Available)
            {
                return;
            }
            else
            {
                // A saved date means the offer was started before, so Enable never reopens it,
                // even after Disable.
                if (SaveStorageManager.HasKey(KEY_DATE))
                {
                    return;
                }
                Available = true;

                AutoShow = true;

                SaveStorageManager.SetBool(KEY_AVAILABLE, true);
                spDate = DateTime.Now.AddHours(Instance.StarterPackDurationHours);
                SaveStorageManager.SetString(KEY_DATE, spDate.ToString());
            }
        }

        public static void Disable()
        {
            Available = false;
            SaveStorageManager.SetBool(KEY_AVAILABLE, false);
        }
    }
}
