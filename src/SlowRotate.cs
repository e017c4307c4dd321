using UnityEngine;

public class SlowRotate : MonoBehaviour {
	
	public float rotateSpeed  ;
	// Use this for initialization
	void Start () {
	
		// Each object gets its own speed and direction, at most 60 degrees per second.
		rotateSpeed = UnityEngine.Random.Range(-60.0f,60.0f);
		
	}
	
	// Update is called once per frame
	void Update () {
	
		transform.Rotate( new Vector3(0,0,rotateSpeed) * Time.deltaTime);
	}
}
