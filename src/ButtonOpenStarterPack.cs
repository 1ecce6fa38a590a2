/*
 * Shows a starter-pack button with a countdown to an end date stored as text in CPlayerPrefs. Its
 * starting visibility comes from the stored "_hide" flag, and the button is hidden when no date is
 * stored. The static StarterPackDialog events show or hide it afterwards. Once the date passes,
 * the flag is cleared and the button hides itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SCore.Callback;

public class ButtonOpenStarterPack : MonoBehaviour {

	public Text counter;
	private DateTime starterRemaningDate;
	private bool starterPackWasEnabled = false;

	private void Awake() {
		Debug.Log("ButtonOpenStarterPack:Awake");
		gameObject.SetActive(CPlayerPrefs.GetBool(DialogType.StarterPack + "_hide", false));
		StarterPackDialog.OnStarterPackEnable += OnStarterPackEnable;
		StarterPackDialog.OnStarterPackDisable += OnStarterPackDisable;
		if (!string.IsNullOrEmpty(CPlayerPrefs.GetString("starterPackRemainingDate"))) {
			SetDateTime();
		}
		else {
			gameObject.SetActive(false);
		}
	}

	
	private void Update() {
		if (counter != null && gameObject.activeSelf && starterPackWasEnabled) {
			TimeSpan remainigTime = starterRemaningDate - DateTime.Now;
			// After the end date the flag is set to false, so the next Awake also starts hidden;
			// the return skips writing a negative time.
			if (DateTime.Now > starterRemaningDate) {
				CPlayerPrefs.SetBool(DialogType.StarterPack + "_hide", false);
				gameObject.SetActive(false);
				return;
			}
			counter.text = string.Format("{0:D2}:{1:D2}:{2:D2}", remainigTime.Days * 24 + remainigTime.Hours, remainigTime.Minutes, remainigTime.Seconds);
		}
	}

	private void SetDateTime() {
		Debug.Log("ButtonOpenStarterPack:SetDateTime");
		string remainingDateTime = CPlayerPrefs.GetString("starterPackRemainingDate");
        // DateTime.Parse reads the text with the current culture and throws FormatException if it
        // is not a valid date.
        starterRemaningDate = DateTime.Parse(remainingDateTime);
		starterPackWasEnabled = true;
	}

	private void OnStarterPackEnable() {
		SetDateTime();
		gameObject.SetActive(true);
	}

	private void OnStarterPackDisable() {
		gameObject.SetActive(false);
	}

	private void OnDestroy() {
		// The events are static, so handlers left attached would keep calling into a destroyed
		// object.
		StarterPackDialog.OnStarterPackEnable -= OnStarterPackEnable;
		StarterPackDialog.OnStarterPackDisable -= OnStarterPackDisable;
	}
}
