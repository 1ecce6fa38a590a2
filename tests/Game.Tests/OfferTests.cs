using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Coins and offers: level popups, chests, shop, starter pack, sale, retention pack, video reward,
    /// slot machine, coin miner, subscription, second wallet.
    /// </summary>
    public class OfferTests
    {
        // A new player on Home (the daily bonus claimed), with remote config values if given.
        static GameRun Home(string config = null)
        {
            return MenuTests.Home(config == null ? new GameRun() : GameRun.WithConfig(config));
        }

        // Play at a chapter and level (the furthest reached) from Home.
        static GameRun Play(GameRun g, int subWorld, int level)
        {
            foreach (string pref in new[] { "current", "unlocked" })
            {
                g.Do("call Prefs.set_" + pref + "SubWorld " + subWorld);
                g.Do("call Prefs.set_" + pref + "Level " + level);
            }
            g.Do("click Home/Play");
            return g;
        }

        static GameRun Level(int subWorld, int level, string config = null)
        {
            return Play(Home(config), subWorld, level);
        }

        static string Top(string screen)
        {
            Match m = Regex.Match(screen, "dialogs: (\\w+)");
            return m.Success ? m.Groups[1].Value : "";
        }

        static string Text(string screen, string path)
        {
            return Regex.Match(screen, Regex.Escape(path) + " = \"([^\"]*)\"").Groups[1].Value;
        }

        // What a ButtonDialogShow does: DialogController.instance.ShowDialog(type, STACK).
        static void Open(GameRun g, string type)
        {
            object controller = g.Static("EllaNex.Dialogs.DialogController", "instance");
            MethodInfo show = controller.GetType().GetMethods()
                .First(m => m.Name == "ShowDialog" && m.GetParameters()[0].ParameterType == typeof(string));
            show.Invoke(controller, new object[] { type, Enum.ToObject(show.GetParameters()[1].ParameterType, 0), new object[0] });
            g.Do("wait 0.5");
        }

        static void Paid(GameRun g)
        {
            g.Static("UnityEngine.Purchasing.StoreStandIn", "SucceedNextPurchase");
        }

        // Job 8: the level's popup follows the config and the level.
        [Theory]
        [InlineData("{}", 0, 2, "FBPromo")]
        [InlineData("{}", 1, 1, "Rate")]
        [InlineData("{\"starterPackLevel\":2}", 0, 1, "StarterPack")]
        public void Job8_LevelPopupPerConfigAndLevel(string config, int subWorld, int level, string dialog)
        {
            GameRun g = Level(subWorld, level, config);
            Assert.Equal(dialog, Top(g.Do("show")));
        }

        // Job 9: a new chapter's first level offers the chest; Get credits the amount it shows.
        [Fact]
        public void Job9_ChapterChestCreditsShownCoins()
        {
            GameRun g = Level(1, 0);
            Assert.Equal("BonusChest", Top(g.Do("show")));
            g.Do("click BonusChest/Spin");
            g.Do("wait 4");
            int shown = int.Parse(Text(g.Do("show"), "BonusChest/Reward/Amount"));
            int coins = g.Coins();
            g.Do("click BonusChest/Reward/Get");
            Assert.Equal(coins + shown, g.Coins());
            Assert.Equal("", Top(g.Do("show")));
        }

        // Job 16: packs with prices and the starter row; unpaid credits nothing, paid credits the pack.
        [Fact]
        public void Job16_ShopListsPacksAndCreditsOnlyPaidPurchases()
        {
            GameRun g = Home();
            string shop = g.Do("click Home/Shop") + g.Do("show");
            // Each pack at its own price: rows list their amounts, then their prices, in one order.
            string[] amounts = Regex.Matches(shop, "ShopItemCoins/Amount = \"(\\d+)coins\"").Select(m => m.Groups[1].Value).ToArray();
            string[] prices = Regex.Matches(shop, "ShopItemCoins/Buy/Price = \"([^\"]*)\"").Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal("$0.99", prices[Array.IndexOf(amounts, "300")]);
            Assert.Equal("$14.99", prices[Array.IndexOf(amounts, "9000")]);
            Assert.Contains("Items/ShopItemStarter/Amount = \"1500coins\"", shop);
            Assert.DoesNotContain("ShopItemSale", shop);
            // The first coin row is the "Hot" pack of 1800.
            int coins = g.Coins();
            g.Do("click Items/ShopItemCoins/Buy");
            Assert.Equal(coins, g.Coins());
            Paid(g);
            g.Do("click Items/ShopItemCoins/Buy");
            Assert.Equal(coins + 1800, g.Coins());
        }

        // Job 17: the starter pack opens at its level with a countdown; paid, it credits and retires.
        [Fact]
        public void Job17_StarterPackCountdownAndPurchase()
        {
            GameRun g = Level(0, 1, "{\"starterPackLevel\":2}");
            string screen = g.Do("show");
            Assert.Equal("1500 coins = $4.99", Text(screen, "StarterPack/Text"));
            Assert.StartsWith("47:59:", Text(screen, "Canvas/StarterPack/Counter"));
            int coins = g.Coins();
            Paid(g);
            g.Do("click StarterPack/Buy");
            screen = g.Do("show");
            Assert.Equal(coins + 1500, g.Coins());
            Assert.Equal("", Top(screen));
            Assert.DoesNotContain("[Canvas/StarterPack]", screen);
        }

        // Job 18 (and job 8's sale popup): the sale starts at its level with a countdown, adds a shop
        // row, pops up on a later level; paid, it credits and ends.
        [Fact]
        public void Job18_SaleCountdownShopRowPopupAndPurchase()
        {
            GameRun g = new GameRun(GameRun.NewData(), "--fb-user", "u1");
            g.Do("click Bonus/Ok");
            Play(MenuTests.Home(g), 2, 1);
            Assert.StartsWith("23:59:", Text(g.Do("show"), "Canvas/SaleButton/Counter"));
            // The new chapter's chest comes first.
            g.Do("click BonusChest/Spin");
            g.Do("wait 4");
            g.Do("click BonusChest/Reward/Get");
            g.Do("click Canvas/Pause");
            g.Do("click Pause/Home");
            g.Do("click Home/Shop");
            Assert.Contains("Items/ShopItemSale/Amount = \"3000coins\"", g.Do("show"));
            g.Do("click Shop/Close");
            Play(g, 2, 2);
            string screen = g.Do("show");
            Assert.Equal("Sale", Top(screen));
            Assert.Equal("3000 coins = $2.99", Text(screen, "Sale/Text"));
            int coins = g.Coins();
            Paid(g);
            g.Do("click Sale/Buy");
            screen = g.Do("show");
            Assert.Equal(coins + 3000, g.Coins());
            Assert.Equal("", Top(screen));
            Assert.DoesNotContain("[Canvas/SaleButton]", screen);
        }

        // Job 19: at its level the retention prize is open; the chest pays what it shows, then counts down.
        [Fact]
        public void Job19_RetentionChestPaysThenCountsDown()
        {
            GameRun g = Level(0, 1, "{\"retentionPackLevel\":2}");
            g.Do("click RetentionPack");
            Assert.Contains("RetentionChest/PreSpin/Text = \"You can get 35 to 105 coins\"", g.Do("show"));
            g.Do("click RetentionChest/Spin");
            g.Do("wait 4");
            int shown = int.Parse(Text(g.Do("show"), "RetentionChest/Reward/Amount"));
            int coins = g.Coins();
            g.Do("click RetentionChest/Reward/Get");
            Assert.Equal(coins + shown, g.Coins());
            Assert.StartsWith("00:01:", Text(g.Do("show"), "RetentionPack/Counter"));
        }

        // Jobs 16 and 20: closing the shop offers the video when due; the rewarded ad pays videoRewardAmount.
        [Fact]
        public void Job20_ShopCloseOffersVideoThatPays()
        {
            GameRun g = Home("{\"videoMinLevel\":0}");
            g.Do("click Home/Shop");
            g.Do("click Shop/Close");
            string screen = g.Do("show");
            Assert.Equal("VideoReward", Top(screen));
            Assert.Equal("200", Text(screen, "VideoReward/Amount"));
            int coins = g.Coins();
            g.Do("click VideoReward/Watch");
            Assert.Equal(coins + 200, g.Coins());
        }

        // Job 21: the first press spins the reels, the second pays the chapter coins.
        [Fact]
        public void Job21_SlotMachineSpinsThenPays()
        {
            GameRun g = Home();
            g.Do("click Home/Chapters");
            g.Do("click Map/ChapterSlot");
            g.Do("click SlotChapter/Ok");
            Assert.Equal("Claim", Text(g.Do("show"), "SlotChapter/Ok/Text"));
            int coins = g.Coins();
            g.Do("wait 2");
            g.Do("click SlotChapter/Ok");
            Assert.Equal(coins + 10, g.Coins());
        }

        // Job 22: the shop's coin miner pays one coin every three seconds.
        [Fact]
        public void Job22_CoinMinerPaysEveryThreeSeconds()
        {
            GameRun g = Home();
            g.Do("click Home/Shop");
            Assert.Contains("Miner/Hint = \"Get 1 coins every 3 seconds\"", g.Do("show"));
            int coins = g.Coins();
            g.Do("wait 6");
            Assert.Equal(coins + 2, g.Coins());
        }

        // Job 23: the premium row is locked until a subscription is active, then pays too.
        [Fact]
        public void Job23_SubscriptionUnlocksDailyPremiumRow()
        {
            GameRun g = MenuTests.Home(new GameRun(), false);
            string screen = g.Do("show");
            Assert.Contains("DailyBonus/PremiumLocked/Day/Value = \"500\"", screen);
            Assert.DoesNotContain("Subscription active", screen);
            int coins = g.Coins();
            Paid(g);
            g.Do("click DailyBonus/BuyPremium/Subscribe");
            Assert.Contains("DailyBonus/Premium/Day/Value = \"500\"", g.Do("show"));
            g.Do("click DailyBonus/Claim");
            g.Do("wait 1");
            Assert.Equal(coins + 100 + 500, g.Coins());
            Open(g, "DailyBonus");
            Assert.Contains("DailyBonus/Subscribed/Text = \"Subscription active\"", g.Do("show"));
        }

        // Job 24: second wallet shown in the shop, a pack bought with it, level rewards, crafting.
        [Fact]
        public void Job24_WalletPacksLevelRewardsAndCraft()
        {
            GameRun g = Home();
            g.Do("click Home/Shop");
            g.Do("call CurrencyManager.CreditBalance 0 20 Test test");
            Assert.Equal("20", Text(g.Do("show"), "Shop/Gems"));
            g.Do("call ShopInGameManager.BuyPack keys");
            Assert.Equal("10", Text(g.Do("show"), "Shop/Gems"));
            g.Do("call LevelRewardsController.LevelReward 0 3");
            Assert.Equal("6", g.Do("call InventoryManager.GetItemCount key").Trim());
            Assert.Equal("True", g.Do("call CraftManager.Craft chest").Trim());
            Assert.Equal("3", g.Do("call InventoryManager.GetItemCount key").Trim());
            Assert.Equal("1", g.Do("call InventoryManager.GetItemCount chest").Trim());
            // More stars than level 2 has rewards: its three rewards, once.
            g.Do("call LevelRewardsController.LevelReward 1 4");
            g.Do("call LevelRewardsController.LevelReward 1 4");
            Assert.Equal("6", g.Do("call InventoryManager.GetItemCount key").Trim());
        }

        // Rule: an unpaid purchase credits nothing and retires no offer.
        [Fact]
        public void UnpaidPurchasesCreditNothing()
        {
            GameRun g = Level(2, 1, "{\"starterPackLevel\":8}");
            int coins = g.Coins();
            g.Do("click StarterPack/Buy");
            Assert.Equal("StarterPack", Top(g.Do("show")));
            g.Do("click StarterPack/No");
            g.Do("click SaleButton");
            g.Do("click Sale/Buy");
            string screen = g.Do("show");
            Assert.Equal("Sale", Top(screen));
            Assert.Contains("[Canvas/StarterPack]", screen);
            Assert.Contains("[Canvas/SaleButton]", screen);
            Assert.Equal(coins, g.Coins());
        }

        // Rule: starter pack and sale end once their saved end time has passed (the sale at once, both
        // after a restart).
        [Fact]
        public void StarterPackAndSaleExpire()
        {
            GameRun g = Level(2, 1, "{\"starterPackLevel\":8}");
            g.Do("click StarterPack/No");
            string before = g.Do("show");
            Assert.Contains("[Canvas/SaleButton]", before);
            Assert.Contains("[Canvas/StarterPack]", before);
            string past = DateTime.Now.AddSeconds(-1).ToString();
            g.Static("CPlayerPrefs", "SetString", "starterPackRemainingDate", past);
            g.Static("CPlayerPrefs", "SetString", "saleEndDate", past);
            g.Do("wait 0.2");
            Assert.DoesNotContain("[Canvas/SaleButton]", g.Do("show"));

            GameRun again = new GameRun(g.Data);
            string screen = again.Do("show");
            Assert.Contains("scene: Menu", screen);
            Assert.DoesNotContain("[Canvas/Home/StarterPack]", screen);
            Assert.DoesNotContain("[Canvas/Home/Sale]", screen);
            Assert.True((bool) again.Static("StarterPackDialog", "IsStarterPackEnded"));
        }
    }
}
