/*
 * Central tool controller reached through the static Instance. Start gives each tool its
 * ToolAction, and methods wired to UI items run tool-specific steps such as dropper drops, the
 * lantern, the laser effect and the telescope cameras. Moving to the next page is gated by
 * shouldLoadNextTools, so GameManager.NextPage runs only after both the lantern tap and the first
 * tool bar tap. Many steps find objects by name at call time, so those objects must exist in the
 * scene when the method runs.
 */
using UnityEngine;

public class ToolManager : MonoBehaviour 
{
	[SerializeField]
	private _Tool toolIce;
	
	[SerializeField]
	private _Tool toolMedicalDrop;
	
	[SerializeField]
	private _Tool toolPatch;

	[SerializeField]
	private _Tool toolNailFile;

	[SerializeField]
	private _Tool toolTweezer;

	[SerializeField]
	private _Tool toolFixerBrokenFinger;

	[SerializeField]
	private _Tool toolLazer;

	[SerializeField]
	private _Tool toolMedicalSpray;

	[SerializeField]
	private _Tool toolMedicalBandage;

	[SerializeField]
	private _Tool toolNeedle;

	[SerializeField]
	private _Tool toolCutterNail;

	[SerializeField]
	private _Tool toolCottonTweezer;

	[SerializeField]
	private _Tool toolRaspadorNail;

	[SerializeField]
	private _Tool toolCuticleRemover;

	[SerializeField]
	private _Tool toolLensTool;

	[SerializeField]
	private _Tool toolRaioX;

	public tk2dCamera MainCamera, MainCamera2, GuiCamera;

	public GameObject AllTelescope;

	private bool shouldLoadNextTools;
	private bool turnLanternOn = true;

	[SerializeField]
	private SimpleScaleAnimation tool1Scale;
	[SerializeField]
	private SimpleSlideAnimation tool1BarThumb;
	[SerializeField]
	private SimpleAlphaAnimation tool1Tip;
	[SerializeField]
	private SimpleSlideAnimation tool2Lantern;

	private int currentDrops;
	private int necessaryAmountDrops = 2;

	Transform lazerEffectObj;
	
	GameObject dropperDrop;

	/*******************SINGLETON*******************/
	private static ToolManager instance = null;

	public static ToolManager Instance
	{
		get {
			return instance;
		}
	}

	/// <summary>
	/// The first instance to wake becomes Instance; later instances leave it unchanged.
	/// </summary>
	void Awake() {
		if(instance == null)
		{
			instance = this;
		}
	}
	/***********************************************/

	void Start() {
		// Actions are created in Start, so a tool's Action is null before this runs; toolLensTool
		// and toolRaioX get no action here.
		toolIce.Action = new ToolActionSimpleAlpha();
		toolMedicalDrop.Action = new ToolActionDropper();
		toolPatch.Action = new ToolActionPatch(); 
		toolNailFile.Action = new ToolActionSimpleAlpha(); 		
		toolTweezer.Action = new ToolActionTweezer();		
		toolFixerBrokenFinger.Action = new ToolActionFixerFinger();
		toolLazer.Action = new ToolActionSimpleAlpha();
		toolMedicalSpray.Action = new ToolActionSpray();
		toolMedicalBandage.Action = new ToolActionMedicalBandage();
		toolNeedle.Action = new ToolActionSimpleTimerAndAlpha();
		toolCutterNail.Action = new ToolActionCutterNail(); 
		toolCottonTweezer.Action = new ToolActionSimpleAlpha(); 
		toolRaspadorNail.Action = new ToolActionSimpleAlpha(); 
		toolCuticleRemover.Action = new ToolActionSimpleAlphaMove();
	}
	/// <summary>
	/// Every tool object is looked up by name on each call, and both the underscored and the plain
	/// names are toggled.
	/// </summary>
	public void SetToolsColliderEnabled(bool active){
		GameObject.Find("tool3_").transform.collider.enabled = active;
		GameObject.Find("tool4_").transform.collider.enabled = active;
		GameObject.Find("tool5_").transform.collider.enabled = active;
		GameObject.Find("tool6_").transform.collider.enabled = active;
		GameObject.Find("tool7_").transform.collider.enabled = active;
		GameObject.Find("tool8_").transform.collider.enabled = active;
		GameObject.Find("tool9_").transform.collider.enabled = active;
		GameObject.Find("tool10_").transform.collider.enabled = active;
		GameObject.Find("tool2").transform.collider.enabled = active;
		GameObject.Find("tool3").transform.collider.enabled = active;
		GameObject.Find("tool4").transform.collider.enabled = active;
		GameObject.Find("tool6").transform.collider.enabled = active;
		GameObject.Find("tool7").transform.collider.enabled = active;
		GameObject.Find("tool8").transform.collider.enabled = active;
		GameObject.Find("tool9").transform.collider.enabled = active;
		GameObject.Find("tool10").transform.collider.enabled = active;

	}
	private void CottonStickCallback(ToolAction sender, GameObject mucu, ActionState state) {
        Debug.Log("CottonStickCallback");
		// When stopped, the target fades out and completes only if its scale animation reports
		// below 60 percent.
		if (state == ActionState.Stopped) {
            Debug.Log(mucu.GetComponent<SimpleScaleAnimation>().GetPercentage());
			if (mucu.GetComponent<SimpleScaleAnimation>().GetPercentage() < 60) {
                mucu.GetComponent<SimpleAlphaAnimation>().FadeOut(delegate(GameObject a) {
					sender.CompleteAction();
				});
			}
		}
	}

