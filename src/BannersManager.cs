using UnityEngine;

/// <summary>
/// Drives the ad networks: interstitials and videos from ChartBoost and Fyber, the banner from AdMob.
/// </summary>
public static class BannersManager {
	public static readonly AdNetwork chartBoost = new AdNetwork("ChartBoost");
	public static readonly AdNetwork fyber = new AdNetwork("Fyber");
	public static readonly AdNetwork adMob = new AdNetwork("AdMob");

	public static void Init() {
		Debug.Log("BannersManager Init");
		RequestAds();
	}

	public static void RequestAds() {
		chartBoost.Cache("interstitial");
		chartBoost.Cache("video");
		fyber.Cache("interstitial");
		fyber.Cache("video");
	}

	// An interstitial on returning to the menu.
	public static void ShowBanner() {
		chartBoost.Show("interstitial");
	}

	public static void ShowBannerChartBoost() {
		chartBoost.Show("interstitial");
	}

	public static bool ShowVideoChartBoost() {
		return chartBoost.Show("video");
	}

	public static void ShowBannerFyber() {
		fyber.Show("interstitial");
	}

	public static bool ShowVideoFyber() {
		return fyber.Show("video");
	}

	public static void ShowAdMobBanner() {
		adMob.Show("banner");
	}

	public static void HideAdMobBanner() {
		adMob.Hide("banner");
	}

	public static bool IsVideoAvailable() {
		return chartBoost.IsCached("video") || fyber.IsCached("video");
	}
}
