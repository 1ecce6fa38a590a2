/*
 * Inspector data for one real-money item: product ID, amount and discount.
 */
using UnityEngine;

namespace EllaNex.Shop
{
    public class ShopRealItemModel : MonoBehaviour
    {
        public string productID;
        public int value;
        public int discount;
    }
}
