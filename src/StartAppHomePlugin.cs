/*
 * Preloads a StartApp ad when the scene starts, calls doHome whenever the app pauses, and loads a
 * fresh ad when it resumes.
 */
using UnityEngine;

public class StartAppHomePlugin : MonoBehaviour {

	// Use this for initialization
	void Start () {	
		StartApp.StartAppWrapper.loadAd();
	}
	
	void OnApplicationPause (bool pauseStatus) {
		if (pauseStatus) {
			StartApp.StartAppWrapper.doHome();
		}
		else {
			StartApp.StartAppWrapper.loadAd();
		}
	}
}
