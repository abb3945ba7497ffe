// Stand-in for the Google Mobile Ads plug-in: only the types src/GoogleMobileAds names.
namespace GoogleMobileAds.Api {
	public class AdSize {
	}

	public class AdRequest {
	}
}
