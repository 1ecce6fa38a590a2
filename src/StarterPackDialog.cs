/*
 * Sells the starter pack during a limited window kept in CPlayerPrefs. StarterPackEnable stores a
 * deadline once and sets a _hide flag that shows the counter. StarterPackDisable marks the pack
 * bought and clears that flag, and IsStarterPackEnded reports whether the pack was bought or its
 * deadline has passed. Start closes the dialog at once when the pack has ended or purchasing or
 * config is missing; otherwise the dialog shows the price and counts down in Update until the
 * deadline.
 */
using EllaNex;
using SCore;
using SCore.Callback;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class StarterPackDialog : Dialog
{
    [SerializeField]
    private Text starterText;

    [SerializeField]
    private Button apply;
    
    [SerializeField]
    private Button deny;

    [SerializeField]
    private Text counter;

    private StarterPackDialog instance;

    public static event EventHandler OnStarterPackEnable;
    public static event EventHandler OnStarterPackDisable;

    public static bool isShown = false;

    protected override void Start()
    {
        base.Start();

        if (Purchaser.instance == null || IsStarterPackEnded() || ConfigController.Instance == null)
        {
            base.Close();
            return;
        }

        apply.onClick.AddListener(OnApllyButtonClick);
        deny.onClick.AddListener(OnDenyButtonClick);
        // The subscription is made only after the early-exit check, and Close removes it.
        Purchaser.OnSuccessPayment += OnSuccessDonation;
        Debug.Log("starterPackID = " + ConfigController.Instance.starterPackID);

        Product product = Purchaser.instance.GetProductInfo(ConfigController.Instance.starterPackID);
        // Without product info the price text is left as it is and only a warning is logged.
        if (product != null)
        {
            starterText.text = ConfigController.Instance.starterPackCoins + " " + LanguageManager.Get("Coins") + " = " + product.metadata.localizedPriceString;
        }
        else if (ReferenceEquals(product, null))
        {
            Debug.LogWarning("Not founded productInfo " + ConfigController.Instance.starterPackID);
        }
    }

    void OnSuccessDonation()
    {
        // A successful payment while the dialog is open marks the pack bought before closing.
        StarterPackDisable();
        Close();
    }

    public override void Close()
    {
        apply.onClick.RemoveAllListeners();
        deny.onClick.RemoveAllListeners();
        Purchaser.OnSuccessPayment -= OnSuccessDonation;

        base.Close();
    }

    void OnApllyButtonClick()
    {
        Purchaser.instance.BuyProduct(ConfigController.Instance.starterPackID);
        Sound.instance.PlayButton(Sound.Button.Default);
    }

    void Update()
    {
        if (!string.IsNullOrEmpty(CPlayerPrefs.GetString("starterPackRemainingDate")))
        {
            string localDate = CPlayerPrefs.GetString("starterPackRemainingDate");
            System.DateTime parsedDate = System.DateTime.Parse(localDate);
            var diff = parsedDate - System.DateTime.Now;
            // Once the deadline passes, the counter flag is cleared and the dialog closes.
            if (System.DateTime.Now > parsedDate)
            {
                CPlayerPrefs.SetBool(DialogType.StarterPack.ToString() + "_hide", false);
                Close();
                return;
            }
            counter.text = string.Format("{0:D2}:{1:D2}:{2:D2}", diff.Days * 24 + diff.Hours, diff.Minutes, diff.Seconds);
            // The counter shows only while the _hide flag set by StarterPackEnable is true.
            counter.gameObject.SetActive(CPlayerPrefs.GetBool(this.dialogType.ToString() + "_hide", false));
        }
    }

    void OnDenyButtonClick()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        Close();
    }

    public static void StarterPackEnable()
    {
        Debug.Log("StarterPackEnable");

        // This runs only when no deadline is stored, so later calls never restart the window. The
        // deadline is starterPackDuration hours ahead, since TimeSpan takes hours, minutes and
        // seconds here.
        if (string.IsNullOrEmpty(CPlayerPrefs.GetString("starterPackRemainingDate")))
        {
            CPlayerPrefs.SetString("starterPackRemainingDate", (System.DateTime.Now + new System.TimeSpan(ConfigController.Instance.starterPackDuration, 0, 0)).ToString());
            CPlayerPrefs.SetBool(DialogType.StarterPack.ToString() + "_hide", true);
            OnStarterPackEnable?.Invoke();
        }
    }

    public static void StarterPackDisable()
    {
        Debug.Log("StarterPackDisable");
        CPlayerPrefs.SetBool(DialogType.StarterPack.ToString() + "_hide", false);
        // The _bought flag makes IsStarterPackEnded return true from now on.
        CPlayerPrefs.SetBool(DialogType.StarterPack.ToString() + "_bought", true);
        OnStarterPackDisable?.Invoke();
    }

    public static bool IsStarterPackEnded()
    {
        if (CPlayerPrefs.GetBool(DialogType.StarterPack.ToString() + "_bought", false))
        {
            return true;
        }
        // No stored deadline means the pack was never enabled, which counts as not ended.
        if (!string.IsNullOrEmpty(CPlayerPrefs.GetString("starterPackRemainingDate")))
        {
            string localDate = CPlayerPrefs.GetString("starterPackRemainingDate");
            System.DateTime parsedDate = System.DateTime.Parse(localDate);
            if (System.DateTime.Now > parsedDate)
            {
                return true;
            }
        }
        return false;
    }
}
