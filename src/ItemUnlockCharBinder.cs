using UnityEngine;

/// <summary>
/// Adds no behaviour beyond the base.
/// </summary>
public class ItemUnlockCharBinder : ItemBaseBinder {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
