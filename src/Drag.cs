/*
 * Makes a picked object follow a one-finger drag, using the global EasyTouch drag events.
 * On_DragStart records the offset between the touch's world point and the object. On_Drag moves
 * the object to the touch point minus that offset, clamped first to JoystickBounds and then to the
 * per-axis limits. On_DragEnd undoes the start-time effects. The static isDragging flag is shared
 * by every instance. In joystick mode the drag steers the telescope lens, relying on the rest
 * point and TelescopeManager that Start captures.
 */
using UnityEngine;
using System.Collections;

public class Drag : MonoBehaviour
{
	/// <summary>
	/// Per-axis clamp values in world space, applied only on axes flagged in LimitDragAxis; with
	/// the zero defaults, an enabled axis is pinned to 0.
	/// </summary>
	public Vector3 LimitDragMinMove = Vector3.zero;
	public Vector3 LimitDragMaxMove = Vector3.zero;
	
	/// <summary>
	/// Tools are recognised by GameObject name; the laser, tweezer and nail-file names drive
	/// special cases below.
	/// </summary>
	private const string TOOL_ICE = "tool1";
	private const string TOOL_MEDICAL_DROP = "tool2";
	private const string TOOL_PATCH = "tool3";
	private const string TOOL_NAIL_FILE = "tool4";
	private const string TOOL_TWEEZER = "tool5";
	private const string TOOL_FIXER_BROKEN_FINGER = "tool6";
	private const string TOOL_LAZER = "tool7";
	private const string TOOL_MEDICAL_SPRAY = "tool8";
	private const string TOOL_MEDICAL_BANDAGE = "tool9";
	private const string TOOL_NEEDLE = "tool10";
	private const string TOOL_CUTTER_NAIL = "tool11";
	private const string TOOL_COTTON_TWEEZER = "tool12";
	private const string TOOL_RASPADOR_NAIL = "tool13";
	private const string TOOL_CUTICLE_REMOVER = "tool14";
	private const string TOOL_LENS_TOOL = "tool15";
	
	/// <summary>
	/// get back the desiredPosition when stop dragging if it haves slider script attached to it
	/// </summary>
	public bool CamebackDesiredPos;
	/// <summary>
	/// When false, all three drag handlers return at once, so neither movement nor the end-of-drag
	/// cleanup runs.
	/// </summary>
	public bool CanDrag = true;
	
	/// <summary>
	/// Keeps the grab point under the finger instead of snapping the object's pivot to the touch.
	/// </summary>
	private Vector3 deltaPosition;	
	private bool startBlink;
	private bool checkAnim;
	/// <summary>
	/// Looked up by the name "hint" on the first tool drag, then reused.
	/// </summary>
	private tk2dBaseSprite hint;
	/// <summary>
	/// Collider-bounds centre at Start, used as the joystick's rest point.
	/// </summary>
	private Vector2 initialPosition;

	private SimpleSlideAnimation sliderRef;
	private SimpleTk2DAnimation tk2dAnimator;
	
	public bool IsJoystick;
	public Collider JoystickBounds;
	private TelescopeManager telescopeManager;
	public GameObject[] activeObjectsWhenDragging;
	public VectorBool LimitDragAxis; 

	/// <summary>
	/// Static, so one flag is shared by all Drag instances: any pickup sets it and any release
	/// clears it.
	/// </summary>
	public static bool isDragging = false;
	
	private ParticleSystem particleSystemRef;

	private void Start()
	{		
		sliderRef = GetComponent<SimpleSlideAnimation>();
		tk2dAnimator = GetComponent<SimpleTk2DAnimation>();
		
		//just for tools
		particleSystemRef = GetComponentInChildren<ParticleSystem>();
		
		// Captured once, so wherever the object sits at Start becomes the rest point.
		initialPosition = this.renderer.collider.bounds.center;
		
		if(IsJoystick)
		{
			// With IsJoystick set, a scene object named "TelescopeManager" carrying that component
			// must exist.
			telescopeManager = GameObject.Find("TelescopeManager").GetComponent<TelescopeManager>();
		}
	}	
		
	#region Events methods

	/// <summary>
	/// These are global events, so every Drag receives every drag and each handler filters on
	/// gesture.pickObject.
	/// </summary>
	void OnEnable()
	{
		EasyTouch.On_Drag += On_Drag;
		EasyTouch.On_DragStart += On_DragStart;	
		EasyTouch.On_DragEnd += On_DragEnd;
	}
	
	void OnDisable()
	{
		// Unsubscribing in both OnDisable and OnDestroy is harmless, because removing an absent
		// delegate does nothing.
		UnsubscribeEvent();
	}
	
	void OnDestroy()
	{
		UnsubscribeEvent();
	}
	
