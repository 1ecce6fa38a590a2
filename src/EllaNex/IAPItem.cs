/*
 * Serializable product entry: store ID, Unity IAP product type and a manual price.
 */
using System;
using UnityEngine.Purchasing;

namespace EllaNex
{
    [Serializable]
    public class IAPItem
    {
        public string productID;
        public ProductType productType;
        public float priceManual = 0.99f;
    }
}
