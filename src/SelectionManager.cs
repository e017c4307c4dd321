/*
 * Runs the character selection screen. Start requests the cross-promotion list, whose reply shows
 * a delayed ad popup, and hooks CharacterAnimationEnd to every character skeleton. Picking an
 * unlocked character queues an animation on track 2, and when an End arrives with track 2 occupied
 * the patient scene loads. Picking a locked character opens a store. The Facebook chain runs
 * login, then the permission check, then the publish reauthorization, then login again, and ends
 * in ReleasePet, which hides the lock button and the popup.
 */
using UnityEngine;
using System.Collections;
using Spine;
using Prime31;

public class SelectionManager : MonoBehaviour {
    //FB
    public GameObject FacebookPopup;
    public GameObject BtnLock;

    [SerializeField]private GameObject popUpGameObject;
	private CrossAdsManager.GameData gameData;
	private string gameLink;
	
	/// <summary>
	/// The array must not be empty: Start hooks every entry, and PlayRandomCharsAnimation indexes
	/// into it.
	/// </summary>
	public SkeletonAnimation[] CharactersSkeleton;
    public SkeletonAnimation ClipboardSkeleton;
	
	void OnEnable(){
		CrossAdsManager.SuccessGetImageDelegate += HandleReceiveSuccess;
	}
	
	void OnDisable(){
		CrossAdsManager.SuccessGetImageDelegate -= HandleReceiveSuccess;
	}
	
	// Use this for initialization
	void Start () {
		bool isAmazonStore = false;
        // Requested at once, with no delay; the reply reaches HandleReceiveSuccess through the
        // delegate subscribed in OnEnable.
        CrossAdsManager.InitJson("http://crossads.example:3000/games.json", DorraLinManager.sGameName, isAmazonStore);
		
		for (int i = 0; i < CharactersSkeleton.Length; i++){
			CharactersSkeleton[i].state.End += CharacterAnimationEnd;
		}
		
		Invoke("PlayRandomCharsAnimation", Random.Range(4, 10));
    }

    void HandleReceiveSuccess(CrossAdsManager.GameData data){
		gameLink = data.Link;
		
		StartCoroutine(ShowGraphic(data));
	}

	IEnumerator ShowGraphic(CrossAdsManager.GameData data){
		gameLink = data.Link;
		
		yield return new WaitForSeconds(2);
		
		// The parent is activated before HandleGraphic because GameObject.Find skips inactive
		// objects, and closeAd hides the parts for the same reason before deactivating.
		popUpGameObject.transform.parent.gameObject.SetActive(true);
		popUpGameObject.renderer.material.SetTexture("_MainTex", data.Image);
		
		HandleGraphic(true);
	}
	
	void callAd() {
		Application.OpenURL (gameLink);
		HandleGraphic(false);
	}
	
	void closeAd() {
		HandleGraphic(false);
		
		popUpGameObject.transform.parent.gameObject.SetActive(false);
	}
	
	void HandleGraphic(bool isOn){
		Collider adCollider = GameObject.Find("Ad").transform.collider;
		
		GameObject.Find("mask1").transform.renderer.enabled = isOn;
		GameObject.Find("mask1").transform.collider.enabled = isOn;
		
		GameObject.Find("closeAd").transform.renderer.enabled = isOn;
		GameObject.Find("closeAd").transform.collider.enabled = isOn;
		
		GameObject.Find("Ad").transform.renderer.enabled = isOn;
		adCollider.enabled = isOn;
	}

    /// go to main menu
    private void GoToMainMenu()
    {
        Application.LoadLevel("1_Main_Menu");
    }
	 
	void SelectChar(tk2dUIItem sender) {
		IsItemUnlocked itemUnlocked = sender.GetComponent<IsItemUnlocked>();
		
		if (itemUnlocked == null || (itemUnlocked != null && itemUnlocked.IsUnlocked)){
			// Track 2 is used only here, and CharacterAnimationEnd treats any animation on it as a
			// finished selection.
			sender.GetComponent<SkeletonAnimation>().state.AddAnimation(2, "character_select", false, 0);
			// The object's name becomes the selected character, which MucusInit compares with Dog,
			// Cat, Koala and Panda to choose sprites.
			GameManager.SelectedCharacter = sender.name;
		} else {
			//available only to check of store is not currently showing
			if (!StoreManager.IsShowing)
				((UnlockCharacterStoreManager)itemUnlocked.StoreManagerRef).CustomShow(itemUnlocked.ItemId);
		}
	}

    /// <summary>
    /// Opens the Facebook popup that unlocks a locked pet.
    /// </summary>
    public void OnUpLocker()
    {
        FacebookPopup.SetActive(true);
    }

    /// <summary>
    /// Closes the Facebook popup.
    /// </summary>
    public void OnClosePopup()
    {
        FacebookPopup.SetActive(false);
    }
	
