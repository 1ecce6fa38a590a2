using System;
using CoreGameWords;
using UnityEngine;

/// <summary>
/// Time-limited coin pack offer. The component's enabled state is the sale's state: on from
/// TryEnableSale until it is bought or its end date passes. The end date and the bought flag are
/// kept in CPlayerPrefs, so the countdown survives restarts. A sale runs once.
/// </summary>
public class Sale : MonoBehaviour
{
    public bool SaleEnabled = true;
    public int SaleLevel = 15;
    public bool SaleShowPopup = true;
    public int durationHours = 24;
    public ShopItemSale item;

    public event SCore.Callback.EventHandler OnSaleEnable;
    public event SCore.Callback.EventHandler OnSaleDisable;

    private const string KEY_DATE = "saleEndDate";
    private const string KEY_BOUGHT = "saleBought";

    public int value
    {
        get { return item.value; }
    }

    private void Awake()
    {
        SaleManager.CurrentSale = this;
        enabled = CPlayerPrefs.HasKey(KEY_DATE) && !CPlayerPrefs.GetBool(KEY_BOUGHT) && DateTime.Now < GetDate();
    }

    private void Update()
    {
        // Runs only while the sale is on, so the end date turns it off once.
        if (DateTime.Now >= GetDate())
        {
            Disable();
        }
    }

    public bool IsEnabled()
    {
        return enabled;
    }

    public void TryEnableSale()
    {
        if (CPlayerPrefs.HasKey(KEY_DATE))
        {
            return;
        }
        CPlayerPrefs.SetString(KEY_DATE, (DateTime.Now + new TimeSpan(durationHours, 0, 0)).ToString());
        enabled = true;
        OnSaleEnable?.Invoke();
    }

    public void SaleBought()
    {
        CPlayerPrefs.SetBool(KEY_BOUGHT, true);
        Disable();
    }

    public string GetProductID()
    {
        return item.productID;
    }

    public DateTime GetDate()
    {
        return DateTime.Parse(CPlayerPrefs.GetString(KEY_DATE));
    }

    private void Disable()
    {
        enabled = false;
        OnSaleDisable?.Invoke();
    }
}
