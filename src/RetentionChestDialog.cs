/*
 * Retention reward shown as a chest wheel, built on RetentionPackDialog. Start subscribes to
 * chest, scene and overlay events, draws a reward from half to one and a half times
 * RetentionPackDialog.GetReward and sets up five chests at once. A spin picks a random chest and
 * turn count, eases the rotator there and opens that chest; the opened chest's event then reveals
 * the reward UI. Getting the reward credits it with the retention source, calls
 * RetentionPackDisableActions and closes. Back cuts a running spin short, claims when the reward
 * UI is showing, and otherwise closes without a reward.
 */
using System.Collections;
using System.Collections.Generic;
using SCore;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RetentionChestDialog : RetentionPackDialog
{
    [Header("Chests settings:")]
    public GameObject rewardUI;
    public Text preSpinText;
    public Text rewardAmount;
    public GameObject preSpinUI;
    public Button spinButton;
    public Transform chestRotator;
    public GameObject chestPrefab;
    public float chestsRadius;
    public float speedMultiplier;
    public int avgSpinTime;
    public AnimationCurve animationCurve;
    public List<Texture2D> chestTextures;

    private GameObject[] chests;
    private int itemNumber;
    private int randomTime;
    private float angleStep;
    private bool isSetuped;
    /// <summary>
    /// Amount drawn in Start and credited by OnGetButtonClick.
    /// </summary>
    private int retentionReward;
    bool isSpinning;
    private float spinTime;

    protected override void Start()
    {
        base.Start();
        Chest.OnChestOpened += OnChestOpened;
        SceneManager.activeSceneChanged += OnActiveSceneChanged;
        DialogOverlay.OnClick += Back;
        // Setup happens here rather than by a caller, so the wheel is ready once Start has run.
        int reward = RetentionPackDialog.GetReward();
        int minReward = reward / 2;
        // The range runs from half to one and a half times the base reward. A base of 100 gives 50
        // to 150; integer Random.Range leaves out its maximum, hence the + 1.
        int maxReward = reward + reward / 2;

        // The drawn reward is shown in rewardAmount, and the min and max feed the pre-spin hint.
        SetUpBonus(
            _chestsAmount: 5,
            _reward: Random.Range(minReward, maxReward + 1),
            minReward: minReward.ToString(),
            maxReward: maxReward.ToString());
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
            // Turn count is avgSpinTime - 1 or avgSpinTime, since integer Random.Range leaves out
            // its maximum.
            randomTime = Random.Range(avgSpinTime - 1, avgSpinTime + 1);
            itemNumber = Random.Range(0, chests.Length);
            // Whole turns, plus the chosen chest's offset, plus a half turn. With 5 chests (72
            // degrees), chest 4 and 2 turns give 720 + 288 + 180 = 1188. Chest 4 was placed at
            // -288, so it ends at 900, which is 180 modulo 360.
            float maxAngle = 360 * randomTime + itemNumber * angleStep + 180;

            spinButton.gameObject.SetActive(false);
            // Duration grows with the turn count.
            spinTime = speedMultiplier * randomTime;
            StartCoroutine(SpinTheWheel(maxAngle));
            Sound.instance.Play(Sound.Others.Hint);
        }
        else Debug.LogError("You have to set up chests firstly! Use SetUpBonus()");
    }

    public void OnGetButtonClick()
    {
        CurrencyController.CreditBalance(retentionReward, CurrencyController.REASON.reward, "retentionBonus");
        RetentionPackDisableActions();
        // Flies one coin effect per 5 coins credited, rounded down, so 120 coins give 24 effects.
        EffectsController.AddCoins(retentionReward / 5, rewardAmount.transform.position, 0, -0.4f);
        Close();
    }

    public void SetUpBonus(int _chestsAmount, int _reward, string minReward, string maxReward)
    {
        retentionReward = _reward;

        if (rewardAmount != null)
        {
            rewardAmount.text = _reward.ToString();
        }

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

        angleStep = 360f / _chestsAmount; //chests step angle

        float currentAngle = 0;
        chests = new GameObject[_chestsAmount];

        for (int i = 0; i < _chestsAmount; i++)
        {
            // Each chest is turned to its angle and then moved chestsRadius along its own forward
            // axis, forming an even ring. Angles go negative so that chest i is brought back to
            // zero by a rotation of i * angleStep.
            chests[i] = Instantiate(chestPrefab, chestRotator);
            chests[i].transform.localEulerAngles = new Vector3(0, currentAngle, 0);
            chests[i].transform.Translate(0, 0, chestsRadius);
            var chst = chests[i].GetComponent<Chest>();
            chst.SetTexture(chestTextures[UnityEngine.Random.Range(0, chestTextures.Count)]);
            currentAngle -= angleStep;
        }

        isSetuped = true;
    }

    IEnumerator SpinTheWheel(float maxAngle)
    {
        isSpinning = true;
        float timer = 0.0f;
        // Read from the dialog's transform. Subtracting it here and adding it back each frame
        // leaves the rotator's final angle equal to the maxAngle from OnSpinButtonClick.
        float startAngle = transform.eulerAngles.y + 180;
        maxAngle -= startAngle;

        if (preSpinUI != null)
        {
            preSpinUI.gameObject.SetActive(false);
        }
        while (timer < spinTime)
        {
            // The curve turns the elapsed fraction into the fraction of travel, and unscaled time
            // keeps the spin moving while timeScale is 0.
            float angle = maxAngle * animationCurve.Evaluate(timer / spinTime);
            chestRotator.localEulerAngles = new Vector3(0, angle + startAngle, 0);
            timer += Time.unscaledDeltaTime;
            yield return 0;
        }
        isSpinning = false;
        // Sets the exact end angle, because the loop exits before the curve reaches 1.
        chestRotator.localEulerAngles = new Vector3(0, maxAngle + startAngle, 0);
        chests[itemNumber].GetComponent<Animator>().SetTrigger("open");
        Debug.Log("EndSpin");
    }

    void Back()
    {
        if(isSpinning)
        {
            // Zeroing spinTime ends the loop on the next frame, jumping to the end angle and the
            // chest opening.
            spinTime = 0;
            return;
        }
        // Claims only once the reward UI is showing; before that, including before any spin, Back
        // closes without crediting anything.
        if (rewardUI.activeSelf)
        {
            OnGetButtonClick();
        }
        else
        {
            Close();
        }
    }

    private void OnDestroy()
    {
        // Removes the static event handlers added in Start.
        Chest.OnChestOpened -= OnChestOpened;
        SceneManager.activeSceneChanged -= OnActiveSceneChanged;
        DialogOverlay.OnClick -= Back;
    }
}
