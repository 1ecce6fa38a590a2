/// <summary>
/// Level position and extra-word progress, kept in CPlayerPrefs. The position keys are the ones
/// SyncPlayer syncs.
/// </summary>
public static class Prefs
{
    public static int currentWorld
    {
        get { return CPlayerPrefs.GetInt("current_world"); }
        set { CPlayerPrefs.SetInt("current_world", value); }
    }

    public static int currentSubWorld
    {
        get { return CPlayerPrefs.GetInt("current_sub_world"); }
        set { CPlayerPrefs.SetInt("current_sub_world", value); }
    }

    public static int currentLevel
    {
        get { return CPlayerPrefs.GetInt("current_level"); }
        set { CPlayerPrefs.SetInt("current_level", value); }
    }

    public static int unlockedWorld
    {
        get { return CPlayerPrefs.GetInt("unlocked_world"); }
        set { CPlayerPrefs.SetInt("unlocked_world", value); }
    }

    public static int unlockedSubWorld
    {
        get { return CPlayerPrefs.GetInt("unlocked_sub_world"); }
        set { CPlayerPrefs.SetInt("unlocked_sub_world", value); }
    }

    public static int unlockedLevel
    {
        get { return CPlayerPrefs.GetInt("unlocked_level"); }
        set { CPlayerPrefs.SetInt("unlocked_level", value); }
    }

    /// <summary>
    /// Extra words found toward the prize box. Every increase also adds to totalExtraAdded.
    /// </summary>
    public static int extraProgress
    {
        get { return CPlayerPrefs.GetInt("extra_progress"); }
        set
        {
            int added = value - extraProgress;
            if (added > 0)
            {
                CPlayerPrefs.SetInt("total_extra_added", totalExtraAdded + added);
            }
            CPlayerPrefs.SetInt("extra_progress", value);
        }
    }

    public static int extraTarget
    {
        get { return CPlayerPrefs.GetInt("extra_target", 5); }
        set { CPlayerPrefs.SetInt("extra_target", value); }
    }

    public static int totalExtraAdded
    {
        get { return CPlayerPrefs.GetInt("total_extra_added"); }
    }

    /// <summary>
    /// True when the current level is the furthest unlocked one.
    /// </summary>
    public static bool IsLastLevel()
    {
        return currentWorld == unlockedWorld && currentSubWorld == unlockedSubWorld && currentLevel == unlockedLevel;
    }

    /// <summary>
    /// True when the current level lies before the furthest unlocked one, so it was already beaten.
    /// </summary>
    public static bool IsSolvedLevel()
    {
        if (currentWorld != unlockedWorld)
        {
            return currentWorld < unlockedWorld;
        }
        if (currentSubWorld != unlockedSubWorld)
        {
            return currentSubWorld < unlockedSubWorld;
        }
        return currentLevel < unlockedLevel;
    }
}
