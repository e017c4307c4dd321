/*
 * Delegate type taking an object's Transform and a touch position as a Vector3.
 */
using UnityEngine;

public delegate void DragginObject(Transform objPosition, Vector3 touchPosition);
