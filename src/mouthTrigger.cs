/*
 * Drives a water level in the mouth as a sprite frame counter. While a collider named tool3_ stays
 * in the trigger, the water sprite steps down from water_8 toward water_1 every 0.1 seconds. A
 * collider named tool6_ steps it back up until the water is hidden at frame 8. waterCurrentFrame
 * is the state shared by both coroutines and the entry guards. Leaving the trigger stops both
 * coroutines by name and silences the tool. Pressing K reloads the level that is running.
 */
using UnityEngine;
using System.Collections;

public class mouthTrigger : MonoBehaviour {

    public GameObject water;
    public Transform MedicalStickMouthPos;
    /// <summary>
    /// 8 is the resting value, at which waterSubstr hides the water; waterAdd counts it down and
    /// waterSubstr counts it up.
    /// </summary>
    private int waterCurrentFrame = MAX_WATER_FRAMES;   
    private const string TOOL_EXPANDER = "tool1_";
    private const string TOOL_COTTON_TWEEZERS = "tool7_";
    private const string TOOL_ADD_WATER = "tool3_";
    private const string TOOL_SUB_WATER = "tool6_";
    private const string TOOL_TELESCOPE = "telescope_";
    
    private const int MAX_WATER_FRAMES = 8;
    
	// Use this for initialization
	void Start () {
        water.GetComponent<tk2dSprite>().SetSprite("water_"+MAX_WATER_FRAMES);
	}
    void Update()
    {
        // Reloading the loaded level resets every object in the scene, this frame counter
        // included.
        if (Input.GetKeyDown(KeyCode.K))
        {
            Application.LoadLevel(Application.loadedLevel);
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.name == TOOL_EXPANDER)
        { 
        }
        else if (other.name == TOOL_ADD_WATER && waterCurrentFrame>1)
        {
            // Adding needs a frame above 1, and subtracting below needs a frame below 8, so a full
            // or empty level ignores the matching tool. Sound comes from the tool's parent, and
            // tool3_ also needs a ParticleSystem among its children.
            other.transform.parent.audio.Play();
            other.GetComponentInChildren<ParticleSystem>().Play();
            StartCoroutine("waterAdd");
        }
        else if (other.name == TOOL_SUB_WATER && waterCurrentFrame < MAX_WATER_FRAMES)
        {
            other.transform.parent.audio.Play();
            StartCoroutine("waterSubstr");
        }
    }
    void OnTriggerExit(Collider other)
    {
        // Coroutines started by name can be stopped by name, and both are stopped whichever
        // collider leaves.
        StopCoroutine("waterAdd");
        StopCoroutine("waterSubstr");
        if (other.name == TOOL_ADD_WATER)
        {
            other.transform.parent.audio.Stop();
            other.GetComponentInChildren<ParticleSystem>().Stop();
        }
        else if (other.name == TOOL_SUB_WATER)
        {
            other.transform.parent.audio.Stop();            
        }
    }
    IEnumerator waterAdd()
    {
        yield return new WaitForSeconds(0.1f);
        // Each pass draws the current frame and then decrements it: starting at 8 it draws
        // water_8, water_7 and so on down to water_1, which leaves the frame at 0.
        water.transform.renderer.enabled = true;
        water.GetComponent<tk2dSprite>().SetSprite("water_" + waterCurrentFrame.ToString());
        waterCurrentFrame--;
        if (waterCurrentFrame > 0)
        {
            StartCoroutine("waterAdd");
        }
        else
        {
            // When the frame reaches 0, adding stops on its own and the object named tool3 is
            // silenced.
            GameObject.Find("tool3").audio.Stop();
            StopCoroutine("waterAdd");
        }
    }
    IEnumerator waterSubstr()
    {
        yield return new WaitForSeconds(0.1f);
        // The frame is incremented before drawing, so frame 8 is never drawn here and reaching it
        // hides the water instead. For example, from 6 it draws water_7, then at 8 it hides.
        waterCurrentFrame++;
        if (waterCurrentFrame < MAX_WATER_FRAMES)
        {
            water.GetComponent<tk2dSprite>().SetSprite("water_" + waterCurrentFrame.ToString());
        }
        if (waterCurrentFrame < MAX_WATER_FRAMES)
        {
            StartCoroutine("waterSubstr");
        }
        else
        {
            StopCoroutine("waterSubstr");
            water.transform.renderer.enabled = false;
        }
    }
}
