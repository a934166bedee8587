/*
 * Wraps Unity IAP for consumable gold packs and starter packs. Init registers the products, TryBuy
 * starts a purchase, and ProcessPurchase validates the receipt locally, stores each transaction in
 * local storage, then passes it to OnTransactionComplite. That method sends the order id and
 * purchase token to the game server. Only when the server reports success is the stored record
 * cleared and impecxcc set to 1. Because the record persists until then, CompliteAllPurchase can
 * replay a pending transaction that has not been confirmed.
 */
using MMO.Client.Unity;
using MMO.Client.Unity.Operations;
using MMO.Common;
using MMO.DbProxy;
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace Utils
{
    /// <summary>
    /// Carries one purchase from receipt validation to the server request; signature holds the
    /// Google Play purchase token and orderId the transaction id.
    /// </summary>
    [Serializable]
    public class InAppTransaction
    {
        public bool success;
        public string productId;
        public string orderId;
        public string signature;
    }

    public class IAP : IStoreListener
    {
        /// <summary>
        /// Both initialization callbacks invoke this without a null check, so it must be assigned
        /// before Init is called.
        /// </summary>
        public Action<bool> onInitComplite;
        /// <summary>
        /// Optional; it is raised only after the server confirms a purchase.
        /// </summary>
        public Action<IOperationHandler> onOperationComplete;

        /// <summary>
        /// These ids are registered in Init and mapped to gold amounts in OnTransactionComplite.
        /// </summary>
        public readonly string GOLDS_PACK_BIG = "cube.bigbox";
        public readonly string GOLDS_PACK_MEDIUM = "cube.mediumbox";
        public readonly string GOLDS_PACK_SMALL = "cube.smallbox";

        private IStoreController m_controller;
        private IExtensionProvider m_extensions;

        /// <summary>
        /// Returned when nothing is stored: no pending purchase and impecxcc 0.
        /// </summary>
        private TransactionSafe m_transactionSafeDefault = new TransactionSafe() { inapp = 0, productId = string.Empty, signature = string.Empty, orderId = string.Empty, impecxcc = 0 };
        private TransactionSafe TransactionSafe
        {
            get
            {
                // Storage is read on every access rather than cached, so each caller sees the last
                // saved state.
                return LocaleStorage.Instance.LoadStruct<TransactionSafe>("TRANSACTION_SAFE_LOVELY", m_transactionSafeDefault);
            }
        }

        private static IAP s_instance;
        public static IAP Instance 
        {
            get
            {
                // Created on first access to Instance.
                if (s_instance == null) { s_instance = new IAP(); }
                return s_instance;
            }
        }

        public bool Inited { get; private set; }
        
        public void Init()
        {
            // Registers the three gold packs plus each starter pack whose avaliable value is above
            // zero, all as consumables whose Google Play id equals the product id. The result
            // arrives through OnInitialized or OnInitializeFailed.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            
            builder.AddProduct(GOLDS_PACK_BIG, ProductType.Consumable, new IDs() { { GOLDS_PACK_BIG, "GooglePlay" } });
            builder.AddProduct(GOLDS_PACK_MEDIUM, ProductType.Consumable, new IDs() { { GOLDS_PACK_MEDIUM, "GooglePlay" } });
            builder.AddProduct(GOLDS_PACK_SMALL, ProductType.Consumable, new IDs() { { GOLDS_PACK_SMALL, "GooglePlay" } });

            foreach (var item in StaticDb.Instance.starter_pack.Values)
            {
                if (item.avaliable.Value <= 0) { continue; }
                builder.AddProduct(item.inapp_id.Value, ProductType.Consumable, new IDs() { { item.inapp_id.Value, "GooglePlay" } });
            }
            
            UnityPurchasing.Initialize(this, builder);
        }

        public void TryBuy(string productId)
        {
            // Failures here are only logged; the outcome of a started purchase arrives through
            // ProcessPurchase or OnPurchaseFailed.
            if (IsInitialized())
            {
                // Pay product
                var product = m_controller.products.WithID(productId);
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    m_controller.InitiatePurchase(product);
                }
                else
                { Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase"); }
            }
            else
            { Debug.Log("BuyProductID FAIL. Not initialized."); }
        }

        public bool IsInitialized()
        {
            // Becomes true once OnInitialized has stored both the controller and the extensions.
            return m_controller != null && m_extensions != null;
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            this.m_controller = controller;
            this.m_extensions = extensions;
            Inited = true;
            onInitComplite(true);
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Inited = false;
            onInitComplite(false);
        }

        public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
        {

        }

        public string GetPrice(string productId)
        {
            // Uses m_controller without a check, so it may only be called after initialization; an
            // unknown id returns an empty string, whereas GetPriceStr returns "Buy".
            foreach (var product in m_controller.products.all)
            {
                if (product.definition.id == productId) { return product.metadata.localizedPriceString; }
            }
            return string.Empty;
        }

        public void CompliteAllPurchase()
        {
            // Storage holds a single transaction record, the last one written, and inapp 1 marks
            // it as still waiting for server confirmation.
            TransactionSafe transactionSafe = TransactionSafe;
            if (transactionSafe.inapp != 1) { return; }

            // Compligte transaction
            InAppTransaction transaction = new InAppTransaction()
            {
                success = true,
                productId = transactionSafe.productId,
                signature = transactionSafe.signature,
                orderId = transactionSafe.orderId
            };
            OnTransactionComplite(transaction);
        }
        
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            List<InAppTransaction> transactions = new List<InAppTransaction>();
            bool validPurchase = true; // Presume valid for platforms with no R.V.
            
            // Validates the receipt locally against the Google Play and Apple key data and the
            // app's bundle identifier; a bad receipt throws IAPSecurityException.
            var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);
            try
            {
                // On Google Play, result has a single product ID.
                // On Apple stores, receipts contain multiple products.
                var result = validator.Validate(e.purchasedProduct.receipt);

                foreach (IPurchaseReceipt res in result)
                {
                    Debug.Log(res.productID);
                    Debug.Log(res.purchaseDate);
                    Debug.Log(res.transactionID);

                    // The receipt is read as a Google Play receipt: purchaseToken becomes the
                    // signature and transactionID becomes the order id.
                    GooglePlayReceipt google = res as GooglePlayReceipt;

                    InAppTransaction transaction = new InAppTransaction();
                    transaction.success = true;
                    transaction.productId = google.productID;
                    transaction.signature = google.purchaseToken;
                    transaction.orderId = google.transactionID;

                    transactions.Add(transaction);
                    // The record is saved before the server call, so the purchase can still be
                    // replayed if the request fails or the app stops before it finishes.
                    WriteTransaction(transaction);
                }
            }
            catch (IAPSecurityException)
            {
                Debug.Log("Invalid receipt, not unlocking content");
                validPurchase = false;
            }
            
            // Both paths return Complete, so Unity IAP treats the purchase as consumed. Whether it
            // is credited depends on the stored record and the server request.
            if (!validPurchase) { return PurchaseProcessingResult.Complete; }
            
            foreach (InAppTransaction transaction in transactions)
            { OnTransactionComplite(transaction); }

            return PurchaseProcessingResult.Complete;
        }

        private void WriteTransaction(InAppTransaction transaction)
        {
            // SaveStruct receives a function that reloads the current state and fills in the
            // pending fields, leaving impecxcc unchanged.
            LocaleStorage.Instance.SaveStruct<TransactionSafe>("TRANSACTION_SAFE_LOVELY",
            () =>
            {
                TransactionSafe transactionSafe = TransactionSafe;
                transactionSafe.inapp = 1;
                transactionSafe.productId = transaction.productId;
                transactionSafe.signature = transaction.signature;
                transactionSafe.orderId = transaction.orderId;
                return transactionSafe;
            });
        }

        private void RemoveTransaction(InAppTransaction transaction)
        {
            // Runs only after the server reports success. It clears the pending fields and sets
            // impecxcc to 1, so one confirmed purchase is enough for IsVipUser to return true.
            LocaleStorage.Instance.SaveStruct<TransactionSafe>("TRANSACTION_SAFE_LOVELY",
            () =>
            {
                TransactionSafe transactionSafe = TransactionSafe;
                transactionSafe.inapp = 0;
                transactionSafe.productId = string.Empty;
                transactionSafe.signature = string.Empty;
                transactionSafe.orderId = string.Empty;
                transactionSafe.impecxcc = 1;
                return transactionSafe;
            });
        }

        public bool IsVipUser()
        {
            return TransactionSafe.impecxcc == 1;
        }

        public string GetPriceStr(string inApp)
        {
            // Falls back to the label "Buy" when the store is not initialized or the id is
            // unknown.
            if (m_controller == null) { return "Buy"; }
            if (m_controller.products == null) { return "Buy"; }

            Product prod = m_controller.products.WithID(inApp);
            if (prod == null) { return "Buy"; }

            return prod.metadata.localizedPriceString;
        }

        public void OnTransactionComplite(InAppTransaction transaction)
        {
            if (transaction.success == false) { return; }

            StaticData.starter_pack starterPack = null;
            // A starter pack whose inapp_id matches takes priority; otherwise the purchase is
            // treated as gold.
            foreach(StaticData.starter_pack sp in StaticDb.Instance.starter_pack.Values)
            {
                if (sp.inapp_id.Value == transaction.productId)
                {
                    starterPack = sp;
                    break;
                }
            }

            if (starterPack != null)
            {
                // Sends the starter pack id, order id and token. On failure the stored record
                // stays in place for CompliteAllPurchase.
                Cl2Rc_TryToBuyStarterPack.SendRequest(Reseption.RcClient.Instance.Rc,
                    starterPack.id.Value, transaction.orderId, transaction.signature,
                    (IOperationHandler handler, EOpRet ret) =>
                    {
                        Cl2Rc_TryToBuyStarterPack.Handler realHandler = handler as Cl2Rc_TryToBuyStarterPack.Handler;
                        if (realHandler.Response.m_bSuccess)
                        {
                            RemoveTransaction(transaction);
                            if (onOperationComplete != null) { onOperationComplete(handler); }
                        }
                    });

                return;
            }

            // Do default buy gold
            int money = 0;
            if (transaction.productId == GOLDS_PACK_SMALL || transaction.productId == "ios.cube.smallbox") { money = 500; }
            if (transaction.productId == GOLDS_PACK_MEDIUM || transaction.productId == "ios.cube.mediumbox") { money = 1200; }
            if (transaction.productId == GOLDS_PACK_BIG || transaction.productId == "ios.cube.bigbox") { money = 2500; }
            if (transaction.productId == "cube.ultrabox") { money = 10000; }
            if (transaction.productId == "starter_pack") { money = 777; }
            Reseption.RcClient.Instance.Rc.TryBuyMoney(money, transaction.orderId, transaction.signature,
            (IOperationHandler handler, EOpRet retCode) =>
            {
                Cl2Sv_BuyGolds.Handler realHandler = handler as Cl2Sv_BuyGolds.Handler;
                // As with starter packs, the record is cleared only on server success.
                if (realHandler.Response.m_bSuccess == true)
                {
                    RemoveTransaction(transaction);
                    if (onOperationComplete != null) { onOperationComplete(handler); }
                }
            });
        }
    }
}
