// Stands in for the Google Mobile Ads plug-in's AdRequest and AdSize, the types src/GoogleMobileAds names.
namespace GoogleMobileAds.Api
{
	public class AdRequest { }

	public class AdSize { }
}
