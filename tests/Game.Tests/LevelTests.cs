/*
 * Checks the level screen end to end. Each test starts the host with GameRun, drives it with the
 * text commands a player would give (click, word, key, wait, call), and reads either the printed
 * screen from "show" or saved prefs through reflection. Enter walks a new player from the welcome
 * offer to the level, then uses Clear to press Escape until no dialog is listed. SetLevel writes
 * the four chapter and level prefs before entering, so a test can start anywhere in the world, and
 * WithConfig switches on features such as stage levels, comics or the tutorial. A second GameRun
 * on the same data folder checks what the first run saved.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The level screen: start, words, finish, prize box, stages, comics, tutorial, ads, ask friends.
    /// </summary>
    public class LevelTests
    {
        // A new player's way to the level screen: the welcome offer, Home (daily bonus), Play.
        static string Enter(GameRun g)
        {
            // The first Play leaves the welcome offer for Home. The two-second wait after Claim
            // lets the daily bonus dialog close before Play is clicked, since an open dialog
            // covers the screen beneath it.
            g.Do("click Play");
            g.Do("click DailyBonus/Claim");
            g.Do("wait 2");
            g.Do("click Play");
            return Clear(g);
        }

        // The back key closes the level's popups.
        static string Clear(GameRun g)
        {
            string screen = g.Do("show");
            // The check comes before each press, because Escape with no dialog open pauses the
            // level. The cap of five presses stops a dialog that Escape cannot close from looping
            // forever; in that case the returned screen still lists it.
            for (int i = 0; i < 5 && screen.Contains("dialogs:"); i++)
            {
                g.Do("key Escape");
                screen = g.Do("show");
            }
            return screen;
        }

        static void SetLevel(GameRun g, int subWorld, int level, int unlockedLevel)
        {
            // Static finds the property setters by their accessor names. The unlocked chapter is
            // set to the current one, so only the level within it can lie ahead of the level
            // played.
            g.Static("Prefs", "set_currentSubWorld", subWorld);
            g.Static("Prefs", "set_unlockedSubWorld", subWorld);
            g.Static("Prefs", "set_currentLevel", level);
            g.Static("Prefs", "set_unlockedLevel", unlockedLevel);
        }

        static int Pref(GameRun g, string name)
        {
            return (int) g.Static("Prefs", "get_" + name);
        }

        static string[] Lines(string screen)
        {
            // Underscores count as word characters, so an unfound line such as ___ or a
            // half-opened AC_ matches too. Lines come back in the order the screen prints them.
            return Regex.Matches(screen, "WordRegion/Line = \"(\\w+)\"").Select(m => m.Groups[1].Value).ToArray();
        }

        [Fact]
        public void Job2_LevelStartShowsLinesLettersAndLabels()
        {
            GameRun g = new GameRun();
            string screen = Enter(g);
            Assert.Contains("scene: Main", screen);
            Assert.Equal(new[] { "___", "___" }, Lines(screen));
            // Sorted so the assertion does not depend on where the pan places each letter.
            string letters = string.Concat(Regex.Matches(screen, "Pan/Letter/Text = \"(\\w)\"").Select(m => m.Groups[1].Value).OrderBy(c => c));
            Assert.Equal("ACT", letters);
            // 120 coins per hint; the two hints in Job2_HintOpensLettersForCoinsElseOffersCoins
            // take 240.
            Assert.Contains("Canvas/Hint/Cost = \"120\"", screen);
            Assert.Contains("Canvas/Level = \"Level 1\"", screen);
            Assert.Contains("Canvas/Coins = \"" + g.Coins() + "\"", screen);

            // A coin label hidden while coins are added shows the new balance when shown again.
            dynamic label = g.Find("FieldCurrencyBallance");
            label.gameObject.SetActive(false);
            // The two nulls fill the method's remaining parameters, since Static picks the method
            // by argument count alone.
            g.Static("CurrencyController", "CreditBalance", 100, null, null);
            label.gameObject.SetActive(true);
            Assert.Contains("Canvas/Coins = \"" + g.Coins() + "\"", g.Do("show"));
        }

        [Fact]
        public void Job3_WordsRevealLinesCountBonusesAndAreRestored()
        {
            GameRun g = new GameRun();
            Enter(g);
            // ACT fills the first line. AT fills no line and counts as a bonus word, giving 1 of
            // the prize box's 5.
            g.Do("word ACT");
            g.Do("word AT");
            string screen = g.Do("show");
            Assert.Equal(new[] { "ACT", "___" }, Lines(screen));
            Assert.Contains("PrizeBox/Progress = \"1/5\"", screen);
            // TAC fills no line and a second AT is not counted again, so the whole printed screen
            // must stay identical.
            g.Do("word TAC");
            g.Do("word AT");
            Assert.Equal(screen, g.Do("show"));

            // A second run on the same data folder restarts the game; the found line comes back
            // from saved progress.
            GameRun again = new GameRun(g.Data);
            screen = Enter(again);
            Assert.Equal(new[] { "ACT", "___" }, Lines(screen));
            // The restored bonus word does not count twice.
            again.Do("word AT");
            Assert.Contains("PrizeBox/Progress = \"1/5\"", again.Do("show"));
        }

        // Job 3: a right answer shows a compliment, the last line of a stage the stage's, and the
        // bonus word that fills the prize box the prize box's.
        [Fact]
        public void Job3_ComplimentsForAnswerStageAndFullPrizeBox()
        {
            // Stage levels put the first four lines of chapter 2, level 2 on the first stage.
            // extraProgress 4 means the next bonus word reaches the target of 5.
            GameRun g = GameRun.WithConfig("{\"ab_stage_levels\":\"true\"}");
            g.Static("Prefs", "set_extraProgress", 4);
            SetLevel(g, 2, 2, 2);
            Enter(g);
            g.Do("word HATE");
            // Which compliment a right answer gets varies, so any of the four is accepted.
            Assert.Matches("Compliment/Text = \"(Good|Great|Amazing|Excellent)\"", g.Do("show"));
            g.Do("word HEAT");
            g.Do("word RATE");
            g.Do("word EARTH");
            // EARTH is the fourth and last line of stage one.
            Assert.Contains("Compliment/Text = \"Stage complete 1\"", g.Do("show"));
            // ART makes 4 + 1 = 5, the prize box target.
            g.Do("word ART");
            Assert.Contains("Compliment/Text = \"Prize box is full\"", g.Do("show"));
        }

        // Job 2 (the hint): HintCost coins open the next letter of the first line not found, and
        // its last letter finds the line; with too few coins the shop opens, or the running
        // starter pack.
        [Fact]
        public void Job2_HintOpensLettersForCoinsElseOffersCoins()
        {
            GameRun g = new GameRun();
            Enter(g);
            int coins = g.Coins();
            // Each hint opens the next letter of the first unfound line: A, then C, for 2 × 120 =
            // 240 coins.
            g.Do("click Canvas/Hint");
            g.Do("click Canvas/Hint");
            Assert.Equal(new[] { "AC_", "___" }, Lines(g.Do("show")));
            Assert.Equal(coins - 240, g.Coins());
            // The third hint opens T, which completes ACT, so the fourth starts on the second line
            // with C.
            g.Do("click Canvas/Hint");
            g.Do("click Canvas/Hint");
            Assert.Equal(new[] { "ACT", "C__" }, Lines(g.Do("show")));

            // 100 coins is below the 120 a hint costs.
            g.Static("CurrencyController", "SetBalance", 100);
            g.Do("click Canvas/Hint");
            Assert.Contains("dialogs: Shop", g.Do("show"));
            g.Do("key Escape");
            // With the starter pack running, the same shortfall opens it instead of the shop.
            g.Static("StarterPackDialog", "StarterPackEnable");
            g.Do("click Canvas/Hint");
            Assert.Contains("dialogs: StarterPack", g.Do("show"));
            // No letter was opened while coins were short.
            Assert.Equal(new[] { "ACT", "C__" }, Lines(g.Do("show")));
        }

        [Fact]
        public void Job4_FinishedLevelShowsWinThenNextLevel()
        {
            GameRun g = new GameRun();
            Enter(g);
            // ACT and CAT are both lines of level 1; the wait lets the win dialog appear.
            g.Do("word ACT");
            g.Do("word CAT");
            g.Do("wait 1.5");
            string screen = g.Do("show");
            Assert.Contains("dialogs: Win", screen);
            // The first of the chapter's three levels is done.
            Assert.Contains("Win/ChapterProgress = \"1/3 Chapter bonus\"", screen);
            // Level indexes start at 0, so finishing level 0 unlocks level 1, which the label
            // shows as Level 2.
            Assert.Equal(1, Pref(g, "unlockedLevel"));
            g.Do("click Win/Next");
            screen = g.Do("show");
            Assert.Contains("Canvas/Level = \"Level 2\"", screen);
            Assert.Contains("Canvas/Brilliance = \"Brilliance 6\"", screen);
            Assert.Equal(new[] { "___", "___" }, Lines(screen));
        }

        // Rule: the last level of a chapter unlocks the next chapter (Next → chapter map); after the
        // last chapter play wraps to the world's first and the unlock stays.
        [Fact]
        public void LevelUnlockMovesToNextChapterAndWraps()
        {
            // With win_redirect on, Next after a chapter's last level goes to the chapter map;
            // level 2 is chapter 0's last.
            GameRun g = GameRun.WithConfig("{\"win_redirect\":\"true\"}");
            SetLevel(g, 0, 2, 2);
            Enter(g);
            g.Do("word ARE");
            g.Do("word EAR");
            g.Do("word ERA");
            g.Do("wait 1.5");
            g.Do("click Win/Next");
            Assert.Contains("scene: WorldMap", g.Do("show"));
            // In the order current chapter, current level, unlocked chapter, unlocked level, both
            // positions move to chapter 1, level 0.
            Assert.Equal(new[] { 1, 0, 1, 0 }, new[] { Pref(g, "currentSubWorld"), Pref(g, "currentLevel"), Pref(g, "unlockedSubWorld"), Pref(g, "unlockedLevel") });

            // Chapter 2, level 2 is the world's last level.
            SetLevel(g, 2, 2, 2);
            // The map's chapter button opens the current level.
            g.Do("click Chapters/Chapter");
            Clear(g);
            foreach (string word in new[] { "HATE", "HEAT", "RATE", "EARTH", "HEART" })
            {
                g.Do("word " + word);
            }
            g.Do("wait 1.5");
            Assert.Contains("dialogs: Win", g.Do("show"));
            // Play wraps to chapter 0, level 0, while the unlock stays at chapter 2, level 2.
            Assert.Equal(new[] { 0, 0, 2, 2 }, new[] { Pref(g, "currentSubWorld"), Pref(g, "currentLevel"), Pref(g, "unlockedSubWorld"), Pref(g, "unlockedLevel") });
        }

        // Rule: a replayed level neither saves nor clears level progress and unlocks nothing.
        [Fact]
        public void ProgressIsSavedOnlyAtTheFurthestLevel()
        {
            GameRun g = new GameRun();
            // Level 1 is the furthest unlocked here, so finding DOG there is saved.
            SetLevel(g, 0, 1, 1);
            Enter(g);
            g.Do("word DOG");

            GameRun again = new GameRun(g.Data);
            // Replays level 0, which lies below the unlocked level 1.
            SetLevel(again, 0, 0, 1);
            Enter(again);
            again.Do("word ACT");
            again.Do("word CAT");
            again.Do("wait 1.5");
            Assert.Contains("dialogs: Win", again.Do("show"));
            // Still 1: finishing a replayed level unlocks nothing.
            Assert.Equal(1, Pref(again, "unlockedLevel"));
            again.Do("click Win/Next");
            string screen = again.Do("show");
            Assert.Contains("Canvas/Level = \"Level 2\"", screen);
            Assert.Contains("Canvas/Brilliance = \"Brilliance 0\"", screen);
            // DOG is still found, so the replay did not clear level 1's saved progress.
            Assert.Equal(new[] { "DOG", "___" }, Lines(screen));
        }

        [Fact]
        public void Job5_PrizeBoxPaysAtTargetKeepsSurplusAndRaisesTarget()
        {
            GameRun g = new GameRun();
            g.Static("Prefs", "set_extraProgress", 10);
            Enter(g);
            // 10 + 1 = 11 bonus words, over the target of 5.
            g.Do("word AT");
            int coins = g.Coins();
            // Tapping the prize box opens the ExtraWord dialog, whose Claim button pays.
            g.Do("click PrizeBox");
            string screen = g.Do("show");
            Assert.Contains("dialogs: ExtraWord", screen);
            g.Do("click ExtraWord/Box/Claim");
            // Paid at the old target 5 (one prize of 60); 11 - 5 = 6 kept; more than ten words so far.
            Assert.Equal(coins + 60, g.Coins());
            Assert.Equal(6, Pref(g, "extraProgress"));
            Assert.Equal(10, Pref(g, "extraTarget"));
            // 6 of 10: no pay.
            g.Do("click ExtraWord/Box/Claim");
            Assert.Equal(coins + 60, g.Coins());
            Assert.DoesNotContain("dialogs:", g.Do("show"));
        }

        // Rule: the target stays 5 until more than ten bonus words were found.
        [Fact]
        public void PrizeBoxTargetStaysFiveUpToTenWords()
        {
            GameRun g = new GameRun();
            g.Static("Prefs", "set_extraProgress", 9);
            Enter(g);
            g.Do("word AT");
            int coins = g.Coins();
            g.Do("click PrizeBox");
            g.Do("click ExtraWord/Box/Claim");
            Assert.Equal(coins + 60, g.Coins());
            // 9 + 1 = 10 words: the box pays once at 5 and keeps the other 5. Ten is not more than
            // ten, so the target stays 5.
            Assert.Equal(5, Pref(g, "extraProgress"));
            Assert.Equal(5, Pref(g, "extraTarget"));
        }

        [Fact]
        public void Job6_SwipeScrollsStages()
        {
            GameRun g = GameRun.WithConfig("{\"ab_stage_levels\":\"true\"}");
            // With stages, chapter 2, level 2 opens on its first stage: three four-letter lines
            // and one five-letter line.
            SetLevel(g, 2, 2, 2);
            Assert.Equal(new[] { "____", "____", "____", "_____" }, Lines(Enter(g)));
            // A drag of -100 scrolls to the next stage, which holds a single five-letter line.
            g.Do("call WordRegionContainer.OnDrag -100");
            Assert.Equal(new[] { "_____" }, Lines(g.Do("show")));
            // A drag of 5 is too short to move back.
            g.Do("call WordRegionContainer.OnDrag 5");
            Assert.Equal(new[] { "_____" }, Lines(g.Do("show")));
            // A drag of 100 returns to the first stage's four lines.
            g.Do("call WordRegionContainer.OnDrag 100");
            Assert.Equal(4, Lines(g.Do("show")).Length);
        }

        [Fact]
        public void Job10_ComicsBeforeTheFirstLevelThenPopup()
        {
            GameRun g = GameRun.WithConfig("{\"ab_comics\":\"true\"}");
            g.Do("click Play");
            g.Do("click DailyBonus/Claim");
            g.Do("wait 2");
            g.Do("click Play");
            // The comics are not listed as a dialog; the HowtoPlay popup comes only after their
            // last page.
            string screen = g.Do("show");
            Assert.Contains("Comics/Content/Quote = \"Every journey starts with a single word.\"", screen);
            Assert.Contains("Comics/Content/Author = \"The narrator\"", screen);
            Assert.DoesNotContain("dialogs:", screen);
            g.Do("click Comics/Content/Next");
            Assert.Contains("Quote = \"Find them all and the road opens.\"", g.Do("show"));
            g.Do("click Comics/Content/Next");
            screen = g.Do("show");
            Assert.DoesNotContain("Comics/", screen);
            Assert.Contains("dialogs: HowtoPlay", screen);
        }

        [Fact]
        public void Job11_TutorialOnLevelOneAndIdleHint()
        {
            GameRun g = GameRun.WithConfig("{\"ab_tutorial\":\"true\"}");
            // With the tutorial on, level 1 starts on its first step.
            string screen = Enter(g);
            Assert.Contains("Tutorial/Text = \"Swipe across the letters to make a word\"", screen);
            // Tapping the background goes to the second step.
            g.Do("click Tutorial/Background");
            Assert.Contains("Tutorial/Text = \"Stuck? Use a hint to open a letter\"", g.Do("show"));
            // Using the hint ends the tutorial.
            g.Do("click Canvas/Hint");
            Assert.DoesNotContain("Tutorial/", g.Do("show"));

            // A timed step still ends after a dialog has hidden the tutorial.
            g = GameRun.WithConfig("{\"ab_tutorial\":\"true\"}");
            Enter(g);
            // Step 1 is the second step, here made to end by itself after 3 seconds.
            g.Find("Tutorial").configs[0].steps[1].waitForSeconds = 3f;
            g.Do("click Tutorial/Background");
            // The Pause dialog hides the tutorial while the 3 seconds run. Escape closes it, and
            // the 4-second wait goes past the step's end.
            g.Do("click Canvas/Pause");
            g.Do("key Escape");
            g.Do("wait 4");
            Assert.DoesNotContain("Tutorial/", g.Do("show"));

            // Idle for more than SmartHint.delayStart: the hint button is told to pulse.
            dynamic main = g.Static("MainController", "instance");
            object text = main.hintCostText;
            // Animator is taken from the run's own stub assembly, because each GameRun loads its
            // own copies of the game and stub types.
            Type animator = text.GetType().Assembly.GetType("UnityEngine.Animator");
            // The animator sits on the hint button, the parent of the cost text.
            dynamic hint = main.hintCostText.transform.parent.GetComponent(animator);
            Assert.False((bool) hint.GetBool("hint"));
            g.Do("wait 11");
            Assert.True((bool) hint.GetBool("hint"));
        }

        // Job 20 (interstitial part): a non-payer whose starter pack is over gets an ad on the level
        // screen, then none for timeBetweenInterstitial minutes.
        [Fact]
        public void Job20_InterstitialOnLevelStart()
        {
            // The starter pack starts at level 1 and lasts no time.
            GameRun g = GameRun.WithConfig("{\"timeBeforeInterstitial\":\"0\",\"starterPackLevel\":\"1\",\"starterPackDuration\":\"0\"}");
            // The ad is shown as soon as the level is entered, and the log records it as loaded.
            Assert.Contains("ShowInterstitial()=  isLoaded= True", StartTests.Log(() => Enter(g)));
            // Records an ad shown one minute ago. The test needs timeBetweenInterstitial to be
            // longer than that, so Next to level 2 shows none.
            g.Static("CPlayerPrefs", "SetString", "interstitialTime", DateTime.Now.AddMinutes(-1).ToString());
            g.Do("word ACT");
            g.Do("word CAT");
            g.Do("wait 1.5");
            Assert.DoesNotContain("ShowInterstitial", StartTests.Log(() => g.Do("click Win/Next")));
            Assert.Contains("Level 2", g.Do("show"));
        }

        [Fact]
        public void Job31_AskFriendsSharesThePuzzle()
        {
            // The --fb-user option starts the run for user u1; this start opens a Bonus popup,
            // which is closed before Enter.
            GameRun g = new GameRun(GameRun.NewData(), "--fb-user", "u1");
            g.Do("click Bonus/Ok");
            Enter(g);
            // The share carries the level's state, with ACT found.
            g.Do("word ACT");
            // A failed request first, which does not block the next one.
            dynamic item = g.Static("EllaNex.Social.Share.Controller.SocialShareManager", "GetItemByID", "ask_friends");
            string server = item.contentURL;
            // Pointing the share item at a missing page makes the first request fail.
            item.contentURL = server.Replace("ask_friends", "missing");
            g.Do("click Canvas/AskFriends");
            g.Do("wait 2");
            // Restores the working page for the second request.
            item.contentURL = server;
            g.Do("click Canvas/AskFriends");
            g.Do("wait 2");
            // The stub's Application keeps the last URL opened, here the share page.
            string url = (string) g.Static("UnityEngine.Application", "lastOpenedURL");
            Assert.StartsWith("https://www.facebook.com/sharer/sharer.php?u=", url);
            // Decoded, the shared page's path and query are
            // ask_friends/ask.php?words=ACT_***&chart=ACT&level=1: the found line is spelled out
            // and the unfound one shows as ***.
            Assert.Contains("ask_friends%2Fask.php%3Fwords%3DACT_***%26chart%3DACT%26level%3D1", url);
        }
    }
}
