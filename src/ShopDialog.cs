/*
 * Builds the coin shop list and reacts to purchases. Start clears the item container, then SetList
 * adds the coin packs, an optional sale item and the configured starter pack. Show subscribes to
 * successful payments and initialises purchasing. A purchase raises onBuySuccess and can disable
 * the starter pack; closing without any purchase may offer a rewarded video instead.
 */
using System;
using System.Collections.Generic;
using CoreGameWords;
using EllaNex;
using SCore;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class ShopDialog : Dialog
{
    public UnityEvent onBuySuccess;

    private bool videoReward;
    protected override void Start()
    {
        base.Start();
        Clear();
        SetList();
    }


    public override void Show()
    {
        base.Show();
        // This flag is reset on each show, and a purchase clears it so that OnDestroy offers no
        // video.
        videoReward = true;
        Purchaser.OnSuccessPayment += OnBuyProductSucess;
        Purchaser.instance.InitializePurchasing();
    }

    public int offsetItemsCount = 5;
    public Transform itemsContainer;
    public ShopItemCoinsView itemCoinsPrefab;
    public ShopItemStarterView itemStarterPrefab;
    public ShopItemSaleView itemSalePrefab;
    public ShopItemStarter[] itemsStarterPack;
    public ShopItemSale saleItem;
    public ShopItemCoins[] itemsWithOffset;
    public Sprite[] offsetItemsImages;
    public Color stickerHotColor;
    public Color stickerBestColor;

    private void SetList()
    {
        int offset = ConfigController.Instance.bank_offset;

        List<ShopItemCoinsView> offsetViews = new List<ShopItemCoinsView>();
        // Takes offsetItemsCount packs starting at the configured offset; e.g. offset 2 with count
        // 5 uses itemsWithOffset[2] to [6]. Each new view goes to sibling index 0, so the list
        // ends up in reverse creation order.
        for (int i = offset; i < offsetItemsCount + offset; ++i)
        {
            ShopItemCoinsView item = Instantiate(itemCoinsPrefab, itemsContainer);
            item.transform.SetSiblingIndex(0);
            item.SetupView(itemsWithOffset[i]);
            offsetViews.Add(item);
        }

        for (int i = 0; i < offsetViews.Count; i++)
        {
            offsetViews[i].img.sprite = offsetItemsImages[i];
        }

        // This needs at least three views. The last created pack gets the Best sticker and the
        // third from last gets the Hot sticker, and the Hot pack then moves to the Best pack's
        // position; with packs 2 to 6 the order becomes 4, 6, 5, 3, 2.
        offsetViews[offsetViews.Count - 1].SetSticker("ShopBest", stickerBestColor, Color.white);
        offsetViews[offsetViews.Count - 3].SetSticker("ShopHot", stickerHotColor, Color.blue);
        offsetViews[offsetViews.Count - 3].transform.SetSiblingIndex(offsetViews[offsetViews.Count - 1].transform.GetSiblingIndex());

        if (SaleManager.CurrentSale != null && SaleManager.CurrentSale.enabled)
        {
            var sale = Instantiate(itemSalePrefab, itemsContainer);
            sale.transform.SetSiblingIndex(0);
            sale.SetupView(saleItem);
        }

        string productID = ConfigController.Instance.starterPackID;

        foreach (var item in itemsStarterPack)
        {
            if (item.productID == productID)
            {
                // Only the first pack matching the configured ID is added, placed above the sale
                // item and the coin packs.
                var starter = Instantiate(itemStarterPrefab, itemsContainer);
                starter.transform.SetSiblingIndex(0);
                starter.SetupView(item);
                break;
            }
        }
    }

    private void Clear()
    {
        List<GameObject> childrens = new List<GameObject>();

        foreach (Transform child in itemsContainer)
            childrens.Add(child.gameObject);

        foreach (GameObject child in childrens)
            Destroy(child);
    }

    public void OnBuyProductSucess()
    {
        videoReward = false;

        Sound.instance.Play(Sound.Others.Bonus, 1);
        onBuySuccess.Invoke();

        // The empty-ID check keeps an unset starter pack ID from matching.
        if (ConfigController.Instance.starterPackID != string.Empty && Purchaser.lastPurchaseMeta.productID == ConfigController.Instance.starterPackID)
            StarterPackDialog.StarterPackDisable();
    }

    private void OnDestroy()
    {
        if (videoReward)
        {
            bool canShowVideo = false;
            if (string.IsNullOrEmpty(CPlayerPrefs.GetString("lastVideoReward")))
            {
                canShowVideo = true;
            }
            else
            {
                DateTime lastVideoReward = DateTime.Parse(CPlayerPrefs.GetString("lastVideoReward"));
                // TimeSpan takes days, hours, minutes and seconds here, so the cooldown is
                // videoCooldownMin minutes since VideoRewardDialog last stored its timestamp.
                if (DateTime.Now - lastVideoReward > new TimeSpan(0, 0, ConfigController.Instance.videoCooldownMin, 0))
                    canShowVideo = true;
            }

            // The video dialog is stacked only when the player has reached videoMinLevel, the
            // cooldown has passed, ads are enabled and a rewarded ad is ready.
            if (LevelManager.GetNumCurrenLevel(Prefs.unlockedWorld, Prefs.unlockedSubWorld, Prefs.unlockedLevel) >= ConfigController.Instance.videoMinLevel &&
                canShowVideo && AdsManager.IsEnabled() && AdsManager.IsAnyAdsReady(AdsManager.ADSTYPES.REWARDED))
            {
                DialogController.instance.ShowDialog(DialogType.VideoReward, DialogShow.STACK);
            }
        }

        Purchaser.OnSuccessPayment -= StarterPackDialog.StarterPackDisable;
        Purchaser.OnSuccessPayment -= OnBuyProductSucess;
    }
}
