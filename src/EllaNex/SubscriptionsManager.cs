/*
 * Activates configured subscriptions after a payment: it listens to Purchaser.OnSuccessPayment and
 * matches Purchaser.lastPurchaseMeta against each subscription's ProductID.
 */
using System;
using EllaNex.Saves;
using SCore;

namespace EllaNex
{
    public class SubscriptionsManager : MonoBehaviourSingleton<SubscriptionsManager>
    {
        public Subscription[] subscriptions;

        public static Action<string> OnSubscribed;
        void Start()
        {
            Purchaser.OnSuccessPayment += OnPurchase;
        }

        void OnPurchase()
        {
            foreach (var sub in subscriptions)
            {
                // Each matching subscription is activated and announced, so several may share one
                // product; a repeat purchase restarts the activation date.
                if (sub.ProductID == Purchaser.lastPurchaseMeta.productID)
                {
                    sub.Activate();
                    if(OnSubscribed!=null) OnSubscribed(sub.ID);
                }
            }
        }

        public static Subscription GetSubscription(string subscriptionID)
        {
            foreach (var sub in Instance.subscriptions)
            {
                if (sub.ID == subscriptionID)
                {
                    return sub;

                }
            }
            // Returns null when no subscription has this ID.
            return null;
        }

    }
}
