using CoreGameWords;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The level screen (build index 4, "Main"): the word grid, the letter wheel, the top bar, the
    /// offer buttons, the comics, the tutorial and the effects. The services come from Splash.
    /// </summary>
    public static class LevelScene
    {
        public static void Build()
        {
            GameObject canvas = Scenes.Basics();

            MainController main = Host.Build.Node<MainController>("MainController");
            main.musicByWorld = new[] { Music.Type.None };
            Host.Build.Node<GameController>("GameController");

            // Word grid: a swipe on its container scrolls the stages.
            WordRegionContainer container = Host.Build.Node<WordRegionContainer>("Words", canvas);
            container.gameObject.AddComponent<RectTransform>();
            container.minDragDistance = 20;
            WordRegion region = Host.Build.Node<WordRegion>("WordRegion", container.gameObject);
            GameObject line = Engine.NewPrefab("Line");
            region.lineWordPrefab = line.AddComponent<LineWord>();
            region.lineWordPrefab.text = line.AddComponent<Text>();

            // Letter wheel and the finger's line over it.
            Pan pan = Host.Build.Node<Pan>("Pan", canvas);
            // This is a world position, set on the transform and not through a RectTransform.
            pan.transform.position = new Vector3(0, -4, 0);
            GameObject tile = Engine.NewPrefab("Letter");
            pan.symbolPrefab = tile.AddComponent<SymbolObject>();
            pan.symbolPrefab.textObject = Host.Build.Label(tile, "Text");
            pan.symbolPrefab.activateEffect = Host.Build.Node<ParticleSystem>("Effect", tile);
            pan.symbolPrefab.activateScale = 1.2f;
            // Built without a parent, the line drawer sits outside the canvas.
            Host.Build.Node<LineDrawer>("LineDrawer");

            // Top bar.
            Host.Build.Button(canvas, "Pause").gameObject.AddComponent<ButtonPause>();
            Host.Build.Node<FieldLevelLabel>("Level", canvas).gameObject.AddComponent<Text>();
            Text coins = Host.Build.Label(canvas, "Coins", "0");
            coins.gameObject.AddComponent<FieldCurrencyBallance>();
            coins.gameObject.AddComponent<Animator>();
            // Unity throws on a tag that is not defined in the project's tag list, so RubyBalance
            // must exist there.
            coins.gameObject.tag = "RubyBalance";
            Host.Build.Label(canvas, "Brilliance").gameObject.AddComponent<FieldBrilianceLevel>();

            // Prize box: bonus words found toward the target.
            ButtonOpenPrizeBox prizeBox = Host.Build.Button(canvas, "PrizeBox").gameObject.AddComponent<ButtonOpenPrizeBox>();
            // This opens the dialog built under the name "ExtraWord" in GameDialogs.
            prizeBox.dialogType = DialogType.ExtraWord;
            ExtraWord extraWord = Host.Build.Node<ExtraWord>("ExtraWord");
            // The progress label lives on the prize box button, not on the ExtraWord node.
            extraWord.progressText = Host.Build.Label(prizeBox.gameObject, "Progress");

            // Hint button with its cost; the idle hint makes it pulse.
            Button hint = Host.Build.Button(canvas, "Hint");
            hint.gameObject.AddComponent<MyButton>();
            main.hintCostText = Host.Build.Label(hint.gameObject, "Cost");
            Animator hintAnimator = hint.gameObject.AddComponent<Animator>();
            SmartHint smartHint = Host.Build.Node<SmartHint>("SmartHint");
            // The smart hint fires SetTrigger("hint") on the hint button's own Animator.
            smartHint.hintActions.AddPersistentListener(hintAnimator, "SetTrigger", "hint");

            Host.Build.Button(canvas, "AskFriends", main, "AskFriends");

            // Offers.
            GameObject starterPack = Host.Build.Button(canvas, "StarterPack").gameObject;
            // Two components share one button: one opens the dialog, the other holds the counter
            // label.
            starterPack.AddComponent<ButtonOpenDialog>().dialogType = DialogType.StarterPack;
            starterPack.AddComponent<ButtonOpenStarterPack>().counter = Host.Build.Label(starterPack, "Counter");

            Sale sale = Host.Build.Node<Sale>("Sale");
            sale.item = ShopAssets.Sale;
            // The pack has nine levels: the sale starts from level 7.
            sale.SaleLevel = 7;
            ButtonOpenSale saleButton = Host.Build.Button(canvas, "SaleButton").gameObject.AddComponent<ButtonOpenSale>();
            saleButton.dialogType = DialogType.Sale;
            saleButton.counter = Host.Build.Label(saleButton.gameObject, "Counter");

            ButtonOpenRetentionPack retention = Host.Build.Button(canvas, "RetentionPack").gameObject.AddComponent<ButtonOpenRetentionPack>();
            retention.dialogType = DialogType.RetentionChest;
            retention.counter = Host.Build.Label(retention.gameObject, "Counter");
            retention.bonusText = Host.Build.Label(retention.gameObject, "Bonus", "Open");
            // The bonus text and the glow both start hidden.
            retention.bonusText.gameObject.SetActive(false);
            retention.HintEffect = Host.Build.Node("Glow", retention.gameObject);
            retention.HintEffect.SetActive(false);

            // Comics before a chapter's first level; made after MainController so that its Start
            // comes second.
            PrePlayComics comics = Host.Build.Node<PrePlayComics>("Comics", canvas);
            comics.Content = Host.Build.Node("Content", comics.gameObject);
            // Content starts hidden, so the comics show nothing until it is turned on.
            comics.Content.SetActive(false);
            comics.Image = Host.Build.Node<Image>("Page", comics.Content);
            comics.ChapterText = Host.Build.Label(comics.Content, "Chapter");
            comics.QuoteText = Host.Build.Label(comics.Content, "Quote");
            comics.AuthorText = Host.Build.Label(comics.Content, "Author");
            comics.NextButton = Host.Build.Button(comics.Content, "Next", comics, "OnNextButtonClick");
            comics.LoadingIndicator = Host.Build.Node("Loading", comics.Content);

            // Tutorial: level 1 shows how to connect letters, then points at the hint.
            Tutorial tutorial = Host.Build.Node<Tutorial>("Tutorial", canvas);
            // Clicking the background sends "next", which is the first tutorial step's complete
            // action.
            tutorial.background = Host.Build.Button(tutorial.gameObject, "Background", tutorial, "TutorialAction", "next").gameObject;
            tutorial.background.SetActive(false);
            tutorial.text = Host.Build.Label(tutorial.gameObject, "Text");
            tutorial.text.gameObject.SetActive(false);
            GameObject hand = Host.Build.Node("Hand", tutorial.gameObject);
            hand.SetActive(false);
            // Element and object names must match the strings the steps list: "Pan", "Hint" and
            // "Hand".
            tutorial.elements = new[]
            {
                new TutorialElement { name = "Pan", go = pan.gameObject },
                new TutorialElement { name = "Hint", go = hint.gameObject, raycaster = true }
            };
            tutorial.objects = new[] { new TutorialObject { name = "Hand", go = hand } };
            TutorialConfig config = ScriptableObject.CreateInstance<TutorialConfig>();
            config.level = 1;
            config.steps = new[]
            {
                new TutorialStep { background = true, textKey = "TutorialConnect", elements = new[] { "Pan" }, objects = new[] { "Hand" }, completeAction = "next" },
                new TutorialStep { background = true, textKey = "TutorialHint", elements = new[] { "Hint" }, objects = new string[0], completeAction = "hint" }
            };
            tutorial.configs = new[] { config };
            // A hint click sends "hint", the second step's complete action. This listener is added
            // before the word region's Hint, so it runs first.
            hint.onClick.AddPersistentListener(tutorial, "TutorialAction", "hint");
            hint.onClick.AddPersistentListener(region, "Hint");

            Compliment compliment = Host.Build.Node<Compliment>("Compliment", canvas);
            compliment.anim = compliment.gameObject.AddComponent<Animator>();
            compliment.textField = Host.Build.Label(compliment.gameObject, "Text");
            compliment.compliments = new[] { "ComplimentGood", "ComplimentGreat", "ComplimentAmazing", "ComplimentExcellent" };
            compliment.prizeBoxCompliment = "ComplimentPrizeBox";
            compliment.stageCompleted = "ComplimentStage";
            // The compliment starts inactive.
            compliment.gameObject.SetActive(false);
            region.compliment = compliment;

            // Coins flying to the coin label.
            MenuScene.Effects();
        }
    }
}
