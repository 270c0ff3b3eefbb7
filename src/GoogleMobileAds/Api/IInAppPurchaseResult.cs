namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the result of a default purchase.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Gets the product id of the purchased item.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Finishes a purchase.
        /// </summary>
        void FinishPurchase();
    }
}
