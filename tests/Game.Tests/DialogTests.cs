using System;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The pause dialog, the back key, and dialogs stacking over each other.
    /// </summary>
    public class DialogTests
    {
        static float TimeScale(GameRun g)
        {
            return (float) g.Static("UnityEngine.Time", "timeScale");
        }

        static object Controller(GameRun g)
        {
            return g.Static("EllaNex.Dialogs.DialogController", "instance");
        }

        [Fact]
        public void Job7_PauseTogglesAreKeptAcrossRunsAndReplayReloadsTheLevel()
        {
            GameRun g = MenuTests.Home(new GameRun());
            g.Do("click Home/Play");
            g.Do("key Escape");
            g.Do("click Canvas/Pause");
            Assert.Contains("dialogs: Pause", g.Do("show"));
            g.Do("click Pause/Music");
            g.Do("click Pause/Sound");

            g.Do("click Pause/Replay");
            Assert.Contains("YesNo/Message = \"Do you want to replay the game ?\"", g.Do("show"));
            object level = Controller(g);
            g.Do("click YesNo/Yes");
            string screen = g.Do("show");
            Assert.Contains("scene: Main", screen);
            Assert.DoesNotContain("Pause/Title", screen);
            Assert.NotSame(level, Controller(g));

            GameRun again = new GameRun(g.Data);
            again.Do("click Play");
            Assert.Equal("False", again.Do("call ButtonMusicToggle.get_IsOn").Trim());
            Assert.Equal("False", again.Do("call ButtonSoundToggle.get_IsOn").Trim());
        }

        [Fact]
        public void Job14_BackKeyClosesADialogGoesBackPausesOrQuitsPerScene()
        {
            GameRun g = new GameRun();
            // The welcome offer moves on to Home, where the daily bonus is open.
            g.Do("key Escape");
            Assert.Contains("dialogs: DailyBonus", g.Do("show"));
            g.Do("key Escape");
            Assert.DoesNotContain("dialogs:", g.Do("show"));

            g.Do("click Home/Chapters");
            Assert.Contains("scene: WorldMap", g.Do("show"));
            g.Do("key Escape");
            Assert.Contains("scene: Menu", g.Do("show"));

            // Level screen: the popup closes, a tapped letter is let go, then the game pauses.
            g.Do("click Home/Play");
            g.Do("key Escape");
            string screen = g.Do("show");
            Assert.DoesNotContain("dialogs:", screen);
            g.Do("word " + Regex.Match(screen, "Pan/Letter/Text = \"(\\w)\"").Groups[1].Value);
            g.Do("key Escape");
            Assert.DoesNotContain("dialogs:", g.Do("show"));
            g.Do("key Escape");
            Assert.Contains("dialogs: Pause", g.Do("show"));
            g.Do("key Escape");
            Assert.DoesNotContain("dialogs:", g.Do("show"));

            // Home with no dialog open: the app quits.
            GameRun again = new GameRun(g.Data);
            again.Do("key Escape");
            Assert.Contains("quit", again.Do("key Escape"));
        }

        [Fact]
        public void DialogFromAButtonStacksOverAnotherAndTimeStopsWhileAnyIsOpen()
        {
            GameRun g = MenuTests.Home(new GameRun(), false);
            Assert.Equal(0f, TimeScale(g));
            int allClosed = 0;
            ((dynamic) Controller(g)).onAllDialogsClosed += (Action) (() => allClosed++);
            g.Do("click DailyBonus/Claim");
            g.Do("wait 2");
            Assert.DoesNotContain("dialogs:", g.Do("show"));
            Assert.Equal(1f, TimeScale(g));
            Assert.Equal(1, allClosed);

            g.Do("click Home/Play");
            g.Do("key Escape");
            g.Do("click Canvas/Pause");
            // The dialog covers the screen beneath it: no tap and no word reach it.
            Assert.StartsWith("covered", g.Do("click Canvas/Hint"));
            g.Do("word ACT");
            Assert.Contains("WordRegion/Line = \"___\"", g.Do("show"));
            g.Do("click Pause/Replay");
            string screen = g.Do("show");
            Assert.Contains("dialogs: YesNo, Pause", screen);
            Assert.DoesNotContain("Pause/Title", screen);
            g.Do("click YesNo/No");
            screen = g.Do("show");
            Assert.Contains("dialogs: Pause", screen);
            Assert.Contains("Pause/Title", screen);
            Assert.Equal(0f, TimeScale(g));

            // A dialog that replaces the Pause dialog: the Pause dialog does not come back after it.
            g.Do("call DialogController.ShowDialog YesNo REPLACE_CURRENT");
            g.Do("click YesNo/No");
            Assert.DoesNotContain("dialogs:", g.Do("show"));

            // Leaving a scene with dialogs open: the next scene starts with time running.
            g.Do("click Canvas/Pause");
            g.Do("click Pause/Home");
            screen = g.Do("show");
            Assert.Contains("scene: Menu", screen);
            Assert.DoesNotContain("dialogs:", screen);
            Assert.Equal(1f, TimeScale(g));
        }
    }
}
