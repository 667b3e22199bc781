/*
 * Handler that checks SKUs and completes purchases, and supplies the Android public key.
 */
namespace GoogleMobileAds.Api
{
	public interface IDefaultInAppPurchaseProcessor
	{
		void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

		bool IsValidPurchase(string sku);

		string AndroidPublicKey { get; }
	}
}
