/*
 * Outcomes a custom purchase can report through ICustomInAppPurchase.RecordResolution, from
 * Failure (0) to InvalidProduct (3).
 */
namespace GoogleMobileAds.Api
{
	public enum PurchaseResolutionType
	{
		Failure = 0,
		Success = 1,
		Cancelled = 2,
		InvalidProduct = 3,
	}
}
