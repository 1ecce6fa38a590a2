/*
 * Sells packs for in-game currency: each SIGPacks entry names a price in one currency and a set of
 * inventory items. BuyPack checks the balance through CurrencyManager, debits the price, then
 * grants each item through InventoryManager, all tagged "Purchase". The static methods reach the
 * scene object through the singleton Instance, so it must exist before they are called.
 */
using System;
using EllaNex.Currency;
using EllaNex.Inventory;
using SCore;
using UnityEngine;
using UnityEngine.Events;

namespace EllaNex.Shop
{
    [Serializable]
    public class SIGPacks
    {
        public string PackID;
        public ItemAmount[] Items;

        //Цена Валюлта
        public int CurrencyID;
        public int CurrencyPrice;
    }

    [RequireComponent(typeof(IServiceLoadingStep))]
    public class ShopInGameManager : MonoBehaviourSingleton<ShopInGameManager>
    {
        public SIGPacks[] Packs;
        public UnityEvent OnInitActions;

        void Start()
        {
            Debug.Log("ShopInGameManager: Start");
        }

        public static void OnInitComleted()
        {
            Debug.Log("ShopInGameManager.OnInitComleted");


            if(Instance.OnInitActions != null)
            {
                Instance.OnInitActions.Invoke();
            }
            
        }

        public static void OnInitErrorEvent()
        {
            Debug.Log("ShopInGameManager.OnInitErrorEvent");
        }

        public static void BuyPack(string packID)
        {
            // Every pack with a matching PackID is processed; the first one the balance cannot
            // cover ends the whole call without charging anything for it.
            foreach (var item in Instance.Packs)
            {
                if (item.PackID == packID)
                {
                    //Проверка баланса
                    if (CurrencyManager.GetBalance(item.CurrencyID) < item.CurrencyPrice)
                        return;

                    CurrencyManager.DebitBalance(item.CurrencyID, item.CurrencyPrice, "Purchase", packID);


                    foreach (var il in item.Items)
                    {
                        InventoryManager.AddItem(il.ItemID, il.Amount, "Purchase");
                    }
                }
            }
        }
    }
}
