/*
 * Chooses and shows banner and interstitial ads across several ad networks, and moves to the next
 * network when one fails. ManagedInitAds sets up the networks. The Managed show methods switch on
 * the static provider indices, and failure callbacks change those indices along a fixed chain
 * before showing again. An Amazon banner failure moves banners to InMobi, and an InMobi failure
 * moves them to StartApp. Interstitials move from Amazon to AdColony, then Vungle, then StartApp.
 * A pause sends StartApp home only after ManagedShowAdAndExit has run.
 */
using UnityEngine;

public class ManageStartApp : MonoBehaviour
{
		/// <summary>
		/// Both provider indices are static, so every instance shares them and they outlive scene
		/// loads; each instance's Start resets them.
		/// </summary>
		private static int BannerAdType;
		private static int InterstitialAdType ;
		/// <summary>
		/// Guards StartApp's init so it runs once per instance, while loadAd runs on every
		/// ManagedInitAds call.
		/// </summary>
		private bool isStartAppInited = false;
		private string VungleID = "YOUR_VUNGLE_APP_ID";
		private string InmobiAppID = "YOUR_INMOBI_APP_ID";
		private string ADCAppID = "YOUR_ADCOLONY_APP_ID";
		private string ADCZoneID = "YOUR_ADCOLONY_ZONE_ID";
		/// <summary>
		/// Once set, the matching banner fallback will not fire again; nothing in this class clears
		/// these flags.
		/// </summary>
		public bool amazonFailed = false;
		public bool inmobiFailed = false;
		private bool isTopBanner = true;
		public bool isShowingBanner = false;
		private bool exitedWithExitAdButton = false;

		void OnEnable ()
		{
				InMobiAndroidManager.onBannerRequestFailedEvent += onBannerRequestFailedEvent;
				InMobiAndroidManager.onBannerRequestSucceededEvent += onBannerRequestSucceededEvent;
		}
	
		void OnDisable ()
		{
				InMobiAndroidManager.onBannerRequestFailedEvent -= onBannerRequestFailedEvent;
				InMobiAndroidManager.onBannerRequestSucceededEvent -= onBannerRequestSucceededEvent;
		}

	
		void Start ()
		{
				// Keeps this object, and so its ad event handlers, alive across scene loads.
				DontDestroyOnLoad (this);
				BannerAdType = 0;
				InterstitialAdType = StartAppConst.InterstitialAdTypeAppLovin;
		}
	
		public void ManagedInitAds ()
		{
				Debug.Log ("ManagedInitAds");
				InMobiAndroid.initialize (InmobiAppID);
				if (!isStartAppInited) {
						StartApp.StartAppWrapper.init ();
						isStartAppInited = true;
				}
				StartApp.StartAppWrapper.loadAd ();

				//AdColony Init
				AdColony.Configure ("version:1.0.1,store:google", ADCAppID, ADCZoneID);

				VungleAndroid.init (VungleID);
		}
	
		public void ManagedShowBanner ()
		{
				// For InMobi, isShowingBanner becomes true only when onBannerRequestSucceededEvent
				// fires, so a repeat call before then issues another createBanner. The StartApp
				// path sets the flag at once.
				if (!isShowingBanner) {
						Debug.Log ("ManagedShowBanner - isTopBanner:" + isTopBanner + "-" + BannerAdType);
						// A BannerAdType that matches neither case does nothing, and
						// isShowingBanner stays false.
						switch (BannerAdType) {
						case StartAppConst.BannerTypeInMobi:
				        if (isTopBanner) {
							InMobiAndroid.createBanner (InMobiAdPosition.TOP_CENTER, InmobiAppID, InMobiAdSize.BANNER_320x50, 20);
							} else {
							InMobiAndroid.createBanner (InMobiAdPosition.BOTTOM_CENTER, InmobiAppID, InMobiAdSize.BANNER_320x50, 20);
								}
								break;
								case StartAppConst.BannerTypeMUG:
									if (isTopBanner) {
										StartApp.StartAppWrapper.addBanner(StartApp.StartAppWrapper.BannerType.AUTOMATIC, 
																		   StartApp.StartAppWrapper.BannerPosition.TOP);
									}else{
										StartApp.StartAppWrapper.addBanner(StartApp.StartAppWrapper.BannerType.AUTOMATIC, 
																		   StartApp.StartAppWrapper.BannerPosition.BOTTOM);
									}
									isShowingBanner = true;
								break;
								
						}
				}
				
		}
	
