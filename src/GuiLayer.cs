/*
 * Draws a top bar, a title label and a button that loads the StartMenu scene, laid out at 1024x768
 * and scaled to the screen.
 */
using UnityEngine;

public class GuiLayer : MonoBehaviour {

	void OnGUI()
	{	
		// scalling the GUI
		GUI.matrix = Matrix4x4.Scale(new Vector3(Screen.width/1024f,Screen.height/768f,1));
		GUI.Box( new Rect(0,-4,1024,30),string.Empty);
		
		// label
		GUILayout.Label("Multi layers example");
		
		if( GUI.Button(new Rect (412,700,200,50), "Main menu"))
		{
			Application.LoadLevel("StartMenu");
		}
		
	}
}
