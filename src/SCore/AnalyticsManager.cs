/*
 * Sends each game, tutorial, payment and resource event to Firebase Analytics under a fixed
 * snake_case name. Integer values go out as long parameters, float values as double, and other
 * values as strings, because a Firebase Parameter holds only long, double or string. Payment and
 * resource events each share one private builder, so every event in a family carries the same
 * parameter set and differs only in its name.
 */
using System;
using System.Collections.Generic;
using Firebase.Analytics;

namespace SCore
{
    /// <summary>
    /// Game events, each logged as a Firebase Analytics event.
    /// </summary>
    public static class AnalyticsManager
    {
        public static void StartLevel(int level, string mode)
        {
            // Uses Firebase's standard level parameter name, so level reports can group these
            // events.
            FirebaseAnalytics.LogEvent("level_start",
                new Parameter(FirebaseAnalytics.ParameterLevel, (long)level),
                new Parameter("mode", mode));
        }

        public static void CompleteLevel(int level, string mode, int difficulty)
        {
            // Same level and mode as level_start, plus the difficulty as a long.
            FirebaseAnalytics.LogEvent("level_complete",
                new Parameter(FirebaseAnalytics.ParameterLevel, (long)level),
                new Parameter("mode", mode),
                new Parameter("difficulty", (long)difficulty));
        }

        public static void NewScore(int level, int score)
        {
            FirebaseAnalytics.LogEvent("new_score",
                new Parameter(FirebaseAnalytics.ParameterLevel, (long)level),
                new Parameter("score", (long)score));
        }

        public static void OpenLevel(int level, string mode)
        {
            FirebaseAnalytics.LogEvent("level_open",
                new Parameter(FirebaseAnalytics.ParameterLevel, (long)level),
                new Parameter("mode", mode));
        }

        public static void TutorialStart()
        {
            FirebaseAnalytics.LogEvent("tutorial_start");
        }

        public static void TutorialCompleted()
        {
            FirebaseAnalytics.LogEvent("tutorial_complete");
        }

        public static void AchievenemntUnlocked(string achievement)
        {
            // The achievement is passed as a string parameter under the key "achievement".
            FirebaseAnalytics.LogEvent("achievement_unlocked", new Parameter("achievement", achievement));
        }

        public static void DesignEvent(string eventName, float value)
        {
            // The float is widened to double; for example 0.1f is logged as 0.100000001490116.
            FirebaseAnalytics.LogEvent(eventName, new Parameter("value", (double)value));
        }

        /// <summary>
        /// Each entry becomes a parameter holding the value as text.
        /// </summary>
        public static void DesignEvent(string eventName, Dictionary<string, object> values)
        {
            List<Parameter> parameters = new List<Parameter>();
            foreach (KeyValuePair<string, object> pair in values)
            {
                // Convert.ToString turns a null value into an empty string, so null entries are
                // still logged.
                parameters.Add(new Parameter(pair.Key, Convert.ToString(pair.Value)));
            }
            // An empty dictionary logs the event with no parameters.
            FirebaseAnalytics.LogEvent(eventName, parameters.ToArray());
        }

        public static void PaymentInfoTry(string currency, int amountCents, string itemId, string itemType, string scene)
        {
            // Try, success and real differ only in the event name; the amount is in cents, so 1.99
            // is sent as 199.
            LogPayment("payment_try", currency, amountCents, itemId, itemType, scene);
        }

        public static void PaymentInfoSuccess(string currency, int amountCents, string itemId, string itemType, string scene)
        {
            LogPayment("payment_success", currency, amountCents, itemId, itemType, scene);
        }

        public static void PaymentReal(string currency, int amountCents, string itemId, string itemType, string scene)
        {
            LogPayment("payment_real", currency, amountCents, itemId, itemType, scene);
        }

        public static void ResourceAdd(string currency, int amount, string itemId, string reason, string scene)
        {
            // Add and remove differ only in the event name; the amount is a plain count, not
            // cents, and reason replaces item type.
            LogResource("resource_add", currency, amount, itemId, reason, scene);
        }

        public static void ResourceRemove(string currency, int amount, string itemId, string reason, string scene)
        {
            LogResource("resource_remove", currency, amount, itemId, reason, scene);
        }

        private static void LogPayment(string eventName, string currency, int amountCents, string itemId, string itemType, string scene)
        {
            FirebaseAnalytics.LogEvent(eventName,
                new Parameter("currency", currency),
                new Parameter("amount_cents", (long)amountCents),
                new Parameter("item_id", itemId),
                new Parameter("item_type", itemType),
                new Parameter("scene", scene));
        }

        private static void LogResource(string eventName, string currency, int amount, string itemId, string reason, string scene)
        {
            // The parameter keys here match LogPayment except amount and reason.
            FirebaseAnalytics.LogEvent(eventName,
                new Parameter("currency", currency),
                new Parameter("amount", (long)amount),
                new Parameter("item_id", itemId),
                new Parameter("reason", reason),
                new Parameter("scene", scene));
        }
    }
}
