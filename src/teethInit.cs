/*
 * Sets up a tooth with a random sprite variant and a random tint on its parent, and reacts to
 * tools entering its trigger. Depending on the tool, it plays a cry or scream, starts a cleaning
 * fade when the tool matches the sprite variant, or selects the tooth for extraction. Selection
 * writes the tooth and its shape into GameManager statics and sets the shared startShake flag. A
 * strong device shake then runs extractTeeth, which reveals the jaw buttons and starts hideShape.
 * After the shape animation ends, hideShape swaps the tooth sprites and plays the shape animation
 * backwards.
 */
using UnityEngine;
using System.Collections;

public class teethInit : MonoBehaviour {
    /// <summary>
    /// This flag is static and shared by every tooth: tool41 sets it and extractTeeth clears it, so
    /// one shake triggers a single extraction even with many instances running Update.
    /// </summary>
    public static bool startShake = false;
    bool isCleaning;
    Color color1, color2;
    float tColor;
    /// <summary>
    /// These are sprite name suffixes: Start appends one to the object's name, and OnTriggerEnter
    /// reads the last character back to match the cleaning tool.
    /// </summary>
    string[] tType=new string[]{"g","m","c"};
    [SerializeField] AudioClip cry, scream;
    public GameObject shape;
    public static Vector3 defPosition;      
    GameObject selShape;
	// Use this for initialization
	void Start () {
        // Random.Range with int bounds excludes the maximum, so index is 0, 1 or 2.
        int index=Random.Range(0,3);
        GetComponent<tk2dSprite>().SetSprite(gameObject.name+tType[index]);
        // A separate roll picks the parent's tint: 0 gives white, 2 gives gray and 1 gives a
        // yellow-brown color.
        int rnd = Random.Range(0, 3);
        if (rnd == 0)
        {
            transform.parent.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
        }
        else if (rnd == 2)
        {
            transform.parent.GetComponent<tk2dSprite>().color = new Color(0.44f, 0.44f, 0.42f, 1f);
        }
        else
        {
            transform.parent.GetComponent<tk2dSprite>().color = new Color(0.76f, 0.61f, 0.33f, 1f);
        }
        // These are the cleaning fade endpoints, opaque white to fully transparent white, so the
        // fade makes this sprite vanish.
        color1 = new Color(1f, 1f, 1f, 1f);
        color2 = new Color(1f, 1f, 1f, 0f);
	}
    void OnTriggerExit(Collider other)
    {
        // Any collider leaving stops the current clip, but the shape outline is hidden only while
        // GameManager.isExtract is false.
        audio.Stop();
        if (!GameManager.isExtract)
        {
            shape.transform.renderer.enabled = false;
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.name == "tool11" || other.name == "tool21")
        {
            // The clip is set even while another one plays, but playback starts only when the
            // source is idle.
            audio.clip = cry;
            if (!audio.isPlaying)
            {
                audio.Play();

            }
        }
        if (other.name == "tool41")
        {
            audio.clip = scream;
            if (!audio.isPlaying)
            {
                audio.Play();
            }
            // Contact with tool41 publishes this tooth and its shape through GameManager, which
            // extractTeeth and hideShape read, and sets startShake. Those methods therefore act on
            // the last tooth tool41 touched.
            GameManager.teethExtract = gameObject;
            startShake = true;
            shape.transform.renderer.enabled = true;
            GameManager.selShape = shape;
        }
        // Cleaning starts only when the tool matches the last character of the current sprite
        // name: tool11 with g, tool21 with m, tool51 with c. A sprite ending in m therefore reacts
        // only to tool21.
        if ((other.name == "tool11" && string.Compare("g", GetComponent<tk2dSprite>().CurrentSprite.name[GetComponent<tk2dSprite>().CurrentSprite.name.Length - 1].ToString()) == 0)
            || (other.name == "tool21" && string.Compare("m", GetComponent<tk2dSprite>().CurrentSprite.name[GetComponent<tk2dSprite>().CurrentSprite.name.Length - 1].ToString()) == 0
            || (other.name == "tool51" && string.Compare("c", GetComponent<tk2dSprite>().CurrentSprite.name[GetComponent<tk2dSprite>().CurrentSprite.name.Length - 1].ToString()) == 0)))
        {
            isCleaning = true;
        }
    }
	// Update is called once per frame
	void Update () {
        // tColor grows by deltaTime/2, so the fade takes about 2 seconds, roughly 0.0083 per frame
        // at 60 fps; after tColor passes 1 the sprite stays transparent.
        if (isCleaning && tColor <= 1f)
        {
            //colori
            tColor += Time.deltaTime / 2f;
            GetComponent<tk2dSprite>().color = Color.Lerp(color1, color2, tColor);
            
        }
        // Input.acceleration is measured in g, about 1 at rest, so a magnitude above 1.5 needs a
        // real shake; shakes are ignored while Drag.isDragging is set.
        if (Input.acceleration.magnitude > 1.5f && startShake && !Drag.isDragging)
        {
            extractTeeth();
        }
	}
    void extractTeeth()
    {

        // The device visuals are hidden before the selected shape's clip, named after the shape
        // object, plays; hideShape then follows up once that clip finishes.
        GameObject.Find("device").transform.renderer.enabled = false;
        GameObject.Find("device").animation.Stop();
        GameObject.Find("deviceShake").transform.renderer.enabled = false;
        //start scoatere dinti si masaje
        GameManager.selShape.transform.animation.Play(GameManager.selShape.name);
        StartCoroutine(hideShape());
        // This shows bgTeeth, then the renderers and buttons of _8_0 to _17_0, _19_0, close and
        // def, each of which must exist in the scene.
        GameObject.Find("bgTeeth").transform.renderer.enabled = true;

        //afisare jaw
        GameObject.Find("_8_0").transform.renderer.enabled = true;
        GameObject.Find("_8_0").GetComponent<tk2dButton>().enabled = true;
        GameObject.Find("_9_0").transform.renderer.enabled = true;
        GameObject.Find("_9_0").GetComponent<tk2dButton>().enabled = true;
        GameObject.Find("_10_0").transform.renderer.enabled = true;
        GameObject.Find("_10_0").GetComponent<tk2dButton>().enabled = true;
        GameObject.Find("_11_0").transform.renderer.enabled = true;
        GameObject.Find("_11_0").GetComponent<tk2dButton>().enabled = true;
        GameObject.Find("_12_0").transform.renderer.enabled = true;
        GameObject.Find("_12_0").GetComponent<tk2dButton>().enabled = true;
        GameObject.Find("_13_0").transform.renderer.enabled = true;
        GameObject.Find("_13_0").GetComponent<tk2dButton>().enabled = true;
        GameObject.Find("_14_0").transform.renderer.enabled = true;
        GameObject.Find("_14_0").GetComponent<tk2dButton>().enabled = true;
        GameObject.Find("_15_0").transform.renderer.enabled = true;
        GameObject.Find("_15_0").GetComponent<tk2dButton>().enabled = true;
        GameObject.Find("_16_0").transform.renderer.enabled = true;
        GameObject.Find("_16_0").GetComponent<tk2dButton>().enabled = true;
        GameObject.Find("_17_0").transform.renderer.enabled = true;
        GameObject.Find("_17_0").GetComponent<tk2dButton>().enabled = true;

        GameObject.Find("_19_0").transform.renderer.enabled = true;
        GameObject.Find("_19_0").GetComponent<tk2dButton>().enabled = true;


        GameObject.Find("close").transform.renderer.enabled = true;
        GameObject.Find("close").GetComponent<tk2dButton>().enabled = true;


        GameObject.Find("def").transform.renderer.enabled = true;
        GameObject.Find("def").GetComponent<tk2dButton>().enabled = true;
        // startShake is cleared last, so other teeth whose Update runs later in this frame see
        // false and do not extract again.
        startShake = false;

    }
    IEnumerator hideShape()
    {
        // Waits for exactly one play of the shape clip.
        yield return new WaitForSeconds(GameManager.selShape.transform.animation[GameManager.selShape.name].length); ;
        // tool4 is locked here: dragging is off, its color is reset to opaque white, and it plays
        // the clip named after the extracted tooth.
        GameObject.Find("tool4").GetComponent<Drag>().enabled = false;
        GameObject.Find("tool4").GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
        GameObject.Find("tool4").animation.Play(GameManager.teethExtract.name);
        GameManager.selShape.transform.renderer.enabled = false;
        // Disabling tool41's collider stops any further selection for extraction.
        GameObject.Find("tool41").transform.collider.enabled = false;

        // Both the tooth and its parent switch to the extracted sprite. An 8-character name keeps
        // its first 4 characters plus 0, and a 6-character name keeps its first 2 plus 0. Names of
        // any other length leave both sprites unchanged.
        if (GameManager.teethExtract.name.Length == 8)
        {
            GameManager.teethExtract.transform.parent.GetComponent<tk2dSprite>().SetSprite(GameManager.teethExtract.name.Substring(0, 4) + "0");
            GameManager.teethExtract.transform.GetComponent<tk2dSprite>().SetSprite(GameManager.teethExtract.name.Substring(0, 4) + "0");
        }
        if (GameManager.teethExtract.name.Length == 6)
        {
            GameManager.teethExtract.transform.parent.GetComponent<tk2dSprite>().SetSprite(GameManager.teethExtract.name.Substring(0, 2) + "0");
            GameManager.teethExtract.transform.GetComponent<tk2dSprite>().SetSprite(GameManager.teethExtract.name.Substring(0, 2) + "0");
        }

        // With speed set to -1 and time set to the clip length, the shape animation plays
        // backwards from its end.
        GameManager.selShape.transform.animation[GameManager.selShape.name].speed = -1;
        GameManager.selShape.transform.animation[GameManager.selShape.name].time = GameManager.selShape.transform.animation[GameManager.selShape.name].length;
        GameManager.selShape.transform.animation.Play(GameManager.selShape.name);
    }
}
