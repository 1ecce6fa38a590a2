using System.Collections.Generic;
using CoreGameWords;
using EllaNex.Currency;
using EllaNex.Shop;
using SCore.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The coin and offer dialog prefabs: shop, starter pack, sale, chests, bonus, daily bonus, slot
    /// machine and video reward.
    /// </summary>
    public static class OfferDialogs
    {
        public static List<Dialog> Make()
        {
            // One chest prefab is built here and shared by both chest dialogs.
            GameObject chest = Chest();
            return new List<Dialog>
            {
                Shop(), Offer<StarterPackDialog>("StarterPack", "Starter pack"), Offer<SaleDialog>("Sale", "Sale"), BonusChest(chest), RetentionChest(chest), Bonus(), DailyBonus(),
                SlotChapter(), VideoReward()
            };
        }

        // A shop row: picture, amount, discount and the buy button with its price.
        static T Row<T>(string name, bool sticker) where T : ShopItemView
        {
            GameObject root = Engine.NewPrefab(name);
            T view = root.AddComponent<T>();
            view.img = Build.Node<Image>("Image", root);
            view.amount = Build.Label(root, "Amount");
            view.discount = Build.Label(root, "Discount");
            // Only rows built with a sticker get Sticker and StickerText; the other rows leave
            // both fields unset.
            if (sticker)
            {
                view.Sticker = Build.Node<Image>("Sticker", root);
                view.StickerText = Build.Label(view.Sticker.gameObject, "Text");
            }
            view.button = Build.Button(root, "Buy");
            // The price is a child label of the buy button.
            view.price = Build.Label(view.button.gameObject, "Price");
            return view;
        }

        static Dialog Shop()
        {
            ShopDialog dialog = DialogPrefabs.New<ShopDialog>("Shop");
            Build.Label(dialog.gameObject, "Title", "Shop");
            dialog.itemsContainer = Build.Node("Items", dialog.gameObject).transform;
            // Only coin rows carry a sticker.
            dialog.itemCoinsPrefab = Row<ShopItemCoinsView>("ShopItemCoins", true);
            dialog.itemStarterPrefab = Row<ShopItemStarterView>("ShopItemStarter", false);
            dialog.itemSalePrefab = Row<ShopItemSaleView>("ShopItemSale", false);
            dialog.itemsWithOffset = ShopAssets.Coins;
            dialog.offsetItemsImages = new[]
            {
                ShopAssets.Sprite("coins1"), ShopAssets.Sprite("coins2"), ShopAssets.Sprite("coins3"), ShopAssets.Sprite("coins4"),
                ShopAssets.Sprite("coins5")
            };
            dialog.itemsStarterPack = new[] { ShopAssets.Starter };
            dialog.saleItem = ShopAssets.Sale;
            // Colour parts run from 0 to 1, so the hot sticker is mostly red and the best one
            // mostly green.
            dialog.stickerHotColor = new Color(1f, 0.3f, 0.2f);
            dialog.stickerBestColor = new Color(0.2f, 0.7f, 0.2f);

            // The second wallet's balance.
            Build.Label(dialog.gameObject, "Gems").gameObject.AddComponent<UICurrencyField>();

            // Free coins while the shop is open; its timer runs on unscaled time.
            CoinsMiner miner = Build.Node<CoinsMiner>("Miner", dialog.gameObject);
            // Coins start from the miner's own node.
            miner.startCoinPosition = miner.transform;
            miner.mainHint = Build.Label(miner.gameObject, "Hint");
            miner.timerHint = Build.Label(miner.gameObject, "Timer");
            DialogPrefabs.CloseButton(dialog);
            return dialog;
        }

        // The starter pack and sale offers: apply and deny get their listeners in the dialog's Start.
        static Dialog Offer<T>(string type, string title) where T : Dialog
        {
            // Fields are set by name, so both StarterPackDialog and SaleDialog need fields named
            // starterText, counter, apply and deny.
            T dialog = DialogPrefabs.New<T>(type);
            Build.Label(dialog.gameObject, "Title", title);
            Build.Set(dialog, "starterText", Build.Label(dialog.gameObject, "Text"));
            Build.Set(dialog, "counter", Build.Label(dialog.gameObject, "Counter"));
            Build.Set(dialog, "apply", Build.LabeledButton(dialog.gameObject, "Buy", "Buy"));
            Build.Set(dialog, "deny", Build.LabeledButton(dialog.gameObject, "No", "No, thanks"));
            return dialog;
        }

        // The chest the chest dialogs spin: its lid and body take the texture, and its "open"
        // animation ends in the OpenChest event.
        static GameObject Chest()
        {
            GameObject root = Engine.NewPrefab("Chest");
            Chest chest = root.AddComponent<Chest>();
            // Body comes first, then Lid; both carry a Renderer for the texture.
            chest.materialContainers = new[] { Build.Node<Renderer>("Body", root).gameObject, Build.Node<Renderer>("Lid", root).gameObject };
            root.AddComponent<Animator>().AddEvent("open", "OpenChest");
            return root;
        }

        static List<Texture2D> ChestTextures()
        {
            // New textures are made on every call, so each chest dialog owns its own pair.
            Texture2D wood = new Texture2D(128, 128);
            wood.name = "ChestWood";
            Texture2D gold = new Texture2D(128, 128);
            gold.name = "ChestGold";
            return new List<Texture2D> { wood, gold };
        }

        static AnimationCurve SpinCurve()
        {
            // Keyframe(time, value) gives zero tangents, so the curve eases in and out rather than
            // running straight. Halfway, 0.5 still maps to 0.5.
            return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        }

        static Dialog BonusChest(GameObject chest)
        {
            DialogBonusChest dialog = DialogPrefabs.New<DialogBonusChest>("BonusChest");
            // The chest dialogs take the back key themselves (spin, fast-forward, collect).
            dialog.closeByBackButton = false;
            dialog.titleText = Build.Label(dialog.gameObject, "Title");
            dialog.preSpinText = Build.Label(dialog.gameObject, "PreSpin");
            dialog.chestRotator = Build.Node("Chests", dialog.gameObject).transform;
            dialog.chestPrefab = chest;
            // BonusChest and RetentionChest use the same radius, speed, spin time and curve;
            // change both together to keep them alike.
            dialog.chestsRadius = 2f;
            dialog.speedMultiplier = 1f;
            dialog.avgSpinTime = 3;
            dialog.animationCurve = SpinCurve();
            dialog.chestTextures = ChestTextures();
            dialog.spinButton = Build.LabeledButton(dialog.gameObject, "Spin", "Spin", dialog, "OnSpinButtonClick");
            dialog.rewardUI = Build.Node("Reward", dialog.gameObject);
            dialog.rewardAmount = Build.Label(dialog.rewardUI, "Amount");
            Build.LabeledButton(dialog.rewardUI, "Get", "Get", dialog, "OnGetButtonClick");
            // Hiding the reward panel also hides its Get button until the panel is shown.
            dialog.rewardUI.SetActive(false);
            return dialog;
        }

        static Dialog RetentionChest(GameObject chest)
        {
            RetentionChestDialog dialog = DialogPrefabs.New<RetentionChestDialog>("RetentionChest");
            // Like BonusChest, this dialog handles the back key itself.
            dialog.closeByBackButton = false;
            Build.Label(dialog.gameObject, "Title", "Retention prize");
            dialog.preSpinUI = Build.Node("PreSpin", dialog.gameObject);
            dialog.preSpinText = Build.Label(dialog.preSpinUI, "Text");
            // One row per friends tier the config gives (friendsInviteRewards).
            GameObject tiers = Build.Node("Friends", dialog.preSpinUI);
            List<InviteFriendsItem> items = new List<InviteFriendsItem>();
            // The loop builds exactly three rows, Tier1 to Tier3, whatever the config holds.
            for (int i = 1; i <= 3; i++)
            {
                InviteFriendsItem item = Build.Node<InviteFriendsItem>("Tier" + i, tiers);
                item.friendsCount = Build.Label(item.gameObject, "Count");
                item.rewardAmount = Build.Label(item.gameObject, "Reward");
                items.Add(item);
            }
            // The field is set by name, so it must be called inviteFriendsItems.
            Build.Set(dialog, "inviteFriendsItems", items.ToArray());
            dialog.chestRotator = Build.Node("Chests", dialog.gameObject).transform;
            dialog.chestPrefab = chest;
            dialog.chestsRadius = 2f;
            dialog.speedMultiplier = 1f;
            dialog.avgSpinTime = 3;
            dialog.animationCurve = SpinCurve();
            dialog.chestTextures = ChestTextures();
            dialog.spinButton = Build.LabeledButton(dialog.gameObject, "Spin", "Spin", dialog, "OnSpinButtonClick");
            dialog.rewardUI = Build.Node("Reward", dialog.gameObject);
            dialog.rewardAmount = Build.Label(dialog.rewardUI, "Amount");
            Build.LabeledButton(dialog.rewardUI, "Get", "Get", dialog, "OnGetButtonClick");
            dialog.rewardUI.SetActive(false);
            return dialog;
        }

        static Dialog Bonus()
        {
            DialogBonus dialog = DialogPrefabs.New<DialogBonus>("Bonus");
            dialog.titleText = Build.Label(dialog.gameObject, "Title", "Bonus");
            dialog.bonusCount = Build.Label(dialog.gameObject, "Count");
            Build.LabeledButton(dialog.gameObject, "Ok", "OK", dialog, "Close");
            return dialog;
        }

        // A row of seven day cells.
        static RectTransform Days(GameObject parent, string name)
        {
            RectTransform row = Build.Node<RectTransform>(name, parent);
            // Seven day cells 100 wide fill the row exactly: 7 × 100 = 700.
            row.sizeDelta = new Vector2(700f, 120f);
            return row;
        }

        static Dialog DailyBonus()
        {
            DailyBonusDialog dialog = DialogPrefabs.New<DailyBonusDialog>("DailyBonus");
            Build.Label(dialog.gameObject, "Title", "Daily bonus");

            GameObject day = Engine.NewPrefab("Day");
            day.AddComponent<RectTransform>().sizeDelta = new Vector2(100f, 120f);
            Image bg = day.AddComponent<Image>();
            DailyBonusElement element = day.AddComponent<DailyBonusElement>();
            element.TextDescription = Build.Label(day, "Day");
            element.TextValue = Build.Label(day, "Value");
            GameObject check = Build.Node<Image>("Checked", day).gameObject;
            // The check mark starts hidden.
            check.SetActive(false);
            Build.Set(element, "checkedImage", check);
            Build.Set(element, "bg", bg);
            Build.Set(element, "clearBG", ShopAssets.Sprite("DayLocked"));
            Build.Set(element, "activeBG", ShopAssets.Sprite("DayOpen"));
            dialog.Element = element;

            dialog.MainContainer = Days(dialog.gameObject, "Main");
            dialog.BonusContainer = Days(dialog.gameObject, "Premium");
            // A CanvasGroup lets alpha and interaction be set for the whole premium row at once.
            dialog.BonusContainer.gameObject.AddComponent<CanvasGroup>();
            dialog.BonusMaskContainer = Days(dialog.gameObject, "PremiumLocked");

            dialog.BuyPremiumUI = Build.Node("BuyPremium", dialog.gameObject);
            // Only one description label is given, though the field is an array.
            dialog.BonusDescriptions = new[] { Build.Label(dialog.BuyPremiumUI, "Description") };
            Build.LabeledButton(dialog.BuyPremiumUI, "Subscribe", "Subscribe", dialog, "OnBuyButtonClick");
            dialog.BoughtPremiumUI = Build.Node("Subscribed", dialog.gameObject);
            Build.Label(dialog.BoughtPremiumUI, "Text", "Subscription active");
            // The subscribed panel starts hidden, which leaves the buy panel showing.
            dialog.BoughtPremiumUI.SetActive(false);
            dialog.SubscriptionProductID = ShopAssets.SubscriptionID;

            Build.LabeledButton(dialog.gameObject, "Claim", "Claim", dialog, "Claim");
            return dialog;
        }

        static Dialog SlotChapter()
        {
            SlotMachineDialog dialog = DialogPrefabs.New<SlotMachineDialog>("SlotChapter");
            Build.Set(dialog, "dailyBonusLabel", Build.Label(dialog.gameObject, "Title", "Chapter bonus"));
            List<RawImageEndlessStrip> strips = new List<RawImageEndlessStrip>();
            for (int i = 1; i <= 3; i++)
            {
                RawImageEndlessStrip strip = Build.Node<RawImageEndlessStrip>("Reel" + i, dialog.gameObject);
                strip.image = strip.gameObject.AddComponent<RawImage>();
                // All three reels share the same speed.
                strip.speed = -4f;
                strips.Add(strip);
            }
            Build.Set(dialog, "strips", strips.ToArray());
            Button ok = Build.Button(dialog.gameObject, "Ok", dialog, "ClaimReward");
            Build.Set(dialog, "ok", ok);
            // The label is a child of the OK button.
            Build.Set(dialog, "buttonLabel", Build.Label(ok.gameObject, "Text"));
            return dialog;
        }

        static Dialog VideoReward()
        {
            VideoRewardDialog dialog = DialogPrefabs.New<VideoRewardDialog>("VideoReward");
            Build.Label(dialog.gameObject, "Title", "Watch a video for free coins");
            dialog.rewardAmountText = Build.Label(dialog.gameObject, "Amount");
            Build.LabeledButton(dialog.gameObject, "Watch", "Watch", dialog, "ShowVideo");
            DialogPrefabs.CloseButton(dialog);
            return dialog;
        }
    }
}
