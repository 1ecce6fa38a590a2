/*
 * Wraps Unity IAP: builds a store configuration from the inspector list of IAPItem products,
 * starts purchases, handles the store callbacks and answers subscription queries from receipts.
 * The store controller and extension provider are static and are set only in OnInitialized, so the
 * purchase and query methods check IsInitialized first. ProcessPurchase stores the last purchase
 * arguments and the matching IAPItem in static fields before raising OnSuccessPayment, and
 * listeners learn what was bought by reading those fields. Subscription checks first test whether
 * SubscriptionManager can read a receipt, then ask it for subscribed and expired status.
 */
using System;
using System.Collections.Generic;
using SCore;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

namespace EllaNex
{
    public class Purchaser : MonoBehaviour, IStoreListener
    {
        private static IStoreController m_StoreController = null;          // The Unity Purchasing system.
        private static IExtensionProvider m_StoreExtensionProvider = null; // The store-specific Purchasing subsystems.
        private static IAppleExtensions m_AppleExtensions;                 // The store-specific Purchasing extensions.
        private static SubscriptionManager m_SubscriptionManager;

        /// <summary>
        /// Set in OnInitialized together with the controller references; IsInitialized checks those
        /// references, not this flag.
        /// </summary>
        public static bool isInitialized = false;

        /// <summary>
        /// Written in ProcessPurchase before OnSuccessPayment is raised; subscribers read these
        /// fields because the event carries no arguments.
        /// </summary>
        public static UnityEngine.Purchasing.PurchaseEventArgs lastPurchaseArgs;
        public static IAPItem lastPurchaseMeta;
        public static event Action OnSuccessPayment;
        /// <summary>
        /// Turns on the success and real-payment analytics calls in
        /// TrackPurchaseAnalyticsClientSide.
        /// </summary>
        public bool clientPurchaseAnalytics;

        public IAPItem[] iapItems;

        /// <summary>
        /// Currency code sent with every analytics payment; the amounts come from
        /// IAPItem.priceManual, not from store prices.
        /// </summary>
        public string priceManualCurrency = "USD";

        [Header("After inited")]
        public UnityEvent OnInitActions;

        public static Purchaser instance;

        public static event Action OnInitializedSuccess;

        private void Awake()
        {
            Debug.Log("Purchaser:Awake");
            // The most recently awakened Purchaser becomes the static instance.
            instance = this;
        }

        private void Start()
        {
            Debug.Log("Purchaser:Start");

            // If we haven't set up the Unity Purchasing reference
            if (m_StoreController == null)
            {
                // Begin to configure our connection to Purchasing
                InitializePurchasing();
            }
        }

        public void InitializePurchasing()
        {
            // If we have already connected to Purchasing ...
            if (IsInitialized())
            {
                // ... we are done here.
                return;
            }

            Debug.Log("Purchaser:InitializePurchasing");

            // Create a builder, first passing in a suite of Unity provided stores.
            var builder = ConfigurationBuilder.Instance(UnityEngine.Purchasing.StandardPurchasingModule.Instance());

            // Each inspector product is registered with its id and type; ProcessPurchase also
            // takes product metadata from this same list.
            foreach (var iapItem in iapItems)
            {
                builder.AddProduct(iapItem.productID, iapItem.productType);
            }
            // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
            // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }


        private bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        // Buy single item --------------------------------------
        // Called from UI button -------
        public void BuyProduct(int index)
        {
            // Index into iapItems in inspector order; an out-of-range index throws.
            BuyProductID(iapItems[index].productID);
        }

        // Called from script code ----
        public void BuyProduct(string productId)
        {
            BuyProductID(productId);
        }
        // ----------------------------------------------------

        void BuyProductID(string productId)
        {
            // Metadata is looked up before the initialization check and is used only for the
            // attempt analytics below.
            var productMetaData = GetProductMetaInfo(productId);

            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    m_StoreController.InitiatePurchase(product);

                    // Price is sent in hundredths, rounded up, e.g. priceManual 2.5 gives 250.
                    // This attempt is logged right after the purchase starts, before the store
                    // reports any outcome.
                    AnalyticsManager.PaymentInfoTry(priceManualCurrency, Mathf.CeilToInt(productMetaData.priceManual * 100), productMetaData.productID, string.Empty, SceneManager.GetActiveScene().name);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                    // Both failure paths trigger a network connection check instead of reporting
                    // an error to the caller.
                    NetworkManager.CheckNetworkConnection();
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
                NetworkManager.CheckNetworkConnection();
            }
        }

