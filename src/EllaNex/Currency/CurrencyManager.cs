/*
 * Keeps per-currency balances in SaveStorageManager, each under "cur_" plus the configured type
 * name, with object overloads that cast to int and forward. Every write goes through
 * SetBalanceValue, which stores the value and raises BalanceChangedEvent; credit and debit then
 * raise the increased or decreased event with the amount and report to AnalyticsManager, tagged
 * with the active scene name. The static methods read currencyTypes through Instance, so the
 * manager must exist first. GetKeys returns the same keys for the save system.
 */
using System;
using SCore;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EllaNex.Currency
{
    public class CurrencyManager : MonoBehaviourSingleton<CurrencyManager>, Saves.ISaveKeys
    {
        public static event Action BalanceChangedEvent;
        public static event Action NotEnoughEvent;
        public static event Action<int> BallanceIncreasedEvent;
        public static event Action<int> BallanceDecreasedEvent;

        /// <summary>
        /// I.e won, carrot
        /// </summary>
        public string[] currencyTypes;
        /// <summary>
        /// Example: currencyTypes {"coins","gems"} and type 1 give the key "cur_gems".
        /// </summary>
        private const string KEY_CURRENCY = "cur_";
        
        /// <summary>
        /// Reads the key from GetCurrencyCode, so an unconfigured type reads "cur_unknow".
        /// </summary>
        public static int GetBalance(int currencyType)
        {
            return Saves.SaveStorageManager.GetInt(GetCurrencyCode(currencyType));
        }
        public static int GetBalance(object currencyType)
        {
            return GetBalance((int)currencyType);
        }

        /// <summary>
        /// Overwrites the balance and reports the difference from the old balance as an added
        /// resource; unconfigured types are ignored.
        /// </summary>
        public static void SetBalance(int currencyType, int value, string reason, string item_id = "")
        {
            if (IsCurrencyTypeConfigured(currencyType))
            {
                string currency = GetCurrencyCode(currencyType);
                int balance = GetBalance(currencyType);
                SetBalanceValue(currencyType, value);
                // The reported amount is the difference: an old balance of 30 set to 50 reports
                // 20, and set to 10 reports -10, both through ResourceAdd.
                AnalyticsManager.ResourceAdd(currency, value - balance, item_id, reason,
                    SceneManager.GetActiveScene().name);
            }
        }

        public static void SetBalance(object currencyType, int value, string reason, string item_id = "")
        {
            SetBalance((int)currencyType, value, reason, item_id);
        }

        /// <summary>
        /// Raises BalanceChangedEvent itself, once per change for every path.
        /// </summary>
        private static void SetBalanceValue(int currencyType, int value)
        {
            Debug.Log ("CurrencyManager: SetBalanceValue " + currencyType + "=" + value);
            Saves.SaveStorageManager.SetInt(GetCurrencyCode(currencyType), value);
            if (BalanceChangedEvent != null)
                BalanceChangedEvent();
        }
        
        private static void SetBalanceValue(object currencyType, int value)
        {
            SetBalanceValue((int)currencyType, value);
        }

        /// <summary>
        /// Does not check configuration, so an unconfigured type is stored under "cur_unknow" after
        /// an error is logged. The balance is written, and BalanceChangedEvent raised, before
        /// BallanceIncreasedEvent fires, so its listeners read the new balance.
        /// </summary>
        public static void CreditBalance(int currencyType, int value, string reason, string item_id = "")
        {
            string currency = GetCurrencyCode(currencyType);
            var balance = GetBalance(currencyType);
            SetBalanceValue(currencyType, balance + value);
            if (BallanceIncreasedEvent != null) BallanceIncreasedEvent(value);
            AnalyticsManager.ResourceAdd(currency, value, item_id, reason,
                SceneManager.GetActiveScene().name);
        }
        
        public static void CreditBalance(object currencyType, int value, object reason, object item_id = null)
        {
            // A null item_id becomes an empty string; reason must not be null.
            CreditBalance((int)currencyType, value, reason.ToString(), item_id != null ? item_id.ToString() : String.Empty);
        }

        /// <summary>
        /// Returns true if transaction was successful, else returns false
        /// </summary>
        public static bool DebitBalance(int currencyType, int value, string reason, string item_id = "")
        {
            string currency = GetCurrencyCode(currencyType);
            var balance = GetBalance(currencyType);
            // Example: a balance of 5 and a debit of 8 raise NotEnoughEvent and return false with
            // nothing stored or reported; a debit of 5 is allowed and leaves 0.
            if (balance < value)
            {
                if (NotEnoughEvent != null) NotEnoughEvent();
                return false;
            }

            SetBalanceValue(currencyType, balance - value);
            if (BallanceDecreasedEvent != null) BallanceDecreasedEvent(value);
            AnalyticsManager.ResourceRemove(currency, value, item_id, reason,
                SceneManager.GetActiveScene().name);
            return true;
        }
        
        public static bool DebitBalance(object currencyType, int value, object reason, object item_id = null)
        {
            if (item_id != null)
            {
                return DebitBalance((int)currencyType, value, reason.ToString(), item_id.ToString());
            }
            
            return DebitBalance((int)currencyType, value, reason.ToString(), String.Empty);
        }

        public static string GetCurrencyCode(int currencyType)
        {
            return IsCurrencyTypeConfigured(currencyType) ? 
                KEY_CURRENCY + Instance.currencyTypes[currencyType] : 
                "cur_unknow";
        }

        private static bool IsCurrencyTypeConfigured(int currencyType)
        {
            // Configured means the index is below the array length and the name there is
            // non-empty; otherwise an error is logged.
            if (Instance.currencyTypes.Length > currencyType &&
                !string.IsNullOrEmpty(Instance.currencyTypes[currencyType]))
            {
                return true;
            }
            Debug.LogError("CurrencyManager: no currency configured with key " + currencyType);
            return false;
        }

        /// <summary>
        /// One Int key per entry in index order, including an entry with an empty name, which
        /// yields just "cur_".
        /// </summary>
        public Saves.SaveKey[] GetKeys()
        {
            var keys = new Saves.SaveKey[currencyTypes.Length];
            for(int i = 0; i < currencyTypes.Length; i++)
            {
                keys[i] = new Saves.SaveKey { key = KEY_CURRENCY + currencyTypes[i], keyType = Saves.KeyType.Int };
            }

            return keys;
        }
    }
}
