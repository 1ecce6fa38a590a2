/*
 * Daily login reward dialog. Start reads the premium state and the bonus multiplier, sizes the
 * grid cells, then builds three rows of day cells from config: the main rewards, the premium bonus
 * rewards, and a locked mask row shown instead of the bonus row to non-premium players. The
 * current day comes from the time elapsed since a saved first-day date. Claim credits the coins of
 * unclaimed days up to today, saves progress or resets it after the last day, schedules a
 * notification for the next day's prize and closes the dialog a second later.
 */
using System;
using System.Collections.Generic;
using EllaNex;
using EllaNex.Saves;
using SCore;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DailyBonusDialog : Dialog 
{
	public RectTransform MainContainer;
	public RectTransform BonusContainer;
	public RectTransform BonusMaskContainer;
	public DailyBonusElement Element;
	public Text[] BonusDescriptions;
	public GameObject BuyPremiumUI;
	public GameObject BoughtPremiumUI;
	public string SubscriptionProductID;

	private DailyBonusElement[] elementsMain;
	private DailyBonusElement[] elementsBonus;
	private DailyBonusElement[] elementsBonusMask;

	/// <summary>
	/// Coins claimable now from the main row, as summed by SetContainer; bonusReward is the same
	/// for the bonus row.
	/// </summary>
	private int totalReward;
	private int bonusReward;

	private int nextDayReward;
	private int nextDayBonusReward;

	/// <summary>
	/// Overwritten in Start from ConfigController.
	/// </summary>
	public int bonusMultiplier;

	private bool isPremium;

	/// <summary>
	/// Computed by ConfigGrid and used by SetContainer, so ConfigGrid must run first.
	/// </summary>
	private Vector2 cellSize;

	private int currentDay;

	private bool claimed;

	protected override void Start()
	{
		base.Start();

		// Premium can switch on while the dialog is open; the handler is removed in OnDestroy.
		Purchaser.OnSuccessPayment += OnSuccessPayment;

		isPremium = Purchaser.instance.IsAnySubscriptionActive();
		bonusMultiplier = ConfigController.Instance.dailyBonusMultiplier;
		
		ConfigGrid();
		SetElements();
		UpdateUI();
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape closes by claiming, so the reward is still paid.
			Claim();
		}
	}
	
	private void OnSuccessPayment()
	{
		isPremium = true;
		UpdateUI();
	}

	private void UpdateUI()
	{
		CanvasGroup bonusCanvasGroup = BonusContainer.GetComponent<CanvasGroup>();

		// Premium players see the real bonus row; others see the locked mask row, and each active
		// description reads, for a multiplier of 2, "+200%" followed by the localized EveryDay
		// text.
		if (isPremium)	
		{
			BuyPremiumUI.gameObject.SetActive(false);
			BoughtPremiumUI.gameObject.SetActive(true);
			BonusMaskContainer.gameObject.SetActive(false);
			BonusContainer.gameObject.SetActive(true);
			if (bonusCanvasGroup != null)
			{
				bonusCanvasGroup.alpha = 1f;
			}
		}
		else
		{
			BonusMaskContainer.gameObject.SetActive(true);
			BonusContainer.gameObject.SetActive(false);
			foreach (var bonusDescription in BonusDescriptions)
			{
				if (bonusDescription != null)
				{
					if (bonusDescription.IsActive())
					{
						bonusDescription.text = "+" + (bonusMultiplier * 100) + "% \n" + LanguageManager.Get("EveryDay") + "!";
					}
				}
			}
			if (bonusCanvasGroup != null)
			{
				bonusCanvasGroup.alpha = 0.7f;
			}
		}
	}

	private void ConfigGrid()
	{
		int maxDays = ConfigController.Instance.dailyBonusMaxDays;
		if (MainContainer == null || BonusContainer == null || Element == null)
		{
			return;
		}
		// maxDays cells fill the width; the height keeps the element prefab's aspect ratio.
		cellSize.x = MainContainer.sizeDelta.x/maxDays;

		RectTransform elementRect = Element.GetComponent<RectTransform>();

		// With a 700-wide container and 7 days, cells are 100 wide; a 120 by 150 prefab then gives
		// a height of 125.
		cellSize.y = cellSize.x / elementRect.sizeDelta.x * elementRect.sizeDelta.y;
	}

	private void SetElements()
	{
		int maxDays = ConfigController.Instance.dailyBonusMaxDays;
		elementsMain = new DailyBonusElement[maxDays];
		elementsBonus = new DailyBonusElement[maxDays];
		elementsBonusMask = new DailyBonusElement[maxDays];
		DateTime firstDayDate;
		// The first open saves the current time as day one, and later opens measure from it.
		if (SaveStorageManager.HasKey("DBonusFirstDay"))
		{
			string firstDayString = SaveStorageManager.GetString("DBonusFirstDay");
			firstDayDate = DateTime.Parse(firstDayString);
		}
		else
		{
			firstDayDate = DateTime.Now;
			SaveStorageManager.SetString("DBonusFirstDay", firstDayDate.ToString());
		}
		TimeSpan dateDif = DateTime.Now - firstDayDate;
		// Counts elapsed time, not calendar dates: less than a day after the first open gives day
		// 1, and 1.5 days gives day 2.
		currentDay = (int)dateDif.TotalDays+1;
		int daysRewarded = 0;
		// Highest day number already claimed.
		if (SaveStorageManager.HasKey("DBonusRewarded"))
		{
			daysRewarded = SaveStorageManager.GetInt("DBonusRewarded");
		}
		else
		{
			SaveStorageManager.SetInt("DBonusRewarded", 0);
		}
		totalReward = SetContainer(MainContainer, elementsMain, maxDays, currentDay, daysRewarded);
		// The next-day rewards feed the notification sent by Claim.
		nextDayReward = GetDayReward(currentDay+1);
		bonusReward = SetContainer(BonusContainer, elementsBonus, maxDays, currentDay, daysRewarded, bonusMultiplier);
		nextDayBonusReward = GetDayReward(currentDay+1, bonusMultiplier);
		SetContainer(BonusMaskContainer, elementsBonusMask, maxDays, currentDay, daysRewarded, bonusMultiplier, true);
	}

	private int SetContainer(RectTransform container, DailyBonusElement[] elements, int daysTotal, int currentDay, int daysRewarded, int bonusMultiplier = 1, bool isMask = false)
	{
		int coins = 0;
		int prize = ConfigController.Instance.dailyBonusInitial * bonusMultiplier;
		for(int i = 0; i < daysTotal; i++)
		{
			elements[i] = Instantiate(Element, container);
			elements[i].GetComponent<RectTransform>().sizeDelta = cellSize;
			// Places the cells side by side from the container's left edge: the center x of cell i
			// is -width/2 + cellSize.x * i + half a cell.
			elements[i].transform.localPosition = new Vector3(elements[i].transform.localPosition.x - container.sizeDelta.x/2 + cellSize.x*i + cellSize.x/2,
				elements[i].transform.localPosition.y, elements[i].transform.localPosition.z);
			if (isMask)
			{
				elements[i].SetUp(DailyBonusElement.ElementState.Locked, i + 1, prize);
				if (i == currentDay - 1)
				{
					elements[i].transform.localPosition = new Vector3(elements[i].transform.localPosition.x,
						elements[i].transform.localPosition.y - cellSize.y / 3, elements[i].transform.localPosition.z);
				}
			}
			else
			{
				// Current is tested first, so it takes precedence over Checked. With 2 days
				// claimed and currentDay 5, days 1-2 are Checked, 3-4 Unchecked and 5 Current, and
				// coins is the sum of the prizes for days 3 to 5.
				if (i == currentDay - 1)
				{
					elements[i].SetUp(DailyBonusElement.ElementState.Current, i + 1, prize);
					elements[i].transform.localPosition = new Vector3(elements[i].transform.localPosition.x,
						elements[i].transform.localPosition.y - cellSize.y / 3, elements[i].transform.localPosition.z);
					coins += prize;
				}
				else if (i < daysRewarded)
				{
					elements[i].SetUp(DailyBonusElement.ElementState.Checked, i + 1, prize);
				}
				else if (i < currentDay)
				{
					// When currentDay passes the last day, no cell matches it, so the last cell
					// takes the Current state.
					if (i == daysTotal - 1)
					{
						elements[i].SetUp(DailyBonusElement.ElementState.Current, i + 1, prize);
						elements[i].transform.localPosition = new Vector3(elements[i].transform.localPosition.x,
							elements[i].transform.localPosition.y - cellSize.y / 3, elements[i].transform.localPosition.z);
					}
					else
					{
						elements[i].SetUp(DailyBonusElement.ElementState.Unchecked, i + 1, prize);
					}
					coins += prize;
				}
				else
				{
					elements[i].SetUp(DailyBonusElement.ElementState.Locked, i + 1, prize);
				}

			}
			// Prizes grow linearly: an initial value of 10, an increment of 5 and a multiplier of
			// 2 give 20, 30, 40 and so on.
			prize += ConfigController.Instance.dailyBonusIncrement * bonusMultiplier;
		}
		return coins;
	}

	private int GetDayReward(int day, int bonusMultiplier = 1)
	{
		int prize = ConfigController.Instance.dailyBonusInitial * bonusMultiplier;
		// Uses the same formula as SetContainer: (initial + (day - 1) * increment) * multiplier.
		for (int i = 0; i < day - 1; i++)
		{
			prize += ConfigController.Instance.dailyBonusIncrement * bonusMultiplier;
		}
		return prize;
	}

	public void Claim()
	{
		// Stops a second credit when both the button and Escape trigger Claim.
		if (claimed) return;
		claimed = true;
		var pools = new List<Transform>();
 
		// Coin effects start from every cell that contributed coins; bonus cells are added only
		// for premium players.
		foreach (DailyBonusElement el in elementsMain)
		{
			if (el.state == DailyBonusElement.ElementState.Current || el.state == DailyBonusElement.ElementState.Unchecked)
			{
				pools.Add(el.transform);
			}
		}
		if (isPremium)
		{
			foreach (DailyBonusElement el in elementsBonus)
			{
				if (el.state == DailyBonusElement.ElementState.Current || el.state == DailyBonusElement.ElementState.Unchecked)
				{
					pools.Add(el.transform);
				}
			}
		}

		for (var index = 0; index < pools.Count; index++)
		{
			var t = pools[index];
			// Integer division: 300 coins over 3 cells gives 4 coins per cell.
			EffectsController.AddCoins(totalReward / pools.Count / 25, t.position, 0.0f, -0.4f);
		}
		CurrencyController.CreditBalance(totalReward, CurrencyController.REASON.reward, string.Empty);
		if (isPremium)
		{
			CurrencyController.CreditBalance(bonusReward, CurrencyController.REASON.reward, string.Empty);
		}

		// After the final day both keys are deleted, so the next open starts again from day one.
		if (currentDay >= ConfigController.Instance.dailyBonusMaxDays)
		{
			SaveStorageManager.DeleteKey("DBonusRewarded");
			SaveStorageManager.DeleteKey("DBonusFirstDay");
		}
		else
		{
			SaveStorageManager.SetInt("DBonusRewarded", currentDay);
		}
		CPlayerPrefs.SetString("lastDailyBonus", DateTime.Now.ToString());
		int currentPrize = nextDayReward;
		if (isPremium)
		{
			currentPrize += nextDayBonusReward;
		}
		// The next day's prize includes the bonus for premium players.
		LocalNotificationsManager.SendDailyPrizeNotification(50, currentPrize);
		
		// Closing waits one second, after the coin effects have started.
		Timer.Schedule(this, 1f, delegate ()
		{
			Close();
		});
	}

	public void OnBuyButtonClick()
	{
		// Success comes back through OnSuccessPayment, which switches the dialog to premium.
		Purchaser.instance.BuyProduct(SubscriptionProductID);
	}

	private void OnDestroy()
	{
		Purchaser.OnSuccessPayment -= OnSuccessPayment;
	}
}
