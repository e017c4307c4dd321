using UnityEngine;

/// <summary>
/// Has no behaviour of its own; any effect comes only from being attached to an object.
/// </summary>
public class keepObjects : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
