using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bonus words found in this level; each new one adds to the prize box progress.
/// </summary>
public class ExtraWord : MonoBehaviour
{
    public static ExtraWord instance;

    public Text progressText;
    public List<string> extraWords = new List<string>();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        UpdateUI();
    }

    public bool Add(string word)
    {
        if (extraWords.Contains(word))
            return false;
        extraWords.Add(word);
        // Prefs also adds it to totalExtraAdded.
        Prefs.extraProgress++;
        UpdateUI();
        return true;
    }

    public void OnClaimed()
    {
        UpdateUI();
    }

    void UpdateUI()
    {
        progressText.text = Prefs.extraProgress + "/" + Prefs.extraTarget;
    }
}
