/*
 * Spins a tool by swapping its tk2dSprite between the frames tool1 and tool1_rotation every 0.01
 * seconds, while canRotate stays true.
 */
using UnityEngine;
using System.Collections;

public class drillRotate : MonoBehaviour {
    public bool canRotate=true;
	// Use this for initialization
	void Start () {
	
	}

    public IEnumerator drill()
    {
        yield return new WaitForSeconds(0.01f);
        GetComponent<tk2dSprite>().SetSprite("tool1");
        yield return new WaitForSeconds(0.01f);
        GetComponent<tk2dSprite>().SetSprite("tool1_rotation");
        // Each pass starts a fresh copy of itself by name, and clearing canRotate ends the loop.
        if (canRotate)
        {
            StartCoroutine("drill");
        }
        else
        {
            StopCoroutine("drill");
        }
    }
}
