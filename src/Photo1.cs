/*
 * Lets a touch move, pinch-scale and twist-rotate this object through EasyTouch events. A drag
 * start claims the shared picManager.uniqueDrag slot only when it is 0 and sets canDrag, which the
 * pinch and twist handlers require. Lifting the touch frees the slot. While a pinch or twist is
 * running, isTwist stops one-finger moves. Handlers are added on enable and removed on disable and
 * destroy.
 */
using UnityEngine;

public class Photo1 : MonoBehaviour {

	/// <summary>
	/// Offset from the object's position to the touch point, kept so the object moves without its
	/// pivot snapping under the finger.
	/// </summary>
	private Vector3		deltaPosition;
	private Vector3 	tempPosition;
	private Vector3 	rotation;
	
	private bool newPivot;
	private bool canDrag;
	private bool readyTrash;
	private bool isTwist;

	
	//==================================================================
	//
	//	Event subscribtion and event
	//
	//==================================================================
	
	//subscribe event
	void OnEnable(){
		EasyTouch.On_DragStart 	+= On_DragStart;

		EasyTouch.On_Drag += On_Drag;
		EasyTouch.On_TouchStart += On_TouchStart;
		EasyTouch.On_TouchUp += On_TouchUp;
		EasyTouch.On_PinchIn += On_PinchIn;
		EasyTouch.On_PinchOut += On_PinchOut;
		EasyTouch.On_PinchEnd += On_PinchEnd;
		EasyTouch.On_Twist += On_Twist;
		EasyTouch.On_TwistEnd += On_TwistEnd;
	}
	
	void OnDisable(){
		// Removing a delegate that is not subscribed does nothing, so calling this from both
		// OnDisable and OnDestroy is harmless.
		UnsubscribeEvent();
	}
	
	void OnDestroy(){
		UnsubscribeEvent();
	}
	
	// Unsobscribe event
	void UnsubscribeEvent(){

		EasyTouch.On_DragStart 	-= On_DragStart;

		EasyTouch.On_Drag -= On_Drag;

		EasyTouch.On_TouchStart -= On_TouchStart;
		EasyTouch.On_TouchUp -= On_TouchUp;

		EasyTouch.On_PinchIn -= On_PinchIn;
		EasyTouch.On_PinchOut -= On_PinchOut;
		EasyTouch.On_PinchEnd -= On_PinchEnd;

		EasyTouch.On_Twist -= On_Twist;
		EasyTouch.On_TwistEnd -= On_TwistEnd;
	}

	//==================================================================
	//
	//	Event
	//
	//==================================================================
	
	//Touch start event on object
	void On_TouchStart( Gesture gesture){
		if ( gesture.pickObject == gameObject && picManager.uniqueDrag == 0 )
		{
		}
	}
	void On_TouchUp( Gesture gesture){
		if ( gesture.pickObject == gameObject )
		{
			// Gives back the shared drag slot, so another photo can be dragged, pinched and twisted.
			picManager.uniqueDrag = 0;
			// Clearing canDrag stops the pinch and twist handlers from acting on this object.
			canDrag = false;
		}
	}
	//==================================================================
	//
	//	Rotate scale event
	//
	//==================================================================
    
	// Drag start
	void On_DragStart( Gesture gesture){
		if ( gesture.pickObject == gameObject && picManager.uniqueDrag == 0 )
		{
            picManager.uniqueDrag = 1;
			canDrag = true;
            if (gesture.touchCount == 1) {
				// Example: a touch at world (2,1,0) on an object at (1,1,0) gives an offset of
				// (1,0,0).
				Vector3 tempVector3 = gesture.GetTouchToWordlPoint (5);
				deltaPosition = tempVector3 - transform.position;
			}
		}
	}
	
	 void On_Drag( Gesture gesture){

		// Only the picked object and a single finger are checked here; the shared slot is not.
		if ( gesture.pickObject == gameObject &&  gesture.touchCount == 1 ){
			Vector3 tempVector3 = gesture.GetTouchToWordlPoint (5);
			
			
			// on début a chaque nouvelle mouvement on sauvegarde la position de la touche
			if(newPivot)
			{
				deltaPosition = tempVector3 - transform.position;
				newPivot = false;
			}
			if(!isTwist)
			transform.position = tempVector3 - deltaPosition;

		}
	}


	void On_PinchIn( Gesture gesture){
		if ( canDrag )
		{
			// Example: deltaTime 0.02 and deltaPinch 50 give 0.02*50/25 = 0.04.
			float value = (Time.deltaTime*gesture.deltaPinch)/25;
			Vector3 temp = transform.localScale;
			
			isTwist = true;
			// Keeps the x scale above 0.01. y changes by the same amount, and z is reset to 1.
			if( temp.x - value > 0.01)
			transform.localScale = new Vector3(temp.x - value, temp.y-value, 1 );
		}
	}
	
	void On_PinchOut( Gesture gesture){
		if ( canDrag )
		{
			float value = (Time.deltaTime*gesture.deltaPinch)/25;
			Vector3 temp = transform.localScale;
			
			isTwist = true;

			// Caps the x scale below 3.
			if( temp.x+value < 3.0f )
			transform.localScale = new Vector3(temp.x + value,temp.y + value, 1 );
		}
	}
	
	void On_PinchEnd( Gesture gesture){
		isTwist = false;
	}
	
	void On_Twist( Gesture gesture){
		if ( canDrag )
		{
			isTwist = true;
			// Each twist event adds its angle around the local z axis.
			transform.Rotate( new Vector3(0,0,gesture.twistAngle));
		}
	}
	
	void On_TwistEnd( Gesture gesture){
		isTwist = false;
	}
	
}
