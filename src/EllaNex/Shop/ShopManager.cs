/*
 * Holds the real-money shop lists and grants purchases: it subscribes to
 * Purchaser.OnSuccessPayment and, on each success, hands the last purchased product to the
 * matching ShopItemReal. Static getters return the preset chosen by CurrentList or a special list
 * found by name.
 */
using EllaNex.Game;
using EllaNex.Saves;
using UnityEngine;

namespace EllaNex.Shop
{
    public class ShopManager : MonoBehaviour
    {
        public static ShopManager Instance;

        public ShopItemList[] ShopRealPresets;
        public int CurrentList;
        public ShopItemList[] ShopSpecialLists;

        void Start()
        {
            if (Instance == null)
            {
                Instance = this;
            } else
            {
                // A second manager returns before subscribing, so only the first instance handles
                // payments.
                return;
            }

            Purchaser.OnSuccessPayment += OnPurchase;
        }

        void OnPurchase()
        {
            foreach (ShopItemList lst in ShopRealPresets)
            {
                foreach (ShopItem si in lst.Items)
                {
                    ShopItemReal sir = si as ShopItemReal;
                    if (sir != null)
                    {
                        // The first real item whose productID matches wins and the search stops;
                        // items in ShopSpecialLists are not searched.
                        if (sir.productID == Purchaser.lastPurchaseMeta.productID)
                        {
                            sir.OnBuyProduct();
                            return;
                        }
                    }
                }
            }
        }

        public static ShopItem[] GetShopList()
        {
            // Valid indexes run from 0 to Length - 1; with three presets, CurrentList 3 or -1
            // gives null.
            if (Instance.CurrentList < Instance.ShopRealPresets.Length && Instance.CurrentList >= 0)
            {
                return Instance.ShopRealPresets[Instance.CurrentList].Items;
            } else
            {
                return null;
            }
        }

        public static ShopItem[] GetSpecialList(string name)
        {
            foreach (var sl in Instance.ShopSpecialLists)
            {
                if (sl.ListName == name)
                {
                    return sl.Items;
                }
            }
            return null;
        }
    }
}
