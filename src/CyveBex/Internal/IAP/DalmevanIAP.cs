/*
 * The SDK's link to the app store (Unity IAP). Initialize registers the game's products from
 * TalritixAppConfig; the store's answers arrive through the listener. A no-ads product the store
 * reports owned (with a receipt at initialization, or delivered by a purchase or a restore) makes
 * the player premium. Only a product delivered outside a restore is tracked as a purchase.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using CyveBexSdk.Internal.Analytics;

namespace CyveBexSdk.Internal.IAP
{
    public static class DalmevanIAP
    {
        private const string TAG = "DalmevanIAP";

        private static IStoreController _controller;
        private static IExtensionProvider _extensions;
        /// <summary>
        /// True from a RestoreTransactions call until its callback, so the products it re-delivers
        /// are not tracked as new purchases.
        /// </summary>
        private static bool _restoring;

        /// <summary>
        /// Called once from CyveBexBehaviour.StartSdk. It registers the consumable and
        /// non-consumable ids from TalritixAppConfig and hands a new StoreListener to Unity IAP,
        /// which answers later through OnInitialized or OnInitializeFailed.
        /// </summary>
        public static void Initialize()
        {
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            AddProducts(builder, TalritixAppConfig.IAP_CONSUMABLES, ProductType.Consumable);
            AddProducts(builder, TalritixAppConfig.IAP_NON_CONSUMABLES, ProductType.NonConsumable);

            DalmevanLog.Log(TAG, "Initializing store");
            UnityPurchasing.Initialize(new StoreListener(), builder);
        }

        /// <summary>
        /// Each id is added with the one type given, so an id listed in both lists is added twice;
        /// a null list throws in the foreach.
        /// </summary>
        private static void AddProducts(ConfigurationBuilder builder, List<string> productIds, ProductType type)
        {
            foreach (string productId in productIds)
            {
                builder.AddProduct(productId, type);
            }
        }

        /// <summary>
        /// Returns false until the store has initialized, then true as soon as any product of type
        /// Subscription has a receipt.
        /// </summary>
        public static bool IsSubscribed()
        {
            if (_controller == null)
            {
                return false;
            }

            foreach (Product product in _controller.products.all)
            {
                if (product.definition.type == ProductType.Subscription && product.hasReceipt)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Does nothing but warn before OnInitialized has stored the extensions. The flag is raised
        /// before the call so that ProcessPurchase, run for each re-delivered product, skips
        /// tracking.
        /// </summary>
        public static void RestorePurchases()
        {
            if (_extensions == null)
            {
                DalmevanLog.LogW(TAG, "Store not initialized, cannot restore purchases");
                return;
            }

            DalmevanLog.Log(TAG, "Restoring purchases ...");
            _restoring = true;
            _extensions.GetExtension<IGooglePlayStoreExtensions>().RestoreTransactions(OnRestoreFinished);
        }

        /// <summary>
        /// Clears the flag whether or not the restore succeeded; the logged premium state already
        /// includes any no-ads product the restore delivered.
        /// </summary>
        private static void OnRestoreFinished(bool success)
        {
            _restoring = false;
            DalmevanLog.Log(TAG, string.Format("Restore finished - success: {0} - premium: {1}", success,
                                               DalmevanPremium.IsPremium()));
        }

        /// <summary>
        /// Membership in the non-consumable list is the whole test, so every non-consumable counts
        /// as a no-ads product.
        /// </summary>
        private static bool IsNoAdsProduct(Product product)
        {
            return TalritixAppConfig.IAP_NON_CONSUMABLES.Contains(product.definition.id);
        }

        /// <summary>
        /// Products that are not no-ads change nothing here; premium itself is set once and later
        /// calls return early.
        /// </summary>
        private static void OnProductOwned(Product product)
        {
            if (IsNoAdsProduct(product))
            {
                DalmevanPremium.OnNoAdsProductOwned(product.definition.id);
            }
        }

        /// <summary>
        /// The store gives the price in the local currency; only a price in USD can be reported as
        /// such.
        /// </summary>
        private static void TrackPurchase(Product product)
        {
            // A non-USD purchase is still tracked, with 0: 4.99 in USD reports 4.99, while 4.99 in
            // EUR reports 0 and logs a warning.
            float priceInUsd = 0f;
            if (product.metadata.isoCurrencyCode == "USD")
            {
                // localizedPrice is a decimal and is narrowed to float for the tracker.
                priceInUsd = (float) product.metadata.localizedPrice;
            }
            else
            {
                DalmevanLog.LogW(TAG, string.Format("Price of {0} is in {1}, reported without a USD price",
                                                    product.definition.id, product.metadata.isoCurrencyCode));
            }

            MixpanelWrapper.TrackPurchase(product, priceInUsd);
        }

        private class StoreListener : IStoreListener
        {
            public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
            {
                DalmevanLog.Log(TAG, "Store initialized with " + controller.products.all.Length + " products");
                // The fields are stored before the receipt loop, so IsSubscribed and
                // RestorePurchases work from this point.
                _controller = controller;
                _extensions = extensions;

                // Receipts present at startup make the player premium but are never tracked as
                // purchases.
                foreach (Product product in controller.products.all)
                {
                    if (product.hasReceipt)
                    {
                        DalmevanLog.Log(TAG, "Owned: " + product.definition.id);
                        OnProductOwned(product);
                    }
                }
            }

            /// <summary>
            /// The controller and extensions stay null, so IsSubscribed returns false and
            /// RestorePurchases only warns.
            /// </summary>
            public void OnInitializeFailed(InitializationFailureReason error)
            {
                DalmevanLog.LogW(TAG, "Store initialization failed: " + error);
            }

            /// <summary>
            /// Ownership is applied for both purchases and restores; only the _restoring flag
            /// decides whether the product is tracked.
            /// </summary>
            public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
            {
                Product product = e.purchasedProduct;
                DalmevanLog.Log(TAG, string.Format("{0}: {1}", _restoring ? "Restored" : "Purchased", product.definition.id));

                OnProductOwned(product);
                if (!_restoring)
                {
                    TrackPurchase(product);
                }

                // Complete tells the store that the purchase is fully processed, so the store does
                // not deliver it again as pending.
                return PurchaseProcessingResult.Complete;
            }

            public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
            {
                DalmevanLog.LogW(TAG, string.Format("Purchase of {0} failed: {1}", product.definition.id, reason));
            }
        }
    }
}
