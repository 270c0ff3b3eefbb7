namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The resolution of a purchase.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// Passed to RecordResolution to report how a custom purchase ended.
        /// </summary>
        Failure,
        Success,
        Cancelled,
        InvalidProduct
    }

    /// <summary>
    /// The interface for custom purchase processing.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Gets the product id of the purchase.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Records the resolution of this purchase for future queries.
        /// </summary>
        /// <param name="resolution">The resolution.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }

    /// <summary>
    /// The default in-app purchase processor.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Receives each completed purchase of the default flow; the result carries its ProductId
        /// and FinishPurchase.
        /// </summary>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// Determines whether or not a product id is a valid product id.
        /// </summary>
        /// <param name="sku">The product id of the item.</param>
        /// <returns>
        ///   <c>true</c> if the the product id matches a product; otherwise, <c>false</c>.
        /// </returns>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Gets the Android public key.
        /// </summary>
        /// <value>The Android public key.</value>
        string AndroidPublicKey { get; }
    }

    /// <summary>
    /// The custom in app purchase processor interface.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Receives a purchase to handle; the outcome is reported through the purchase's
        /// RecordResolution.
        /// </summary>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
