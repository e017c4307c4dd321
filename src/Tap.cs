/*
 * Gives the tapped object's material a random opaque colour on each EasyTouch simple tap; the
 * pickObject check makes other objects ignore the global event.
 */
using UnityEngine;
using System;

public class Tap : MonoBehaviour {

	
	#region Events methods

	void OnEnable()
	{
		EasyTouch.On_SimpleTap += On_SimpleTap;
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
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}
	
	#endregion 
	

	void On_SimpleTap( Gesture gesture)
	{
		if (gesture.pickObject == gameObject)
		{
			gameObject.renderer.material.color = new Color( UnityEngine.Random.Range(0,1f),UnityEngine.Random.Range(0f,1f),UnityEngine.Random.Range(0f,1f));
		}
	}
}