	private void LoadSecondTools() {
        Debug.Log("LoadSecondTools");
        GameManager.Instance.NextPage();
		shouldLoadNextTools = false;
	}

	public void TurnLanternOnOff(tk2dUIItem sender) {
        Debug.Log("TurnLanternOnOff");
		var lanternSprite = sender.GetComponent<tk2dSprite> ();

		// The lantern works once: afterwards its collider is off and turnLanternOn is false.
		if (turnLanternOn) {
			lanternSprite.SetSprite("flashlight_1");
			sender.transform.GetChild(0).gameObject.SetActive(true);
            sender.collider.enabled = false;


			// Whichever of the lantern and the tool bar is taken second calls LoadSecondTools; the
			// first one only sets the flag.
			if (shouldLoadNextTools) {
				LoadSecondTools();
			}
            shouldLoadNextTools = true;

			turnLanternOn = false;
			GameManager.Instance.ShowMucus();
		}
	}

	private void Tool1BarAction(tk2dUIItem sender) {
		// Taken once, as the lantern is, so a second tap doesn't count as the lantern's turn.
		sender.collider.enabled = false;
		tool1Scale.ScaleToDesiredPos();
		tool1Tip.FadeOut();
		tool2Lantern.SlideToDesiredPos();

		// The sender slides away only after the thumb slide has finished.
		tool1BarThumb.SlideToDesiredPos(delegate {
			sender.GetComponent<SimpleSlideAnimation>().SlideToDesiredPos();
		});
        if (shouldLoadNextTools) {
            LoadSecondTools();
        }
        shouldLoadNextTools = true;

    }

    public void ExtractThornAction(bool isExtracting) {
        Debug.Log("ExtractThornAction");
        GameObject metalPlate = GameObject.Find("metal_plate");
        SimpleSlideAnimation slideScript = metalPlate.GetComponent<SimpleSlideAnimation>();

		// True slides the metal plate to its desired position, false returns it to its initial
		// one.
		if (isExtracting) {
			slideScript.SlideToDesiredPos();
		} else {
			slideScript.SlideToInitialPos();
		}
    }

    public void MedicalInjectionAbsorb(tk2dUIItem sender) {
        Debug.Log("MedicalInjectionAbsorb");

		// Completes the action of the tool found under the sender, if there is one.
		var tool = sender.GetComponentInChildren<_Tool>();
		if (tool != null) {
			tool.Action.CompleteAction();
		}
    }

	public void DropperDrop(tk2dUIItem sender) {
        Debug.Log("Dropper drop");

        // Drops are counted only while the dropper's Drag component is disabled.
        if (sender.GetComponent<Drag>().enabled) return;


        if (dropperDrop == null) {
            // The drop child is looked up once and cached.
            dropperDrop = sender.transform.FindChild("drop").gameObject;
        }
        if (!dropperDrop.renderer.enabled) dropperDrop.renderer.enabled = true;

        // Completes on the fourth drop: the first three calls see 0, 1 and 2, and the fourth sees
        // 3, resets to -1, and the increment below returns the count to 0 for a new cycle.
        if (currentDrops > necessaryAmountDrops) {
            currentDrops = -1;
            _Tool tool = sender.GetComponentInChildren<_Tool>();
            // Only a MedicalDrop tool completes here; any other tool under the sender still gets
            // its count reset.
            if (tool != null && tool.Type == ToolType.MedicalDrop) {
                dropperDrop.renderer.enabled = false;
                tool.Action.CompleteAction();
            }
        }

           

        // Each drop restarts its animation from the start position and initial alpha, then slides
        // and fades again.
        dropperDrop.transform.localPosition = dropperDrop.GetComponent<SimpleSlideAnimation>().InitialPosition;
        dropperDrop.GetComponent<SimpleSlideAnimation>().SlideToDesiredPos();
        dropperDrop.GetComponent<SimpleAlphaAnimation>().ResetToIntialAlpha();
        dropperDrop.GetComponent<SimpleAlphaAnimation>().FadeOut();
        currentDrops++;
    }

    public void CallTelescope(bool isOn) {
        Debug.Log("CallTelescope");
        // Turning the telescope on hides both main cameras, and turning it off shows them again;
        // GuiCamera and AllTelescope are not changed here.
        MainCamera.gameObject.SetActive(!isOn);
        MainCamera2.gameObject.SetActive(!isOn);
	}

	/// <summary>
	/// Character reactions to UI events: a laugh for the hanky, a freeze at spray start and an end
	/// animation at spray end.
	/// </summary>
	void HankyClick() {
        GameManager.Instance.SpineCharacter.PlayLaugh();
	}

	void WaterSprayStart() {
        GameManager.Instance.SpineCharacter.PlaySprayStartFreeze();
	}

	void WaterSprayEnd() {
        GameManager.Instance.SpineCharacter.PlaySprayEnd();
	}

    public void ShowLazerEffect(tk2dUIItem sender) {
        Debug.Log("ShowLazerEffect");
        // The sender's first child is kept so HideLazerEffect can hide it, which means
        // ShowLazerEffect has to run first.
        lazerEffectObj = sender.transform.GetChild(0);
        lazerEffectObj.renderer.enabled = true;
        GameManager.Instance.SpineCharacter.PlayPainStartLoop();
    }

    public void HideLazerEffect() {
        Debug.Log("HideLazerEffect");
        lazerEffectObj.renderer.enabled = false;
        GameManager.Instance.SpineCharacter.PlayPainEnd();
    }
}
