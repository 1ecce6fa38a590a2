/*
 * Drives the running game through text commands on GameRun to check the Home screen, chapter map,
 * daily challenge, daily bonus, rate dialog, cross-promotion popup and the Home buttons and
 * labels. Most tests start from Home, which passes the first-start offer and, unless told not to,
 * claims the daily bonus. Solve reads the current level's answers from the WordRegion instance and
 * sends each one as a word command. Results come from the text that "show" returns (scene, open
 * dialogs, labelled nodes), from Coins, and from statics reached through Static. Several tests
 * restart on the same Data folder to check what was saved.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Home, chapter map, daily challenge, daily bonus, rate, cross-promotion and the small buttons.
    /// </summary>
    public class MenuTests
    {
        // A new player passes the welcome offer to Home; the daily bonus is claimed unless kept.
        internal static GameRun Home(GameRun g, bool claim = true)
        {
            // A fresh data folder opens on the offer screen, and its Play button leads to the Menu
            // scene with the daily bonus dialog already open.
            g.Do("click FreeCoinsOffer/Play");
            if (claim)
            {
                // The wait lets the claim finish before the next command reaches Home. With claim
                // false the dialog stays open for tests that inspect or claim it themselves.
                g.Do("click DailyBonus/Claim");
                g.Do("wait 2");
            }
            return g;
        }

        // Drags every answer of the level on screen.
        internal static void Solve(GameRun g)
        {
            // Answers are read by reflection from the public fields lines and answer, so Solve
            // works for whichever level is loaded, daily levels included. After all the answers
            // are sent, the wait lets the win screen come up before callers click Win/Next.
            object region = g.Static("WordRegion", "instance");
            foreach (object line in (IEnumerable) region.GetType().GetField("lines").GetValue(region))
            {
                g.Do("word " + line.GetType().GetField("answer").GetValue(line));
            }
            g.Do("wait 2");
        }

        /// <summary>
        /// The last URL the game asked to open, read through the static lastOpenedURL.
        /// </summary>
        static string Url(GameRun g)
        {
            return (string) g.Static("UnityEngine.Application", "lastOpenedURL");
        }

        [Fact]
        public void Job12_DailyChallengeThreeLevelsThenChestAndBadgeGone()
        {
            // Today/Play starts Daily 1, Escape closes its opening popup, and Win/Next after each
            // solve moves on to the next daily level. After the third level the game returns to
            // the calendar with the BonusChest dialog open, marks Level3 done and removes the Play
            // button. Collecting the chest then clears the "!" notice on Home.
            GameRun g = Home(new GameRun());
            Assert.Contains("DailyChallenge/Notice = \"!\"", g.Do("show"));
            g.Do("click DailyChallenge");
            g.Do("click Today/Play");
            g.Do("key Escape");
            Assert.Contains("Canvas/Level = \"Daily 1\"", g.Do("show"));
            Solve(g);
            g.Do("click Win/Next");
            g.Do("key Escape");
            Solve(g);
            g.Do("click Win/Next");
            g.Do("key Escape");
            Solve(g);
            string calendar = g.Do("show");
            Assert.Contains("scene: DailyChallenge", calendar);
            Assert.Contains("dialogs: BonusChest", calendar);
            Assert.Contains("Today/Level3/Done = \"done\"", calendar);
            Assert.DoesNotContain("[Canvas/Calendar/Today/Play]", calendar);
            g.Do("click BonusChest/Spin");
            g.Do("wait 4");
            g.Do("click BonusChest/Reward/Get");
            g.Do("click Canvas/Home");
            Assert.DoesNotContain("Notice", g.Do("show"));
        }

        [Fact]
        public void Job13_ChapterMapHasOneButtonPerChapterToTheLevel()
        {
            GameRun g = Home(new GameRun());
            g.Do("click Chapters");
            string map = g.Do("show");
            // Three chapters give three Chapter buttons. The regex escapes the brackets that wrap
            // clickable nodes in the show output.
            Assert.Equal(3, Regex.Matches(map, @"\[Canvas/Map/Scroll/Chapters/Chapter\]").Count);
            g.Do("click Chapter");
            Assert.Contains("scene: Main", g.Do("show"));
        }

        [Fact]
        public void Job15_DailyBonusPaysOnceADay()
        {
            // Home without claiming keeps the bonus dialog open. The first day pays 100 coins, and
            // a restart on the same data shows no dialog that day.
            GameRun g = Home(new GameRun(), false);
            Assert.Contains("dialogs: DailyBonus", g.Do("show"));
            int coins = g.Coins();
            g.Do("click DailyBonus/Claim");
            g.Do("wait 2");
            Assert.Equal(coins + 100, g.Coins());
            GameRun again = Home(new GameRun(g.Data), false);
            Assert.DoesNotContain("DailyBonus", again.Do("show"));
            // Days not claimed before the game closes are paid at the next claim: here days 2 and 3.
            GameRun later = new GameRun(GameRun.NewData());
            // The backdated first day and one rewarded day leave days 2 and 3 owed. The values are
            // set after this run has started, so the restart on later.Data is the run that starts
            // from them. One claim then pays 150 + 200 = 350.
            later.Static("EllaNex.Saves.SaveStorageManager", "SetString", "DBonusFirstDay", DateTime.Now.AddDays(-2).ToString());
            later.Static("EllaNex.Saves.SaveStorageManager", "SetInt", "DBonusRewarded", 1);
            Home(later, false);
            later = Home(new GameRun(later.Data), false);
            coins = later.Coins();
            later.Do("click DailyBonus/Claim");
            Assert.Equal(coins + 150 + 200, later.Coins());
            // With no initial daily amount, a coin chest instead.
            Assert.Contains("dialogs: BonusChest", Home(GameRun.WithConfig("{\"dailyBonusInitial\": \"0\"}"), false).Do("show"));
        }

        // Daily bonus and rate "later" both wait 24 hours from the stored time.
        [Fact]
        public void Cooldowns24Hours()
        {
            GameRun g = Home(new GameRun());
            g.Do("click RateUs");
            g.Do("click Rate/Later");
            // Later starts the rate cooldown at once, so the dialog is no longer available.
            Assert.False((bool) g.Static("RateDialog", "IsAvailable"));
            // Both stored times are set to 23 hours ago and then to 25 hours ago. Only 25 is past
            // the 24-hour wait, so only then do the bonus dialog and rate availability come back.
            foreach (int hours in new[] { 23, 25 })
            {
                string date = DateTime.Now.AddHours(-hours).ToString();
                g.Static("CPlayerPrefs", "SetString", "lastDailyBonus", date);
                g.Static("EllaNex.Saves.SaveStorageManager", "SetString", "Rate_Cooldown", date);
                // The scene is reloaded so the backdated times are read again.
                g.Static("CUtils", "ReloadScene", false);
                g.Do("wait 1");
                Assert.Equal(hours > 24, g.Do("show").Contains("dialogs: DailyBonus"));
                Assert.Equal(hours > 24, (bool) g.Static("RateDialog", "IsAvailable"));
            }
        }

        [Fact]
        public void Job32_RateOpensStoreAndLaterWaits()
        {
            // Rate opens the store page and marks the game rated, but the dialog stays available.
            // Later closes the dialog and makes it unavailable.
            GameRun g = Home(new GameRun());
            g.Do("click RateUs");
            g.Do("click Rate/Rate");
            Assert.StartsWith("https://play.google.com/store/apps/details?id=", Url(g));
            Assert.True((bool) g.Static("CUtils", "IsGameRated"));
            Assert.True((bool) g.Static("RateDialog", "IsAvailable"));
            g.Do("click RateUs");
            g.Do("click Rate/Later");
            Assert.DoesNotContain("dialogs:", g.Do("show"));
            Assert.False((bool) g.Static("RateDialog", "IsAvailable"));
        }

        [Fact]
        public void Job33_CrossPromotionOfferInNativePopup()
        {
            // With cross_promo on, the offer shows as a native popup shortly after startup, and
            // answering yes opens a store link.
            GameRun g = GameRun.WithConfig("{\"cross_promo\": \"true\"}");
            g.Do("wait 2");
            g.Do("popup yes");
            Assert.Contains("play.google.com", Url(g));
        }

        [Fact]
        public void Job39_SmallButtonsAndLabels()
        {
            // --debug adds the DebugBuild label, and the last line checks that a run without it
            // has none. Brilliance starts at 0 and AddBrilliance(-3) shows -3, so the label shows
            // negative totals as they are.
            GameRun g = Home(new GameRun(GameRun.NewData(), "--debug"));
            string home = g.Do("show");
            Assert.Contains("Home/Version = \"build 1.0\"", home);
            Assert.Contains("Home/Pack = \"current: standart\"", home);
            Assert.Contains("Home/Brilliance = \"Brilliance 0\"", home);
            g.Static("BrilianceController", "AddBrilliance", -3);
            Assert.Contains("Home/Brilliance = \"Brilliance -3\"", g.Do("show"));
            Assert.Contains("Home/DebugBuild = \"debug build\"", home);
            g.Do("click Privacy");
            Assert.Equal("https://example.com/privacy", Url(g));
            g.Do("click FacebookPage");
            Assert.Equal("https://www.facebook.com/YOUR_FACEBOOK_PAGE_ID", Url(g));
            // Each button opens its dialog on top of Menu, with RateUs opening the dialog named
            // Rate. Escape closes it before the next button is tried.
            foreach (string button in new[] { "Shop", "Mail", "RateUs" })
            {
                g.Do("click Home/" + button);
                Assert.StartsWith("scene: Menu\ndialogs: " + (button == "RateUs" ? "Rate" : button), g.Do("show"));
                g.Do("key Escape");
            }
            // Chapters switches to the WorldMap scene, and Map/Home returns to Menu.
            g.Do("click Chapters");
            Assert.Contains("scene: WorldMap", g.Do("show"));
            g.Do("click Map/Home");
            Assert.Contains("scene: Menu", g.Do("show"));
            Assert.DoesNotContain("DebugBuild", Home(new GameRun()).Do("show"));
        }
    }
}
