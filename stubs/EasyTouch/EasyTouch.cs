// Stand-in for EasyTouch (EasyTouch, Gesture, EasyButton): an EasyTouch component in the scene
// turns the host's pointer (two fingers at most) into the static gesture events the scripts
// subscribe to; pickObject is the object under the first finger, through the camera given to SetCamera.
using System;
using UnityEngine;

public class Gesture
{
	public int fingerIndex, touchCount;
	public Vector2 position, deltaPosition;
	public float actionTime, deltaPinch, twistAngle;
	public GameObject pickObject;

	/// <summary>One screen pixel is one world unit: the point at the given depth.</summary>
	public Vector3 GetTouchToWordlPoint(float z, bool worldZ = false) { return new Vector3(position.x, position.y, z); }
}

public delegate void GestureHandler(Gesture gesture);

public class EasyTouch : MonoBehaviour
{
	public static event GestureHandler On_TouchStart, On_TouchUp, On_SimpleTap, On_DragStart, On_Drag, On_DragEnd,
		On_PinchIn, On_PinchOut, On_PinchEnd, On_Twist, On_TwistEnd, On_DoubleTap2Fingers;

	/// <summary>The layers whose objects gestures pick, set in the scene.</summary>
	public LayerMask pickableLayers3D = -1;
	static Camera pickCamera;
	static bool pinchEnabled = true;
	/// <summary>Pixels a finger must move before a touch becomes a drag.</summary>
	const float DragThreshold = 5f;

	Vector2 start, last, lastSecond;
	float startTime, lastTwoFingerTap = -10f;
	GameObject picked;
	bool dragging, twoFingers, pinching, twisting, consumed;

	public static void SetCamera(Camera camera) { pickCamera = camera; }
	public static void SetEnablePinch(bool enable) { pinchEnabled = enable; }
	internal static void Reset() { pickCamera = null; pinchEnabled = true; }

	void Update()
	{
		bool down, wasDown, down2, wasDown2;
		Vector2 at = Input.Finger(0, out down, out wasDown), at2 = Input.Finger(1, out down2, out wasDown2);
		if (down && down2)
		{
			if (!twoFingers) StartTwoFingers(at, at2);
			else TwoFingerMove(at, at2);
		}
		else if (twoFingers && (wasDown && wasDown2)) EndTwoFingers(at);
		else if (down && !wasDown) { StartTouch(at); }
		else if (down && wasDown && !consumed) Move(at);
		if (!down && wasDown)
		{
			if (dragging) Raise(On_DragEnd, at, picked);
			else if (!consumed && Time.time - startTime < 1f) Raise(On_SimpleTap, at, picked);
			Raise(On_TouchUp, at, picked);
			dragging = false; consumed = false;
		}
	}

	void StartTouch(Vector2 at)
	{
		start = last = at; startTime = Time.time; dragging = false; consumed = false;
		picked = Pick(at);
		Raise(On_TouchStart, at, picked);
	}
	void Move(Vector2 at)
	{
		if (!dragging && picked != null && Vector2.Distance(at, start) > DragThreshold)
		{
			dragging = true;
			Raise(On_DragStart, at, picked);
		}
		if (dragging && Vector2.Distance(at, last) > 0) Raise(On_Drag, at, picked);
		last = at;
	}
	/// <summary>A second finger turns the touch into a two-finger gesture; a drag under way ends when the fingers lift.</summary>
	void StartTwoFingers(Vector2 at, Vector2 at2)
	{
		twoFingers = true; pinching = twisting = false; consumed = true;
		startTime = Time.time;
		if (!dragging) picked = Pick(at);
		last = at; lastSecond = at2;
	}
	void TwoFingerMove(Vector2 at, Vector2 at2)
	{
		float before = Vector2.Distance(last, lastSecond), now = Vector2.Distance(at, at2);
		if (pinchEnabled && now != before)
		{
			pinching = true;
			Gesture g = Raise(now < before ? On_PinchIn : On_PinchOut, at, picked, Math.Abs(now - before), 0);
		}
		float turn = Angle(last, lastSecond, at, at2);
		if (Math.Abs(turn) > 0.001f) { twisting = true; Raise(On_Twist, at, picked, 0, turn); }
		last = at; lastSecond = at2;
	}
	void EndTwoFingers(Vector2 at)
	{
		twoFingers = false;
		if (pinching) Raise(On_PinchEnd, at, picked);
		if (twisting) Raise(On_TwistEnd, at, picked);
		if (!pinching && !twisting && Time.time - startTime < 0.5f)
		{
			if (Time.time - lastTwoFingerTap < 0.5f) { Raise(On_DoubleTap2Fingers, at, picked); lastTwoFingerTap = -10f; }
			else lastTwoFingerTap = Time.time;
		}
	}
	/// <summary>The object under the point on a pickable layer that the camera given to SetCamera sees.</summary>
	GameObject Pick(Vector2 at) { return Physics.PickObject(at, pickableLayers3D & (pickCamera != null ? pickCamera.cullingMask : -1)); }
	/// <summary>The counter-clockwise turn, in degrees, of the line between the two fingers.</summary>
	static float Angle(Vector2 a0, Vector2 b0, Vector2 a1, Vector2 b1)
	{
		float turn = (Mathf.Atan2(b1.y - a1.y, b1.x - a1.x) - Mathf.Atan2(b0.y - a0.y, b0.x - a0.x)) * 180f / Mathf.PI;
		while (turn > 180) turn -= 360;
		while (turn < -180) turn += 360;
		return turn;
	}

	Gesture Raise(GestureHandler handler, Vector2 at, GameObject pick, float pinch = 0, float twist = 0)
	{
		var g = new Gesture
		{
			touchCount = Input.touchCount, position = at, deltaPosition = at - last,
			actionTime = Time.time - startTime, pickObject = pick, deltaPinch = pinch, twistAngle = twist
		};
		if (handler != null) handler(g);
		return g;
	}
}

public delegate void ButtonUpHandler(string buttonName);

/// <summary>Raises On_ButtonUp with its name when the pointer is released over it.</summary>
public class EasyButton : MonoBehaviour
{
	public static event ButtonUpHandler On_ButtonUp;
	bool pressed;

	void Update()
	{
		bool down, wasDown;
		Vector2 at = Input.Finger(0, out down, out wasDown);
		if (down == wasDown) return;
		bool over = Physics.PickObject(at) == gameObject;
		if (down) pressed = over;
		else if (pressed && over && On_ButtonUp != null) { pressed = false; On_ButtonUp(name); }
	}
}
