/*
 * Shows a bonus amount as "+count" and, when a title text and key are given, a localized title;
 * the one-argument overload uses the "BonusTitle" key.
 */
using SCore;
using UnityEngine;
using UnityEngine.UI;

public class DialogBonus : Dialog
{
    public Text bonusCount;
    public Text titleText;

    protected override void Start()
    {
		base.Start();
	}

    public void SetBonus(int count)
    {
        SetBonus(count, "BonusTitle");
    }

    public void SetBonus(int count, string titleKey)
    {
        if (titleText != null && !string.IsNullOrEmpty(titleKey))
        {
            titleText.text = LanguageManager.Get(titleKey);
        }

        bonusCount.text = "+" + count;
    }
}
