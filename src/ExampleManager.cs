/*
 * Shows one cross-promotion ad. It subscribes to CrossAdsManager's success event while enabled and
 * requests the game list at Start. On each delivered game it waits two seconds, activates the
 * popup's parent, puts the game's picture on the popup material, and turns on the renderers and
 * colliders of the objects named mask1, closeAd and Ad. callAd opens the stored link, and both
 * callAd and closeAd turn those objects off again.
 */
using UnityEngine;
using System.Collections;

public class ExampleManager : MonoBehaviour {
	
	#region Properties 
	[SerializeField] private string url = "http://games.example:3000/games.json";
	[SerializeField] private string currentGameName = "Game Name";
	[SerializeField] private bool isAmazonStore = false;
	[SerializeField] private GameObject CrossAds;
	
	[SerializeField] private GameObject popUpGameObject;
	
	private CrossAdsManager.GameData gameData;
	private string gameLink;
	
	#endregion
	
	#region CrossAds Delegate 
	void OnEnable(){
		CrossAdsManager.SuccessGetImageDelegate += HandleReceiveSuccess;
	}
	
	void OnDisable(){
		CrossAdsManager.SuccessGetImageDelegate -= HandleReceiveSuccess;
	}
	
	#endregion
	
	#region System Methods
	void Awake(){
		// Instantiates the CrossAds prefab only when no active object named CrossAds exists; a
		// null result from Find converts to false.
		if (GameObject.Find ("CrossAds") == false && CrossAds != null) {
			Instantiate (CrossAds);	
		}
	}
	
	void Start () {
		// OnEnable runs before Start, so the handler is subscribed before InitJson can deliver a
		// cached game straight away.
		CrossAdsManager.InitJson(url , currentGameName , isAmazonStore);
	}
	
	#endregion
	
	#region Custom Methods
	void HandleReceiveSuccess (CrossAdsManager.GameData data){
		this.gameLink = data.Link;
		StartCoroutine(ShowGraphic(data));
	}
	
	IEnumerator ShowGraphic(CrossAdsManager.GameData data)
	{
		gameLink = data.Link;
		yield return new WaitForSeconds (2f);
		
		popUpGameObject.transform.parent.gameObject.SetActive (true);
		popUpGameObject.renderer.material.SetTexture("_MainTex" , data.Image);
		HandleGraphic(true);
	}
	
	IEnumerator ShowMessage(CrossAdsManager.GameData data)
	{
		gameLink = data.Link;
		yield return new WaitForSeconds (2f);
		
		Debug.Log (data.Name + ", \"FREE for limited time!\nTry it? " + data.Link);
	}
	
	void callAd ()
	{
		Application.OpenURL (gameLink);
		HandleGraphic(false);
	}
	
	void closeAd ()
	{
		// Runs before the parent is deactivated, because GameObject.Find only finds active
		// objects.
		HandleGraphic(false);
		popUpGameObject.transform.parent.gameObject.SetActive (false);
	}
	
	void HandleGraphic(bool isOn){
		
		var collider = GameObject.Find ("Ad").transform.collider;
		
		GameObject.Find ("mask1").transform.renderer.enabled = isOn;
		GameObject.Find ("mask1").transform.collider.enabled = isOn;
		GameObject.Find ("closeAd").transform.renderer.enabled = isOn;
		GameObject.Find ("closeAd").transform.collider.enabled = isOn;
		GameObject.Find ("Ad").transform.renderer.enabled = isOn;
		
		collider.enabled = isOn;

	}
	
	#endregion
}
