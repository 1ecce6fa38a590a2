/*
 * Shows the sale button only while the current sale is enabled and counts down to the sale's end
 * date as hours:minutes:seconds. The sale's enable and disable events show or hide the button, and
 * enabling also re-reads the end date.
 */
using System;
using UnityEngine;
using SCore.Callback;
using UnityEngine.UI;

public class ButtonOpenSale : ButtonOpenDialog {

    public Text counter;
	private DateTime saleEndDate;
	private bool saleWasEnabled = false;

    private void Awake() {
        Debug.Log("ButtonOpenSale:Awake");
        // Hiding the object here stops Update, but the handlers added below still run, so
        // OnSaleEnable can show the button later.
        if (SaleManager.CurrentSale != null && SaleManager.CurrentSale.IsEnabled()) {
            gameObject.SetActive(true);
            SetDateTime();
        }
        else {
            gameObject.SetActive(false);
        }

        if (SaleManager.CurrentSale != null) {
            SaleManager.CurrentSale.OnSaleEnable += OnSaleEnable;
            SaleManager.CurrentSale.OnSaleDisable += OnSaleDisable;
        }
    }

    private void Update() {
        if (counter != null && gameObject.activeSelf && saleWasEnabled) {
            TimeSpan remainigTime = saleEndDate - DateTime.Now;
            // Days are folded into the first field, so 1 day 3 h 5 min 9 s shows as 27:05:09.
            counter.text = string.Format("{0:D2}:{1:D2}:{2:D2}", remainigTime.Days * 24 + remainigTime.Hours, remainigTime.Minutes, remainigTime.Seconds);
        }
    }

    private void SetDateTime() {
        Debug.Log("ButtonOpenSale: SetDateTime");
        saleEndDate = SaleManager.CurrentSale.GetDate();
        saleWasEnabled = true;
    }

    private void OnSaleEnable() {
        SetDateTime();
        saleWasEnabled = true;
        gameObject.SetActive(true);
    }

    private void OnSaleDisable() {
        saleWasEnabled = false;
        gameObject.SetActive(false);
    }

	private void OnDestroy() {
        // Removes the handlers Awake added, so the sale's events stop calling into this destroyed
        // object.
        if (SaleManager.CurrentSale != null) {
            SaleManager.CurrentSale.OnSaleEnable -= OnSaleEnable;
            SaleManager.CurrentSale.OnSaleDisable -= OnSaleDisable;
        }
    }
}
