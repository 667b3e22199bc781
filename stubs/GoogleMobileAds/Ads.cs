// Empty stand-ins for the ad SDK's types that IBannerClient names; no ad service is rebuilt here.
namespace GoogleMobileAds.Api
{
	public class AdSize { }

	public class AdRequest { }

	public class AdFailedToLoadEventArgs : System.EventArgs { }
}
