/*
 * Exposes click, hold and release events for StoreButtonsManager to raise; each Send method
 * invokes its event only when it has subscribers.
 */
using UnityEngine;
using System;

public class StoreButton : MonoBehaviour {


	//Button Events
	public event Action OnClick;
	public event Action OnDown;
	public event Action OnRelease;

	public void SendOnClick(){
		if(OnClick != null){
			OnClick();
		}
	}
	public void SendOnDown(){
		if(OnDown != null){
			OnDown();
		}
	}
	public void SendOnRelease(){
		if(OnRelease != null){
			OnRelease();
		}
	}


}
