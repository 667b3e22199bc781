/*
 * Handler that receives each custom in-app purchase to process and resolve.
 */
namespace GoogleMobileAds.Api
{
	public interface ICustomInAppPurchaseProcessor
	{
		void ProcessInAppPurchase(ICustomInAppPurchase purchase);
	}
}