	void UnsubscribeEvent()
	{
		EasyTouch.On_Drag -= On_Drag;
		EasyTouch.On_DragStart -= On_DragStart;	
		EasyTouch.On_DragEnd -= On_DragEnd;
	}
	
	#endregion 	
	
	
	void On_DragStart( Gesture gesture)
	{
		if(!CanDrag)
			return;
		
		if (gesture.pickObject == gameObject)
		{
			if(sliderRef != null)
			{
				sliderRef.Stop();
			}
			if(tk2dAnimator != null)
			{
				tk2dAnimator.Play();
			}
			
			if(this.gameObject.name.Contains("tool"))
			{
				AudioManager.Instance.PlaySelectToolSound();
			}
			
			for (int i = 0; i < activeObjectsWhenDragging.Length; i++)
			{
				activeObjectsWhenDragging[i].SetActive(true); 
			}
			
			Drag.isDragging = true;
			
			if(this.gameObject.name == TOOL_LAZER)
			{
				transform.GetChild(0).renderer.enabled = true;
			}
			
			if(this.gameObject.name.Contains("tool"))
			{
				if(hint == null)
					hint = GameObject.Find("hint").GetComponent<tk2dSprite>();
				// The sprite name is "h-" plus the object's name, e.g. "h-tool5" for the tweezer.
				hint.SetSprite("h-"+gameObject.name);
				hint.transform.renderer.enabled = true;
			}
			
			if(particleSystemRef != null)
			{
				particleSystemRef.Play();
			}
			
			Debug.LogWarning("Check all sounds here");
			
			if(this.gameObject.name == TOOL_TWEEZER)
			{
				ToolManager.Instance.ExtractThornAction(true);
			}
			
			// Projects the touch into world space at depth 5 from the camera; On_Drag uses the
			// same depth, so the offset stays consistent.
			Vector3 position = gesture.GetTouchToWordlPoint(5);			
			deltaPosition = position - transform.position;
			
			if(audio != null)
			{
				audio.Play ();
			}
			
			AudioManager.Instance.PlaySelectToolSound();
		}
	}
	
	void On_Drag( Gesture gesture)
	{
		if(!CanDrag)
			return;
		
		if (gesture.pickObject == gameObject)
		{
			Vector3 position = gesture.GetTouchToWordlPoint(5); //the z value of the plane position (5) is not important, because it will be changed by the position
			
			// Example: touch at (2,1,0) with the object at (1.5,1,0) gives a delta of (0.5,0,0); a
			// later touch at (3,2,0) places the object at (2.5,2,0).
			Vector3 newPosition = position - deltaPosition;
			
			// Clamps x and y to the box of the JoystickBounds collider; z is left free.
			if (IsJoystick)
			{					
				if(newPosition.x < JoystickBounds.bounds.min.x)
					newPosition.x = JoystickBounds.bounds.min.x;
				else if (newPosition.x > JoystickBounds.bounds.max.x)
					newPosition.x = JoystickBounds.bounds.max.x;
				
				if(newPosition.y < JoystickBounds.bounds.min.y)
					newPosition.y = JoystickBounds.bounds.min.y;
				else if (newPosition.y > JoystickBounds.bounds.max.y)
					newPosition.y = JoystickBounds.bounds.max.y;
			}
			
			// Runs after the joystick clamp, so the narrower range wins. Example: limits -1..1 on
			// x turn 1.7 into 1.
			if(LimitDragAxis.x)
				{
					if(newPosition.x < LimitDragMinMove.x)
					{
						newPosition.x = LimitDragMinMove.x;
					}
					else if (newPosition.x > LimitDragMaxMove.x)
					{
						newPosition.x = LimitDragMaxMove.x;
					}
				}
				
				if(LimitDragAxis.y)
				{
					if(newPosition.y < LimitDragMinMove.y)
					{
						newPosition.y = LimitDragMinMove.y;
					}
					else if (newPosition.y > LimitDragMaxMove.y)
					{
						newPosition.y = LimitDragMaxMove.y;
					}
				}
				
				if(LimitDragAxis.z)
				{
					if(newPosition.z < LimitDragMinMove.z)
					{
						newPosition.z = LimitDragMinMove.z;
					}
					else if (newPosition.z > LimitDragMaxMove.z)
					{
						newPosition.z = LimitDragMaxMove.z;
					}
				}
			
			transform.position = newPosition;
			
			//check anim
			if(!checkAnim)
			{	
				checkAnim = true;
			}
			
			// Runs on every drag event, so MoveLens is called repeatedly while the finger moves.
			if (IsJoystick)
			{
				// The axis with the larger displacement from the resting centre picks one of four
				// lens moves, and ties go to the vertical branch. For example, a shift of 0.3 left
				// and 0.1 up gives xDistance 0.3 and yDistance -0.1, so the lens moves Left.
				float xDistance = initialPosition.x - transform.collider.bounds.center.x;
				float yDistance = initialPosition.y - transform.collider.bounds.center.y;
				
				if (Mathf.Abs(xDistance) > Mathf.Abs(yDistance))
				{
					if (xDistance > 0)
					{
						telescopeManager.MoveLens((int)TelescopeManager.LENS_DIRECTION.Left);
					}
					else
					{
						telescopeManager.MoveLens((int)TelescopeManager.LENS_DIRECTION.Right);
					}
				}
				else
				{
					if (yDistance > 0)
					{
						telescopeManager.MoveLens((int)TelescopeManager.LENS_DIRECTION.Down);						
					}
					else
					{
						telescopeManager.MoveLens((int)TelescopeManager.LENS_DIRECTION.Up);						
					}
				}
			}
		}
	}
	
