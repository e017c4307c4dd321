/*
 * Copies the public color onto the attached tk2d sprite whenever they differ, in edit mode too, so
 * animating color recolors the sprite.
 */
using UnityEngine;

[ExecuteInEditMode]
public class tk2dAnimationAdapter : MonoBehaviour {

	private tk2dBaseSprite sprite;
	
	public Color color = Color.white;
	
	// Use this for initialization
	void Start () {
		sprite = this.GetComponent<tk2dBaseSprite>();
		if(sprite != null) {
			sprite.color = color;
		}
	}
	
	void Update () {
		if(sprite != null && sprite.color != color) {
			sprite.color = color;
		}
	}
}
