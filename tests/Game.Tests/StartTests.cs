/*
 * Checks what happens from the first start onward: the first-start offer and start coins,
 * encrypted prefs, purchase checks and analytics, push and local notifications, deep links, saves
 * restored from the server, remote config, skins, the debug console and analytics events. Each
 * test drives a GameRun by commands and reads results from its show output, its coins, statics
 * reached through Static, and the playerprefs.json and servers.json files in its Data folder. Log
 * captures what the game writes to standard error while an action runs, so tests can assert on
 * analytics lines. Restarts on the same Data show what survived.
 */
using System;
using System.Collections;
using System.IO;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The Splash scene's loading chain, the first-start offer and the services started there.
    /// </summary>
    public class StartTests
    {
        // What the game wrote to standard error (its log and the analytics events) meanwhile.
        internal static string Log(Action action)
        {
            // Console.Error is swapped for the StringWriter only while the action runs. The
            // finally restores the old writer even when the action throws, so later output does
            // not keep going into this buffer.
            TextWriter old = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            try
            {
                action();
            }
            finally
            {
                Console.SetError(old);
            }
            return log.ToString();
        }

        // From the offer screen through the Menu to level 1, its popup closed, solved.
        static void WinFirstLevel(GameRun g)
        {
            // Level 1's answers are ACT and CAT. After this run Job35 reads current_total_level as
            // 2.
            MenuTests.Home(g);
            g.Do("click Home/Play");
            g.Do("key Escape");
            g.Do("word ACT");
            g.Do("word CAT");
            g.Do("wait 3");
        }

        static IList Notifications(GameRun g)
        {
            // The list of scheduled local notifications, read through a static.
            return (IList)g.Static("Unity.Notifications.Android.AndroidNotificationCenter", "Notifications");
        }

        static string Pref(GameRun g, string key)
        {
            // Reads the raw stored value straight from the prefs file, without the game's own
            // decoding, so tests see what is actually on disk. GetProperty throws if the key was
            // never written, and the using disposes the parsed document.
            using (JsonDocument prefs = JsonDocument.Parse(File.ReadAllText(Path.Combine(g.Data, "playerprefs.json"))))
            {
                return prefs.RootElement.GetProperty(key).ToString();
            }
        }

        [Fact]
        public void Job1_NewPlayerGetsStartCoinsAndOffer_ReturningPlayerGoesToMenu()
        {
            // A new data folder opens the SpecialOffer scene with 500 start coins and, without
            // --debug, no debug console.
            GameRun g = new GameRun();
            string screen = g.Do("show");
            Assert.Contains("scene: SpecialOffer", screen);
            Assert.Contains("FreeCoinsOffer/Coins = \"500\"", screen);
            Assert.DoesNotContain("DebugConsole", screen);
            Assert.Equal(500, g.Coins());
            Assert.Equal("CLASSIC", g.Static("CoreGameWords.GameController", "GetGameMode").ToString());

            g.Do("click Play");
            Assert.Contains("scene: Menu", g.Do("show"));
            g.Do("click DailyBonus/Claim");
            g.Do("wait 2");
            g.Do("click Home/Play");
            g.Do("key Escape");
            g.Do("word ACT");
            g.Do("word CAT");
            g.Do("wait 3");
            int coins = g.Coins();
            // Winning level 1 moves the coins away from 500. A restart on the same data goes
            // straight to Menu with that amount.
            Assert.NotEqual(500, coins);

            GameRun again = new GameRun(g.Data);
            Assert.Contains("scene: Menu", again.Do("show"));
            Assert.Equal(coins, again.Coins());
        }

        [Fact]
        public void EncryptedPrefsAreNotPlainAndReadBackAfterRestart()
        {
            // The console sets 100500 coins. On disk the coins entry does not contain that number
            // and unlocked_level does not parse as an integer, yet a restart reads both back.
            GameRun g = new GameRun(GameRun.NewData(), "--debug");
            g.Do("click DebugConsole/Coins");
            g.Do("click DebugConsole/OpenAllLevels");
            Assert.Equal(100500, g.Coins());
            Assert.DoesNotContain("100500", Pref(g, "coins"));
            Assert.False(int.TryParse(Pref(g, "unlocked_level"), out _));

            GameRun again = new GameRun(g.Data, "--debug");
            Assert.Contains("scene: Menu", again.Do("show"));
            Assert.Equal(100500, again.Coins());
        }

        [Fact]
        public void Job25_PaidPurchaseIsCheckedByServerAndCountedForLtv_InReleaseOnly()
        {
            GameRun g = MenuTests.Home(new GameRun());
            g.Do("click Home/Shop");
            g.Static("UnityEngine.Purchasing.StoreStandIn", "SucceedNextPurchase");
            // The click runs inside Log so its analytics lines are captured. The 5 starter pack is
            // sent to the server file, logged as in_app_purchase5 with the ltv events, and stored
            // as 5 under in_app_purchase_ltv_10.
            string log = Log(() => g.Do("click ShopItemStarter/Buy"));
            Assert.Contains("\"productId\": \"starter_pack\"", File.ReadAllText(Path.Combine(g.Data, "servers.json")));
            Assert.Contains("[Analytics] in_app_purchase5 product_id=starter_pack", log);
            Assert.Contains("[Analytics] in_app_purchase_ltv_5" + Environment.NewLine, log);
            Assert.Contains("user property in_app_purchase_max=5", log);
            Assert.Equal("5", Pref(g, "in_app_purchase_ltv_10"));

            // Under --debug the same purchase logs no in_app_purchase1 event and records no
            // starter_pack. The server file may not exist at all, hence the Exists check.
            GameRun debug = MenuTests.Home(new GameRun(GameRun.NewData(), "--debug"));
            debug.Do("click Home/Shop");
            debug.Static("UnityEngine.Purchasing.StoreStandIn", "SucceedNextPurchase");
            Assert.DoesNotContain("in_app_purchase1", Log(() => debug.Do("click ShopItemStarter/Buy")));
            string servers = Path.Combine(debug.Data, "servers.json");
            Assert.True(!File.Exists(servers) || !File.ReadAllText(servers).Contains("starter_pack"));
        }

        [Fact]
        public void Job34_DeepLinkPushInitAndLocalNotification()
        {
            GameRun g = new GameRun();
            // Push init yields a device id at startup, and after Home the notification list is
            // non-empty.
            Assert.NotEqual("", g.Static("EllaNex.OneSignalInitializer", "playerDeviceID"));
            g.Do("click Play");
            g.Do("click DailyBonus/Claim");
            g.Do("wait 2");
            Assert.NotEmpty(Notifications(g));

            // A link with an unknown path lands on Menu, while the daily path opens the
            // DailyChallenge scene.
            g.Do("link https://words.example.com/other");
            Assert.Contains("scene: Menu", g.Do("show"));
            g.Do("link https://words.example.com/daily");
            Assert.Contains("scene: DailyChallenge", g.Do("show"));
        }

        [Fact]
        public void Job35_SaveStorageKeysKeptAndRestoredFromServerOnANewPhone()
        {
            // u35 dismisses the Bonus dialog and wins level 1, and a restart reads level 2 and a
            // nonzero brilliance.
            GameRun g = new GameRun(GameRun.NewData(), "--fb-user", "u35");
            g.Do("click Bonus/Ok");
            WinFirstLevel(g);
            GameRun again = new GameRun(g.Data, "--fb-user", "u35");
            string level = again.Do("call SaveStorageManager.GetInt current_total_level");
            string brilliance = again.Do("call SaveStorageManager.GetInt briliance_level");
            Assert.Equal("2", level.Trim());
            Assert.NotEqual("0", brilliance.Trim());

            // Deleting playerprefs.json makes the next start look like a new phone. The same
            // values must then come back through the server file for the same user.
            File.Delete(Path.Combine(g.Data, "playerprefs.json"));
            GameRun phone = new GameRun(g.Data, "--fb-user", "u35");
            Assert.Equal(level, phone.Do("call SaveStorageManager.GetInt current_total_level"));
            Assert.Equal(brilliance, phone.Do("call SaveStorageManager.GetInt briliance_level"));
        }

        [Fact]
        public void Job36_RemoteConfigSetsConfigFieldsAndSkin()
        {
            // StartCoins given as a number and HintCost as a string both take effect: 900 coins
            // and a hint cost of 75. ab_tutorial true leaves out the HowtoPlay dialog, and
            // offer_skin 1 selects the night offer art.
            GameRun g = GameRun.WithConfig("{\"StartCoins\": 900, \"HintCost\": \"75\", \"ab_tutorial\": true, \"offer_skin\": \"1\"}");
            Assert.Equal(900, g.Coins());
            Assert.Contains("offer_night", g.Do("call SkinImageComponent.GetSprite"));

            MenuTests.Home(g);
            g.Do("click Home/Play");
            string level = g.Do("show");
            Assert.Contains("Hint/Cost = \"75\"", level);
            Assert.DoesNotContain("Dialogs/HowtoPlay", level);
        }

        [Fact]
        public void Job37_SkinsDressTheOfferScreen()
        {
            // The default skin is day. SetGraphicsById switches the scene's sprite renderer, read
            // through the same dynamic reference, to night in place.
            GameRun g = new GameRun();
            Assert.Contains("offer_day", g.Do("call SkinImageComponent.GetSprite"));
            dynamic sky = g.Find("UnityEngine.SpriteRenderer");
            Assert.Equal("offer_day", (string) sky.sprite.name);
            g.Do("call SkinSpriteRendererComponent.SetGraphicsById offer_night");
            Assert.Equal("offer_night", (string) sky.sprite.name);
            Assert.Contains("FreeCoinsOffer/Gift/Gift/Label = \"Gift\"", g.Do("show"));
            // The skin applied again: its gift takes the place of the old one.
            g.Do("call SkinGameObjectComponent.ApplyIdChange");
            Assert.Single(Regex.Matches(g.Do("show"), "Gift/Gift/Label"));
            Assert.Contains("menu_bg_1", g.Do("call ArtSkinManager.GetBackground 3"));
        }

        [Fact]
        public void Job38_DebugConsoleCoinsNotificationsAndDeleteSave()
        {
            // TestNotification schedules exactly one notification and DeleteNotifications clears
            // it. DeleteSave after a win makes the next start a new player again, on the offer
            // screen with 500 coins.
            GameRun g = new GameRun(GameRun.NewData(), "--debug");
            g.Do("click DebugConsole/Coins");
            Assert.Equal(100500, g.Coins());
            g.Do("click DebugConsole/TestNotification");
            Assert.Single(Notifications(g));
            g.Do("click DebugConsole/DeleteNotifications");
            Assert.Empty(Notifications(g));

            WinFirstLevel(g);
            g.Do("click DebugConsole/DeleteSave");
            GameRun again = new GameRun(g.Data, "--debug");
            Assert.Contains("scene: SpecialOffer", again.Do("show"));
            Assert.Equal(500, again.Coins());
        }

        [Fact]
        public void Job40_AnalyticsEventsLogged()
        {
            // The whole first-level run is captured. Level 1 is reported with mode base by
            // level_start and level_complete, with chapter 0 and mode 0 by GameLevelStart, and
            // CAT's try as a success.
            string log = Log(() => WinFirstLevel(new GameRun()));
            Assert.Contains("[Analytics] level_start level=1 mode=base", log);
            Assert.Contains("[Analytics] level_complete level=1 mode=base", log);
            Assert.Contains("[Analytics] GameLevelStart chapter=0 mode=0 level=1", log);
            Assert.Contains("[Analytics] GameTryWord level=1 chars=CAT success=True", log);
        }
    }
}
