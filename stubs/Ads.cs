// Stand-ins for the two ad SDKs, which can't be had here: Heyzap's reward videos, where a fetched
// video is available until it is shown, and Easy Google Mobile Ads' interstitials. Each ad shown is
// a line on standard output.
using UnityEngine;

namespace Heyzap {

	public static class HeyzapAds {
		public const int FLAG_NO_OPTIONS = 0;
		public static void Start (string publisherId, int options) => PlayerLoop.Show ("Heyzap started");
	}

	public static class HZIncentivizedAd {
		private static bool fetched;
		public static void Fetch () => fetched = true;
		public static bool IsAvailable () => fetched;
		public static void Show () {
			if (fetched) PlayerLoop.Show ("reward video shown");
			fetched = false;
		}
	}
}

public static class EasyGoogleMobileAds {
	private static InterstitialManager manager = new InterstitialManager ();
	public static InterstitialManager GetInterstitialManager () => manager;

	public class InterstitialManager {
		private string unit;
		public void SetTestDevices (bool test, string[] devices) { }
		public void PrepareInterstitial (string unitId) => unit = unitId;
		public void ShowInterstitial () {
			if (unit != null) PlayerLoop.Show ("interstitial shown");
		}
	}
}