		public void ManagedShowInterstitial ()
		{
				Debug.Log ("ManagedShowInterstitial");
				switch (InterstitialAdType) {
				case StartAppConst.InterstitialAdTypeAppLovin:
						// Calls the static Java method showInterstitial through the current Unity
						// activity object; the using blocks dispose both JNI references
						// afterwards.
						using (AndroidJavaClass UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
								using (AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
										activity.CallStatic ("showInterstitial");
								}
						}
						break;
				case StartAppConst.InterstitialAdTypeADC:
						// When no video is ready, this sets the index to Vungle and calls this
						// method again; Vungle in turn falls back to StartApp, which always shows.
						if (AdColony.IsVideoAvailable (ADCZoneID)) {
								AdColony.ShowVideoAd (ADCZoneID);
						} else {
								Debug.Log ("AdColony Failed");
								ManagedLoadNextInterstitialAdProvider (StartAppConst.InterstitialAdTypeVUN);
						}
						break;
				case StartAppConst.InterstitialAdTypeVUN:
						if (VungleAndroid.isVideoAvailable ()) {
								VungleAndroid.displayAdvert ();
						} else {
								Debug.Log ("Vungle Failed");
								ManagedLoadNextInterstitialAdProvider (StartAppConst.InterstitialAdTypeMUG);
						}
						break;
				case StartAppConst.InterstitialAdTypeMUG:
						StartApp.StartAppWrapper.showAd ();
						// Loads the next StartApp ad right after showing, so a later fallback has
						// one ready.
						StartApp.StartAppWrapper.loadAd ();
						break;
				}
				// The reset also runs after each nested fallback call, so every new request starts
				// again from AppLovin.
				InterstitialAdType = StartAppConst.InterstitialAdTypeAppLovin;
		}
	
		/// <summary>
		/// Stores the new banner provider and shows at once; ManagedShowBanner does nothing if a
		/// banner is already marked as showing.
		/// </summary>
		public void ManagedLoadNextBannerAdProvider (int index)
		{
				BannerAdType = index;
				ManagedShowBanner ();
	
		}
	
		public void ManagedLoadNextInterstitialAdProvider (int index)
		{
				InterstitialAdType = index;
				ManagedShowInterstitial ();
		}
	
		void onBannerRequestFailedEvent (IMErrorCode error)
		{
				// The flag makes only the first InMobi failure switch banners to StartApp.
				if (!inmobiFailed) {
						Debug.Log ("Inmobi onBannerRequestFailedEvent: " + error);
						inmobiFailed = true;
						ManagedLoadNextBannerAdProvider (StartAppConst.BannerTypeMUG);
				}
		}
	
		void onBannerRequestSucceededEvent ()
		{
				Debug.Log ("Inmobi: onBannerRequestSucceededEvent");
				isShowingBanner = true;
		}
	
		void OnAmazonFailed (string message)
		{
				// Only the first Amazon failure moves banners to InMobi.
				if (!amazonFailed) {
						Debug.Log ("OnAmazonFailed:" + message);
						amazonFailed = true;
						ManagedLoadNextBannerAdProvider (StartAppConst.BannerTypeInMobi);
				}
		}
	
		void OnAmazonInterstitialFailed (string message)
		{
				// No guard here, so each Amazon interstitial failure starts the AdColony, Vungle,
				// StartApp chain again.
				Debug.Log ("OnAmazonInsterstitialFailed:" + message);
				ManagedLoadNextInterstitialAdProvider (StartAppConst.InterstitialAdTypeADC);
		}

		public void ManagedShowAdAndExit ()
		{
				// Arms OnApplicationPause, which otherwise ignores pause and resume.
				exitedWithExitAdButton = true;
				StartApp.StartAppWrapper.showAd (true);
		}

		void OnApplicationPause (bool pauseStatus)
		{
        // On pause StartApp's doHome runs; on resume a fresh ad is loaded for the next exit.
        if(exitedWithExitAdButton)
        {
		    if (pauseStatus) {
			    StartApp.StartAppWrapper.doHome();
		    }
		    else {
                StartApp.StartAppWrapper.loadAd();
            }
        }
		}
}
