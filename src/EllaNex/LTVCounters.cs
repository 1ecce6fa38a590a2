/*
 * Logs purchase analytics to Firebase each time PurchaseBackendAnalytics reports a successful
 * validation, taking product and price from Purchaser.lastPurchaseMeta. Running totals for each
 * threshold and the largest single price are kept in SaveStorageManager across sessions.
 */
using Firebase.Analytics;
using EllaNex.Saves;
using UnityEngine;

namespace EllaNex
{
    public class LTVCounters : MonoBehaviour
    {
        /// <summary>
        /// Price thresholds; each gets its own saved running total under a key built from its
        /// value.
        /// </summary>
        public int[] LtvCounters;
        public int AdditionalFirebaseEventCount = 5;

        private void Start()
        {
            PurchaseBackendAnalytics.OnValidationSuccess += OnValidationSuccess;
        }

        private void Update()
        {

        }

        private void OnValidationSuccess()
        {
            // Logs the same purchase under numbered names, in_app_purchase1 up to
            // in_app_purchaseN.
            for (int i = 0; i < AdditionalFirebaseEventCount; i++)
            {
                FirebaseAnalytics.LogEvent("in_app_purchase" + (i + 1),
                    new Parameter("product_id", Purchaser.lastPurchaseMeta.productID),
                    new Parameter("value", Purchaser.lastPurchaseMeta.priceManual)
                    );
            }

            for (int i = 0; i < LtvCounters.Length; i++)
            {
                int current = 0;
                string key = "in_app_purchase_ltv_" + LtvCounters[i];
                if (SaveStorageManager.HasKey(key))
                {
                    current = SaveStorageManager.GetInt(key);
                }
                // The price is rounded up and added; each whole multiple of the threshold logs one
                // event and the remainder is saved. Example: threshold 10, saved 7, price 4.5
                // gives 7 + 5 = 12, one event, 2 saved.
                current += ((int)Mathf.Ceil(Purchaser.lastPurchaseMeta.priceManual));
                while (current >= LtvCounters[i])
                {
                    current -= LtvCounters[i];
                    FirebaseAnalytics.LogEvent(key);
                }
                SaveStorageManager.SetInt(key, current);
            }

            int max = 0;
            string maxKey = "in_app_purchase_max";
            if (SaveStorageManager.HasKey(maxKey))
            {
                max = SaveStorageManager.GetInt(maxKey);
            }
            // The user property changes only when the rounded price beats the saved maximum, which
            // starts at 0.
            if (((int)Mathf.Ceil(Purchaser.lastPurchaseMeta.priceManual)) > max)
            {
                max = (int)Mathf.Ceil(Purchaser.lastPurchaseMeta.priceManual);
                SaveStorageManager.SetInt(maxKey, max);
                FirebaseAnalytics.SetUserProperty(maxKey, max.ToString());
            }
        }
    }
}
