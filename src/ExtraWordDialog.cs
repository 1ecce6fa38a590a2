/*
 * Shows progress toward the extra-word reward and pays it out. Start copies the saved target and
 * progress into the ExtraProgress view and fills the texts. Claim pays when progress has reached
 * the target; otherwise it only closes the dialog.
 */
using System.Linq;
using SCore;
using UnityEngine;
using UnityEngine.UI;

public class ExtraWordDialog : Dialog
{
    public Transform claimTr;
    public ExtraProgress extraProgress;
    public GameObject infoPanel;
    public GameObject claimButton;
    public GameObject claimShareButton;

    public Text progressText;
    public Text foundedText;
    public Text rewardText;
    public Text buttonGetText;

    int numWords;
    int claimQuantity;

    protected override void Start()
    {
        base.Start();

        extraProgress.target = Prefs.extraTarget;
        extraProgress.current = Prefs.extraProgress;
        UpdateUI();
    }

    public void Claim()
    {
        if (IsRewardGot())
        {
            claimQuantity = CalculateExtraWordBonus();
            // Progress beyond the target carries into the next round: 7 of 5 leaves 2, which is
            // saved back to Prefs.
            extraProgress.current = Mathf.Max(0, extraProgress.current - (int)extraProgress.target);
            Prefs.extraProgress = (int)extraProgress.current;

            UpdateUI();
            ExtraWord.instance.OnClaimed();
            Transform potOfGold = claimTr.parent.Find("Image");
            // Only a share is animated: 50 coins with a divider of 5 fly 5 coin effects, while the
            // full amount is credited below.
            EffectsController.AddCoins(claimQuantity / 2 / EffectsController.instance.prizeCoinsDivider, potOfGold.position, 0, -0.4f);
            CurrencyController.CreditBalance(claimQuantity, CurrencyController.REASON.reward, "prizebox");
            Sound.instance.Play(Sound.Others.Bonus);

            // The payout above used the old target. Once Prefs.totalExtraAdded exceeds 10, later
            // rounds need 10 and pay twice as much.
            if (Prefs.extraTarget == 5 && Prefs.totalExtraAdded > 10)
            {
                Prefs.extraTarget = 10;
                extraProgress.target = 10;
                UpdateUI();
            }
        }
        else
        {
            this.Close();
        }
    }

    private void UpdateUI()
    {
        infoPanel.SetActive(!IsRewardGot());

        if (IsRewardGot())
        {
            buttonGetText.text = LanguageManager.Get("GetButton");
        }
        else
        {
            buttonGetText.text = LanguageManager.Get("OkButton");
        }

        progressText.text = extraProgress.current + "/" + extraProgress.target;
        foundedText.text = "(" + ExtraWord.instance.extraWords.Count + "/" + WordRegion.instance.extraWords.Count + ") " + LanguageManager.Get("PrizeDescription1");
        rewardText.text = LanguageManager.Get("PrizeDescription2") + " " + CalculateExtraWordBonus();
    }

    private bool IsRewardGot()
    {
        return extraProgress.current >= extraProgress.target;
    }

    int CalculateExtraWordBonus()
    {
        // Pays BonusWordsPrize once per 5 of target, truncated, so a target of 5 pays one prize
        // and a target of 10 pays two.
        return ((int)(extraProgress.target / 5)) * ConfigController.Instance.BonusWordsPrize;
    }
}
