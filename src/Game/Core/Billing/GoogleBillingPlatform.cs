/*
 * Adapts the Prime31 Google in-app billing plugin into request objects that a coroutine can poll,
 * since the plugin reports results through static GoogleIABManager events. The constructor
 * attaches one handler per plugin event, and Dispose detaches the same set. Support,
 * QueryInventory, Purchase and ConsumePurchase each create a request through AsyncOpManager with a
 * 120 second timeout, keep it in a field, then call GoogleIAB. The matching success or failure
 * handler completes that request and clears the field. RequestProductList chains initialization
 * and the inventory query, and publishes the results in IsSupport, Skus and UnConsumedPurchase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using Game.Core.Async;
using Game.Core.Common;

namespace Game.Core.Billing
{
    /// <summary>
    /// The plugin events are static, so every live instance receives every callback and stays
    /// reachable through those events until Dispose is called.
    /// </summary>
    public sealed class BillingPlatform : IDisposable
    {
        /// <summary>
        /// RequestProductList invokes and then clears this only when the inventory query succeeds
        /// with no purchases. It must be set again before any later request that should notify.
        /// </summary>
        public System.Action cbInventoryDone;
        public BillingPlatform()
        {
            Platform = BillingPlatformType.ANDROID;
            // GoogleIAB.init (Android)
            GoogleIABManager.billingSupportedEvent += BillingSupportedEvent;
            GoogleIABManager.billingNotSupportedEvent += BillingNotSupportedEvent;
            // GoogleIAB.queryInventory
            GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceededEvent;
            GoogleIABManager.queryInventoryFailedEvent += QueryInventoryFailedEvent;
            // GoogleIAB.purchaseProduct
            GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += PurchaseCompleteAwaitingVerificationEvent;
            GoogleIABManager.purchaseSucceededEvent += PurchaseSucceededEvent;
            GoogleIABManager.purchaseFailedEvent += PurchaseFailedEvent;
            // GoogleIAB.consumeProduct
            GoogleIABManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceededEvent;
            GoogleIABManager.consumePurchaseFailedEvent += ConsumePurchaseFailedEvent;
        }

        private const float PURCHASE_TIMEOUT = 36000f;

        // Platform
        public BillingPlatformType Platform { get; private set; }
        /// <summary>
        /// Becomes true only after billing initialization succeeds in RequestProductList, and stays
        /// true even if the following inventory query fails. Each run first resets it to false.
        /// </summary>
        public bool IsSupport { get; private set; }
        public string[] ProductIDs { get; set; }
        /// <summary>
        /// Stored in PlayerPrefs rather than a field, so a trade number recorded before the app
        /// closes is read back after a restart. Each get reads the stored value.
        /// </summary>
        public string TradeNo
        {
            get { return UnityEngine.PlayerPrefs.GetString("UJTradeNO"); }
            private set { UnityEngine.PlayerPrefs.SetString("UJTradeNO", value); }
        }
        /// <summary>
        /// Records the trade number and clears PurchaseData, so a result kept from an earlier trade
        /// does not remain alongside the new number.
        /// </summary>
        private void CreateNewTrade(string tradeNo)
        {
            this.TradeNo = tradeNo;
            OnCreateNewTrade();
        }
        public void FinishedTrade()
        {
            this.TradeNo = null;
        }

        // Inventory
        public List<GoogleSkuInfo> Skus { get; private set; }
        public GooglePurchase PurchaseData { get; set; }
        /// <summary>
        /// Null until an inventory query completes. After that it is an empty list when there were
        /// no purchases, or else the purchases the plugin reported.
        /// </summary>
        public List<GooglePurchase> UnConsumedPurchase { get; private set; }

        private void OnCreateNewTrade()
        {
            PurchaseData = null;
        }

        // Request
        private BillingPlatformRequest _supportReq;
        private BillingPlatformInventoryRequest _inventoryReq;
        private BillingPlatformPurchaseRequest _purchaseReq;
        private BillingPlatformConsumeRequest _consumeReq;

        public void Dispose()
        {
            // GoogleIAB.init (Android)
            GoogleIABManager.billingSupportedEvent -= BillingSupportedEvent;
            GoogleIABManager.billingNotSupportedEvent -= BillingNotSupportedEvent;
            // GoogleIAB.queryInventory
            GoogleIABManager.queryInventorySucceededEvent -= QueryInventorySucceededEvent;
            GoogleIABManager.queryInventoryFailedEvent -= QueryInventoryFailedEvent;
            // GoogleIAB.purchaseProduct
            GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= PurchaseCompleteAwaitingVerificationEvent;
            GoogleIABManager.purchaseSucceededEvent -= PurchaseSucceededEvent;
            GoogleIABManager.purchaseFailedEvent -= PurchaseFailedEvent;
            // GoogleIAB.consumeProduct
            GoogleIABManager.consumePurchaseSucceededEvent -= ConsumePurchaseSucceededEvent;
            GoogleIABManager.consumePurchaseFailedEvent -= ConsumePurchaseFailedEvent;
        }

        /// <summary>
        /// Must be driven as a coroutine, because it polls each request once per frame. On any
        /// early exit Skus and UnConsumedPurchase stay null, so null in both means no inventory was
        /// obtained.
        /// </summary>
        public IEnumerator RequestProductList(string rsa, string[] productIDs)
        {
            IsSupport = false;
            Skus = null;
            UnConsumedPurchase = null;

            // If initialization is already under way, Support returns that pending request. A
            // second run then waits on the same request instead of calling GoogleIAB.init again.
            BillingPlatformRequest supportReq = Support(rsa);
            if (supportReq == null)
            {
                yield break;
            }

            while (!supportReq.IsDone)
            {
                yield return null;
            }

            // Error holds either the plugin's not-supported message or the base request's
            // InternalError.
            if (supportReq.Error != null)
            {
                yield break;
            }

            this.IsSupport = true;
            BillingPlatformInventoryRequest inventoryReq = QueryInventory(productIDs);
            if (inventoryReq == null)
            {
                yield break;
            }

            while (!inventoryReq.IsDone)
            {
                yield return null;
            }

            if (inventoryReq.Error != null)
            {
                yield break;
            }

            // Skus are published only when nothing is left unconsumed. For example, an inventory
            // with two purchases sets UnConsumedPurchase to those two, leaves Skus null and does
            // not call cbInventoryDone.
            if (inventoryReq.purchases.Count == 0)
            {
                Skus = inventoryReq.skus;
                UnConsumedPurchase = new List<GooglePurchase>();
                if (cbInventoryDone != null)
                {
                    cbInventoryDone();
                    cbInventoryDone = null;
                }
            }
            else
            {
                Skus = null;
                UnConsumedPurchase = inventoryReq.purchases;
            }

            yield break;
        }

        /// <summary>
        /// Returns null without calling the plugin when the key is null or empty. The request is
        /// stored before GoogleIAB.init is called, so the support events find it when they arrive.
        /// </summary>
        private BillingPlatformRequest Support(string rsa)
        {
            if (string.IsNullOrEmpty(rsa))
            {
                TitanUtil.Log.Error("google rsa is empty.");
                return null;
            }

            if (this._supportReq != null)
            {
                return this._supportReq;
            }
            this._supportReq = SingletonBase<AsyncOpManager>.Instance.CreateManagedAsyncOp<BillingPlatformRequest>(120f);

            GoogleIAB.init(rsa);
            return this._supportReq;
        }

        /// <summary>
        /// Only a null array is rejected; an empty array is still passed to the plugin.
        /// </summary>
        private BillingPlatformInventoryRequest QueryInventory(string[] productIDs)
        {
            if (productIDs == null)
            {
                TitanUtil.Log.Error("productIDs is empty");
                return null;
            }

            if (this._inventoryReq != null)
            {
                return this._inventoryReq;
            }
            this._inventoryReq = SingletonBase<AsyncOpManager>.Instance.CreateManagedAsyncOp<BillingPlatformInventoryRequest>(120f);

            GoogleIAB.queryInventory(productIDs);

            return this._inventoryReq;
        }

        /// <summary>
        /// While a purchase is pending, this returns that request and ignores productID.
        /// Purchase("a") followed by Purchase("b") before the first completes returns the first
        /// request and starts no second purchase.
        /// </summary>
        public BillingPlatformPurchaseRequest Purchase(string productID)
        {
            if (string.IsNullOrEmpty(productID))
            {
                TitanUtil.Log.Error("productID is empty");
                return null;
            }

            if (this._purchaseReq != null)
            {
                return this._purchaseReq;
            }
            this._purchaseReq = SingletonBase<AsyncOpManager>.Instance.CreateManagedAsyncOp<BillingPlatformPurchaseRequest>(120f);

            GoogleIAB.purchaseProduct(productID);

            return this._purchaseReq;
        }

        /// <summary>
        /// The trade number is recorded and PurchaseData is cleared before the arguments are
        /// checked, so both happen even when the call returns null. The trade number is also passed
        /// to the plugin together with the product.
        /// </summary>
        public BillingPlatformPurchaseRequest Purchase(string productID, string tradeNo)
        {
            CreateNewTrade(tradeNo);

            if (string.IsNullOrEmpty(productID))
            {
                TitanUtil.Log.Error("productID is empty");
                return null;
            }

            if (string.IsNullOrEmpty(tradeNo))
            {
                TitanUtil.Log.Error("tradeNo is empty");
                return null;
            }

            if (this._purchaseReq != null)
            {
                return this._purchaseReq;
            }
            this._purchaseReq = SingletonBase<AsyncOpManager>.Instance.CreateManagedAsyncOp<BillingPlatformPurchaseRequest>(120f);

            GoogleIAB.purchaseProduct(productID, tradeNo);

            return this._purchaseReq;
        }

        /// <summary>
        /// Follows the same pending-request rule as Purchase: a call made while a consume is
        /// pending returns that request, and the new IDs are not sent.
        /// </summary>
        public BillingPlatformConsumeRequest ConsumePurchase(string[] productIDs)
        {
            if (productIDs == null)
            {
                TitanUtil.Log.Error("productIDs is empty");
                return null;
            }

            if (this._consumeReq != null)
            {
                return this._consumeReq;
            }
            this._consumeReq = SingletonBase<AsyncOpManager>.Instance.CreateManagedAsyncOp<BillingPlatformConsumeRequest>(120f);

            GoogleIAB.consumeProducts(productIDs);

            return this._consumeReq;
        }

        #region GoogleIAB.init
        /// <summary>
        /// Completes initialization with no error. Events that arrive while no request is pending
        /// are ignored, here and in every handler below.
        /// </summary>
        private void BillingSupportedEvent()
        {
            if (this._supportReq != null)
            {
                _supportReq.Done(null);
                this._supportReq = null;
            }
        }
        private void BillingNotSupportedEvent(string error)
        {
            if (this._supportReq != null)
            {
                this._supportReq.Done(new BillingPlatformException(BillingPlatformExceptionNo.GOOGLE_IAB_ERROR, error));
                this._supportReq = null;
            }
        }
        #endregion

        #region GoogleIAB.queryInventory
        /// <summary>
        /// Logs both lists, then hands them unchanged to the pending inventory request.
        /// </summary>
        private void QueryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
        {
            Utils.logObject(purchases);
            Utils.logObject(skus);

            if (this._inventoryReq != null)
            {
                this._inventoryReq.Done(purchases, skus);
                this._inventoryReq = null;
            }
        }
        private void QueryInventoryFailedEvent(string error)
        {
            if (this._inventoryReq != null)
            {
                this._inventoryReq.Done(new BillingPlatformException(BillingPlatformExceptionNo.GOOGLE_IAB_ERROR, error));
                this._inventoryReq = null;
            }
        }
        #endregion

        #region GoogleIAB.purchaseProduct
        private void PurchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
        {
        }
        private void PurchaseSucceededEvent(GooglePurchase purchase)
        {
            if (this._purchaseReq != null)
            {
            this._purchaseReq.Done(purchase);
            this._purchaseReq = null;
        }
        }
        /// <summary>
        /// Only the error text reaches the request; the integer response code is not kept.
        /// </summary>
        private void PurchaseFailedEvent(string error, int response)
        {
            if (this._purchaseReq != null)
            {
                this._purchaseReq.Done(new BillingPlatformException(BillingPlatformExceptionNo.GOOGLE_IAB_ERROR, error));
                this._purchaseReq = null;
            }
        }
        #endregion

        #region GoogleIAB.consumeProduct
        /// <summary>
        /// Completes the pending consume with the single purchase the event carries.
        /// </summary>
        private void ConsumePurchaseSucceededEvent(GooglePurchase purchase)
        {
            if (this._consumeReq != null)
            {
                this._consumeReq.Done(purchase);
                this._consumeReq = null;
            }
        }
        private void ConsumePurchaseFailedEvent(string error)
        {
            if (this._consumeReq != null)
            {
                this._consumeReq.Done(new BillingPlatformException(BillingPlatformExceptionNo.GOOGLE_IAB_ERROR, error));
                this._consumeReq = null;
            }
        }
        #endregion
    }

    /// <summary>
    /// Base for all billing requests. Done records an optional billing exception and then marks the
    /// operation done through AsyncOpBase.
    /// </summary>
    public class BillingPlatformRequest : AsyncOpBase
    {
        public BillingPlatformRequest(ulong id, float timeout)
            : base(id, timeout)
        {
        }

        private BillingPlatformException _ex;
        /// <summary>
        /// Returns the exception passed to Done if there is one; otherwise it falls back to the
        /// base class's InternalError.
        /// </summary>
        public override Common.ExceptionBase Error
        {
            get
            {
                if (this._ex != null)
                {
                    return this._ex;
                }
                return base.InternalError;
            }
        }

        public void Done(BillingPlatformException ex)
        {
            this._ex = ex;
            base.Done(null);
        }
    }

    public sealed class BillingPlatformException : Common.ExceptionBase
    {
        public BillingPlatformException(int no, params object[] args)
            : base(no, args)
        {
        }
        /// <summary>
        /// Both known codes format args[0], and any other code gives an empty message. If no
        /// argument is given, args[0] throws; the ExceptionBase constructor catches and logs that,
        /// and the message stays empty.
        /// </summary>
        protected override string ToMessage(int no, params object[] args)
        {
            switch (no)
            {
                case BillingPlatformExceptionNo.GOOGLE_IAB_ERROR:
                    return string.Format("Google iab error: {0}", args[0]);
                case BillingPlatformExceptionNo.IOS_IAP_ERROR:
                    return string.Format("iOS iap error: {0}", args[0]);
                default:
                    return string.Empty;
            }
        }
    }

    public class BillingPlatformInventoryRequest : BillingPlatformRequest
    {
        public BillingPlatformInventoryRequest(ulong id, float timeout)
            : base(id, timeout)
        {
        }
        public List<GooglePurchase> purchases { get; private set; }
        public List<GoogleSkuInfo> skus { get; private set; }
        /// <summary>
        /// Stores the plugin's lists and completes the request with no billing exception, so Error
        /// then reports only the base error.
        /// </summary>
        public void Done(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
        {
            this.purchases = purchases;
            this.skus = skus;
            base.Done(null);
        }
    }

    public class BillingPlatformPurchaseRequest : BillingPlatformRequest
    {
        public BillingPlatformPurchaseRequest(ulong id, float timeout)
            : base(id, timeout)
        {
        }
        public GooglePurchase purchase { get; private set; }
        /// <summary>
        /// Stores the purchase and completes the request with no billing exception.
        /// </summary>
        public void Done(GooglePurchase purchase)
        {
            this.purchase = purchase;
            base.Done(null);
        }
    }

    public class BillingPlatformConsumeRequest : BillingPlatformRequest
    {
        public BillingPlatformConsumeRequest(ulong id, float timeout)
            : base(id, timeout)
        {
        }
        public GooglePurchase purchase { get; private set; }
        public void Done(GooglePurchase purchase)
        {
            this.purchase = purchase;
            base.Done(null);
        }
    }

}
