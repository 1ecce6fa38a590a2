/*
 * Builds the loading scene and every long-lived service, each on its own root object that Service
 * keeps across scene loads. Services built active start at once. The rest start inactive, and a
 * persistent listener on an earlier service's init event switches each one on. The chain runs save
 * storage, remote config, config and store, ads and level manager, cloud sync and daily challenge,
 * inventory, level rewards and in-game shop, then rate, native promo and cross-promotion.
 * Cross-promotion's completion both ends loading and turns on deep links. The save, sync and
 * ratings clients share one server base and key.
 */
using System.Linq;
using CoreGameWords;
using CoreGameWords.DailyChallenge;
using EllaNex;
using EllaNex.Currency;
using EllaNex.FirebaseSDK;
using EllaNex.Inventory;
using EllaNex.Inventory.Craft;
using EllaNex.Ratings;
using EllaNex.Saves;
using EllaNex.Shop;
using EllaNex.Skins;
using EllaNex.Social.Rewards.Controller;
using EllaNex.Social.Rewards.Model;
using EllaNex.Social.Share.Controller;
using EllaNex.Social.Share.Model;
using SCore;
using SeltaRo.Social.Rewards.Controller;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The loading scene (SCORES.Splash): every service that outlives scenes. Each loading step's
    /// object waits inactive until the step before it reports done (its init event switches the
    /// next one on); the last step calls GameLoader.CompleteLoading.
    /// </summary>
    public static class SplashScene
    {
        // Where the server stand-in answers.
        const string Server = "http://localhost/";
        /// <summary>
        /// Used by the save storage backend and the ratings client.
        /// </summary>
        const string AppId = "wordgame";
        // SyncPlayer keeps its own record on the save server, apart from the save storage's.
        const string SyncAppId = "wordgame-sync";
        /// <summary>
        /// The same key goes to the save backend, SyncPlayer and the ratings client.
        /// </summary>
        const string ServerKey = "wordgame-server";
        /// <summary>
        /// Used as the Android package in the config and the rate manager, and as both
        /// cross-promotion ids.
        /// </summary>
        const string PackageId = "com.example.words";

        public static void Build()
        {
            GameObject canvas = Scenes.Basics();
            Host.Build.Label(canvas, "Loading", "Loading...");
            // GameLoader is a plain scene object, not a Service. Cross-promotion's init event
            // calls its CompleteLoading.
            GameLoader loader = Host.Build.Node<GameLoader>("GameLoader");

            // These three start at once, and no loading step waits on them.
            Service("CoroutineManager").AddComponent<CoroutineManager>();
            Service("Sound").AddComponent<Sound>();
            Service("SocialManager").AddComponent<SocialManager>();

            // Key containers of the save storage.
            GameObject gameSave = Service("GameSave");
            // Seven int keys and one string key are joined into one array. "current_total_level"
            // is also the storage sync key, and "briliance_level" is the ratings score key.
            gameSave.AddComponent<GameSave>().saveKeys = Keys(KeyType.Int, "current_total_level", "briliance_level", "TutorialLvl",
                "Comics_Last", "social_reward_login", "social_reward_friends_count", "in_app_purchase_max")
                .Concat(Keys(KeyType.String, "Rate_Cooldown")).ToArray();
            GameObject currency = Service("Currency");
            currency.AddComponent<CurrencyManager>().currencyTypes = new[] { "gems" };
            // Inventory is built inactive yet is handed to the save storage as a key container
            // below. It is only switched on in step 5.
            GameObject inventory = Service("Inventory", false);
            // The key and chest prefabs are reused by the craft recipe further down.
            InventoryItem key = Item("key");
            InventoryItem chest = Item("chest");
            InventoryManager inventoryManager = inventory.AddComponent<InventoryManager>();
            inventoryManager.categories = new[] { new InventoryCategory { name = "items", items = new[] { key, chest } } };

            // Step 1: the save storage, local first (0 = higher priority), then the save server.
            GameObject storage = Service("SaveStorage");
            // IServiceLoadingStep is added to six step objects: save storage, remote config,
            // in-game shop, rate, native promo and cross-promotion.
            storage.AddComponent<IServiceLoadingStep>();
            SaveStorageManager storageManager = storage.AddComponent<SaveStorageManager>();
            SaveStorageSocialBackend backend = storage.AddComponent<SaveStorageSocialBackend>();
            backend.app_id = AppId;
            backend.server_key = ServerKey;
            backend.server_request_url = Server + "save/";
            storageManager.saveStorages = new ISaveStorage[] { storage.AddComponent<SaveStoragePlayerPrefs>(), backend };
            storageManager.keyContainers = new[] { gameSave, currency, inventory };
            storageManager.syncKey = "current_total_level";

            // Step 2: remote config; then the config it fills and the store.
            GameObject remote = Service("RemoteConfig", false);
            remote.AddComponent<IServiceLoadingStep>();
            FirebaseRemoteConfigManager remoteConfig = remote.AddComponent<FirebaseRemoteConfigManager>();
            // The listener calls GameObject.SetActive(true) by name. An inactive object runs none
            // of its components' Awake or OnEnable until then, and that holds each later step
            // back.
            storageManager.OnInitActions.AddPersistentListener(remote, "SetActive", true);

            GameObject config = Service("Config", false);
            Config(config.AddComponent<ConfigController>());
            RemoteConfigComponent remoteVars = config.AddComponent<RemoteConfigComponent>();
            // Each remote key and field name are the same string, so every remote key also names
            // the ConfigController member it fills.
            remoteVars.targetComponent = config.GetComponent<ConfigController>();
            remoteVars.remoteVars = new[]
            {
                "win_redirect", "starter_pack_promo", "ab_tutorial", "ab_words_only_stage", "ab_stage_levels",
                "ui_progress_bar_level", "ab_comics", "ab_wrong_witch", "cross_promo", "bank_offset", "StartCoins",
                "HintCost", "BonusWordsPrize", "CoinsPerWord", "minLevelForReward", "friendGiftCoins", "CoinsForDaily",
                "CoinsForChapter", "minutesBetweenRetentionPack", "retentionPackLevel", "retentionReward",
                "starterPackCoins", "starterPackDuration", "starterPackLevel", "starterPackOnHintButton",
                "dailyBonusInitial", "dailyBonusIncrement", "dailyBonusMaxDays", "dailyBonusMultiplier",
                "firstPromoAtLvl", "videoRewardAmount", "videoCooldownMin", "videoMinLevel", "timeBeforeInterstitial",
                "timeBetweenInterstitial"
            }.Select(f => new RemoteVar { remote_key = f, field_name = f }).ToArray();
            // Config and store are both switched on by remote config's init event.
            remoteConfig.OnInitActions.AddPersistentListener(config, "SetActive", true);

            GameObject store = Service("Store", false);
            Purchaser purchaser = store.AddComponent<Purchaser>();
            purchaser.iapItems = ShopAssets.Products();
            foreach (IAPItem product in purchaser.iapItems)
            {
                // Each product's manual price is stored under its product ID before the store
                // object becomes active.
                UnityEngine.Purchasing.StoreStandIn.Catalogue[product.productID] = product.priceManual;
            }
            purchaser.clientPurchaseAnalytics = true;
            PurchaseBackendAnalytics check = store.AddComponent<PurchaseBackendAnalytics>();
            check.androidValidationUrl = Server + "purchase_check/validate.php";
            check.iosValidationUrl = Server + "purchase_check/validate_ios.php";
            store.AddComponent<LTVCounters>().LtvCounters = new[] { 5, 10, 20, 50, 100 };
            remoteConfig.OnInitActions.AddPersistentListener(store, "SetActive", true);

            GameObject subscriptions = Service("Subscriptions");
            // The subscription uses ShopAssets.Subscription's product ID, the same asset that Shop
            // places in the default list, with Days set to 30.
            subscriptions.AddComponent<SubscriptionsManager>().subscriptions = new[]
            {
                new Subscription { ID = "daily_bonus", ProductID = ShopAssets.Subscription.productID, Days = 30 }
            };
            subscriptions.AddComponent<SubscriptionEvents>();
            Shop();
            // Ads is built inactive. The purchaser's init event first activates it and then calls
            // its Init.
            AdMobController ads = Service("Ads", false).AddComponent<AdMobController>();

            // Step 3: after the store, the ads platform and the level pack.
            purchaser.OnInitActions.AddPersistentListener(ads.gameObject, "SetActive", true);
            purchaser.OnInitActions.AddPersistentListener(ads, "Init");
            GameObject levels = Service("LevelManager", false);
            LevelManager levelManager = levels.AddComponent<LevelManager>();
            levelManager.level_pack = "standart";
            purchaser.OnInitActions.AddPersistentListener(levels, "SetActive", true);

            // Step 4: the cloud save (it checks levels against the pack) and the daily challenge.
            GameObject sync = Service("SyncPlayer", false);
            SyncPlayer syncPlayer = sync.AddComponent<SyncPlayer>();
            syncPlayer.app_id = SyncAppId;
            syncPlayer.server_key = ServerKey;
            syncPlayer.server_request_url = Server + "save/";
            syncPlayer.sceneAfterInGameSync = "Menu";
            GameObject challenge = Service("DailyChallengeManager", false);
            challenge.AddComponent<DailyChallengeManager>();
            // LevelManager's event is OnInitCompleted, not OnInitActions; both the sync and the
            // daily challenge wait on it.
            levelManager.OnInitCompleted.AddPersistentListener(sync, "SetActive", true);
            levelManager.OnInitCompleted.AddPersistentListener(challenge, "SetActive", true);

            // Step 5: inventory, then level rewards, crafting and the in-game shop.
            syncPlayer.OnInitComplete.AddPersistentListener(inventory, "SetActive", true);
            // Step 5 begins when SyncPlayer's init event switches the inventory on. The
            // inventory's own init then activates rewards and the in-game shop.
            GameObject rewards = Service("LevelRewards", false);
            LevelRewardsController rewardsController = rewards.AddComponent<LevelRewardsController>();
            // Resources.Load returns null when no TextAsset exists at Config/LevelRewards.
            rewardsController.levelRewardsConfig = Resources.Load<TextAsset>("Config/LevelRewards");
            // One recipe: three keys craft one chest.
            rewards.AddComponent<CraftManager>().craftRecipes = new[]
            {
                new CraftRecipe
                {
                    itemToCraft = new RecipeItem { item = chest, amount = 1 },
                    items = new[] { new RecipeItem { item = key, amount = 3 } }
                }
            };
            GameObject inGameShop = Service("ShopInGame", false);
            inGameShop.AddComponent<IServiceLoadingStep>();
            // One pack: three keys for a price of 10 in currency id 0.
            inGameShop.AddComponent<ShopInGameManager>().Packs = new[]
            {
                new SIGPacks { PackID = "keys", Items = new[] { new ItemAmount { ItemID = "key", Amount = 3 } }, CurrencyID = 0, CurrencyPrice = 10 }
            };
            inventoryManager.OnInitActions.AddPersistentListener(rewards, "SetActive", true);
            inventoryManager.OnInitActions.AddPersistentListener(inGameShop, "SetActive", true);

            // Step 6: rate, native promo and cross-promotion; cross-promotion ends the loading.
            GameObject rate = Service("Rate", false);
            rate.AddComponent<IServiceLoadingStep>();
            rate.AddComponent<RateManager>().androidPackageID = PackageId;
            GameObject nativePromo = Service("NativePromo", false);
            nativePromo.AddComponent<IServiceLoadingStep>();
            nativePromo.AddComponent<NativePromoManager>();
            GameObject crossPromo = Service("CrossPromo", false);
            crossPromo.AddComponent<IServiceLoadingStep>();
            CrossPromoController promo = crossPromo.AddComponent<CrossPromoController>();
            promo.appCrossPromoUrl = Server + "cross_promo/";
            promo.crossPromoIdAndroid = PackageId;
            promo.crossPromoIdIOS = PackageId;
            // Rate, native promo and cross-promotion start together once level rewards finish, but
            // only cross-promotion's completion is waited on.
            rewardsController.OnInitActions.AddPersistentListener(rate, "SetActive", true);
            rewardsController.OnInitActions.AddPersistentListener(nativePromo, "SetActive", true);
            rewardsController.OnInitActions.AddPersistentListener(crossPromo, "SetActive", true);
            // CompleteLoading and the deep links below hang on this same OnInitCompleted event.
            promo.OnInitCompleted.AddPersistentListener(loader, "CompleteLoading");

            // Deep links are answered once the game has loaded.
            GameObject links = Service("DeepLinks", false);
            // One SceneLoadingComponent serves both link handlers, and each link's actions call
            // its LoadScene to open "DailyChallenge".
            SceneLoadingComponent toChallenge = links.AddComponent<SceneLoadingComponent>();
            toChallenge.sceneLoading = "DailyChallenge";
            FirebaseDeepLink dynamicLink = new FirebaseDeepLink { url = "https://words.example.com/daily" };
            dynamicLink.actions.AddPersistentListener(toChallenge, "LoadScene");
            links.AddComponent<FirebaseDeepLinksManager>().links = new[] { dynamicLink };
            FacebookDeepLink appLink = new FacebookDeepLink { url = "words.example.com/daily" };
            appLink.actions.AddPersistentListener(toChallenge, "LoadScene");
            links.AddComponent<FacebookDeepLinksManager>().links = new[] { appLink };
            promo.OnInitCompleted.AddPersistentListener(links, "SetActive", true);

            Service("OneSignal").AddComponent<OneSignalInitializer>();
            // Global and friends ratings both read "briliance_level", one of the int save keys.
            RatingsManager ratings = Service("Ratings").AddComponent<RatingsManager>();
            ratings.globalScoreKey = "briliance_level";
            ratings.friendsScoreKey = "briliance_level";
            ratings.app_id = AppId;
            ratings.server_key = ServerKey;
            ratings.server_request_url = Server + "ratings/";
            Social();
            Skins();
            Comics();
            DebugConsole();
        }

        // A root object kept across scenes.
        static GameObject Service(string name, bool active = true)
        {
            // The object is made with no parent, as DontDestroyOnLoad acts on root objects. Active
            // is false for objects that a loading step switches on later.
            GameObject go = Host.Build.Node(name);
            go.SetActive(active);
            Object.DontDestroyOnLoad(go);
            return go;
        }

        static SaveKey[] Keys(KeyType type, params string[] keys)
        {
            // Makes one SaveKey per name, all of the given type, in argument order.
            return keys.Select(k => new SaveKey { key = k, keyType = type }).ToArray();
        }

        static InventoryItem Item(string id)
        {
            // Each item is a new prefab whose id equals its name.
            InventoryItem item = Engine.NewPrefab(id).AddComponent<InventoryItem>();
            item.id = id;
            return item;
        }

        static void Config(ConfigController config)
        {
            config.androidPackageID = PackageId;
            config.facebookPageID = "YOUR_FACEBOOK_PAGE_ID";
            config.starterPackID = ShopAssets.Starter.productID;
            // Special dialogs are tied to levels 1, 3 and 5: how to play, Facebook promo and rate.
            config.specialDialogs = new[]
            {
                new DialogConfig { dialog = DialogType.HowtoPlay, lvl = 1 },
                new DialogConfig { dialog = DialogType.FBPromo, lvl = 3 },
                new DialogConfig { dialog = DialogType.Rate, lvl = 5 }
            };
            // Invite rewards grow with friend count: 1 friend gives 50, 3 give 150 and 5 give 300.
            config.friendsInviteRewards = new[]
            {
                new FriendsReward { count = 1, reward = 50 },
                new FriendsReward { count = 3, reward = 150 },
                new FriendsReward { count = 5, reward = 300 }
            };
        }

        // The one shop for the whole run: every real-money item asset.
        static void Shop()
        {
            // One "default" list holds every coin pack, then the sale, starter pack and
            // subscription. Cast lets the coin items join the ShopItem array.
            ShopManager shop = Service("Shop").AddComponent<ShopManager>();
            shop.ShopRealPresets = new[]
            {
                new ShopItemList
                {
                    ListName = "default",
                    Items = ShopAssets.Coins.Cast<ShopItem>()
                        .Concat(new ShopItem[] { ShopAssets.Sale, ShopAssets.Starter, ShopAssets.Subscription }).ToArray()
                }
            };
        }

        static void Social()
        {
            GameObject social = Service("SocialRewards");
            SocialRewardsManager rewards = social.AddComponent<SocialRewardsManager>();
            rewards.loginReward = 200;
            // The sharing reward id "ask_friends" matches the share item id below.
            rewards.sharingRewards = new[] { new RewardSharingItem { id = "ask_friends", reward = 50 } };
            // Friend count rewards are 100 for 1 friend and 500 for 5. They are separate from the
            // config's invite rewards.
            rewards.friendsRewards = new[]
            {
                new RewardFriendsCountItem { count = 1, reward = 100 },
                new RewardFriendsCountItem { count = 5, reward = 500 }
            };
            social.AddComponent<SocialRewardsResultManager>();
            social.AddComponent<SocialShareManager>().items = new[]
            {
                new SocialShareItem { id = "ask_friends", contentURL = Server + "ask_friends/ask.php" }
            };
        }

        static void Skins()
        {
            GameObject skins = Service("Skins");
            SkinManager manager = skins.AddComponent<SkinManager>();
            // These two ids are the ones OfferScene's remote switcher picks between.
            Host.Build.Set(manager, "skinImages", new[] { "offer_day", "offer_night" }
                .Select(id => new SkinImage { Id = id, Image = ShopAssets.Sprite(id) }).ToList());
            // Each skin font is a new Font named after its id.
            Host.Build.Set(manager, "skinFonts", new[] { "title" }
                .Select(id => new SkinFont { Id = id, FontType = new Font { name = id } }).ToList());
            Host.Build.Set(manager, "skinTextColors", new[] { new SkinTextColor { Id = "title", Color = Color.yellow } }.ToList());
            // This prefab with its Gift label backs the "gift" skin id that OfferScene's gift node
            // uses.
            GameObject gift = Engine.NewPrefab("Gift");
            Host.Build.Label(gift, "Label", "Gift");
            Host.Build.Set(manager, "skinGameObjects", new[] { new SkinGameObject { Id = "gift", Prefab = gift } }.ToList());

            // ArtSkinManager takes sprite arrays by role. Backgrounds and blurred level
            // backgrounds have two entries each, and the other roles have one.
            ArtSkinManager art = skins.AddComponent<ArtSkinManager>();
            art.backgrounds = new[] { ShopAssets.Sprite("menu_bg_0"), ShopAssets.Sprite("menu_bg_1") };
            art.backgroundsBlur = new[] { ShopAssets.Sprite("level_bg_0"), ShopAssets.Sprite("level_bg_1") };
            art.cells = new[] { ShopAssets.Sprite("cell") };
            art.cellFloor = new[] { ShopAssets.Sprite("cell_floor") };
            art.cellComplited = new[] { ShopAssets.Sprite("cell_done") };
            art.chests = new[] { ShopAssets.Sprite("chest") };
            art.characterLobby = new[] { ShopAssets.Sprite("character") };
        }

        static void Comics()
        {
            GameObject comics = Service("Comics");
            // The comics config comes from Resources. The image loader is given the folder names
            // "Comics" and "ComicsCache".
            comics.AddComponent<ComicsLoader>().ComicsConfig = Resources.Load<TextAsset>("Comics/ComicsConfig");
            ImagePackLoader images = comics.AddComponent<ImagePackLoader>();
            images.ImageLocalStorage = "Comics";
            images.ImageCacheFolder = "ComicsCache";
        }

        // The test panel: on in debug builds only.
        static void DebugConsole()
        {
            // Built through Service like the others, so the panel stays across scenes, and it has
            // its own Canvas.
            GameObject root = Service("DebugConsole");
            root.AddComponent<Canvas>();
            root.AddComponent<EnableInDebugBuild>();
            CoreGameWords.DebugConsole console = root.AddComponent<CoreGameWords.DebugConsole>();
            // Each Button call names the DebugConsole method to run as a string. GoTolvl and
            // SetLevelPack also get the input field built just above them.
            Host.Build.Button(root, "DeleteSave", console, "DeleteSave");
            Host.Build.Button(root, "OpenAllLevels", console, "OpenAllLevels");
            InputField level = Host.Build.Node<InputField>("Level", root);
            Host.Build.Button(root, "GoToLevel", console, "GoTolvl", level);
            InputField pack = Host.Build.Node<InputField>("LevelPack", root);
            Host.Build.Button(root, "SetLevelPack", console, "SetLevelPack", pack);
            Host.Build.Button(root, "Coins", console, "GetCoins");
            Host.Build.Button(root, "DeleteNotifications", console, "DeleteNotifications");
            Host.Build.Button(root, "TestNotification", console, "TestNotification");
        }
    }
}
