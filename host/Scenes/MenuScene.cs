/*
 * Builds the home screen from the shared basics and effects, a HomeController root, and a Home
 * node that holds the menu controls. Small helpers each create a named Button under a parent and
 * attach what it runs. These are a mode change plus a scene index, a scene load by name, or a
 * dialog opened by key. Offers adds the sale and starter pack buttons. Effects is public because
 * MapScene also calls it.
 */
using CoreGameWords;
using CoreGameWords.DailyChallenge;
using EllaNex;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The home screen (build index 1, "Menu").
    /// </summary>
    public static class MenuScene
    {
        public static void Build()
        {
            GameObject canvas = Scenes.Basics();
            Effects();
            Host.Build.Node<HomeController>("HomeController");

            GameObject home = Host.Build.Node("Home", canvas);
            Text coins = Host.Build.Label(home, "Coins", "0");
            coins.gameObject.tag = "RubyBalance";
            coins.gameObject.AddComponent<FieldCurrencyBallance>();
            Host.Build.Label(home, "Brilliance").gameObject.AddComponent<FieldBrilianceLevel>();

            Play(home, "Play", GameController.GAME_MODE.CLASSIC);
            // Scene names passed here must match the names in Scenes.Register, where "WorldMap" is
            // index 2.
            SceneButton(home, "Chapters", "WorldMap");
            // The returned button becomes the parent of the "!" notice label, so the notice sits
            // on the daily challenge button.
            GameObject challenge = SceneButton(home, "DailyChallenge", "DailyChallenge");
            Host.Build.Label(challenge, "Notice", "!").gameObject.AddComponent<DailyChallengeNotifyView>();

            OpenDialog(home, "Shop");
            OpenDialog(home, "Invite");
            OpenDialog(home, "Leaderboard");
            Button mail = Host.Build.Node<Button>("Mail", home);
            // Mail uses ButtonDialogShow with a persistent OnClick listener, as the map's chapter
            // slot does, rather than ButtonOpenDialog.
            ButtonDialogShow showMail = mail.gameObject.AddComponent<ButtonDialogShow>();
            showMail.dialogType = DialogType.Mail;
            mail.onClick.AddPersistentListener(showMail, "OnClick");
            Host.Build.Node<Button>("RateUs", home).gameObject.AddComponent<ButtonOpenDialog>().dialogType = DialogType.Rate;
            Offers(home);

            GameObject settings = Host.Build.Node("Settings", home);
            Host.Build.Node<Button>("Music", settings).gameObject.AddComponent<ButtonMusicToggle>();
            Host.Build.Node<Button>("Sound", settings).gameObject.AddComponent<ButtonSoundToggle>();
            Host.Build.Node<Button>("Rate", settings).gameObject.AddComponent<ButtonRate>();
            Host.Build.Node<Button>("FacebookPage", settings).gameObject.AddComponent<ButtonFacebookPage>();
            Host.Build.Node<Button>("Privacy", settings).gameObject.AddComponent<ButtonOpenUrl>().url = "https://example.com/privacy";

            Host.Build.Label(home, "FacebookId").gameObject.AddComponent<FieldFBuid>();
            Host.Build.Label(home, "LoginBonus").gameObject.AddComponent<FieldFBLoginBonus>();
            Host.Build.Label(home, "Version").gameObject.AddComponent<BuildVersionLabel>();
            Host.Build.Label(home, "Pack").gameObject.AddComponent<CurrentPackLabel>();
            Host.Build.Label(home, "DebugBuild", "debug build").gameObject.AddComponent<EnableInDebugBuild>();
        }

        /// <summary>
        /// The coin and reward effects the dialogs play (EffectsController with its prefabs).
        /// </summary>
        public static void Effects()
        {
            // This object is not passed to DontDestroyOnLoad here, and both the menu and the map
            // scene call this method.
            EffectsController effects = Host.Build.Node<EffectsController>("Effects");
            // Only the coin fly prefab gets a component (RubyFly); the add and huge reward prefabs
            // stay bare.
            effects.coinFlyEffect = Engine.NewPrefab("CoinFly");
            effects.coinFlyEffect.AddComponent<RubyFly>();
            effects.coinAddEffect = Engine.NewPrefab("CoinAdd");
            effects.addHugeRewardEffect = Engine.NewPrefab("HugeReward");
            effects.addHugeRewardTime = 2f;
        }

        /// <summary>
        /// A play button: sets the game mode, then opens the level screen.
        /// </summary>
        public static GameObject Play(GameObject parent, string name, GameController.GAME_MODE mode)
        {
            // Index 4 is the "Main" scene that Scenes.Register builds with LevelScene.Build. The
            // button is returned for callers that add children, though Build ignores the return
            // value.
            GameObject button = Host.Build.Node<Button>(name, parent).gameObject;
            button.AddComponent<ButtonChangeGameMode>().changeToMode = mode;
            button.AddComponent<ButtonPlay>().gotoIndex = 4;
            return button;
        }

        /// <summary>
        /// SceneLoadingComponent stores the scene name, and the button's persistent listener calls
        /// its LoadScene method by name. The button's GameObject is returned so callers can hang
        /// children on it.
        /// </summary>
        static GameObject SceneButton(GameObject parent, string name, string scene)
        {
            Button button = Host.Build.Node<Button>(name, parent);
            SceneLoadingComponent loading = button.gameObject.AddComponent<SceneLoadingComponent>();
            loading.sceneLoading = scene;
            button.onClick.AddPersistentListener(loading, "LoadScene");
            return button.gameObject;
        }

        static void OpenDialog(GameObject parent, string type)
        {
            // The same string names the button object and sets its dialogType.
            EllaNex.Dialogs.ButtonOpenDialog open = Host.Build.Node<Button>(type, parent).gameObject.AddComponent<EllaNex.Dialogs.ButtonOpenDialog>();
            open.dialogType = type;
        }

        /// <summary>
        /// The sale and starter pack buttons with their countdowns; the Sale comes first so that
        /// ButtonOpenSale finds it in Awake.
        /// </summary>
        static void Offers(GameObject home)
        {
            // Sale is a root node, not under Home. Its item is the same ShopAssets.Sale that
            // SplashScene puts in the default shop list.
            Sale sale = Host.Build.Node<Sale>("SaleOffer");
            sale.item = ShopAssets.Sale;

            ButtonOpenSale saleButton = Host.Build.Node<Button>("Sale", home).gameObject.AddComponent<ButtonOpenSale>();
            saleButton.dialogType = DialogType.Sale;
            // Each offer button gets a child "Timer" label as its counter.
            saleButton.counter = Host.Build.Label(saleButton.gameObject, "Timer");

            GameObject starter = Host.Build.Node<Button>("StarterPack", home).gameObject;
            // The starter pack button carries two components: one opens the StarterPack dialog,
            // and the other holds the Timer label as its counter.
            starter.AddComponent<ButtonOpenDialog>().dialogType = DialogType.StarterPack;
            starter.AddComponent<ButtonOpenStarterPack>().counter = Host.Build.Label(starter, "Timer");
        }
    }
}
