using UnityEngine;

/// <summary>
/// When tool11 leaves the plate, tool1 is reset to a 30 degree tilt.
/// </summary>
public class plateInteract : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    void OnTriggerExit(Collider other)
    {
        if (other.name == "tool11")
        {
            GameObject.Find("tool1").transform.localEulerAngles = new Vector3(0, 0, 30);
        }
    }

}
