/*
 * Offers the current sale's coin pack for purchase, with its localized price and a live countdown
 * to the sale's end date. Start closes the dialog at once when there is no Purchaser instance or
 * the sale is disabled. Otherwise it wires the buttons and subscribes to successful payments,
 * which mark the sale bought and close the dialog. Close removes those hooks before closing.
 */
using EllaNex;
using SCore;
using UnityEngine;
using UnityEngine.UI;

public class SaleDialog : Dialog
{

    [SerializeField]
    private Text starterText;
    [SerializeField]
    private Button apply;
    [SerializeField]
    private Button deny;
    [SerializeField]
    private Text counter;

    protected override void Start()
    {
        base.Start();

        if (Purchaser.instance == null || !SaleManager.CurrentSale.IsEnabled())
        {
            // base.Close is used here because no listeners or subscription exist yet.
            base.Close();
            return;
        }

        apply.onClick.AddListener(OnApllyButtonClick);
        deny.onClick.AddListener(OnDenyButtonClick);
        Purchaser.OnSuccessPayment += OnSuccessDonation;
        string productID = SaleManager.CurrentSale.GetProductID();

        UnityEngine.Purchasing.Product product = Purchaser.instance.GetProductInfo(productID);
        starterText.text = SaleManager.CurrentSale.value + " " + LanguageManager.Get("Coins") + " = " + product.metadata.localizedPriceString;
    }

    void OnSuccessDonation()
    {
        SaleManager.CurrentSale.SaleBought();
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
        Purchaser.instance.BuyProduct(SaleManager.CurrentSale.GetProductID());
        Sound.instance.PlayButton(Sound.Button.Default);
    }

    void Update()
    {
        var diff = SaleManager.CurrentSale.GetDate() - System.DateTime.Now;
        // Hours include whole days, so 1 day 2 h 5 min 9 s shows as 26:05:09.
        counter.text = string.Format("{0:D2}:{1:D2}:{2:D2}", diff.Days * 24 + diff.Hours, diff.Minutes, diff.Seconds);
    }

    void OnDenyButtonClick()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        Close();
    }
}
