using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Facebook rewards, gifts, invites, leaderboard and cloud save, against the server stand-in.
    /// </summary>
    public class SocialTests
    {
        const string Servers = "Stubs.Servers.GameServers";

        // A data folder whose server stand-in holds a gift from the friend Ann (f1).
        static string WithFriend()
        {
            GameRun setup = new GameRun();
            setup.Static(Servers, "AddAppRequest", "f1", "Ann", "gift");
            return setup.Data;
        }

        // A start logged in as u1, past the reward dialogs that the welcome offer opens.
        static GameRun LoggedIn(string data)
        {
            GameRun g = new GameRun(data, "--fb-user", "u1");
            for (int i = 0; i < 3 && g.Do("show").Contains("dialogs: Bonus"); i++)
            {
                g.Do("click Bonus/Ok");
            }
            return g;
        }

        // From Home: wins the first level, then goes back Home through the pause dialog.
        static void WinLevel(GameRun g)
        {
            g.Do("click Home/Play");
            g.Do("key Escape");
            MenuTests.Solve(g);
            g.Do("click Win/Next");
            g.Do("click Canvas/Pause");
            g.Do("click Pause/Home");
        }

        // A logged-in player past level 1 gains five friends: as the next start changes to Home,
        // both friends tiers are paid, each with its Bonus dialog, and only once.
        [Fact]
        public void Job26_FacebookLabelsLoginAndFriendsRewardsPaidOnce()
        {
            GameRun g = new GameRun(GameRun.NewData(), "--fb-user", "u1");
            Assert.Contains("Bonus/Count = \"+200\"", g.Do("show"));
            g.Do("click Bonus/Ok");
            WinLevel(MenuTests.Home(g));
            string home = g.Do("show");
            Assert.Contains("Home/FacebookId = \"Your id: u1\"", home);
            Assert.Contains("Home/LoginBonus = \"+200\"", home);
            int coins = g.Coins();
            for (int i = 1; i <= 5; i++)
            {
                g.Static(Servers, "AddAppRequest", "f" + i, "Friend " + i, "gift");
            }
            GameRun again = new GameRun(g.Data, "--fb-user", "u1");
            Assert.Contains("dialogs: Mail, Bonus, Bonus", again.Do("show"));
            Assert.Equal(coins + 100 + 500, again.Coins());
            Assert.Equal(coins + 600, new GameRun(g.Data, "--fb-user", "u1").Coins());
        }

        [Fact]
        public void Job27_GiftCollectedAndFriendGiftOnCooldown()
        {
            GameRun g = LoggedIn(WithFriend());
            g.Do("click FreeCoinsOffer/Play");
            string mail = g.Do("show");
            Assert.Contains("dialogs: Mail", mail);
            Assert.Contains("Mail/Gifts/FacebookTopUser/Name = \"Ann\"", mail);
            int coins = g.Coins();
            g.Do("click Gifts/FacebookTopUser/Send");
            Assert.Equal(coins + 60, g.Coins());
            Assert.DoesNotContain("Gifts/FacebookTopUser", g.Do("show"));

            ((List<string>) g.Static("Facebook.Unity.FB", "RequestRecipients")).Add("f1");
            g.Do("click Content/FacebookTopUser/Send");
            string friends = g.Do("show");
            Assert.Contains("Content/FacebookTopUser/Send/Text = \"23h.\"", friends);
            Assert.DoesNotContain("[Canvas/Dialogs/Mail/Friends/Content/FacebookTopUser/Send]", friends);

            // The collected gift is gone from the server: the next start lists only a new one.
            g.Static(Servers, "AddAppRequest", "f2", "Bob", "gift");
            GameRun again = LoggedIn(g.Data);
            again.Do("click FreeCoinsOffer/Play");
            mail = again.Do("show");
            Assert.Contains("Gifts/FacebookTopUser/Name = \"Bob\"", mail);
            Assert.DoesNotContain("Gifts/FacebookTopUser/Name = \"Ann\"", mail);
        }

        [Fact]
        public void Job28_InviteCountsFriendsAndNeedsConnection()
        {
            GameRun g = LoggedIn(WithFriend());
            g.Do("click FreeCoinsOffer/Play");
            g.Do("click Mail/Exit");
            g.Do("key Escape");
            g.Do("click Home/Invite");
            Assert.Contains("Invite/InvitedCount = \"1 friends invited\"", g.Do("show"));

            GameRun offline = MenuTests.Home(new GameRun(GameRun.NewData(), "--offline"));
            offline.Do("click Home/Invite");
            Assert.Contains("dialogs: CheckConnection", offline.Do("show"));
        }

        [Fact]
        public void Job29_LeaderboardTabsAndOwnScore()
        {
            string data = WithFriend();
            GameRun g = LoggedIn(data);
            g.Static(Servers, "Answer", "http://localhost/ratings/raiting_new_result.php?uid=f1&player_name=Ann&global_result=50", null);
            g.Static(Servers, "Answer", "http://localhost/ratings/raiting_new_result.php?uid=b2&player_name=Bob&global_result=40", null);
            g.Do("click FreeCoinsOffer/Play");
            g.Do("key Escape");
            g.Do("key Escape");
            WinLevel(g);
            g.Do("click Home/Leaderboard");
            string global = g.Do("show");
            Assert.Contains("Players/TopPlayer/Name = \"Bob\"", global);
            Assert.Contains("Players/TopPlayerUser/Name = \"User u1\"", global);
            Assert.Contains("Players/TopPlayerUser/Place = \"3.\"", global);
            g.Do("click Leaderboard/Friends");
            string friends = g.Do("show");
            Assert.Contains("Players/TopPlayer/Name = \"Ann\"", friends);
            Assert.DoesNotContain("Bob", friends);
            Assert.Contains("Players/TopPlayerUser/Place = \"2.\"", friends);
        }

        // The cloud save of SyncPlayer: a player who won level 1 logged out logs in for the first
        // time, and a second phone of the same player takes that further save.
        [Fact]
        public void Job30_CloudSaveFurtherSideWins()
        {
            GameRun local = MenuTests.Home(new GameRun());
            WinLevel(local);
            GameRun first = new GameRun(local.Data, "--fb-user", "u1");
            Assert.Contains("scene: Menu", first.Do("show"));
            int coins = first.Coins();

            string phone = GameRun.NewData();
            File.Copy(Path.Combine(first.Data, "servers.json"), Path.Combine(phone, "servers.json"));
            GameRun second = new GameRun(phone, "--fb-user", "u1");
            Assert.Contains("scene: Menu", second.Do("show"));
            Assert.Equal(1, (int) second.Static("Prefs", "get_unlockedLevel"));
            Assert.Equal(coins, second.Coins());
        }
    }
}
