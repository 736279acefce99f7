// Stand-in for the AdMob Android ad plug-in (an ad service is not rebuilt here): it keeps whether the
// banner is shown and counts refreshes; no ad is fetched.
public static class AdMobAndroid
{
	public static bool BannerVisible;
	public static int RefreshCount;

	public static void refreshAd()
	{
		RefreshCount++;
		BannerVisible = true;
	}

	public static void hideBanner(bool hide)
	{
		BannerVisible = !hide;
	}
}
