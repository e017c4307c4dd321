// Stand-in for the ad SDKs (StartApp, InMobi, AdColony, Vungle): there is no ad network here.
// Each call is printed; no video is ever available, and an InMobi banner request fails through
// onBannerRequestFailedEvent.
using System;

namespace StartApp
{
	public static class StartAppWrapper
	{
		public enum BannerType { AUTOMATIC, STANDARD, THREED }
		public enum BannerPosition { BOTTOM, TOP }

		public static void init() { Console.WriteLine("[ads] StartApp init"); }
		public static void loadAd() { Console.WriteLine("[ads] StartApp loadAd"); }
		public static bool showAd() { Console.WriteLine("[ads] StartApp showAd"); return true; }
		public static bool showAd(bool backButton) { Console.WriteLine("[ads] StartApp showAd (back button)"); return true; }
		public static void doHome() { Console.WriteLine("[ads] StartApp doHome"); }
		public static void addBanner(BannerType type, BannerPosition position) { Console.WriteLine("[ads] StartApp banner " + position); }
	}
}

public enum IMErrorCode { INVALID_REQUEST, NO_FILL, INTERNAL_ERROR, NETWORK_ERROR }
public enum InMobiAdPosition { TOP_CENTER, BOTTOM_CENTER }
public enum InMobiAdSize { BANNER_320x50 }

public static class InMobiAndroidManager
{
	public static event Action<IMErrorCode> onBannerRequestFailedEvent;
	public static event Action onBannerRequestSucceededEvent;
	internal static void Fail(IMErrorCode code) { if (onBannerRequestFailedEvent != null) onBannerRequestFailedEvent(code); }
}

public static class InMobiAndroid
{
	public static void initialize(string appId) { Console.WriteLine("[ads] InMobi initialize"); }
	public static void createBanner(InMobiAdPosition position, string appId, InMobiAdSize size, int refreshInterval)
	{
		Console.WriteLine("[ads] InMobi banner " + position);
		// Every banner request fails here with NO_FILL, unlike the InMobi plugin, which requests a
		// banner from the network.
		InMobiAndroidManager.Fail(IMErrorCode.NO_FILL);
	}
}

public static class AdColony
{
	public static void Configure(string appVersion, string appId, params string[] zoneIds) { Console.WriteLine("[ads] AdColony configure"); }
	/// <summary>
	/// No video is ever reported, unlike AdColony, which reports whether a video is ready for the
	/// zone.
	/// </summary>
	public static bool IsVideoAvailable(string zoneId) { Console.WriteLine("[ads] AdColony no video"); return false; }
	public static bool ShowVideoAd(string zoneId) { Console.WriteLine("[ads] AdColony show video"); return false; }
}

public static class VungleAndroid
{
	public static void init(string appId) { Console.WriteLine("[ads] Vungle init"); }
	public static bool isVideoAvailable() { Console.WriteLine("[ads] Vungle no video"); return false; }
	public static void displayAdvert() { Console.WriteLine("[ads] Vungle display"); }
}
