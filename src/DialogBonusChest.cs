/*
 * Runs a chest-wheel bonus. SetUpBonus must run first: it stores the reward and reason, fills the
 * texts and lays the chests evenly around a rotator. A spin click picks a random chest and turn
 * count, then starts a coroutine that eases the rotator there and triggers that chest's "open"
 * animation. When Chest raises OnChestOpened, the reward UI appears. The get button then credits
 * the stored reward, invokes OnRewarded and closes. Escape and overlay clicks both go through
 * Back, which either cuts a running spin short or advances to the next step.
 */
using System.Collections;
using System.Collections.Generic;
using SCore;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DialogBonusChest : Dialog
{
    public GameObject rewardUI;
    public Text titleText;
    public Text rewardAmount;
    public Text preSpinText;
    public Button spinButton;
    public Transform chestRotator;
    public GameObject chestPrefab;
    public float chestsRadius;
    public float speedMultiplier;
    public int avgSpinTime;
    public AnimationCurve animationCurve;
    public List<Texture2D> chestTextures;
    public System.Action OnRewarded;

    /// <summary>
    /// Chests made by SetUpBonus, in placement order; index i sits at -i * angleStep around the
    /// rotator.
    /// </summary>
    private GameObject[] chests;
    private int itemNumber;
    private int randomTime;
    private float angleStep;
    /// <summary>
    /// Set only at the end of SetUpBonus; until then OnSpinButtonClick logs an error instead of
    /// spinning.
    /// </summary>
    private bool isSetuped;
    private int reward;
    private float spinTime;
    bool isSpinning;
    /// <summary>
    /// Stored by SetUpBonus and passed to CreditBalance when the reward is taken.
    /// </summary>
    CurrencyController.REASON reason;

    protected override void Start()
    {
        base.Start();
        Chest.OnChestOpened += OnChestOpened;
        SceneManager.activeSceneChanged += OnActiveSceneChanged;
        DialogOverlay.OnClick += Back;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Back();
        }
    }

    private void OnActiveSceneChanged(Scene arg0, Scene arg1)
    {
        Close();
    }

    private void OnChestOpened()
    {
        Sound.instance.Play(Sound.Others.Bonus);
        rewardUI.SetActive(true);
    }

    public void OnSpinButtonClick()
    {
        if (isSetuped)
        {
            // Integer Random.Range leaves out its maximum, so the turn count is avgSpinTime - 1 or
            // avgSpinTime; with 3 it is 2 or 3.
            randomTime = Random.Range(avgSpinTime-1, avgSpinTime+1);
            itemNumber = Random.Range(0, chests.Length);
            // Whole turns, plus the chosen chest's offset, plus a half turn. With 5 chests (72
            // degrees), chest 2 and 3 turns give 1080 + 144 + 180 = 1404. Chest 2 sits at -144, so
            // it ends at 1260, which is 180 modulo 360, as any chosen chest does.
            float maxAngle = 360 * randomTime + itemNumber * angleStep + 180;

            spinButton.gameObject.SetActive(false);
            // Duration grows with the turn count, so the spin speed stays about the same.
            spinTime = speedMultiplier * randomTime;
            StartCoroutine(SpinTheWheel(maxAngle));
            Sound.instance.Play(Sound.Others.Hint);
        }
        else Debug.LogError("You have to set up chests firstly! Use SetUpBonus()");
    }

    public void OnGetButtonClick()
    {
        CurrencyController.CreditBalance(reward, reason);

        if (OnRewarded != null)
            OnRewarded();

        EffectsController.AddHugeReward();
        Close();
    }

    public void SetUpBonus(int _chestsAmount, int _reward, CurrencyController.REASON reason)
    {
        SetUpBonus(_chestsAmount, _reward, reason, "BonusTitle", null, null);
    }

    public void SetUpBonus(int _chestsAmount, int _reward, CurrencyController.REASON reason, string titleKey, string minReward, string maxReward)
    {
        this.reason = reason;
        if (this.titleText != null)
        {
            this.titleText.text = LanguageManager.Get(titleKey);
        }
        if (rewardAmount != null)
        {
            rewardAmount.text = _reward.ToString();
        }
        reward = _reward;
        if (preSpinText != null)
        {
            if (!string.IsNullOrEmpty(minReward) && !string.IsNullOrEmpty(maxReward))
            {
                preSpinText.text = LanguageManager.Get("YouCanGet") + " " + minReward + " " + LanguageManager.Get("To") + " " + maxReward + " " + LanguageManager.Get("Coins");
            }
            else
            {
                preSpinText.gameObject.SetActive(false);
            }
        }

        // Chests are spread evenly, so 4 chests sit 90 degrees apart.
        angleStep = 360f / _chestsAmount; //chests step angle

        float currentAngle = 0;
        chests = new GameObject[_chestsAmount];

        for (int i = 0; i < _chestsAmount; i++)
        {
            chests[i] = Instantiate(chestPrefab, chestRotator);
            chests[i].transform.localEulerAngles = new Vector3(0, currentAngle, 0);
            // Translate uses the chest's own axes by default, so after the rotation above it moves
            // outward along its facing to chestsRadius from the rotator's center.
            chests[i].transform.Translate(0, 0, chestsRadius);
            var chst = chests[i].GetComponent<Chest>();
            chst.SetTexture(chestTextures[UnityEngine.Random.Range(0, chestTextures.Count)]);
            // Angles go down so that chest i sits at -i * angleStep, which a rotation of +i *
            // angleStep cancels.
            currentAngle -= angleStep;
        }

        isSetuped = true;
    }

    void Back()
    {
        // Zeroing spinTime ends the coroutine's loop on its next frame, which snaps the rotator to
        // the end angle and opens the chest.
        if (isSpinning)
        {
            spinTime = 0;
            return;
        }
        // A visible spin button means no spin has happened yet, so Back starts one; otherwise it
        // takes the reward, even if the chest has not finished opening.
        if(spinButton.gameObject.activeSelf)
        {
            OnSpinButtonClick();
        }
        else
        {
            OnGetButtonClick();
        }
    }

    IEnumerator SpinTheWheel(float maxAngle)
    {
        float timer = 0.0f;
        // Read from this dialog's transform, not the rotator. Subtracting it here and adding it
        // back each frame makes the rotator's final local angle equal the maxAngle from
        // OnSpinButtonClick.
        float startAngle = transform.eulerAngles.y + 180;
        maxAngle -= startAngle;
        isSpinning = true;
        if (preSpinText != null)
        {
            preSpinText.gameObject.SetActive(false);
        }
        while (timer < spinTime)
        {
            // The curve maps the elapsed fraction 0..1 onto the share of the travel covered, which
            // gives the spin its easing.
            float angle = maxAngle * animationCurve.Evaluate(timer / spinTime);
            chestRotator.localEulerAngles = new Vector3(0, angle + startAngle, 0);
            // Unscaled time keeps the spin moving while Time.timeScale is 0.
            timer += Time.unscaledDeltaTime;
            yield return 0;
        }
        // Sets the exact end angle, because the loop exits before the curve is evaluated at 1.
        chestRotator.localEulerAngles = new Vector3(0, maxAngle + startAngle, 0);
        chests[itemNumber].GetComponent<Animator>().SetTrigger("open");
        isSpinning = false;
        Debug.Log("EndSpin");
    }

    private void OnDestroy()
    {
        // These events are static, so the handlers added in Start are removed here.
        Chest.OnChestOpened -= OnChestOpened;
        SceneManager.activeSceneChanged -= OnActiveSceneChanged;
        DialogOverlay.OnClick -= Back;
    }
}
