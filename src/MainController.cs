/*
 * Drives the game scene. Awake publishes the static instance, and Start starts the game, shows the
 * hint cost and keeps the screen awake. Start then runs checks that enable the starter pack and
 * sales, record the first launch date, may show an interstitial ad, and fill a static dialog
 * queue. One queued dialog is then shown, either at once or after a chapter's comics close. The
 * set GameLoader.alreadyShownToday keeps a dialog type from being queued again while it holds that
 * type. AskFriends builds a request URL from the current board, fetches an image, then shares the
 * URL.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SCore;
using CoreGameWords;
using Facebook.Unity;

public class MainController : BaseController
{
    public Text hintCostText;

    /// <summary>
    /// Static, so it outlives this object: ShowSpecialDialogs takes only one entry per call, and
    /// the rest wait for a later Start.
    /// </summary>
    private static Queue<DialogType> dialogPool = new Queue<DialogType>();

    public Music.Type[] musicByWorld;

    public static MainController instance;

    protected override void Awake()
    {
        base.Awake();
        // Each new controller's Awake replaces the static reference, so it points at the latest
        // scene's controller.
        instance = this;
    }

    protected override void Start()
    {
        base.Start();

        GameController.Instance.StartGame();

        hintCostText.text = ConfigController.Instance.HintCost.ToString();

        // Restored to the system setting in OnDestroy.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// These checks fill the dialog queue before ShowSpecialDialogs reads it below.
		CheckForFirstPromo();
		CheckForRetention();
		CheckForFirstLaunch();
		CheckForSales();

		CheckForAds();
		CheckForSpecialDialogs();

        // On the first level of a sub-world that has a matching comics chapter (sub-world + 1),
        // the A/B comics flag defers the dialog until the comics close.
        if (ConfigController.Instance.ab_comics && Prefs.currentLevel == 0 && EllaNex.ComicsLoader.Instance.ContainsChapter(Prefs.currentSubWorld + 1))
        {
            PrePlayComics.OnComicsClosed += ShowSpecialDialogs;
        }
        else
        {
            ShowSpecialDialogs();
        }
    }


    private bool askFriendRuned;
    private string askFriendUrlRequest;
    private string askFriendImageUrl;

    /// <summary>
    /// Shows the head of the queue, if any. The handler then removes itself from the comics event,
    /// so one comics close shows one dialog.
    /// </summary>
    void ShowSpecialDialogs()
    {
        if (dialogPool.Count > 0)
        {
            DialogType dialog = dialogPool.Dequeue();
            if (dialog == DialogType.BonusChest)
            {
                DialogBonusChest dialogChest = DialogController.instance.ShowDialog(DialogType.BonusChest, DialogShow.STACK) as DialogBonusChest;
                int coins = ConfigController.Instance.CoinsForChapter;
                // Integer Random.Range excludes the maximum: coins 40 gives 20 to 60.
                int rand = UnityEngine.Random.Range(coins - coins/2, coins + coins/2 + 1);
                dialogChest.SetUpBonus(5, rand, CurrencyController.REASON.reward, "ChapterBonusTitle", (coins - coins/2).ToString(),(coins + coins/2).ToString());
            }
            else
                DialogController.instance.ShowDialog(dialog, DialogShow.STACK);
        }
        PrePlayComics.OnComicsClosed -= ShowSpecialDialogs;
    }

    /// <summary>
    /// Uses two timers held as strings in CPlayerPrefs: the gap since the last interstitial, and
    /// the time since the stored startup time. Both config values are minutes, because TimeSpan(0,
    /// 0, m, 0) is days, hours, minutes, seconds.
    /// </summary>
    private void CheckForAds()
    {
        
        bool showInterstitial = true;
        //check interstitial timer
        if (!String.IsNullOrEmpty(CPlayerPrefs.GetString("interstitialTime")))
        {
            var savedTime = DateTime.Parse(CPlayerPrefs.GetString("interstitialTime"));
            // Example: with timeBetweenInterstitial 3, an ad shown two minutes ago blocks this
            // one.
            if ((DateTime.Now - savedTime) < new TimeSpan(0, 0, ConfigController.Instance.timeBetweenInterstitial,0))
            {
                showInterstitial = false;
            }
        }

        //get interstitial timer startup

        DateTime startupTime = DateTime.Now;

        // With no stored startup time, startupTime stays at now, so startupDiff is about zero and
        // no ad shows on this pass.
        if (CPlayerPrefs.HasKey("startupTime") && !String.IsNullOrEmpty(CPlayerPrefs.GetString("startupTime")))
        {
            startupTime = DateTime.Parse(CPlayerPrefs.GetString("startupTime"));
        }
        else
        {
            GameLoader.StartupTimer();
        }

        TimeSpan startupDiff = DateTime.Now - startupTime;



        // Needs a non-paying player, an ended starter pack, enough time since startup, the gap
        // above and enabled ads. The show time is stored only when an ad is requested.
        if (!CPlayerPrefs.GetBool("isPayer", false) && StarterPackDialog.IsStarterPackEnded() &&
            startupDiff > new TimeSpan(0, 0, ConfigController.Instance.timeBeforeInterstitial, 0) && showInterstitial && AdsManager.IsEnabled())
        {
            AdsManager.ShowAd(AdsManager.ADSTYPES.INTERSTITIAL);
            CPlayerPrefs.SetString("interstitialTime", DateTime.Now.ToString());
        }
    }

    void CheckForSales()
    {

        // GetNumCurrenLevel looks zero-based here, so adding one gives the one-based level that
        // every check in this class compares against config.
        int lastLvl = LevelManager.GetNumCurrenLevel(Prefs.currentWorld, Prefs.currentSubWorld, Prefs.currentLevel) + 1;


        // The promo flag enables the starter pack at any level; otherwise it needs
        // starterPackLevel.
        if (ConfigController.Instance.starter_pack_promo)
        {
            StarterPackDialog.StarterPackEnable();
        }
		else if (lastLvl >= ConfigController.Instance.starterPackLevel)
		{
		    StarterPackDialog.StarterPackEnable();
		}

        if(SaleManager.CurrentSale != null && SaleManager.CurrentSale.SaleEnabled && lastLvl >= SaleManager.CurrentSale.SaleLevel)
        {
            SaleManager.CurrentSale.TryEnableSale();
        }
    }
    
	/// <summary>
	/// Writes the date only when none is stored, so later launches keep the first one.
	/// </summary>
	void CheckForFirstLaunch()
    {
        if (String.IsNullOrEmpty(CPlayerPrefs.GetString("firstLaunchDate")))
        {
            CPlayerPrefs.SetString("firstLaunchDate", DateTime.Now.ToString());
        }
    }

    void CheckForRetention()
    {
        int lastLvl = LevelManager.GetNumCurrenLevel(Prefs.currentWorld, Prefs.currentSubWorld, Prefs.currentLevel) + 1;

        // The persisted flag makes the countdown reset happen only once, when the level first
        // reaches retentionPackLevel.
        if (!CPlayerPrefs.GetBool("retentionPackIsActive", false) && lastLvl >= ConfigController.Instance.retentionPackLevel)
        {
            CPlayerPrefs.SetBool("retentionPackIsActive", true);
            RetentionPackDialog.ResetCountDown();
        }
    }

    public void CheckForFirstPromo()
    {
        int lastLvl = LevelManager.GetNumCurrenLevel(Prefs.currentWorld, Prefs.currentSubWorld, Prefs.currentLevel) + 1;

        if (lastLvl == ConfigController.Instance.firstPromoAtLvl)
        {
        }
    }

    /// <summary>
    /// Queues in this order: config dialogs for this level, the starter pack, the chapter chest,
    /// rate, Facebook promo and sale. Only the front one is shown per Start.
    /// </summary>
    public void CheckForSpecialDialogs()
    {
        int lastLvl = LevelManager.GetNumCurrenLevel(Prefs.currentWorld, Prefs.currentSubWorld, Prefs.currentLevel) + 1;

		// The checks below use break, not continue, so one skipped entry also drops every later
		// config entry for the same level.
		foreach(var special in ConfigController.Instance.specialDialogs)
		{
			if (special.lvl == lastLvl)
			{

				if (special.dialog == DialogType.StarterPack && ConfigController.Instance.starter_pack_promo)
					break;
				if (special.dialog == DialogType.HowtoPlay && ConfigController.Instance.ab_tutorial)
					break;
					
				if (special.dialog == DialogType.Rate && (!RateDialog.IsAvailable() || CUtils.IsGameRated() || GameLoader.alreadyShownToday.Contains(DialogType.Rate)))
					break;

				if (special.dialog == DialogType.FBPromo && GameLoader.alreadyShownToday.Contains(DialogType.FBPromo))
					break;

				dialogPool.Enqueue(special.dialog);
				GameLoader.alreadyShownToday.Add(special.dialog);
			}
		}

		//StarterPack
		bool forceShowStarterPack = false;

		// With the promo flag it is forced from level 2 on; at level 1 it is only marked as shown.
		// Reaching starterPackLevel forces it whatever the set holds.
		if (!StarterPackDialog.IsStarterPackEnded())
		{
			if (ConfigController.Instance.starter_pack_promo && !GameLoader.alreadyShownToday.Contains(DialogType.StarterPack))
			{
				if (lastLvl > 1)
				{
					forceShowStarterPack = true;
				}
				else
				{
					GameLoader.alreadyShownToday.Add(DialogType.StarterPack);
				}
			}
				
			if (lastLvl == ConfigController.Instance.starterPackLevel)
			{
				forceShowStarterPack = true;
			}

		}

		if (forceShowStarterPack)
		{
			dialogPool.Enqueue(DialogType.StarterPack);
			GameLoader.alreadyShownToday.Add(DialogType.StarterPack);
		}

		// Example: stored 2 and current 3 queue a chest and store 3, so each new sub-world gives
		// one chest.
		int lastSubWorld = CPlayerPrefs.GetInt("lastSubWorld");
        if (Prefs.currentSubWorld > lastSubWorld)
        {
            dialogPool.Enqueue(DialogType.BonusChest);
			CPlayerPrefs.SetInt("lastSubWorld", Prefs.currentSubWorld);
        }
    

        int world = Prefs.currentWorld;
        int subworld = Prefs.currentSubWorld;
        int lvl = Prefs.currentLevel;
        int numLvl = LevelManager.GetNumCurrenLevel(Prefs.currentWorld, Prefs.currentSubWorld, Prefs.currentLevel) + 1;

        // Zero means unset, so this holds the first level number seen while GameLoader keeps it.
        if (GameLoader.firstPlayedLvl == 0)
        {
            GameLoader.firstPlayedLvl = numLvl;
        }

		int specialLvl = GetSpecialLvl(DialogType.Rate);

        // Rate needs a level past its config level (-1 when not configured) and at least two
        // levels past the first one played, so a first level of 10 allows it from 12.
        if (numLvl > specialLvl && !CUtils.IsGameRated() &&
                numLvl > GameLoader.firstPlayedLvl + 1 && !GameLoader.alreadyShownToday.Contains(DialogType.Rate) && RateDialog.IsAvailable())
        {
            dialogPool.Enqueue(DialogType.Rate);
            GameLoader.alreadyShownToday.Add(DialogType.Rate);
        }
        specialLvl = GetSpecialLvl(DialogType.FBPromo);
        if (numLvl > specialLvl && numLvl > GameLoader.firstPlayedLvl &&
                !GameLoader.alreadyShownToday.Contains(DialogType.FBPromo))
        {
            // A logged-in player is not shown the promo, but it is still marked, so it isn't
            // checked again.
            if (!FB.IsLoggedIn)
            {
				dialogPool.Enqueue(DialogType.FBPromo);
            }
            GameLoader.alreadyShownToday.Add(DialogType.FBPromo);
        }

        if (SaleManager.CurrentSale != null && SaleManager.CurrentSale.IsEnabled() && SaleManager.CurrentSale.SaleShowPopup && numLvl > SaleManager.CurrentSale.SaleLevel &&
                numLvl > GameLoader.firstPlayedLvl && !GameLoader.alreadyShownToday.Contains(DialogType.Sale))
        {
            dialogPool.Enqueue(DialogType.Sale);
            GameLoader.alreadyShownToday.Add(DialogType.Sale);
        }
       
    }

    /// <summary>
    /// Static twin of HomeController's lookup. A result of -1 makes the "numLvl &gt; specialLvl"
    /// tests pass at any level.
    /// </summary>
    public static int GetSpecialLvl(DialogType type)
    {
        foreach (var special in ConfigController.Instance.specialDialogs)
        {
            if (special.dialog == type)
            {
                return special.lvl;
            }
        }
        return -1;
    }

    /// <summary>
    /// askFriendRuned blocks overlapping requests. OnAskFriendsImageReady and
    /// OnAskFriendsImageError clear it.
    /// </summary>
    public void AskFriends()
    {
        // Builds words from each line: the answer if shown, else one "*" per letter, joined by
        // "_". For example, shown "CAT" and hidden "DOG" give "CAT_***". The clue, level and a
        // hash of these with a fixed string follow.
        if (EllaNex.NetworkManager.CheckNetworkConnection() && !askFriendRuned)
        {
            askFriendRuned = true;
            askFriendUrlRequest = EllaNex.Social.Share.Controller.SocialShareManager.GetItemByID("ask_friends").contentURL;

            askFriendUrlRequest += "?";

            string myWordConstractor = String.Empty;

            for (int i = 0; i < WordRegion.instance.lines.Count; i++)
            {
                var line = WordRegion.instance.lines[i];
                if (line.isShown)
                    myWordConstractor += line.answer;
                else
                {
                    for (int j = 0; j < line.answer.Length; j++)
                    {
                        myWordConstractor += "*";
                    }
                }
                if (i < WordRegion.instance.lines.Count - 1)
                    myWordConstractor += "_";


            }

            
            askFriendUrlRequest += "words=" + myWordConstractor;

            //clue
            string myClue = Pan.instance.GetPanWord();

            askFriendUrlRequest += "&chart=" + myClue;

            //level
            string myLevel = (LevelManager.GetNumCurrenLevel(Prefs.currentWorld, Prefs.currentSubWorld, Prefs.currentLevel) + 1).ToString();

            askFriendUrlRequest += "&level=" + myLevel;

            //uniq
            string uniqParam = "ASK_FRIENDS_SALT_PLACEHOLDER";
            //protect
            string key = HashString.Hash(myWordConstractor + myClue + myLevel + uniqParam);
            askFriendUrlRequest += "&protect=" + key;

            WebRequestManager.Request(askFriendUrlRequest, OnAskFriendsImageReturn, OnAskFriendsImageError, 10f);
        }
    }

    /// <summary>
    /// Keeps the text from the first "http" after the first "image" up to the next double quote.
    /// That becomes the image address used by TryLoadFriendsAskImage.
    /// </summary>
    public void OnAskFriendsImageReturn(System.Object data)
    {
        WWW www = data as WWW;
        if (www != null)
        {
            var text = www.text;
            Debug.Log("OnAskFriendsImageReturn " + text);
            if (!String.IsNullOrEmpty(text))
            {


                string startPoint = "image";
                text = text.Remove(0, text.IndexOf(startPoint));
                string endPoint = "http";
                text = text.Remove(0, text.IndexOf(endPoint));
                endPoint = "\"";
                text = text.Remove(text.IndexOf(endPoint));

                askFriendImageUrl = text;

                TryLoadFriendsAskImage(text);




            }
        }
    }

    /// <summary>
    /// Clearing the flag lets AskFriends start a new request.
    /// </summary>
    public void OnAskFriendsImageError(System.Object data)
    {
        string error = data as string;
        Debug.Log("OnAskFriendsImageError " + error);
        askFriendRuned = false;
    }

    /// <summary>
    /// Waits one second and then requests the image. It passes itself as the error callback, so a
    /// failing load retries every second with no limit. The argument is ignored and only fits the
    /// callback signature.
    /// </summary>
    public void TryLoadFriendsAskImage(System.Object data)
    {
        Timer.Schedule(this, 1, () =>
        {
            WebRequestManager.Request(askFriendImageUrl, OnAskFriendsImageReady, TryLoadFriendsAskImage);
        });
    }

    /// <summary>
    /// The downloaded data is not read: the request URL, not the image address, is what gets shared
    /// under the "ask_friends" id.
    /// </summary>
    public void OnAskFriendsImageReady(System.Object data)
    {

        askFriendRuned = false;
        SocialManager.Share("", "", askFriendUrlRequest, "", null, null, "ask_friends");

    }


    void OnDestroy()
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        PrePlayComics.OnComicsClosed -= ShowSpecialDialogs;
    }


}
