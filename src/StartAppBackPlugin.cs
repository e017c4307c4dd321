using UnityEngine;

/// <summary>
/// Back key only: it shows a StartApp ad and does no pause handling.
/// </summary>
public class StartAppBackPlugin : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		StartApp.StartAppWrapper.loadAd();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			showAdAndExit();
		}
	}
	
	void showAdAndExit() {
		StartApp.StartAppWrapper.showAd(true);
	}		
}