	void On_DragEnd( Gesture gesture)
	{
		if(!CanDrag)
			return;
		
		// Hides the hint on any drag end, before the pickObject check, so the release of another
		// object also hides it.
		if(hint != null)
		{
			hint.transform.renderer.enabled = false;
		}
		
		if (gesture.pickObject == gameObject)
		{
			if(tk2dAnimator != null)
			{
				tk2dAnimator.Stop();
			}
			
			Drag.isDragging = false;
			
			for (int i = 0; i < activeObjectsWhenDragging.Length; i++)
			{
				activeObjectsWhenDragging[i].SetActive(false); 
			}
			
			if(this.gameObject.name == TOOL_LAZER)
			{
				transform.GetChild(0).renderer.enabled = false;
			}
			
			// During the shake state, shows the device objects, makes the nail-file sprite fully
			// transparent and sets GameManager.isExtract.
			if(teethInit.startShake == true)
			{
				GameObject.Find("device").transform.renderer.enabled = true;
				GameObject.Find("device").transform.animation.Play();
				GameObject.Find("deviceShake").transform.renderer.enabled = true;
				
				//THEN MAKE IT OPACITY O
				GameObject.Find(TOOL_NAIL_FILE).GetComponent<tk2dSprite>().color = new Color(1,1,1,0);
				GameManager.isExtract = true;
				
				// Both branches take the last four characters of the name. An 8-character name
				// gets the prefix "d" and a 6-character name gets "u", and the matching sprite is
				// made fully opaque.
				if(GameManager.teethExtract.name.Length == 8)
				{
					GameObject.Find("d"+GameManager.teethExtract.name.Substring(4,4)).GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
				}
				
				if(GameManager.teethExtract.name.Length == 6)
				{
					GameObject.Find("u"+GameManager.teethExtract.name.Substring(2,4)).GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
				}			
			}
			
			if(particleSystemRef != null)
			{
				particleSystemRef.Stop();
			}
			
			Debug.LogWarning("CHeck here");
			
			if(this.gameObject.name == TOOL_TWEEZER)
			{
				ToolManager.Instance.ExtractThornAction(false);
			}
				
			//deixa original
			transform.eulerAngles = new Vector3(0f,0f,0f);

			//check animator
			checkAnim = false;
			startBlink = false;
			
			if(audio != null)
			{
				audio.Stop();
			}
			
			// Slides back only when both the flag is set and a SimpleSlideAnimation is attached.
			if(CamebackDesiredPos && sliderRef != null)
			{
				sliderRef.SlideToDesiredPos();
			}
			
			if (IsJoystick)
			{
				// Halts lens movement that On_Drag started.
				telescopeManager.Stop();
			}
		}
	}
	
	/// <summary>
	/// Timed sequence that toggles the people_00, people_01 and people_02 renderers, then sets
	/// startBlink.
	/// </summary>
	IEnumerator eyeAnim()
	{
		yield return new WaitForSeconds(0.5f);
		GameObject.Find("people_00").transform.renderer.enabled = true;
		yield return new WaitForSeconds(0.2f);
		GameObject.Find("people_00").transform.renderer.enabled = false;
		yield return new WaitForSeconds(0.4f);
		GameObject.Find("people_01").transform.renderer.enabled = true;
		yield return new WaitForSeconds(0.2f);
		GameObject.Find("people_02").transform.renderer.enabled = true;
		startBlink = true;
	}
	
	/// <summary>
	/// Flashes people_02 for 0.2 s and restarts itself while startBlink stays true; drag end clears
	/// the flag, which ends the loop at its next check.
	/// </summary>
	IEnumerator cry()
	{		
		yield return new WaitForSeconds(0.2f);
		GameObject.Find("people_02").transform.renderer.enabled = true;
		yield return new WaitForSeconds(0.2f);
		GameObject.Find("people_02").transform.renderer.enabled = false;
		
		// Started by string name, so it can be stopped with StopCoroutine("cry").
		if(startBlink == true)
		this.StartCoroutine("cry");
	}
}
