/// <summary>
/// Dialog keys. DialogController looks a prefab up by the value's name, and the names are parts of
/// saved keys (StarterPack_hide, StarterPack_bought), so they must not change.
/// </summary>
public enum DialogType
{
    Bonus,
    BonusChest,
    CheckConnection,
    DailyBonus,
    ExtraWord,
    FBPromo,
    HowtoPlay,
    Mail,
    Pause,
    Rate,
    RetentionChest,
    Sale,
    SlotChapter,
    StarterPack,
    VideoReward,
    Win
}
