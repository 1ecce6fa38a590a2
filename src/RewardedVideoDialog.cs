/*
 * Shows a coin amount and credits it to the balance when the dialog closes.
 */
using UnityEngine.UI;

public class RewardedVideoDialog : Dialog
{
    public Text amountText;
    public Text messageText;

    public void SetAmount(int amount)
    {
        amountText.text = amount.ToString();
        messageText.text = string.Format(messageText.text, amount);
    }

    public void Claim()
    {
        this.Close();
        Sound.instance.PlayButton(Sound.Button.Default);
    }

    public override void Close()
    {
        base.Close();
        // The credit happens on every close, not only through Claim, and uses the number read back
        // from amountText.
        CurrencyController.CreditBalance(int.Parse(amountText.text),CurrencyController.REASON.unknow);
    }
}
