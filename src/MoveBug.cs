using UnityEngine;

/// <summary>
/// Moves the object back and forth along x between 100 and 200 at 5 units per second; y and z stay
/// fixed.
/// </summary>
public class MoveBug : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = new Vector3(100 + Mathf.PingPong (5 * Time.time, 100), transform.position.y, transform.position.z);
	}
}
