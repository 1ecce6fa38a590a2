/*
 * Scene component holding a configurable array of real-money item models.
 */
using UnityEngine;
using UnityEngine.Events;

namespace EllaNex.Shop
{
    public class ShopRealItemsListModel : MonoBehaviour
    {
        public ShopRealItemModel[] items;
    }
}
