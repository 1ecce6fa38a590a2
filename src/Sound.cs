using UnityEngine;

/// <summary>
/// Sound effects. There is no audio here: a played effect is logged. The on/off setting is kept
/// in PlayerPrefs across runs. The first Sound object lives across scenes; later ones end.
/// </summary>
public class Sound : MonoBehaviour
{
    public enum Button
    {
        Default
    }

    public enum Others
    {
        Bonus,
        Choise,
        Coin,
        Hint,
        Prize,
        Win
    }

    private const string ENABLED_KEY = "sound_enabled";

    public static Sound instance;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public bool IsEnabled()
    {
        return PlayerPrefs.GetInt(ENABLED_KEY, 1) == 1;
    }

    public void SetEnabled(bool enabled)
    {
        PlayerPrefs.SetInt(ENABLED_KEY, enabled ? 1 : 0);
        PlayerPrefs.Save();
    }

    public void Play(Others type, float volume = 1f)
    {
        if (IsEnabled())
        {
            Debug.Log("Sound: " + type);
        }
    }

    public void PlayButton(Button type)
    {
        if (IsEnabled())
        {
            Debug.Log("Sound: button " + type);
        }
    }
}
