/*
 * Runs a one-press slot machine that reveals a fixed coin reward. The first ClaimReward call spins
 * each digit strip in a coroutine and locks the OK button. OnSpinComplete unlocks it, and the
 * second call credits the coins, plays the coin effect and closes. The reward is CoinsForDaily
 * unless the dialog type is SlotChapter.
 */
using EllaNex;
using SCore;
using SCore.Utils;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SlotMachineDialog : Dialog
{
    [SerializeField]
    private Text dailyBonusLabel;
    [SerializeField]
    private Text buttonLabel;
    [SerializeField]
    private Button ok;
    [SerializeField]
    private Button share;
    [SerializeField]
    private RawImageEndlessStrip[] strips;

    [SerializeField]
    public float spinTime = 0.5f;

    private int rewardAmount;
    private int finishedSpins = 0;
    private bool spined = false;

    protected override void Start()
    {
        base.Start();
        buttonLabel.text = LanguageManager.Get("SpinButton");
        rewardAmount = ConfigController.Instance.CoinsForDaily;
        if (dialogType == DialogType.SlotChapter.ToString())
            rewardAmount = ConfigController.Instance.CoinsForChapter;
        if (share != null)
            share.gameObject.SetActive(false);
        spined = false;
    }



    private void StartSpin()
    {
        buttonLabel.text = LanguageManager.Get("ClaimButton");
        Sound.instance.Play(Sound.Others.Prize, 1);
        string value = rewardAmount.ToString();
        // Strip i shows the i-th digit from the right. 50 becomes "050", so the strips show 0, 5,
        // 0. Zeros are added up to strips.Length digits.
        while (value.Length < strips.Length)
        {
            value = "0" + value;
        }
        for (int i = 0; i < strips.Length; i++)
        {
            // Strip i stops after spinTime * (i + 1) seconds, so with 0.5 the strips stop at 0.5,
            // 1.0 and 1.5 s, rightmost digit first; a digit d ends at uv offset d / 10.
            CoroutineManager.Instance.StartCoroutine(Spin(strips[i], spinTime + i * spinTime,
                float.Parse(value[value.Length - i - 1].ToString()) / 10));
        }
        spined = true;
        ok.interactable = false;
        if (share != null)
        {
            share.gameObject.SetActive(true);
            share.interactable = false;
        }
    }

    public void ClaimReward()
    {
        if (!spined)
        {
            StartSpin();
        }
        else
        {
            CurrencyController.CreditBalance(rewardAmount, CurrencyController.REASON.reward,"slotMachine");
            // The coin effect count is a fifth of the reward, e.g. 100 coins spawn 20.
            EffectsController.AddCoins(rewardAmount / 5, ok.transform.position);
            Close();
        }
    }

    private void OnSpinComplete()
    {
        finishedSpins++;
        // The buttons unlock only on the third completion, one per strip in a three-strip machine.
        if (finishedSpins > 2)
        {
            ok.interactable = true;
            if (share != null)
            {
                share.interactable = true;
            }
        }
    }

    private IEnumerator Spin(RawImageEndlessStrip strip, float delay, float finalPos)
    {
        float time = 0;
        Rect rect = strip.image.uvRect;
        while (delay > time)
        {
            // Unscaled time keeps the strips moving while the time scale is zero; the offset wraps
            // to 0 once it passes -1.
            time += Time.unscaledDeltaTime;
            rect.y += strip.speed * Time.unscaledDeltaTime;
            if (rect.y < -1)
                rect.y = 0;
            strip.image.uvRect = rect;
            yield return null;
        }
        // Snaps the strip to the target digit, e.g. digit 5 gives y = -0.5.
        rect.y = -finalPos;
        strip.image.uvRect = rect;
        OnSpinComplete();
    }

    public override void Close()
    {
        base.Close();

        if (spined)
            StopAllCoroutines();
    }
}
