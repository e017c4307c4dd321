/*
 * Gives the picked object's material a random opaque colour on a two-finger double tap;
 * subscription follows enable and disable, so a disabled object stops reacting.
 */
using UnityEngine;
using System;

public class TwoDoubleTap : MonoBehaviour {

	
	#region Events methods

	void OnEnable()
	{
		EasyTouch.On_DoubleTap2Fingers += On_DoubleTap2Fingers;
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
		EasyTouch.On_DoubleTap2Fingers -= On_DoubleTap2Fingers;
	}
	
	#endregion 
	

	void On_DoubleTap2Fingers( Gesture gesture)
	{
		if (gesture.pickObject == gameObject)
		{
			gameObject.renderer.material.color = new Color( UnityEngine.Random.Range(0,1f),UnityEngine.Random.Range(0f,1f),UnityEngine.Random.Range(0f,1f));
		}
	}
	
}
