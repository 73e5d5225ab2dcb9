namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;

    /// <summary>
    /// InAppPurchaseResult interface defines what information is known about the pending purchase, as
    /// well as what actions can be taken in response to the purchase. 
    /// </summary>
    public interface IInAppPurchaseResult
    {
        string ProductId { get; }

        /// <summary>
        /// Finishes the pending purchase that ProductId identifies.
        /// </summary>
        void FinishPurchase();
    };

    /// <summary>
    /// This resolution type will be recorded as the result of a custom in app purchase. 
    /// </summary>
    public enum PurchaseResolutionType
    {
        Failure,
        Success,
        Cancelled,
        InvalidProduct
    }

    /// <summary>
    /// Interface defining in-app purchases consumed by the ICustomInAppPurchaseProcessor. 
    /// </summary>
    public interface ICustomInAppPurchase
    {
        string ProductId { get; }

        /// <summary>
        /// Reports how the purchase ended, using one of the four resolution values below.
        /// </summary>
        void RecordResolution(PurchaseResolutionType resolution);
    }

    /// <summary>
    /// This interface represents an in-app purchase processor that is given an ICustomInAppPurchase
    /// to process and resolve.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }

    /// <summary>
    /// A default IAP processor that handles completed purchases, validates product ids
    /// and provides the AndroidPublicKey for the application.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// Receives a product SKU and returns whether the purchase counts as valid.
        /// </summary>
        bool IsValidPurchase(string sku);

        string AndroidPublicKey { get; }
    };

    /// <summary>
    /// Has a single member, so every default-initialised value is CustomTemplate.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Native template custom ad.
        /// </summary>
        CustomTemplate
    }
}
