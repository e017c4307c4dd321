/*
 * Rotates the picked object about z by each twist event's angle; on twist end it re-enables pinch
 * and snaps rotation back to identity.
 */
using UnityEngine;

public class Twist : MonoBehaviour {

	#region Events methods

	void OnEnable()
	{
		EasyTouch.On_Twist += On_Twist;
		EasyTouch.On_TwistEnd += On_TwistEnd;
	}
	
	void OnDisable()
	{
		UnsubscribeEvent();
	}
	
	void OnDestroy()
	{
		UnsubscribeEvent();
	}
	
	void UnsubscribeEvent()
	{
		EasyTouch.On_Twist -= On_Twist;
		EasyTouch.On_TwistEnd -= On_TwistEnd;		
	}
	
	#endregion 
	
	
	void Start()
	{
	}	
	
	void On_Twist( Gesture gesture)
	{
		if (gesture.pickObject == gameObject)
		{
			
			// Rotate adds twistAngle incrementally, so successive twist events accumulate.
			transform.Rotate( new Vector3( 0,0,gesture.twistAngle));

		}
	}
	
	void On_TwistEnd( Gesture gesture)
	{
		
		if (gesture.pickObject == gameObject)
		{ 
			// get back original size and rotation
			EasyTouch.SetEnablePinch( true);
			transform.rotation = Quaternion.identity;
			
		}
	}
}