        // Restore Purchases --------------------------------------
        // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
        // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
        public void RestorePurchases()
        {
            if (!IsInitialized())
            {
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // Restore runs only on iOS and macOS players; other platforms just log.
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");

                // Fetch the Apple store-specific subsystem.
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

                // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
                // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
                apple.RestoreTransactions((result) =>
                {
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        //  
        // --- IStoreListener
        //

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Purchasing has succeeded initializing. Collect our Purchasing references.
            Debug.Log("OnInitialized: PASS");

            // Flag and references are set before the events fire, so listeners can buy or query at
            // once.
            isInitialized = true;

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;

            // The static event fires first, then this instance's inspector actions.
            if (OnInitializedSuccess != null)
            {
                OnInitializedSuccess();
            }

            if (OnInitActions != null)
            {
                OnInitActions.Invoke();
            }
        }


        /// <summary>
        /// Nothing is retried here; because the controller stays null, the next Purchaser Start
        /// calls InitializePurchasing again.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }



        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // Watch for the successful product purchase. Unlock the appropriate functionality,
            // distribute the virtual currency, increment the quantity of consumables purchased,
            // and track it in any way you wish.
            lastPurchaseArgs = args;

            // Matched by definition id against iapItems; the type checked below comes from this
            // IAPItem, not from the store definition.
            var productMeta = GetProductMetaInfo(args.purchasedProduct.definition.id);

            // Must be assigned before TrackPurchaseAnalyticsClientSide and OnSuccessPayment, which
            // both read it.
            lastPurchaseMeta = productMeta;

            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            // The three known types take the same path of analytics then OnSuccessPayment; the
            // branch only changes the log text.
            if (productMeta.productType == ProductType.Consumable)
            {
                TrackPurchaseAnalyticsClientSide();

                if (OnSuccessPayment != null)
                {
                    OnSuccessPayment();
                }
                Debug.Log("ProcessPurchase: OnSuccessPayment Consumable");
            }
            else if (productMeta.productType == ProductType.NonConsumable)
            {
                TrackPurchaseAnalyticsClientSide();

                if (OnSuccessPayment != null)
                {
                    OnSuccessPayment();
                }
                Debug.Log("ProcessPurchase: OnSuccessPayment NonConsumable");
            }
            else if (productMeta.productType == ProductType.Subscription)
            {
                TrackPurchaseAnalyticsClientSide();

                if (OnSuccessPayment != null)
                {
                    OnSuccessPayment();
                }
                Debug.Log("ProcessPurchase: OnSuccessPayment Subscription");
            }
            else
            {
                // Any other product type is returned as Pending and OnSuccessPayment is not
                // raised.
                return PurchaseProcessingResult.Pending;
            }

            // Return a flag indicating whether this product has completely been received, or if the application needs 
            // to be reminded of this purchase at next app launch.
            return PurchaseProcessingResult.Complete;
        }

        void TrackPurchaseAnalyticsClientSide()
        {
            #region Track purchase analytics client side
            // Any exception from analytics is swallowed, so tracking cannot stop ProcessPurchase
            // from returning Complete.
            try
            {
                if (clientPurchaseAnalytics)
                {
                    // Two records share the same hundredths price: a payment success and a real
                    // payment tagged "inap".
                    AnalyticsManager.PaymentInfoSuccess(priceManualCurrency, Mathf.CeilToInt(lastPurchaseMeta.priceManual * 100), lastPurchaseMeta.productID, string.Empty, SceneManager.GetActiveScene().name);
                    AnalyticsManager.PaymentReal(priceManualCurrency, Mathf.CeilToInt(lastPurchaseMeta.priceManual * 100), lastPurchaseMeta.productID, "inap", SceneManager.GetActiveScene().name);
                }
            }
            catch (Exception)
            {

            }
            #endregion
        }


        public void OnValidationResult(object result)
        {
            // Only logs the result's text.
            Debug.Log(result.ToString());
        }
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
            // this reason with the user to guide their troubleshooting actions.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                product.definition.storeSpecificId, failureReason));
        }

        public Product GetProductInfo(string productId)
        {
            // Returns null before initialization instead of throwing.
            return m_StoreController == null ? null : m_StoreController.products.WithID(productId);
        }

        public IAPItem GetProductMetaInfo(string productId)
        {
            IAPItem product = null;
            // There is no early exit, so if two IAPItems share an id the last one wins; ids are
            // compared ordinally, case-sensitive, and null means no match.
            foreach (var iapItem in iapItems)
            {
                if (string.Equals(productId, iapItem.productID, StringComparison.Ordinal))
                {
                    product = iapItem;
                }
            }
            return product;
        }

        // Subscriptions ---------------------------------
        public bool IsAnySubscriptionActive()
        {

            Debug.Log("Purchaser:IsAnySubscriptionActive");

            // An empty id acts as a wildcard in IsSubscriptionActive, matching any subscription
            // product.
            return IsSubscriptionActive(string.Empty);
        }

        public bool IsSubscriptionActive(string productId)
        {
            if (!IsInitialized())
            {
                Debug.Log("IsSubscriptionActive FAIL. Not initialized.");
                return false;
            }

            //============ Local values
            bool resultBool = false;
            //============ Initializing variables

            Dictionary<string, string> introductory_info_dict = null;
            // On Apple platforms the introductory price data is fetched once per call and then
            // looked up per product by store-specific id; elsewhere it stays null.
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {

                m_AppleExtensions = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                introductory_info_dict = m_AppleExtensions.GetIntroductoryPriceDictionary();
            }

            if (m_StoreController != null && m_StoreController.products.all != null)
            {
                foreach (Product p in m_StoreController.products.all)
                {
                    Debug.Log("Purchaser " + p.definition.id);
                    // Only products that are still available to purchase and defined as
                    // subscriptions are examined.
                    if (p.availableToPurchase && p.definition.type == ProductType.Subscription)
                    {
                        if (p.definition.id == productId || productId == string.Empty)
                        {
                            Debug.Log("Purchaser " + p.definition.id + " " + p.definition.type.ToString() + " " + p.hasReceipt.ToString());
                            if (!string.IsNullOrEmpty(p.receipt))
                            {
                                // Receipts SubscriptionManager cannot read are skipped with a log,
                                // not treated as errors.
                                if (checkIfProductIsAvailableForSubscriptionManager(p.receipt))
                                {
                                    Debug.Log("Purchaser Receipt valid");
                                    // Products without an introductory price entry pass null to
                                    // SubscriptionManager.
                                    string intro_json = (introductory_info_dict == null || !introductory_info_dict.ContainsKey(p.definition.storeSpecificId)) ? null : introductory_info_dict[p.definition.storeSpecificId];
                                    Debug.Log("Purchaser Receipt get SubscriptionManager");
                                    SubscriptionManager p_sub = new SubscriptionManager(p, intro_json);

                                    try
                                    {
                                        Debug.Log("Purchaser Receipt getSubscriptionInfo");
                                        SubscriptionInfo info = p_sub.getSubscriptionInfo();

                                        Debug.Log("Purchaser Receipt check receipt details");
                                        if (info != null)
                                        {
                                            // A product counts only when subscribed is True and
                                            // expired is False; any other result leaves it
                                            // inactive. The loop goes on, so one active match is
                                            // enough to return true.
                                            if (info.isSubscribed() == Result.True
                                                && info.isExpired() == Result.False)
                                            {
                                                resultBool = true;
                                            }
                                        }
                                        Debug.Log("Purchaser Receipt complete");

                                    }
                                    catch (Exception e)
                                    {
                                        Debug.Log("Exception in unity IAP plugin");
                                        Debug.Log(e.ToString());
                                        // Exceptions are logged and rethrown, so callers see IAP
                                        // plugin failures instead of a false result.
                                        throw;
                                    }


                                }
                                else
                                {
                                    Debug.Log("This product is not available for SubscriptionManager class, only products that are purchase by 1.19+ SDK can use this class.");
                                }
                            }
                            else
                            {
                                Debug.Log("This product has not receipt");
                            }
                        }
                    }

                }
            }
            return resultBool;
        }

        public List<SubscriptionInfo> GetAllSubscriptions()
        {
            List<SubscriptionInfo> subscriptionInfoList = new List<SubscriptionInfo>();
            // Returns an empty list rather than null before initialization.
            if (!IsInitialized())
            {
                Debug.Log("IsSubscriptionActive FAIL. Not initialized.");
                return subscriptionInfoList;
            }

            Dictionary<string, string> introductory_info_dict = null;
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {

                m_AppleExtensions = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                introductory_info_dict = m_AppleExtensions.GetIntroductoryPriceDictionary();
            }

            if (m_StoreController != null && m_StoreController.products.all != null)
            {
                foreach (Product p in m_StoreController.products.all)
                {

                    // Same filters as IsSubscriptionActive folded into one condition, without a
                    // product id filter or a try/catch, so plugin exceptions reach the caller.
                    if (p.availableToPurchase && p.definition.type == ProductType.Subscription
                        && !string.IsNullOrEmpty(p.receipt) && checkIfProductIsAvailableForSubscriptionManager(p.receipt))
                    {
                        string intro_json = (introductory_info_dict == null || !introductory_info_dict.ContainsKey(p.definition.storeSpecificId)) ? null : introductory_info_dict[p.definition.storeSpecificId];
                        SubscriptionManager p_sub = new SubscriptionManager(p, intro_json);
                        SubscriptionInfo info = p_sub.getSubscriptionInfo();

                        subscriptionInfoList.Add(info);
                    }

                }
            }
            return subscriptionInfoList;
        }

        private bool checkIfProductIsAvailableForSubscriptionManager(string receipt)
        {
            // The receipt is a JSON wrapper whose Store and Payload fields must both be present.
            var receipt_wrapper = (Dictionary<string, object>)MiniJson.JsonDecode(receipt);
            if (!receipt_wrapper.ContainsKey("Store") || !receipt_wrapper.ContainsKey("Payload"))
            {
                Debug.Log("The product receipt does not contain enough information");
                return false;
            }
            var store = (string)receipt_wrapper["Store"];
            var payload = (string)receipt_wrapper["Payload"];

            if (payload != null)
            {
                switch (store)
                {
                    // Google Play payloads nest JSON three deep: the payload, its json string,
                    // then its developerPayload string, which must hold both trial fields to count
                    // as readable.
                    case GooglePlay.Name:
                        {
                            var payload_wrapper = (Dictionary<string, object>)MiniJson.JsonDecode(payload);
                            if (!payload_wrapper.ContainsKey("json"))
                            {
                                Debug.Log("The product receipt does not contain enough information, the 'json' field is missing");
                                return false;
                            }
                            var original_json_payload_wrapper = (Dictionary<string, object>)MiniJson.JsonDecode((string)payload_wrapper["json"]);
                            if (original_json_payload_wrapper != null && !original_json_payload_wrapper.ContainsKey("developerPayload"))
                            {
                                Debug.Log("The product receipt does not contain enough information, the 'developerPayload' field is missing");
                                return false;
                            }
                            var developerPayloadJSON = (string)original_json_payload_wrapper["developerPayload"];
                            var developerPayload_wrapper = (Dictionary<string, object>)MiniJson.JsonDecode(developerPayloadJSON);
                            if (developerPayload_wrapper == null || !developerPayload_wrapper.ContainsKey("is_free_trial") || !developerPayload_wrapper.ContainsKey("has_introductory_price_trial"))
                            {
                                Debug.Log("The product receipt does not contain enough information, the product is not purchased using 1.19 or later");
                                return false;
                            }
                            return true;
                        }
                    // Apple and Mac App Store receipts are accepted without further checks.
                    case AppleAppStore.Name:
                    case MacAppStore.Name:
                        {
                            return true;
                        }
                    // Receipts from any other store are not readable by SubscriptionManager here.
                    default:
                        {
                            return false;
                        }
                }
            }
            // A null payload is rejected.
            return false;
        }




    }
}
