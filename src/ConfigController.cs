/*
 * Holds inspector-set tuning values as a scene singleton read through Instance: platform IDs,
 * remote test flags, coin balance, pack, daily bonus, ad and effect settings. Most fields are
 * plain data; the one method decides whether stage levels apply for the current language.
 */
using SCore;
using UnityEngine;

public class ConfigController : MonoBehaviourSingleton<ConfigController>
{
    public FriendsReward[] friendsInviteRewards;

    [Header("Platforms")]
    public string androidPackageID;
    public string iosAppID;

    public string facebookPageID;

    [Header("Special dialogs")]
    public DialogConfig[] specialDialogs;

    /// <summary>
    /// GameLoader copies this into CrossPromoController.isEnabled when loading completes, if that
    /// controller exists.
    /// </summary>
    public bool cross_promo;

    [Header("Shop")] public int bank_offset;

    [Header("AB remote vars:")]

    public bool win_redirect = false;

    public bool starter_pack_promo = false;
    public bool ab_tutorial;
    public bool ab_words_only_stage;
    public bool ab_stage_levels;
    public bool ui_progress_bar_level;
    public bool ab_comics;
    public bool ab_wrong_witch;

    [Header("Balance")]
    public int StartCoins = 500;

    public int HintCost = 120;

    public int BonusWordsPrize = 60;

    public int CoinsPerWord = 10;

    public int minLevelForReward = 10;

    public int friendGiftCoins = 60;

    public int CoinsForDaily = 50;

    public int CoinsForChapter = 10;

    [Header("RetentionPack")]
    public int minutesBetweenRetentionPack = 2;

    public int retentionPackLevel = 5;

    public int retentionReward = 70;

    [Header("StarterPack")]
    public string starterPackID = string.Empty;
    public int starterPackCoins = 1500;
    public int starterPackDuration = 48;
    public int starterPackLevel = 11;
    public bool starterPackOnHintButton = true;


    [Header("DailyBonus")]
    public int dailyBonusInitial = 100;
    public int dailyBonusIncrement = 50;
    public int dailyBonusMaxDays = 7;
    public int dailyBonusMultiplier = 5;

    [Header("Coins Counter")]
    public float animationTime = 1.0f;
    public int animationStepsPerSecond = 10;

    [Header("CrossPromo")]
    public int firstPromoAtLvl = 3;

    [Header("Advertisement")]
    public int videoRewardAmount = 200;
    public int videoCooldownMin = 60;
    public int videoMinLevel = 30;

    public int timeBeforeInterstitial = 3; //seconds

    public int timeBetweenInterstitial = 30; //seconds

    /// <summary>
    /// Any language other than "en" gets stage levels; only English follows the ab_stage_levels
    /// flag, so "de" returns true even when the flag is false.
    /// </summary>
    public bool StageLevelsEnabled()
    {
        if (LanguageManager.language != "en")
        {
            return true;
        }
        return ab_stage_levels;
    }
}
