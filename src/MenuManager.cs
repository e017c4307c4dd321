/*
 * Runs the main menu: it creates the ad helper objects once, applies the shared music setting, and
 * turns button taps into Spine animations. A button handler plays a pressed animation and
 * subscribes to the skeleton's End event. The End handler then does the real work (loading a
 * scene, opening a URL or switching the music) and removes itself. A cross-promotion reply comes
 * in through a static delegate that is subscribed only while the menu is enabled. Two seconds
 * later the reply fills and shows the ad popup, which callAd and closeAd hide again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;

public class MenuManager : MonoBehaviour {
	// UI Elements
	public AudioSource MusicAudioSource;
	private GameObject volumeOnObj, volumeOffObj;
	private bool isDoubleTap;
	[SerializeField]private StoreManager[] allStores;
	/// <summary>
	/// Static, so the music choice outlives this component across scene loads. Start and
	/// changeVolumeSkinEnd apply it, and MyUnitySingleton reads it to decide whether its object
	/// persists.
	/// </summary>
	public static bool audioPlay = true;
	[SerializeField] private GameObject CrossAds;
	[SerializeField] private GameObject popUpGameObject;
	private CrossAdsManager.GameData gameData;
	private string gameLink;
	
	/// <summary>
	/// The delegate is static, so subscribing here and removing in OnDisable keeps a disabled or
	/// destroyed menu from receiving cross-promotion replies.
	/// </summary>
	void OnEnable(){
		CrossAdsManager.SuccessGetImageDelegate += HandleReceiveSuccess;
		DorraLinManager.Instance.DoubleClickBackButton += Instance_DoubleClickBackButton;
	}
	
	void OnDisable(){
		CrossAdsManager.SuccessGetImageDelegate -= HandleReceiveSuccess;
		DorraLinManager.Instance.DoubleClickBackButton -= Instance_DoubleClickBackButton;
	}
	
	void Awake () {
		if(!GameObject.Find("CrossAds")){
			if (CrossAds != null){
				Instantiate(CrossAds);
			}
		}
		
		// Instantiate must run before the Find below, which looks the clone up by its "(Clone)"
		// suffix; renaming the prefab breaks that lookup. The clone outlives the scene, so a
		// return to the menu finds it and makes no second one.
		if(!GameObject.Find("StartAppPrefab(Clone)")){
			Instantiate(StartAppPrefab);
		}
		// On a fresh component the field is null, so this resolves the clone made or found just
		// above. If no such clone exists, GetComponent is called on null and throws.
		if (manageStartApp == null){
			manageStartApp = GameObject.Find("StartAppPrefab(Clone)").GetComponent<ManageStartApp>();
		}
		
		// Ad initialisation runs only in a built player, never inside the Unity editor.
		if (!Application.isEditor){
			manageStartApp.ManagedInitAds();
		}
	}
	
	// Use this for initialization
	void Start () {
		// Requires an active object named AudioManager with an AudioSource. The branch below
		// repeats changeVolumeSkinEnd so the screen opens matching audioPlay.
		MusicAudioSource = GameObject.Find("AudioManager").GetComponent<AudioSource>();
		
		if (audioPlay){
			MusicAudioSource.volume = 0.5f;
			MusicAudioSource.mute = false;
			MusicAudioSource.Play();
			ButtonMusicOnOff.initialSkinName = "music on";
		} else {
			MusicAudioSource.volume = 0;
			MusicAudioSource.mute = true;
			MusicAudioSource.Stop();
			ButtonMusicOnOff.initialSkinName = "music off";
		}
		
		// Clearing and then updating the skeleton makes it rebuild with the changed
		// initialSkinName, so the button shows the music on or music off skin.
		ButtonMusicOnOff.Clear();
		ButtonMusicOnOff.Update();
		
		DialogManager.Instance.SetLabel("YES", "NO", "CLOSE");
		
		StartCoroutine("InitJsonDelayed");
		// Random.Range with two ints excludes the upper bound, so the first button animation
		// starts after 4 to 9 whole seconds.
		Invoke("PlayRandomAnimationInButtons", Random.Range(4, 10));
	}
	
	void Update(){
		if (Input.GetMouseButtonDown(0)){
			// A zero-direction 2D raycast from the tap's world point returns the collider under
			// the finger, limited to 500 units and the button layer mask. Only the more-games
			// button is handled here.
			RaycastHit2D hit = Physics2D.Raycast(cameraButton.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 500, layerMaskButton.value);
			
			if (hit.collider == buttonMoreGames){
				// The button shrinks to 85%, and openMoreGames is passed as the scale animation's
				// callback rather than called at once.
				BasicAnimation.Instance.Scale(buttonMoreGames.transform, new Vector3(0.85f, 0.85f, 0.85f), 10f, delegate(){ 
					openMoreGames(); 
				}, true);
			}	
		}
	}
	
	void Instance_DoubleClickBackButton ()
	{
	}
	
	void Instance_SingleClickBackButton ()
	{
	}
	
	void PlayRandomAnimationInButtons(){
		string currLevelName = Application.loadedLevelName;
		
		//Only repeat if scene is indeed main menu
		if (currLevelName.Contains("Main_Menu")){
			Invoke("PlayRandomAnimationInButtons", Random.Range(4, 10));
		}
		
		ButtonDorraLinTv.state.SetAnimation(0, "dorraLin_TV_btt", false);
	}
	
	/// <summary>
	/// Asks for the cross-promotion games list after a short delay.
	/// </summary>
	IEnumerator InitJsonDelayed(){
		Debug.Log("InitJsonDelayed");
		
		bool isAmazonStore = false;
		// 1/5f is float division, so the wait is 0.2 seconds; with both operands integers it would
		// be 0.
		yield return new WaitForSeconds(1/5f);
		// The reply arrives at HandleReceiveSuccess through the static delegate subscribed in
		// OnEnable.
		CrossAdsManager.InitJson("http://crossads.example:3000/games.json", DorraLinManager.sGameName, isAmazonStore);
	}
	
	void HandleReceiveSuccess(CrossAdsManager.GameData data){
		Debug.Log("HandleReceiveSuccess");
		
		gameLink = data.Link;
		
		// The link is stored before the coroutine starts, so callAd already has it during the
		// two-second wait.
		StartCoroutine(ShowGraphic(data));
	}

	IEnumerator ShowGraphic(CrossAdsManager.GameData data){
		gameLink = data.Link;
		
		yield return new WaitForSeconds(2);
		
		// The popup's parent is activated first because HandleGraphic finds its parts with
		// GameObject.Find, which skips inactive objects.
		popUpGameObject.transform.parent.gameObject.SetActive(true);
		popUpGameObject.renderer.material.SetTexture("_MainTex", data.Image);
		
		HandleGraphic(true);
	}
	
	void callAd() {
		Application.OpenURL (gameLink);
		HandleGraphic(false);
	}
	
	void closeAd() {
		// HandleGraphic has to run before the parent is deactivated; after that, its
		// GameObject.Find calls would return null.
		HandleGraphic(false);
		
		popUpGameObject.transform.parent.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Toggles the renderer and collider together for the mask, the close button and the ad image,
	/// so hidden parts also stop taking taps. Each object is found by name on every call.
	/// </summary>
	void HandleGraphic(bool isOn){
		Collider adCollider = GameObject.Find("Ad").transform.collider;
		
		GameObject.Find("mask1").transform.renderer.enabled = isOn;
		GameObject.Find("mask1").transform.collider.enabled = isOn;
		
		GameObject.Find("closeAd").transform.renderer.enabled = isOn;
		GameObject.Find("closeAd").transform.collider.enabled = isOn;
		
		GameObject.Find("Ad").transform.renderer.enabled = isOn;
		adCollider.enabled = isOn;
	}
	
	void Play(tk2dUIItem sender) {
		if (StoreManager.IsShowing)
			return;
		
		// The scene change waits for the pressed animation's End event instead of happening on the
		// tap.
		ButtonPlay.state.SetAnimation(0, "pressed", false);
		ButtonPlay.state.End += button_play_end_animation;
	}
	
	private void button_play_end_animation (object sender, StartEndArgs e)
	{
		// End is raised for any animation ending on this skeleton. Only the end of pressed on
		// track 0 loads character selection and removes the handler.
		if (ButtonPlay.state.GetCurrent(0).Animation.name != "pressed") return;
		
		Application.LoadLevel("2_Select_Character");
		ButtonPlay.state.End -= button_play_end_animation;
	}
	
	public SkeletonAnimation ButtonDorraLin;
	public SkeletonAnimation ButtonMusicOnOff;
	public SkeletonAnimation ButtonPlay;
	public SkeletonAnimation ButtonStore;
	public SkeletonAnimation ButtonDorraLinTv;
	
	void VolumeOnOff(tk2dUIItem sender) {
		// The flag blocks further taps until changeVolumeSkinEnd clears it, so one press queues
		// exactly one toggle.
		if (isPlayingMusicPressed) return;
		isPlayingMusicPressed = true;
		
		// The setting flips at once, but the audio and the skin change only when the pressed
		// animation ends.
		audioPlay = !audioPlay;
		
		ButtonMusicOnOff.state.End += changeVolumeSkinEnd;
		
		ButtonMusicOnOff.state.SetAnimation(0, "pressed", false);
	}
	
	bool isPlayingMusicPressed;
	
	void changeVolumeSkinEnd (object sender, StartEndArgs e)
	{
		isPlayingMusicPressed = false;
		
		if (audioPlay){
			MusicAudioSource.volume = 0.5f;
			MusicAudioSource.mute = false;
			MusicAudioSource.Play();
			ButtonMusicOnOff.initialSkinName = "music on";
		} else {
			MusicAudioSource.volume = 0;
			MusicAudioSource.mute = true;
			MusicAudioSource.Stop();
			
			ButtonMusicOnOff.initialSkinName = "music off";
		}
		
		ButtonMusicOnOff.state.End -= changeVolumeSkinEnd;
		
		ButtonMusicOnOff.Clear();
		ButtonMusicOnOff.Update();
	}
	
	void DorraLin(tk2dUIItem sender) {
		SkeletonAnimation skeletonAnimation = sender.GetComponent<SkeletonAnimation>();
		skeletonAnimation.state.SetAnimation(0, "pressed", false);
		// Queued on track 1 next to pressed on track 0. dorraLinOpenURL does not check which
		// animation ended, so the first End from either track opens the URL.
		skeletonAnimation.state.AddAnimation(1, "one frame", false, 0);
		skeletonAnimation.state.End += dorraLinOpenURL;
	}
	
	void DorraLinNew(tk2dUIItem sender) {
		SkeletonAnimation skeletonAnimation = sender.GetComponent<SkeletonAnimation>();
		skeletonAnimation.state.SetAnimation(0, "dorraLin_TV_btt", false);
		skeletonAnimation.state.AddAnimation(1, "dorraLin_TV_btt_pressed", false, 0);
		skeletonAnimation.state.End += dorraLinOpenURL;
	}
	
	void dorraLinOpenURL (object sender, StartEndArgs e)
	{
		// While a store is showing, the handler returns without unsubscribing, so a later End can
		// still open the URL.
		if (StoreManager.IsShowing)
			return;
		
		// The sender is the AnimationState that raised End, which lets one handler serve both the
		// DorraLin and DorraLinNew buttons.
		Spine.AnimationState state = (Spine.AnimationState)sender;
			
		Application.OpenURL("http://www.youtube.com/playlist?list=EXAMPLE_PLAYLIST_ID");
		state.End -= dorraLinOpenURL;
	}
	
	void Store(tk2dUIItem sender) {
		SkeletonAnimation skeletonAnimation = sender.GetComponent<SkeletonAnimation>();
		skeletonAnimation.state.SetAnimation(0, "pressed", false);
		// Unlike DorraLin, "one frame" is queued on track 0, so the URL opens only when the ending
		// animation is still "pressed".
		skeletonAnimation.state.AddAnimation(0, "one frame", false, 0);
		skeletonAnimation.state.End += storeOpenURL;
	}
	
	void storeOpenURL (object sender, StartEndArgs e)
	{
		Spine.AnimationState state = (Spine.AnimationState)sender;
		
		if (state.GetCurrent(0).Animation.name.Contains("pressed")){
			Application.OpenURL(DorraLinManager.sGameURL);
		}
		
		// The handler is removed whether or not the URL opened, so only one End is examined per
		// press.
		state.End -= storeOpenURL;
	}
	
	public Camera cameraButton;
	public Collider2D buttonMoreGames;
	public LayerMask layerMaskButton;
	public GameObject StartAppPrefab;
	private ManageStartApp manageStartApp;
	
	void openMoreGames(){
		
		// Looked up again if the field is still empty; the interstitial is shown only outside the
		// editor.
		if (manageStartApp == null){
			manageStartApp = GameObject.Find("StartAppPrefab(Clone)").GetComponent<ManageStartApp>();
		}
		
		if (!Application.isEditor){
			manageStartApp.ManagedShowInterstitial();
		}                                                                        
	}
}
