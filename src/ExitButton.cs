using UnityEngine;

public class ExitButton : MonoBehaviour {

	// Automatically called when the GameObject is enabled.
	void OnEnable () {
		EasyButton.On_ButtonUp += On_ButtonUp;
	}
	
	// Automatically called when the GameObject is disabled.
	void OnDisable () {
		EasyButton.On_ButtonUp -= On_ButtonUp;
	}
	//if you have more than one button remember to unsubscribe from the event as soon as one of your button dies !!
	void OnDestroy() {
		EasyButton.On_ButtonUp -= On_ButtonUp;       
	}
	
	//,buttonName is the name of the button that was pressed. Its added by default but you can ignore it in your custom function if you are not using it.
	void On_ButtonUp (string buttonName) {
		// buttonName is ignored, so releasing any EasyButton while this is enabled loads
		// StartMenu.
		Application.LoadLevel ("StartMenu");
	}
}
