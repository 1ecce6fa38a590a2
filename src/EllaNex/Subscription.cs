/*
 * Time-limited subscription that saves its activation time as text under a key built from its ID
 * and works out the current day and active state from that time against DateTime.Now.
 */
using System;
using EllaNex.Saves;

namespace EllaNex
{
    [Serializable]
    public class Subscription
    {
        public string ID;
        public string ProductID;
        public int Days;
        private const string SAVE_KEY = "sub_";
        public DateTime SubscriptionDate {
            get {
                DateTime date = DateTime.MinValue;
                string value = SaveStorageManager.GetString(SAVE_KEY + ID);
                // If the text does not parse, the date stays MinValue and the elapsed time becomes
                // very large.
                DateTime.TryParse(value,out date);
                return date;
            }
        }

        public int SubscriptionDay { get {
                // Days are one-based: 36 hours after activation gives 1.5, truncated to 1, plus
                // one is 2.
                return (int)(DateTime.Now - SubscriptionDate).TotalDays+1;
            } }
        public bool IsActive { get { return (DateTime.Now - SubscriptionDate).TotalDays < Days;} }

        public void Activate()
        {
            SaveStorageManager.SetString(SAVE_KEY + ID, DateTime.Now.ToString());
        }
    }
}
