using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class CUtils
{
    public static string androidVersion;
    public static string iosVersion;
    public static string windowsPhoneVersion;

    // Build indices of the scenes left by LoadScene, for LoadPreviousScene.
    private static List<int> sceneHistory = new List<int>();

    /// <summary>
    /// No screen fader exists here, so fader only names the caller's wish.
    /// </summary>
    public static void LoadScene(int buildIndex, bool fader = false)
    {
        sceneHistory.Add(SceneManager.GetActiveScene().buildIndex);
        Load(buildIndex);
    }

    public static void LoadScene(string sceneName, bool fader = false)
    {
        sceneHistory.Add(SceneManager.GetActiveScene().buildIndex);
        Time.timeScale = 1f;
        SceneManager.LoadScene(sceneName);
    }

    // The new scene opens with no dialog, so scaled time runs again even when a dialog was open.
    private static void Load(int buildIndex)
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(buildIndex);
    }

    public static void LoadPreviousScene(bool fader = false)
    {
        if (sceneHistory.Count == 0)
        {
            return;
        }
        int buildIndex = sceneHistory[sceneHistory.Count - 1];
        sceneHistory.RemoveAt(sceneHistory.Count - 1);
        Load(buildIndex);
    }

    public static void ReloadScene(bool fader = false)
    {
        Load(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Opens the game's store page and remembers that the player rated.
    /// </summary>
    public static void RateGame()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + ConfigController.Instance.androidPackageID);
        CPlayerPrefs.SetBool("rated", true);
    }

    public static bool IsGameRated()
    {
        return CPlayerPrefs.GetBool("rated");
    }

    public static void LikeFacebookPage(string pageID)
    {
        Application.OpenURL("https://www.facebook.com/" + pageID);
    }

    /// <summary>
    /// The midpoint of begin and end, pushed sideways by delta times their distance, giving a
    /// curved path through three points.
    /// </summary>
    public static Vector3 GetMiddlePoint(Vector3 begin, Vector3 end, float delta)
    {
        Vector3 center = (begin + end) / 2f;
        Vector3 direction = end - begin;
        Vector3 normal = new Vector3(-direction.y, direction.x, 0f);
        return center + normal * delta;
    }

    /// <summary>
    /// Remembers that the player has bought something.
    /// </summary>
    public static void SetBuyItem()
    {
        CPlayerPrefs.SetBool("buy_item", true);
    }

    public static void SetAndroidVersion(string version)
    {
        androidVersion = version;
    }

    public static void SetIOSVersion(string version)
    {
        iosVersion = version;
    }

    public static void SetWindowsPhoneVersion(string version)
    {
        windowsPhoneVersion = version;
    }
}
