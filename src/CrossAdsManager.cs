/*
 * Downloads a JSON list of games, keeps the live entries other than the current game, and fetches
 * each one's picture into a static GameData list held by a lazily created persistent instance.
 * InitJson drives everything. While Idle it starts GetJson, which passes the text to HandleJson,
 * which hands the filtered entries to GetImages through InitImage. Once Completed, later InitJson
 * calls skip the download and give subscribers the next cached game in rotation, and calls made
 * while GettingData do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using SimpleJSON;

public class CrossAdsManager : MonoBehaviour
{
	public static event CrossAdsData SuccessGetImageDelegate;

	/// <summary>
	/// Seconds, measured by summing Time.deltaTime each frame while a request is pending; reaching
	/// it makes the request count as failed.
	/// </summary>
	private static float TIMEOUT = 15f;
	private static CrossAdsManager instance;
	public static CrossAdsManager Instance {
		get {
			if (instance == null){
				instance = new GameObject ("CrossAdsManager").AddComponent<CrossAdsManager> ();
				DontDestroyOnLoad(instance.gameObject);
				gameDataList = new List<GameData>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Starts as Idle, the enum's first value; Idle allows a new download, GettingData makes
	/// InitJson do nothing, Completed makes it serve cached games.
	/// </summary>
	private JsonState state;
	private static bool isAmazonStore;
	private static int adCurrentData;
	private static int currentGameDataGot;
	
	private static List<GameData> gameDataList;
	public static List<GameData> GameDataList {
		get {
			return gameDataList;
		}
	}
	
	void Start(){
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
			gameDataList = new List<GameData>();
		}
	}
	
	/// <summary>
	/// Advances currentGameDataGot first and wraps it to 0 past the last index, so with three games
	/// successive calls give 1, 2, 0, 1; with an empty list index 0 is out of range and null is
	/// returned.
	/// </summary>
	static GameData GetGameDataAd(){
		currentGameDataGot ++;
		if (currentGameDataGot > gameDataList.Count - 1) {
			currentGameDataGot = 0;
		}
		
		GameData data;
		try {
			data = gameDataList [currentGameDataGot];
		} catch (Exception){
			data = null;
		}
		
		return data;
	}

	public static void InitJson(string _jsonURL, string _completeGameName, bool _isAmazonStore){
		isAmazonStore = _isAmazonStore;
		
		if (Instance.state == JsonState.Idle)
			Instance.StartCoroutine(Instance.GetJson(new WWW(_jsonURL), _completeGameName));
		else if(Instance.state == JsonState.Completed && SuccessGetImageDelegate != null)
		{
			GameData data = GetGameDataAd();
			
			if (data != null) {
				SuccessGetImageDelegate(data);
			}
		}
	}
	
	IEnumerator GetJson(WWW _url, string _completeGameName){
		
		state = JsonState.GettingData;
		float elapsedTime = 0f;

		while (_url.isDone == false) {
			
			elapsedTime += Time.deltaTime;
			if (elapsedTime >= TIMEOUT) {
				break;	
			}
			
			yield return null;
		}
		
		// A timeout or error returns to Idle, so a later InitJson call tries the download again.
		if (_url.isDone == false || !string.IsNullOrEmpty (_url.error)) {
			Debug.LogWarning ("Load Failed");
			state = JsonState.Idle;
			yield break;
		}
		
		state = JsonState.Completed;
		HandleJson (_url.text,_completeGameName);
	}
	
	void HandleJson (string _json , string _completeGameName)
	{
		List<Dictionary<string,string>> adDictionary = new List<Dictionary<string,string>>();
		var N = JSON.Parse(_json);

		for (int i= 0; i < N.Count; i++){
			// Keeps only entries whose live field is 1 and whose name differs from the current
			// game's.
			if(!N[i]["name"].Value.Equals(_completeGameName) && N[i]["live"].AsInt == 1)
			{
				Dictionary<string , string> dictionary = new Dictionary<string, string>();
				dictionary.Add("Name" , N[i]["name"].Value);
				dictionary.Add("Link" , N[i]["link"].Value);
				dictionary.Add("Pic" , N[i]["pic"].Value);
				
				adDictionary.Add(dictionary);
			}
		}
		
		// With no qualifying entries no images are fetched and the state stays Completed.
		if (adDictionary.Count > 0){
			InitImage (adDictionary);
		}
	}

	public static void InitImage(List<Dictionary<string , string>> _adDictionary){
		Instance.StartCoroutine(Instance.GetImages (_adDictionary));
	}
	
	IEnumerator GetImages(List<Dictionary<string, string>> _adDictionary){
		
		adCurrentData = 0;
		gameDataList.Clear();
		while (adCurrentData < _adDictionary.Count) {
			Debug.Log(adCurrentData);
			
			// One failed image stops the rest and resets to Idle, but games already added stay in
			// the list until the next download starts it afresh.
			state = JsonState.GettingData;
			float elapsedTime = 0f;
			WWW url = new WWW(_adDictionary[adCurrentData]["Pic"]);
			
			while (url.isDone == false) {
				
				elapsedTime += Time.deltaTime;
				if (elapsedTime >= TIMEOUT) {
					break;	
				}
				
				yield return null;
			}
			
			if (url.isDone == false || !string.IsNullOrEmpty (url.error)) {
				Debug.LogWarning ("Load Images Failed");
				state = JsonState.Idle;
				yield break;
			}
			
			state = JsonState.Completed;
			
			GameData gameData = new GameData();
			gameData.Name = _adDictionary[adCurrentData]["Name"];
			gameData.Image = url.texture;
			gameData.Link = _adDictionary[adCurrentData]["Link"];
			
			if (isAmazonStore){
				// Keeps the text after the first '=' of the store link, so a link ending in
				// ?id=com.a.b becomes the Amazon address ending in com.a.b.
				gameData.Link = "http://www.amazon.com/gp/mas/dl/android/"+gameData.Link.Split('=')[1];
			}
			
			gameDataList.Add(gameData);
			adCurrentData ++;  
		};
		
		if (SuccessGetImageDelegate != null) {
			SuccessGetImageDelegate(GetGameDataAd());
		}  
	}
	
	public class GameData
	{
		public string Name;
		public string Link;
		public Texture2D Image;
	}

	private enum JsonState
	{
		Idle,
		GettingData,
		Completed
	}
}
