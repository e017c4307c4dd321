/*
 * Runs the end-of-game screen, where the player adds stickers and text to a picture and can then
 * capture the screen as a PNG to save it, email it or post it to Facebook. OnEnable subscribes to
 * Facebook and cross-promotion events, starts the cross-ad download and the Facebook setup, and
 * turns off the player model's colliders; OnDisable reverses all of this. Every share action sets
 * sendStatus and then runs PrintScreen, which captures the frame, writes the file and branches on
 * that status. Facebook actions first go through LoginToFacebook, LoginSuccessful and
 * ReauthorizeSuccessful, where currentAction decides between posting and releasing stickers.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using Prime31;
using System;
using System.Collections.Generic;

public class EndGameManager : MonoBehaviour {
	
	/// <summary>
	/// These are the values of currentAction, which tells ReauthorizeSuccessful which flow to
	/// finish once Facebook permissions are in place.
	/// </summary>
	private const int UNBLOCK_STICKERS = 0;
	private const int PUBLISH_TO_FACEBOOK = 1;

	public GameObject CloseButton;
	public GameObject RotateButton;
	public Vector3 CloseButtonLocalPosition = new Vector3(-120, 88, -3);
	public Vector3 RotateButtonLocalPosition = new Vector3(180, 60, -3);
	public Transform PlayerSpineObj;
	
	public GameObject[] ObjectsToActiveWhenBackNavigate;
	public GameObject[] ObjectsDeactiveWhenPrinting;
	
	/// <summary>
	/// This is static, so it is shared by every instance; it holds the last placed sticker so the
	/// next placement can deselect it.
	/// </summary>
	public static StickerContainer currentSelectedSticker = null;
	public GameObject textStickerPrefab;
	public GameObject StickersParent;
	public GameObject stickerPrefab;
	public Transform objInitialPos;

	public string LevelHomeName = "1_Main_Menu";
	
	/// <summary>
	/// Holds a SendState value cast to int; PrintScreen reads it only after the capture to choose
	/// where the image goes.
	/// </summary>
	private int sendStatus;
	private Texture2D printScreenTexture;
	private GameObject clonedTextInput;
	/// <summary>
	/// Holds the drag objects that OnEnable re-enables and NavigateBackLevel disables; null
	/// entries, which are destroyed objects, are dropped during those loops.
	/// </summary>
	private List<GameObject> createdObjects;

	public GameObject FacebookPopUp;
	public bool isLockingStickers;
	private int currentAction;
	private bool isMenuStickersOpened;
	private bool unlockedItem;
	
	[SerializeField] private GameObject popUpGameObject;
	private CrossAdsManager.GameData gameData;
	private string gameLink;
	
	private void OnEnable() {
		StickersParent.SetActive(false);
		// The list is created lazily because OnEnable runs each time the screen is re-shown, and
		// the list must survive between those runs.
		if(createdObjects == null){
			createdObjects = new List<GameObject>();
		}
		
		for(int i = 0; i < createdObjects.Count; i++){
			if(createdObjects[i] == null){
				createdObjects.RemoveAt(i);
			}else{
				createdObjects[i].GetComponent<DragObjects>().enabled = true;
			}
		}
		
		// These subscriptions are removed in OnDisable, so plugin events reach this screen only
		// while it is enabled.
		FacebookManager.sessionOpenedEvent += LoginSuccessful;
		FacebookManager.reauthorizationSucceededEvent += ReauthorizeSuccessful;
		CrossAdsManager.SuccessGetImageDelegate += HandleReceiveSuccess;
		
		InitEndScene();
		// The player model's colliders stay off while this screen is active and are turned back on
		// in OnDisable.
		Collider[] colliderInPlayerModel = PlayerSpineObj.GetComponentsInChildren<Collider>();
		for(int i = 0; i < colliderInPlayerModel.Length; i++){
			colliderInPlayerModel[i].enabled = false;
		}
	}

	private void OnDisable(){
		
		FacebookManager.sessionOpenedEvent -= LoginSuccessful;
		FacebookManager.reauthorizationSucceededEvent -= ReauthorizeSuccessful;
		CrossAdsManager.SuccessGetImageDelegate -= HandleReceiveSuccess;
		// Add the colliders back.		
		Collider[] colliderInPlayerModel = PlayerSpineObj.GetComponentsInChildren<Collider>();
		for(int i = 0; i < colliderInPlayerModel.Length; i++){
			colliderInPlayerModel[i].enabled = true;
		}
	}
	
	private void InitEndScene(){
		if(isLockingStickers){
			ReleaseStickers(false);
		}
		
		bool isRandom = false;
		InitFacebook();
		// Requests the cross-promotion list for the current game with non-random selection; when
		// an image is fetched, it arrives in HandleReceiveSuccess.
		CrossAdsManager.InitJson("http://crossads.example:3000/games.json", DorraLinManager.sGameName, isRandom);
	}

	void HandleReceiveSuccess (CrossAdsManager.GameData data)
	{
		gameLink = data.Link;
		StartCoroutine(ShowGraphic(data));
	}

	/// <summary>
	/// Waits two seconds, then activates the popup's parent before HandleGraphic runs, because
	/// GameObject.Find inside HandleGraphic only returns active objects.
	/// </summary>
	IEnumerator ShowGraphic(CrossAdsManager.GameData data)
	{
		gameLink = data.Link;
		yield return new WaitForSeconds(2f);
		popUpGameObject.transform.parent.gameObject.SetActive(true);
		popUpGameObject.renderer.material.SetTexture ("_MainTex", data.Image);
		HandleGraphic(true);
	}
	/// <summary>
	/// Opens the stored link and hides the ad pieces but leaves the popup parent active, whereas
	/// closeAd also deactivates that parent.
	/// </summary>
	void callAd() {
        Application.OpenURL(gameLink);
		HandleGraphic(false);
	}

    void closeAd()
    {
		HandleGraphic(false);
		popUpGameObject.transform.parent.gameObject.SetActive(false);
		}
	
	void HandleGraphic(bool isOn)
	{
		// Each part is looked up by name on every call, so the mask, close button and ad objects
		// must keep these exact names.
		Collider adCollider = GameObject.Find("Ad").transform.collider;
		GameObject.Find("mask1").transform.renderer.enabled = isOn;
		GameObject.Find("mask1").transform.collider.enabled = isOn;
		GameObject.Find("closeAd").transform.renderer.enabled = isOn;
		GameObject.Find("closeAd").transform.collider.enabled = isOn;
		GameObject.Find("Ad").transform.renderer.enabled = isOn;
		adCollider.enabled = isOn;
	}
	
	/// <summary>
	/// Callback for Facebook.postImage: it logs the error when one is given, otherwise it logs the
	/// result object.
	/// </summary>
	void completionHandler( string error, object result )
	{
		if( error != null )
		{
			Debug.LogError( error );
		}
		else
		{
			result.logObject();
		}
	}	
	
	private void NavigateBackLevel(){
		// Dragging is switched off before the root is deactivated, and OnEnable switches it back
		// on when the screen returns.
		for(int i = 0; i < createdObjects.Count; i++){
			if(createdObjects[i] == null){
				createdObjects.RemoveAt(i);
			}else{
				createdObjects[i].GetComponent<DragObjects>().enabled = false;
			}
		}
		
		// Deactivating the root also disables this component, which runs OnDisable and restores
		// the player colliders. Only the root is turned off, so the screen comes back as it was.
		transform.root.gameObject.SetActive(false);
		for(int i = 0; i < ObjectsToActiveWhenBackNavigate.Length; i ++){
			ObjectsToActiveWhenBackNavigate[i].SetActiveRecursively(true);
		}
	}

	private void OpenTextEditing()
	{
		GameObject text_sticker = (GameObject)Instantiate(textStickerPrefab);
		StickerContainer sticker = text_sticker.GetComponent<StickerContainer>();

		sticker.selected = true;
		sticker.isText = true;
		sticker.textInput.SetFocus();

		if(currentSelectedSticker != null){
			currentSelectedSticker.selected = false;
		}
		currentSelectedSticker = sticker;
		// Each new sticker takes the running offset as its depth and sits at z = -zoffset, and
		// then the offset grows by 0.1; the first three stickers therefore land at z 0, -0.1 and
		// -0.2.
		sticker.zoffset = StickerContainer.zoffsetAccum;
		sticker.transform.position = new Vector3(sticker.transform.position.x, sticker.transform.position.y, -sticker.zoffset);
		StickerContainer.zoffsetAccum += 0.1f;
	}
	
	private void SendEmail(){
		sendStatus = (int)SendState.Email;
		StartCoroutine(PrintScreen());
	}
	
	private void SaveSD(){
		sendStatus = (int)SendState.Screenshot;
		StartCoroutine(PrintScreen());
	}
	
	private void GoHome(){
		Application.LoadLevel(LevelHomeName);
	}
	
	/// <summary>
	/// Hides the configured objects and every active sticker close and rotate button, captures the
	/// screen, restores only the configured objects, saves the PNG and then sends it according to
	/// sendStatus.
	/// </summary>
	private IEnumerator PrintScreen(){
		for(int i = 0; i < ObjectsDeactiveWhenPrinting.Length; i++){
			ObjectsDeactiveWhenPrinting[i].SetActiveRecursively(false);
		}
		
		// FindObjectsOfType returns only active objects, so buttons that are already hidden are
		// not touched here.
		StickerDeleteScript[] allCloseButtons = FindObjectsOfType(typeof(StickerDeleteScript)) as StickerDeleteScript[];
		for(int i = 0; i < allCloseButtons.Length; i++){
			allCloseButtons[i].gameObject.SetActive(false);
		}
		
		StickerRotateScript[] allRotateButtons = FindObjectsOfType(typeof(StickerRotateScript)) as StickerRotateScript[];
		for(int i = 0; i < allRotateButtons.Length; i++){
			allRotateButtons[i].gameObject.SetActive(false);
		}
			
		// Waiting for the end of the frame lets ReadPixels read a fully rendered frame in which
		// the objects hidden above are already gone.
		yield return new WaitForEndOfFrame();
		printScreenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		printScreenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		printScreenTexture.Apply();
		
		for(int i = 0; i < ObjectsDeactiveWhenPrinting.Length; i++){
			ObjectsDeactiveWhenPrinting[i].SetActiveRecursively(true);
		}
		
		// The PNG bytes are taken before the texture is destroyed; after this point only imgBytes
		// and the written file hold the image.
		byte[] imgBytes = printScreenTexture.EncodeToPNG();
		Destroy(printScreenTexture);
		Guid id = Guid.NewGuid();
		if(!Directory.Exists("/sdcard/dorraLin.com/")){
			Directory.CreateDirectory("/sdcard/dorraLin.com/");
		}
		// The file name is the first dash-separated group of a new GUID, which is eight hex
		// characters, for example 3f2a9c1e.png.
		string pathSaveImg = Path.Combine("/sdcard/dorraLin.com/", string.Format("{0}.png", id.ToString().Split('-')[0]));
		File.WriteAllBytes(pathSaveImg, imgBytes);
		
		switch(sendStatus)
		{
		case (int)SendState.Screenshot:
			string message =  "Image successfully saved at " + pathSaveImg;
			EtceteraAndroid.showAlert("Image saved", message, "Ok");
			break;
		case (int)SendState.Email:
			EtceteraAndroid.showEmailComposer ("yourname@example.com", DorraLinManager.sGameName, "I thought you would like this " + DorraLinManager.sGameName + " game:\n" + DorraLinManager.sGameURL, true, pathSaveImg);
			break;
		case (int)SendState.Facebook:
			// The Facebook branch reads back the file it has just written and posts those bytes
			// along with the game name and URL.
			byte[] bytes = File.ReadAllBytes(pathSaveImg); 	
			Facebook.instance.postImage( bytes, "I thought you would like this " + DorraLinManager.sGameName + " game:" + DorraLinManager.sGameURL, completionHandler );
			break;
		}
	}
	
	private void OpenMenuStickers(){
		isMenuStickersOpened = true;
		StickersParent.SetActive(true);
		// While the sticker menu is open, StickerDrag is turned off on every active object tagged
		// Sticker; CloseMenuStickers turns it back on.
		GameObject[] listStickers = GameObject.FindGameObjectsWithTag("Sticker");
		foreach(GameObject sticker in listStickers){
			sticker.GetComponent<StickerDrag>().enabled = false;
		}
	}
	
	private void CloseMenuStickers(){
		isMenuStickersOpened = false;
		StickersParent.SetActive(false);
		GameObject[] listStickers = GameObject.FindGameObjectsWithTag("Sticker");
		foreach(GameObject sticker in listStickers){
			sticker.GetComponent<StickerDrag>().enabled = true;
		}
	}
	
	/// <summary>
	/// The name of the tapped menu item is used as the sprite name. The menu is closed first, which
	/// re-enables dragging on existing stickers before the new one is created.
	/// </summary>
	private void SelectStickersType(tk2dUIItem sender){
		Debug.Log("parent: " + sender.transform.parent.name);
		CloseMenuStickers();
		
		GameObject new_sticker = (GameObject)Instantiate(stickerPrefab);
		StickerContainer sticker = new_sticker.GetComponent<StickerContainer>();
		sticker.sticker.SetSprite(sender.name);
		sticker.selected = true;

		if(currentSelectedSticker != null){
			currentSelectedSticker.selected = false;
		}
		
		currentSelectedSticker = sticker;
		sticker.zoffset = StickerContainer.zoffsetAccum;
		sticker.transform.position = new Vector3(sticker.transform.position.x, sticker.transform.position.y, -sticker.zoffset);
		StickerContainer.zoffsetAccum += 0.1f;
	}
	
	private void DeselectSticker(){
		Debug.Log("Deselect sticker...");
		// This clears StickerContainer.CurrentStickerSelected, which is a different field from the
		// static currentSelectedSticker on this class.
		if(StickerContainer.CurrentStickerSelected != null){
			StickerContainer.CurrentStickerSelected.selected = false;
		}
	}
	
	/// <summary>
	/// Marks the pending action as unblocking, so a later successful authorization releases
	/// stickers instead of posting.
	/// </summary>
	private void OnUpLocker(){
		currentAction = UNBLOCK_STICKERS;
		StickersParent.SetActive(false);
		FacebookPopUp.SetActive(true);
	}

	private void OnClosePopup(){
		FacebookPopUp.SetActive(false);
		// The sticker menu is reopened only if it was open when the popup appeared.
		if(isMenuStickersOpened == true){
			OpenMenuStickers();
		}
	}
	
	private void ReleaseStickers(bool release){
		// Called with true, this only deactivates StickersParent; called with false, it hides the
		// popup, leaves StickersParent inactive and sets unlockedItem.
		StickersParent.SetActive(!release);
		if(!release){
			FacebookPopUp.SetActive(false);
			StickersParent.SetActive(false);
			
			unlockedItem = true;
		}
	}
	
	/// <summary>
	/// The popup is closed right after login starts, without waiting for the login result.
	/// </summary>
	public void OnUpFacebook(){
		currentAction = PUBLISH_TO_FACEBOOK;
		LoginToFacebook();
		OnClosePopup();
	}

	void InitFacebook ()
	{
		FacebookAndroid.init( true );
		
		// On startup, a valid session that already holds both permissions releases stickers
		// without any prompt, but only when isLockingStickers is set.
		if(FacebookAndroid.isSessionValid() && CheckPermissions() && isLockingStickers == true){
			ReleaseStickers(true);
		}
	}

	// Call this method with Facebook Button
	public void LoginToFacebook () {
		FacebookAndroid.init( true );

		// A valid session that already has both permissions goes straight to LoginSuccessful; any
		// other case starts a new login.
		bool isSessionValid = FacebookAndroid.isSessionValid();
		if(isSessionValid == false){
			Login();
		}else{
			bool grantedPermission = CheckPermissions();	
			if(grantedPermission == false){
				Login();
			}else{
			  	LoginSuccessful ();
			}
		}
	}
	
	public void Login(){
		// These are one-shot handlers: both sessionOpenedEvent and loginFailedEvent remove the
		// pair, so each login attempt is handled at most once.
		FacebookManager.sessionOpenedEvent +=  sessionOpenedEvent;
		FacebookManager.loginFailedEvent += loginFailedEvent;
		string[] readPermissions = new string[] {"email"};	
		FacebookAndroid.loginWithReadPermissions( readPermissions);
	}
	
	private void sessionOpenedEvent(){
		FacebookManager.sessionOpenedEvent -= sessionOpenedEvent;
		FacebookManager.loginFailedEvent -= loginFailedEvent;
		LoginSuccessful();
	}
	
	void loginFailedEvent( P31Error error ){
		FacebookManager.sessionOpenedEvent -= sessionOpenedEvent;
		FacebookManager.loginFailedEvent -= loginFailedEvent;
	}
	
	void reauthorizationSucceededEvent(){
		FacebookManager.reauthorizationFailedEvent -= reauthorizationFailedEvent;
		FacebookManager.reauthorizationSucceededEvent -= reauthorizationSucceededEvent;
		
		// After publish permission is granted, the flow loops back through Login so the session is
		// opened again before continuing.
		Login();
	}
		
	void reauthorizationFailedEvent( P31Error error ){
		FacebookManager.reauthorizationFailedEvent -= reauthorizationFailedEvent;
		FacebookManager.reauthorizationSucceededEvent -= reauthorizationSucceededEvent;
		Debug.Log("reauthorizationFailedEvent: " + error);
	}

	public void LoginSuccessful()
	{
		bool grantedPermission = CheckPermissions();	
		if(grantedPermission == false){
			// If either permission is missing, publish permission is requested, and the one-shot
			// handlers remove themselves on both success and failure.
			FacebookManager.reauthorizationFailedEvent += reauthorizationFailedEvent;
			FacebookManager.reauthorizationSucceededEvent += reauthorizationSucceededEvent;
			string[] writePermissions = new string[] {"publish_actions"};
			FacebookAndroid.reauthorizeWithPublishPermissions(writePermissions, FacebookSessionDefaultAudience.Everyone);
		}else{
			ReauthorizeSuccessful();
		}
	}
	
	public bool CheckPermissions(){
		bool result = false;
		int acceptedPermissionNeeded = 0;
		List<object> permissions = FacebookAndroid.getSessionPermissions();
		// Each permission object is cast to string. For example, a list of email and
		// publish_actions counts 2 and returns true, while a list holding only email counts 1 and
		// returns false.
		foreach(string permission in permissions){
			if(permission == "email" || permission == "publish_actions"){
				acceptedPermissionNeeded++;
			}
		}
		if(acceptedPermissionNeeded >= 2){
			result = true;
		}
		return result;
	}
	
	public void ReauthorizeSuccessful(){
		// Posting happens only for PUBLISH_TO_FACEBOOK; any other action releases stickers, and
		// only when isLockingStickers is set.
		if(currentAction == PUBLISH_TO_FACEBOOK){
			SendPost();
		}else {
			if(isLockingStickers == true){
				ReleaseStickers(true);
			}
		}
	}
	
	private void SendPost(){
		sendStatus = (int)SendState.Facebook;
		StartCoroutine(PrintScreen());
	}
	
	/// <summary>
	/// These values are stored in sendStatus as ints and read back by the switch in PrintScreen.
	/// </summary>
	private enum SendState{
		Screenshot,
		Email,
		Facebook
	}
	
}
