using UnityEngine;

/// <summary>
/// The back key shows a StartApp ad. Going to the background calls doHome, and returning loads a
/// new ad.
/// </summary>
public class StartAppBackAndHomePlugin : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		StartApp.StartAppWrapper.loadAd();
	}
	
	// Update is called once per frame
	void Update () {
		// Escape is the Android back key in Unity; GetKeyUp fires once per release.
		if (Input.GetKeyUp(KeyCode.Escape)) {
			showAdAndExit();
		}
	}
	
	void OnApplicationPause (bool pauseStatus) {
		if (pauseStatus) {
			StartApp.StartAppWrapper.doHome();
		}
		else {
			StartApp.StartAppWrapper.loadAd();
		}
	}
	
	void showAdAndExit() {
		StartApp.StartAppWrapper.showAd(true);
	}		
}
