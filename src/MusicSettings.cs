using UnityEngine;

/// <summary>
/// Music on/off, kept in PlayerPrefs across runs. No music plays here.
/// </summary>
public static class MusicSettings
{
    private const string ENABLED_KEY = "music_enabled";

    public static bool isEnabled
    {
        get { return PlayerPrefs.GetInt(ENABLED_KEY, 1) == 1; }
    }

    public static void ChangeMusicEnable(bool enabled)
    {
        PlayerPrefs.SetInt(ENABLED_KEY, enabled ? 1 : 0);
        PlayerPrefs.Save();
        Debug.Log("Music: " + (enabled ? "on" : "off"));
    }
}
