/*
 * Draws a one-finger demo header and a Main menu button on a 1024x768 canvas scaled to the screen;
 * the button loads StartMenu.
 */
using UnityEngine;

// Script exemple to test multi touch one finger
public class GuiOneFinger : MonoBehaviour {

	void OnGUI(){
		
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3(Screen.width / 1024.0f, Screen.height / 768.0f, 1));
		
		GUI.Box (new Rect (0,-4,1024,30), string.Empty);
		GUILayout.Label("Examples with one finger");
		
		if(GUI.Button(new Rect(412,700,200,50),"Main menu")){
			Application.LoadLevel("StartMenu");	
		}
	}
		
}
