using UnityEngine;

/// <summary>
/// Moves the telescope lens mask towards fixed screen edges in the direction picked by MoveLens.
/// </summary>
public class TelescopeManager : MonoBehaviour 
{
	public GameObject Mask;
	public tk2dSprite ButtonBackward;
	public float Speed = 1.0f;			// defines the lens's speed
	public float SensitivityToStop = 0.01f;	// defines the stop sensitivity
	private Vector3 targetPos = Vector3.zero;	// defines the target position
	private bool isMoving;			// defines if the lens is moving or not
	private int lensDirection;		// defines the direction of the lens

	public enum LENS_DIRECTION // defines the data types of directions
	{
		Up,
		Down,
		Left,
		Right
	};

	void Update() 
	{
		if(isMoving == false)	// nothing will happen until isMoving is true.
			return;

		switch(lensDirection)	// the switch statment will define the target position
								// to wich the lens will go, according to the direction
								// given by the MoveLens()
		{
		// Cases follow LENS_DIRECTION order: Up, Down, Left, Right. Target values are world
		// coordinates of the lens limits.
		case (int)LENS_DIRECTION.Up:
			targetPos = new Vector3(Mask.transform.position.x,900,Mask.transform.position.z);
			break;
		case (int)LENS_DIRECTION.Down:
			targetPos = new Vector3(Mask.transform.position.x,550,Mask.transform.position.z);
			break;
		case (int)LENS_DIRECTION.Left:
			targetPos = new Vector3(280,Mask.transform.position.y,Mask.transform.position.z);
			break;
		case (int)LENS_DIRECTION.Right:
			targetPos = new Vector3(710,Mask.transform.position.y,Mask.transform.position.z);
			break;
		}

		// The lens will go to the target position defined by the switch slowly (Speed value),
		// by interpolating between its current position and the target position, so if the target
		// change, its position will change too.
		Mask.transform.position = Vector3.Lerp(Mask.transform.localPosition, targetPos , Time.deltaTime * Speed);

		// if the distance between lens and target, is equals or less to the stop sensitivity,
		// the lens will stop.
		if(Vector3.Distance(Mask.transform.position,targetPos) <= SensitivityToStop)
			this.Stop();
	}

	void OnDown(tk2dUIItem sender)
	{
		if (sender.name == "ArrowBackward") {
			// The backward button sprite is looked up lazily through a fixed child path under the
			// telescope GUI camera.
			if (ButtonBackward == null) {
				GameObject GuiCameraTelescope = GameObject.Find("tk2dCameraTelescopeMini");
				ButtonBackward = GuiCameraTelescope.transform.GetChild(0).GetChild(0).GetComponent<tk2dSprite>();
			}

			ButtonBackward.SetSprite("left_B");
			GameManager.Instance.DeactiveTelescopeForFinger();

		} else {
			Debug.LogWarning("Please check the object's name or implement the desired condition");
		}
	}

	void OnRelease(tk2dUIItem sender)
	{
		if (sender.name == "ArrowBackward") {
			if (ButtonBackward == null) {
				GameObject GuiCameraTelescope = GameObject.Find("tk2dCameraTelescopeMini");
				ButtonBackward = GuiCameraTelescope.transform.GetChild(0).GetChild(0).GetComponent<tk2dSprite>();
			}
			ButtonBackward.SetSprite("left_A");

		} else {
			Debug.LogWarning("Please check the object's name or implement the desired condition");
		}
	}

	void ExitTelescope()
	{
		ToolManager.Instance.CallTelescope(false);
		GameManager.Instance.ResetCharFromTelescope();

		GameManager.Instance.DeactiveTelescopeForFinger();
	}

	// Calls this method with a specific direction
	// enum: 0 = up, 1 = Down, 2 = Left, 3 = Right;
	public void MoveLens(int direction) 
	{
		lensDirection = direction;	// sets the direction
		isMoving = true;	// activates the lens
	}
	
	public void Stop() 
	{
		isMoving = false;	// stops the lens
	}


}