	void PlayRandomCharsAnimation(){
		string currLevelName = Application.loadedLevelName;
		
		//Only repeat if scene is indeed character selection
		if (currLevelName.Contains("Select_Character")){
			Invoke("PlayRandomCharsAnimation", Random.Range(4, 10));
		}
		
		// Random.Range with ints excludes Length, so any index is valid. The swing is queued after
		// whatever plays on that character's track 0.
		CharactersSkeleton[Random.Range(0, CharactersSkeleton.Length)].state.AddAnimation(0, "character swing_once randomly", false, 0);
	}
	
	void CharacterAnimationEnd(object sender, Spine.StartEndArgs e) {
		Spine.AnimationState state = (Spine.AnimationState)sender;
		
		// Runs for every track ending on every character, so once track 2 holds an animation, the
		// next End from that skeleton loads the scene.
		if (state.GetCurrent(2) != null){ //character is selected, show modal and go to next level
			Application.LoadLevel("3_Patient2");
		} else if (state.GetCurrent(e.TrackIndex).Animation.Name == "characters_start") { //for the initial character appearance, trigger clipboard's shaking animation
			state.AddAnimation(1, "shaking_after character start", false, 0); //character's animation
			
			//make sure the base animation (shaking_after character start) of clipboard won't be played twice
			if (ClipboardSkeleton.state.GetCurrent(0) == null){
				ClipboardSkeleton.state.SetAnimation(0, "shaking_after character start", false); //clipboard's animation
			}
		}
	}

    #region Login to Facebook
    public void LoginToFacebook()
    {
        // A valid session goes straight to the permission check; otherwise Login opens one first.
        bool isValid = FacebookAndroid.isSessionValid();

        if (!isValid)
        {
            Debug.Log("session is not valid");
            Login();
        }
        else
        {
            LoginSuccessful();
        }
    }

    public void Login()
    {
        // Both handlers are added before the request and removed by whichever one fires, so
        // repeated attempts do not stack them.
        FacebookManager.sessionOpenedEvent += sessionOpenedEvent;
        FacebookManager.loginFailedEvent += loginFailedEvent;
        var permissions = new[] { "email" };
        FacebookAndroid.loginWithReadPermissions(permissions);
    }

    public void LoginSuccessful()
    {
        bool havePermission = CheckPermissions();
        if (!havePermission)
        {
            FacebookManager.reauthorizationFailedEvent += reauthorizationFailedEvent;
            FacebookManager.reauthorizationSucceededEvent += reauthorizationSucceededEvent;
            // Missing permissions lead to a request for publish_actions with audience Everyone. On
            // success, Login runs again and comes back here with the permissions in place.
            FacebookAndroid.reauthorizeWithPublishPermissions(new[] { "publish_actions" }, FacebookSessionDefaultAudience.Everyone);
        }
        else
            ReauthorizeSuccessful();
    }

    public bool CheckPermissions()
    {
        bool isPermissionOk = false;
        int permissionCount = 0;
        var permissions = FacebookAndroid.getSessionPermissions();
        // Counts each entry equal to email or publish_actions. With both present the count is 2
        // and the check passes; with only email it is 1 and fails.
        foreach (string permission in permissions)
        {
            if ((permission == "email") || (permission == "publish_actions"))
            {
                permissionCount++;
            }
        }
        if (permissionCount >= 2)
        {
            isPermissionOk = true;
        }
        return isPermissionOk;
    }

    public void ReauthorizeSuccessful()
    {
        ReleasePet();
    }

    void ReleasePet()
    {
        // Hides the lock button and closes the popup; this method stores nothing.
        BtnLock.SetActive(false);
        FacebookPopup.SetActive(false);
    }

    void completionHandler(string error, object result)
    {
        if (error != null)
        {
            Debug.LogError(error);        
        }
        else
        {
            Prime31.Utils.logObject(result);
        }
    }	
	#endregion

    #region Handle Facebook event
    void sessionOpenedEvent()
    {
        FacebookManager.sessionOpenedEvent -= sessionOpenedEvent;
        FacebookManager.loginFailedEvent -= loginFailedEvent;
        LoginSuccessful();
    }

    void loginFailedEvent(P31Error error)
    {
        // A failed login only removes both handlers and leaves the popup as it is.
        FacebookManager.sessionOpenedEvent -= sessionOpenedEvent;
        FacebookManager.loginFailedEvent -= loginFailedEvent;
    }

    void reauthorizationSucceededEvent()
    {
        FacebookManager.reauthorizationFailedEvent -= reauthorizationFailedEvent;
        FacebookManager.reauthorizationSucceededEvent -= reauthorizationSucceededEvent;
        Login();
    }

    void reauthorizationFailedEvent(P31Error error)
    {
        // Removes both reauthorization handlers and logs the error; the lock button stays visible.
        FacebookManager.reauthorizationFailedEvent -= reauthorizationFailedEvent;
        FacebookManager.reauthorizationSucceededEvent -= reauthorizationSucceededEvent;

        Debug.Log("reauthorizationFailedEvent: " + error);
    } 
    #endregion
}
