/*
 * Runs a four-stage scene (Start, FirstTools, SecondTools, End) for a Spine-skinned character,
 * with the arrow buttons and the platform back button stepping through it via NextPage and
 * PreviousPage. Each step changes the stored stage first, then swaps the active MucusParts entry,
 * the hand sprite, cameras, tool colliders and slide animations. A telescope mode fades
 * ObjectsToFade out and blocks taps on them; GotoTelescopeState enters it and
 * ResetCharFromTelescope leaves it. Static fields share the chosen character, the picked tooth
 * suffix and the extract flag with other scripts. Gallery handlers set teethName, then hideGallery
 * swaps the extracted tooth's parent sprite and hides the gallery.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;

public class GameManager : MonoBehaviour 
{
   
    /// <summary>
    /// Stage order. sceneState holds these as ints, and each switch case names its next stage
    /// explicitly instead of adding or subtracting one.
    /// </summary>
    public enum CurrentState { Start, FirstTools, SecondTools, End}

    /// <summary>
    /// These are skin names and also hand sprite prefixes: ChangeCharacterHand("Koala", "B") sets
    /// the sprite "Koala-hand-B".
    /// </summary>
    public const string CHAR_DOG = "Dog";
    public const string CHAR_CAT = "Cat";
    public const string CHAR_KOALA = "Koala";
    public const string CHAR_PANDA = "Panda";


    /// <summary>
    /// Static, so it keeps its value when scenes load; Start reads it for the skin and hand, and it
    /// defaults to the dog.
    /// </summary>
    public static string SelectedCharacter = CHAR_DOG;
    

    /// <summary>
    /// Set only by the first Awake; any later instance leaves it pointing at the first.
    /// </summary>
    static GameManager instance;
    public static GameManager Instance
    { get { return instance; } }


    public CharacterAnimationManager SpineCharacter;
    public tk2dBaseSprite CharacterHand;
    /// <summary>
    /// Needs at least three entries. Part 0 is shown in Start and End, part 1 in FirstTools and
    /// part 2 in SecondTools.
    /// </summary>
    public GameObject[] MucusParts;

    public GameObject TelescopeFingerTools;
    /// <summary>
    /// Indexed by finger number in ActiveTelescopeForFinger, so the index must be below Length.
    /// </summary>
    public GameObject[] TelescopeForEachFinger;
    public GameObject background;
    public string[] backgrounds;
    /// <summary>
    /// Suffix from the tooth gallery, such as "_8_0", "def" or "0"; hideGallery appends it to part
    /// of the tooth's name.
    /// </summary>
    public static string teethName;
    /// <summary>
    /// Must be set before any gallery handler runs, because hideGallery reads its name, collider,
    /// renderer and parent.
    /// </summary>
    public static GameObject teethExtract;

    public Camera cameraRenderScene;
    public Camera cameraMain;
    public Camera cameraLast;

    public ParticleSystem StarsParticles;

    bool takePicture = false;
    public static bool isExtract = false;
    public static GameObject selShape;
    public GameObject[] ObjectsToFade;
    public GameObject ButtonForwardArrow;
    public GameObject ButtonBackwardArrow;
    tk2dSprite buttonForward;
    tk2dSprite buttonBackward;


    /// <summary>
    /// Holds a CurrentState as an int; SceneState casts it back.
    /// </summary>
    int sceneState = 0;
    public CurrentState SceneState
    {
        get { return (CurrentState)sceneState; }

    }

    public GameObject AlphaAnimation;
    public GameObject StickersMask;
    /// <summary>
    /// ShowMucus and entering End draw every renderer here; going back from End hides them all,
    /// then redraws only drawnBeforeEnd.
    /// </summary>
    List<Renderer> allActiveMucus = new List<Renderer>();
    public List<Renderer> AllActiveMucus
    {
        get { return allActiveMucus; }
        set { allActiveMucus = value; }
    }

    Transform mucuParent;

    /// <summary>
    /// Filled from the first telescope item clicked; later clicks hide this cached renderer.
    /// </summary>
    Renderer telescopeStaticRef;

    /// <summary>
    /// Found at Start, while the photo screen is on: its back button turns the screen's root off,
    /// and Find does not see what is off.
    /// </summary>
    EndGameManager endGameManager;

    /// <summary>
    /// The sprites and mucus drawn when End was entered, drawn again when going back from End.
    /// </summary>
    List<Renderer> drawnBeforeEnd = new List<Renderer>();

	/// <summary>
	/// Needs SpineCharacter and DorraLinManager.Instance to exist at enable time; OnDisable removes
	/// the same two handlers, so neither outlives the component.
	/// </summary>
	void OnEnable ()
	{
		SpineCharacter.Skeleton.state.End += SpineCharacter_state_End;
		DorraLinManager.Instance.SingleClickBackButton += Instance_SingleClickBackButton;
	}

    void OnDisable()
    {
        SpineCharacter.Skeleton.state.End -= SpineCharacter_state_End;
        DorraLinManager.Instance.SingleClickBackButton -= Instance_SingleClickBackButton;
    }

    /// <summary>
    /// The platform back button behaves like the backward arrow, including leaving the scene from
    /// Start.
    /// </summary>
    void Instance_SingleClickBackButton()
    {
        PreviousPage();
    }

    void Awake()
    {
         if (instance == null)
             instance = this;
    }


    /// <summary>
    /// GameObject.Find only sees active objects, so every object looked up here must be active when
    /// Start runs. The interstitial is requested only outside the editor, where the StartApp prefab
    /// is instantiated.
    /// </summary>
    void Start() {

		mucuParent = GameObject.Find("BoyMucus").transform;
		endGameManager = GameObject.Find("EndGameManager").GetComponent<EndGameManager>();

        SpineCharacter.ChangeSkin(SelectedCharacter);
        ChangeCharacterHand(SelectedCharacter, "A");
        SpineCharacter.PlayInitialAnimation();

        if (ButtonForwardArrow == null)
            ButtonForwardArrow = GameObject.Find("ArrowForward");

        if (ButtonBackwardArrow == null)
            ButtonBackwardArrow = GameObject.Find("ArrowBackward");

        ButtonForwardArrow.SetActive(true);
        ButtonBackwardArrow.SetActive(false);
        // The cast assumes the first tk2dBaseSprite found under each arrow is a tk2dSprite.
        buttonForward = (tk2dSprite)ButtonForwardArrow.GetComponentInChildren<tk2dBaseSprite>();
        buttonBackward = (tk2dSprite)ButtonBackwardArrow.GetComponentInChildren<tk2dBaseSprite>();


        if (!Application.isEditor)
        {
            ManageStartApp manageStartApp = GameObject.Find("StartAppPrefab(Clone)").GetComponent<ManageStartApp>();
            manageStartApp.ManagedShowInterstitial();
        }

        MucusParts[0].SetActive(true);
        Debug.LogWarning("Set up the initial scene with the lantern, etc.");

    }

    /// <summary>
    /// Builds the sprite name from the character and hand letter; ("Cat", "A") gives "Cat-hand-A".
    /// </summary>
    public void ChangeCharacterHand(string characterName, string hand)
    {
        CharacterHand.SetSprite( characterName + "-hand-" + hand );
    }

    #region Telescope

    /// <summary>
    /// Turns off the scene render camera while the finger telescope is up;
    /// DeactiveTelescopeForFinger turns it back on.
    /// </summary>
    public void ActiveTelescopeForFinger(int finger)
    {

        TelescopeForEachFinger[finger].SetActive(true);
        TelescopeFingerTools.SetActive(true);
        cameraRenderScene.gameObject.SetActive(false);
    }

    public void DeactiveTelescopeForFinger()
    {
        // Every finger view is turned off, so the caller does not need to know which one was open.
        for (int i = 0; i < TelescopeForEachFinger.Length; i++)
        {
            TelescopeForEachFinger[i].SetActive(false);
        }

        TelescopeFingerTools.SetActive(false);
        cameraRenderScene.gameObject.SetActive(true);
    }

    /// <summary>
    /// Runs whenever any track's animation ends; only the one named "tool" opens the telescope.
    /// </summary>
    void SpineCharacter_state_End(object sender, StartEndArgs e)
    {
       
        var currentAnimation = ((Spine.AnimationState)sender).GetCurrent(e.TrackIndex);

        string anim = currentAnimation.Animation.Name;

        if (anim == "tool")
        {
            ToolManager.Instance.CallTelescope(true);
        }
    }

    public void ClickTelescope(tk2dUIItem sender)
    {
        // The item is hidden and the telescope opened only once its slide finishes, inside the
        // callback.
        sender.GetComponent<SimpleSlideAnimation>().SlideToDesiredPos(() =>
        {
            if (telescopeStaticRef == null)
            {
                telescopeStaticRef = sender.renderer;
            }

            telescopeStaticRef.enabled = false;
            ToolManager.Instance.CallTelescope(true);

        });

    }

    /// <summary>
    /// Undoes GotoTelescopeState: the stage's back arrow, the eyes and the faded objects come back,
    /// and the telescope takes no taps until the mode is chosen again.
    /// </summary>
    public void ResetCharFromTelescope()
    {
        // The back arrow comes back only past Start, because ButtonBackwardArrow stays hidden in
        // the Start stage.
        ButtonBackwardArrow.SetActive(sceneState > (int)CurrentState.Start);
        GameObject.Find("TelescopeTool").collider.enabled = false;
        GameObject.Find("EyesCollider").collider.enabled = true;
        FadeObjects(false);
    }

    public void ShowMucus()
    {
        for (int i = 0; i < allActiveMucus.Count; i++)
        {
            allActiveMucus[i].enabled = true;
        }
    }

    #endregion

    void homePage()
    {
        // Loads the menu scene by name, so that scene must be in the build.
        Application.LoadLevel("1_Main_Menu");
    }

    public void NextPage()
    {
        // Stage changes are ignored while the store is showing.
        if (StoreManager.IsShowing)
            return;

        // Only three cases: a call while in End changes nothing.
        switch (sceneState)
        {
            case (int)CurrentState.Start:
                sceneState = (int)CurrentState.FirstTools;
                ChangeCharacterHand(SelectedCharacter, "B");
                GotoFirstToolsState();
                MucusParts[0].SetActive(false);
                MucusParts[1].SetActive(true);
                break;
            case (int)CurrentState.FirstTools:
                sceneState = (int)CurrentState.SecondTools;
                MucusParts[2].SetActive(true);
                GotoSecondToolsState();
                MucusParts[1].SetActive(false);

                break;
            case (int)CurrentState.SecondTools:
                MucusParts[2].SetActive(false);
                sceneState = (int)CurrentState.End;
                GotoEndState();
                // Entering End hides every tk2d sprite under this object. It then re-shows all
                // tracked mucus and the hand A with mucus part 0 for the final picture. What was
                // drawn is remembered for the way back.
                drawnBeforeEnd = allActiveMucus.FindAll(r => r.enabled);
                // Every enabled sprite under this object is recorded before being hidden, so
                // PreviousPage can redraw exactly this set.
                tk2dBaseSprite[] components = GetComponentsInChildren<tk2dBaseSprite>();
                for (int i = 0; i < components.Length; i++)
                {
                    if (components[i].renderer.enabled)
                        drawnBeforeEnd.Add(components[i].renderer);
                    components[i].renderer.enabled = false;

                }

                // Every tracked mucus renderer is turned on, including ones that were hidden
                // before, so the final picture shows all of them.
                for (int i = 0; i < allActiveMucus.Count; i++)
                {
                    allActiveMucus[i].enabled = true;
                }

                ChangeCharacterHand(SelectedCharacter, "A");
                MucusParts[0].SetActive(true);

                SpineCharacter.StopAnimations();


                break;
        }
    }

    void PreviousPage()
    {
        if(StoreManager.IsShowing)
            return;

        // Each case sets the earlier stage and then undoes what NextPage did on the way in.
        switch (sceneState)
        {
            case (int)CurrentState.Start: //A start state
                // From Start the scene is left for character selection instead of changing stage.
                Application.LoadLevel("2_Select_Character");
                break;
            case (int)CurrentState.FirstTools:
                sceneState = (int)CurrentState.Start;
                ChangeCharacterHand(SelectedCharacter, "A");
                ReturnToStartState();
                MucusParts[1].SetActive(false);
                MucusParts[0].SetActive(true);
                break;
            case (int)CurrentState.SecondTools:
                sceneState = (int)CurrentState.FirstTools;
				ReturnToFirstToolsState ();
                MucusParts[2].SetActive(false);
                MucusParts[1].SetActive(true);
                break;
            case (int)CurrentState.End:
                sceneState = (int)CurrentState.SecondTools;
				// Going back from End restores cameras and tools, the SecondTools part and hand B,
				// and draws again what was drawn on entering End.
				ReturnFromEndState ();
                MucusParts[0].SetActive(false);
                MucusParts[2].SetActive(true);
                ChangeCharacterHand(SelectedCharacter, "B");
                // Hide first, then redraw; in the other order the second loop would switch the
                // saved mucus off again.
                for (int i = 0; i < allActiveMucus.Count; i++)
                    allActiveMucus[i].enabled = false;
                for (int i = 0; i < drawnBeforeEnd.Count; i++)
                    drawnBeforeEnd[i].enabled = true;
                break;
        }
    }

    /// <summary>
    /// Shows the pressed sprites "left_B" and "right_B". In Start, either arrow also slides the
    /// FirstTools items back to their start positions. The sprite is looked up lazily if it has not
    /// been cached yet.
    /// </summary>
    void OnDown(tk2dUIItem sender)
    {
        if (StoreManager.IsShowing)
            return;

        if (sender.name == "ArrowBackward")
        {
            Debug.Log(sceneState);
            if (sceneState == (int)CurrentState.Start)
            {
               SimpleSlideAnimation[] animations = GameObject.Find("FirstTools").GetComponentsInChildren<SimpleSlideAnimation>();
                 for (int k = 0; k < animations.Length; k++)
                {
                    animations[k].SlideToInitialPos();
                }
            }

            if (buttonBackward == null)
                buttonBackward = ButtonBackwardArrow.GetComponentInChildren<tk2dSprite>();

            buttonBackward.SetSprite("left_B");


        }
        else if (sender.name == "ArrowForward")
        {

            if(sceneState == (int)CurrentState.Start)
            {
                SimpleSlideAnimation[] animations = GameObject.Find("FirstTools").GetComponentsInChildren<SimpleSlideAnimation>();
                for (int k = 0; k < animations.Length; k++)
                {
                    animations[k].SlideToInitialPos();
                }
            }

            if (buttonForward == null)
                buttonForward = ButtonForwardArrow.GetComponentInChildren<tk2dSprite>();

            buttonForward.SetSprite("right_B");
            

        }
        else
        {
            Debug.LogWarning("Please check the object's name or implement the desired condition");
        }

 
    }

    /// <summary>
    /// Puts back the released sprites "left_A" and "right_A". Unlike OnDown, this does not check
    /// the store, so a release always resets the arrow.
    /// </summary>
    void OnRelease(tk2dUIItem sender)
    {
       
        if (sender.name == "ArrowBackward")
        {
            buttonBackward.SetSprite("left_A");
            

        }
        else if(sender.name == "ArrowForward" )
        {
            buttonForward.SetSprite("right_A");
            

        }
        else
        {
            Debug.LogWarning("Please check the object's name or implement the desired condition");
        }

 
    }

	/// <summary>
	/// Reverses the slides from GotoFirstToolsState: SecondTools children go back and FirstTools
	/// items slide in. Each direct child of SecondTools needs a SimpleSlideAnimation.
	/// </summary>
	void ReturnToStartState()
	{
		ButtonBackwardArrow.SetActive (false);

		Transform instructions = GameObject.Find ("SecondTools").transform;
		foreach(Transform children in instructions)
		{
			children.GetComponent<SimpleSlideAnimation>().SlideToInitialPos();
		}

		Transform second = GameObject.Find ("FirstTools").transform;
		SimpleSlideAnimation[] animations = second.GetComponentsInChildren<SimpleSlideAnimation>();
		foreach(SimpleSlideAnimation anim in animations)
		{
            anim.SlideToDesiredPos();
		}
	}
    /// <summary>
    /// The main camera becomes the render and touch camera, so taps reach the tools. picManager
    /// stays off outside End.
    /// </summary>
    void GotoFirstToolsState()
    {
        cameraMain.gameObject.SetActive(true);
        cameraLast.gameObject.SetActive(false);
        StarsParticles.Stop();
        ButtonForwardArrow.SetActive(true);
        ButtonBackwardArrow.SetActive(true);
        buttonForward = ButtonForwardArrow.GetComponentInChildren<tk2dSprite>();

        Transform second = GameObject.Find("SecondTools").transform;
		// Only direct children of SecondTools are slid, and each one must carry a
		// SimpleSlideAnimation.
		foreach(Transform children in second)
		{
			children.GetComponent<SimpleSlideAnimation>().SlideToDesiredPos();
		}
        GameObject.Find("picManager").GetComponent<picManager>().enabled = false;

        ToolManager.Instance.SetToolsColliderEnabled(true);
        EasyTouch.SetCamera(cameraMain);
    }

	/// <summary>
	/// Slides MovingTools back; GotoSecondToolsState slides it out.
	/// </summary>
	void ReturnToFirstToolsState()
	{
		ButtonBackwardArrow.SetActive(true);
		GameObject.Find ("MovingTools").GetComponent<SimpleSlideAnimation> ().SlideToInitialPos ();
	}

	void GotoSecondToolsState()
	{
		ButtonBackwardArrow.SetActive(true);
		buttonBackward = ButtonBackwardArrow.GetComponentInChildren<tk2dSprite>();
		GameObject.Find ("MovingTools").GetComponent<SimpleSlideAnimation> ().SlideToDesiredPos ();
	}
    /// <summary>
    /// The telescope takes taps and the eyes do not, the MucusInit components under this object are
    /// enabled, and the back arrow is hidden until ResetCharFromTelescope.
    /// </summary>
    public void GotoTelescopeState()
    {
        ButtonBackwardArrow.SetActive(false);

        MucusInit[] start = GetComponentsInChildren<MucusInit>();
        for (int i = 0; i < start.Length; i++)
        {
            start[i].enabled = true;
        }
        GameObject.Find("TelescopeTool").collider.enabled = true;
        GameObject.Find("EyesCollider").collider.enabled = false;


        GameObject TelescopeTool = GameObject.Find("TelescopeTool");
        if (TelescopeTool.GetComponent<SimpleAlphaAnimation>() != null)
        {
            TelescopeTool.GetComponent<SimpleAlphaAnimation>().FadeIn();

        }
        // The telescope is drawn only when it also has a collider.
        if (TelescopeTool.renderer != null && TelescopeTool.renderer.collider != null)
        {
            TelescopeTool.renderer.enabled = true;
        }

        FadeObjects(true);
    }

    /// <summary>
    /// Fades out every child of ObjectsToFade and disables its collider so hidden objects cannot
    /// be tapped, or fades them back in with their colliders on.
    /// </summary>
    void FadeObjects(bool fadeOut)
    {
        foreach (GameObject sprite in ObjectsToFade)
        {
            // GetComponentsInChildren<Transform> includes the root, so each ObjectsToFade entry is
            // faded along with its active children.
            foreach (Transform child in sprite.transform.GetComponentsInChildren<Transform>())
            {
                if (child.GetComponent<SimpleAlphaAnimation>() != null)
                {
                    if (fadeOut)
                        child.GetComponent<SimpleAlphaAnimation>().FadeOut();
                    else
                        child.GetComponent<SimpleAlphaAnimation>().FadeIn();
                }
                // Collider state follows the fade: off when fading out, on when fading in.
                if (child.renderer != null && child.renderer.collider != null)
                {
                    child.renderer.collider.enabled = !fadeOut;
                }
            }


        }
    }
	/// <summary>
	/// Mirrors GotoEndState: main camera, touch input and tool colliders come back, and the stars
	/// and picture components go off.
	/// </summary>
	void ReturnFromEndState()
	{
		ButtonForwardArrow.SetActive (true);
        StarsParticles.Stop();
		cameraMain.gameObject.SetActive(true);
		cameraLast.gameObject.SetActive(false);

		ToolManager.Instance.SetToolsColliderEnabled (true);
		// The photo screen's back button may have turned its root off; the treatment stages keep
		// it on, behind its camera.
		endGameManager.enabled = false;
		endGameManager.transform.root.gameObject.SetActive(true);
		GameObject.Find ("picManager").GetComponent<picManager> ().enabled = false;

		EasyTouch.SetCamera(cameraMain);
	}

    /// <summary>
    /// Switches to the last camera with stars, turns the photo components on, and turns tool
    /// colliders off so the tools cannot be dragged during the picture.
    /// </summary>
    void GotoEndState()
    {
		ButtonForwardArrow.SetActive(false);
        cameraMain.gameObject.SetActive(false);
        cameraLast.gameObject.SetActive(true);
        StarsParticles.Play();

		endGameManager.enabled = true;
		GameObject.Find("picManager").GetComponent<picManager>().enabled = true;
		ToolManager.Instance.SetToolsColliderEnabled (false);
        EasyTouch.SetCamera(cameraLast);
    }
    #region Gallery Teeth function

    /// <summary>
    /// Each gallery handler stores its suffix and closes the gallery; closeIt stores "0".
    /// </summary>
    void t8()
    {
        teethName = "_8_0";
        hideGallery();
    }
    void t9()
    {
        teethName = "_9_0";
        hideGallery();
    }
    void t10()
    {
        teethName = "_10_0";
        hideGallery();
    }
    void t11()
    {
        teethName = "_11_0";
        hideGallery();
    }
    void t12()
    {
        teethName = "_12_0";
        hideGallery();
    }
    void t13()
    {
        teethName = "_13_0";
        hideGallery();
    }
    void t14()
    {
        teethName = "_14_0";
        hideGallery();
    }
    void t15()
    {
        teethName = "_15_0";
        hideGallery();
    }
    void t16()
    {
        teethName = "_16_0";
        hideGallery();
    }
    void t17()
    {
        teethName = "_17_0";
        hideGallery();
    }
    void t19()
    {
        teethName = "_19_0";
        hideGallery();
    }
    void def()
    {
        teethName = "def";
        hideGallery();
    }
    void closeIt()
    {
        teethName = "0";
        hideGallery();
    }
    void hideGallery()
    {
        // Restores tool4 to full opacity, makes it draggable again and turns its tip back on, so
        // the tool works once the gallery closes; the tooth just replaced takes no tool.
        GameObject.Find("tool4").GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
        GameObject.Find("tool4").GetComponent<Drag>().enabled = true;
        GameObject.Find("tool41").transform.collider.enabled = true;
        // The replaced tooth takes no more taps.
        teethExtract.transform.collider.enabled = false;


        // An 8-character name keeps its first 4 characters: with teethName "_9_0" the parent
        // sprite becomes those 4 plus "_9_0". "def" uses the whole name plus "w". Names of other
        // lengths change no sprite.
        if (teethExtract.name.Length == 8)
        {

            string spriteName = teethExtract.name.Substring(0, 4) + teethName;
            teethExtract.transform.renderer.enabled = false;
            if (teethName == "def")
            {
                print(teethExtract.name);
                teethExtract.transform.parent.GetComponent<tk2dSprite>().SetSprite(teethExtract.name + "w");
                teethExtract.transform.parent.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                teethExtract.transform.parent.GetComponent<tk2dSprite>().SetSprite(spriteName);
                teethExtract.transform.parent.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
            }

        }
        // A 6-character name keeps its first 2 characters, so closeIt's "0" gives those 2 plus
        // "0".
        if (teethExtract.name.Length == 6)
        {

            string spriteName = teethExtract.name.Substring(0, 2) + teethName;
            teethExtract.transform.renderer.enabled = false;
            if (teethName == "def")
            {
                teethExtract.transform.parent.GetComponent<tk2dSprite>().SetSprite(teethExtract.name + "w");
                teethExtract.transform.parent.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                teethExtract.transform.parent.GetComponent<tk2dSprite>().SetSprite(spriteName);
                teethExtract.transform.parent.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
            }
        }


        // Plays the device sound and clears the extract flag for every length of name.
        GameObject.Find("device").transform.audio.Play();
        isExtract = false;

        // Each gallery button is hidden and its tk2dButton disabled, so invisible buttons take no
        // taps.
        GameObject.Find("bgTeeth").transform.renderer.enabled = false;
        GameObject.Find("_8_0").transform.renderer.enabled = false;
        GameObject.Find("_8_0").GetComponent<tk2dButton>().enabled = false;

        GameObject.Find("_9_0").transform.renderer.enabled = false;
        GameObject.Find("_9_0").GetComponent<tk2dButton>().enabled = false;


        GameObject.Find("_10_0").transform.renderer.enabled = false;
        GameObject.Find("_10_0").GetComponent<tk2dButton>().enabled = false;


        GameObject.Find("_11_0").transform.renderer.enabled = false;
        GameObject.Find("_11_0").GetComponent<tk2dButton>().enabled = false;


        GameObject.Find("_12_0").transform.renderer.enabled = false;
        GameObject.Find("_12_0").GetComponent<tk2dButton>().enabled = false;


        GameObject.Find("_13_0").transform.renderer.enabled = false;
        GameObject.Find("_13_0").GetComponent<tk2dButton>().enabled = false;


        GameObject.Find("_14_0").transform.renderer.enabled = false;
        GameObject.Find("_14_0").GetComponent<tk2dButton>().enabled = false;


        GameObject.Find("_15_0").transform.renderer.enabled = false;
        GameObject.Find("_15_0").GetComponent<tk2dButton>().enabled = false;


        GameObject.Find("_16_0").transform.renderer.enabled = false;
        GameObject.Find("_16_0").GetComponent<tk2dButton>().enabled = false;


        GameObject.Find("_17_0").transform.renderer.enabled = false;
        GameObject.Find("_17_0").GetComponent<tk2dButton>().enabled = false;


        GameObject.Find("_19_0").transform.renderer.enabled = false;
        GameObject.Find("_19_0").GetComponent<tk2dButton>().enabled = false;


        GameObject.Find("close").transform.renderer.enabled = false;
        GameObject.Find("close").GetComponent<tk2dButton>().enabled = false;


        GameObject.Find("def").transform.renderer.enabled = false;
        GameObject.Find("def").GetComponent<tk2dButton>().enabled = false;
    }
    #endregion

    void ExitGame()
    {
        // Needs the instantiated prefab named "StartAppPrefab(Clone)" in the scene; it shows an
        // ad, then exits.
        ManageStartApp manageStartApp = GameObject.Find("StartAppPrefab(Clone)").GetComponent<ManageStartApp>();
        manageStartApp.ManagedShowAdAndExit();
    }
}
