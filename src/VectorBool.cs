/*
 * Holds one flag per x, y and z axis; serializable, so Unity can store it.
 */
using UnityEngine;

[System.Serializable]
public class VectorBool {

	//==================================================================
	//
	//	Variable
	//
	//==================================================================
	
	public bool x = false;
	public bool y = false;
	public bool z = false;

}
