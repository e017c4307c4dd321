/*
 * Keeps one instance: later copies destroy themselves, and the survivor persists across scene
 * loads only while MenuManager.audioPlay is true.
 */
using UnityEngine;

public class MyUnitySingleton : MonoBehaviour {
	
	private static MyUnitySingleton instance = null;
	public static MyUnitySingleton Instance { get { return instance; } }
	
	void Awake() {   
    	if ((instance != null) && (instance != this)) {        
			Destroy(gameObject);        
			return;    
		}   
		
		instance = this;
		if(MenuManager.audioPlay)
		DontDestroyOnLoad(gameObject);
	}
}
