/*
 * Holds the UI references a ShopItem fills in SetupView: icon, amount, price, discount, sticker
 * and the buy button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EllaNex.Shop
{
    public class ShopItemView : MonoBehaviour
    {
        public Image img;
        public Text amount;
        public Text price;
        public Text discount;
        public Button button;
        public Action onDestroy;
        public Image Sticker;
        public Text StickerText;
        public event Action OnUpdate;

    }
}
