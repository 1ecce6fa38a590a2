using CoreGameWords;
using EllaNex;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Host
{
    /// <summary>
    /// The shop item assets (ScriptableObjects in the project): made once a run and shared by the
    /// Splash services (Purchaser, ShopManager) and the dialogs that show them.
    /// </summary>
    public static class ShopAssets
    {
        /// <summary>
        /// Fields start up in the order written, so Coins is built before Products() or anything
        /// else reads it.
        /// </summary>
        public static readonly ShopItemCoins[] Coins = MakeCoins();
        public static readonly ShopItemSale Sale = MakeSale();
        public static readonly ShopItemStarter Starter = Make<ShopItemStarter>("ShopItemStarter", "starter_pack");
        public const string SubscriptionID = "daily_bonus_premium";
        public static readonly ShopItemDailySubscribe Subscription = Make<ShopItemDailySubscribe>("ShopItemDailySubscribe", SubscriptionID);

        static ShopItemCoins[] MakeCoins()
        {
            // The coin amount per pack. Position i gives the asset name "ShopItemCoins" + (i+1)
            // and the product "coins_" + (i+1), e.g. 300 goes with coins_1.
            int[] values = { 300, 800, 1800, 4000, 9000, 20000, 45000 };
            ShopItemCoins[] items = new ShopItemCoins[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                items[i] = Make<ShopItemCoins>("ShopItemCoins" + (i + 1), "coins_" + (i + 1));
                items[i].value = values[i];
                items[i].image = Sprite("coins_" + (i + 1));
            }
            return items;
        }

        static ShopItemSale MakeSale()
        {
            ShopItemSale item = Make<ShopItemSale>("ShopItemSale", "sale_coins");
            item.value = 3000;
            return item;
        }

        static T Make<T>(string name, string productID) where T : ShopItemRealWords
        {
            // Each call makes a new instance. Only name and productID are set here; the callers
            // fill in the rest.
            T item = ScriptableObject.CreateInstance<T>();
            item.name = name;
            item.productID = productID;
            return item;
        }

        public static Sprite Sprite(string name)
        {
            // A blank 1x1 texture with its pivot at the bottom-left corner. Only the name given
            // tells these sprites apart.
            Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0, 0));
            sprite.name = name;
            return sprite;
        }

        /// <summary>
        /// The store's product list: every item above with its price for analytics.
        /// </summary>
        public static IAPItem[] Products()
        {
            IAPItem[] products = new IAPItem[Coins.Length + 3];
            // prices[i] goes with Coins[i], e.g. coins_1 at 0.99 and coins_7 at 59.99. It needs at
            // least Coins.Length entries.
            float[] prices = { 0.99f, 1.99f, 3.99f, 7.99f, 14.99f, 29.99f, 59.99f };
            for (int i = 0; i < Coins.Length; i++)
            {
                products[i] = new IAPItem { productID = Coins[i].productID, productType = ProductType.Consumable, priceManual = prices[i] };
            }
            // The three slots after the coin packs hold Sale, Starter and Subscription, in that
            // order.
            products[Coins.Length] = new IAPItem { productID = Sale.productID, productType = ProductType.Consumable, priceManual = 2.99f };
            products[Coins.Length + 1] = new IAPItem { productID = Starter.productID, productType = ProductType.NonConsumable, priceManual = 4.99f };
            products[Coins.Length + 2] = new IAPItem { productID = Subscription.productID, productType = ProductType.Subscription, priceManual = 4.99f };
            return products;
        }
    }
}
