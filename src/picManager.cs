/*
 * Runs a sticker picker and text placement for a scene. showStickers hides the stick and input
 * buttons, then either shows a help prompt or opens the sticker list directly. okHelp and noHelp
 * close the prompt and open the list. Each extrasN clones sticker prefab N at stickPlace, after
 * which hideStickers closes the list and restores the two buttons. While the list is open, the
 * Photo1 components on objects tagged stick1 or stick2 are switched off, and hideStickers switches
 * them back on. showText separately clones textPrefab at textPlace.
 */
using UnityEngine;

public class picManager : MonoBehaviour {
    public int stickNr;
    public GameObject[] stickers;
    public GameObject textPrefab;
    /// <summary>
    /// These are running counts of placed stickers and texts. Each count is appended to the new
    /// clone's name so repeated copies of one prefab get distinct names: for example, the third
    /// sticker placed ends in 3.
    /// </summary>
    public int stickFlag = 0, textFlag = 0;
    public Transform stickPlace, textPlace;
    public static GameObject selSticker;
    public GameObject pencil, input, stick;
    int pencilCount;
    public static int uniqueDrag;
    /// <summary>
    /// Because this is static, the choice made in okHelp or noHelp outlives this component and
    /// decides whether later showStickers calls ask again; it starts true.
    /// </summary>
    public static bool showHelp = true;
    public GameObject okHelp1, noHelp1, help1;
	// Use this for initialization
	void Start () {
	
	}
    void showText()
    {
       
        // The counter is incremented before cloning, so the first text gets suffix 1. Instantiate
        // names a clone after its prefab with (Clone) appended, so the names end in (Clone)1,
        // (Clone)2 and so on.
        textFlag++;
        GameObject go = (GameObject)Instantiate(textPrefab, textPlace.position, Quaternion.identity);
        go.name = go.name + textFlag.ToString();
    }
    void showStickers()
    {
        stick.transform.renderer.enabled = false;
        stick.GetComponent<tk2dButton>().enabled = false;
        input.transform.renderer.enabled = false;
        input.GetComponent<tk2dButton>().enabled = false;

        // While help is wanted, the list stays closed until okHelp or noHelp is chosen; otherwise
        // it opens right away.
        if (showHelp)
        {
            okHelp1.GetComponent<tk2dButton>().enabled = true;
            noHelp1.GetComponent<tk2dButton>().enabled = true;
            help1.transform.renderer.enabled = true;
        }
        else
        {
            showStickers1();
        }
    }
    void okHelp()
    {
        // Keeping showHelp true means the prompt appears again on the next showStickers call.
        showHelp = true;
        okHelp1.GetComponent<tk2dButton>().enabled = false;
        noHelp1.GetComponent<tk2dButton>().enabled = false;
        help1.transform.renderer.enabled = false;
        showStickers1();
    }
    void noHelp()
    {
        // Setting this false makes every later showStickers call skip the prompt and go straight
        // to the list.
        showHelp = false;
        okHelp1.GetComponent<tk2dButton>().enabled = false;
        noHelp1.GetComponent<tk2dButton>().enabled = false;
        help1.transform.renderer.enabled = false;
        showStickers1();
    }
    void showStickers1()
    {
        pencilCount = 0;
        GameObject.Find("Background1").transform.renderer.enabled = true;
        GameObject.Find("ScrollableArea").GetComponent<tk2dUIScrollableArea>().enabled = true;
        for (int i = 0; i < stickers.Length; i++)
        {
            string name;
            // The scene button's name comes from the prefab name. A 9-character name keeps its
            // first 7 characters and any other keeps its first 8, so a 10-character name loses 2
            // and an 8-character name is kept whole. A name shorter than 8 characters makes
            // Substring throw.
            if (stickers[i].name.Length == 9)
            {
                name = stickers[i].name.Substring(0, 7);
            }
            else
            {
                name = stickers[i].name.Substring(0, 8);
            }
            // Each button is looked up by name and must exist in the scene, because a null result
            // from Find makes these accesses throw.
            GameObject.Find(name).transform.renderer.enabled = true;
            GameObject.Find(name).transform.collider.enabled = true;
            GameObject.Find(name).GetComponent<tk2dButton>().enabled = true;
        }

        // Photo1 is switched off on every object tagged stick1 or stick2 while the list is open,
        // so each object with these tags must carry a Photo1 component.
        GameObject[] drags = GameObject.FindGameObjectsWithTag("stick1");
        foreach (GameObject g in drags)
        {
            g.GetComponent<Photo1>().enabled = false;
        }

        GameObject[] drags1 = GameObject.FindGameObjectsWithTag("stick2");
        foreach (GameObject g in drags1)
        {
            g.GetComponent<Photo1>().enabled = false;
        }
    }
    void hideStickers()
    {
        GameObject[] drags = GameObject.FindGameObjectsWithTag("stick1");
        foreach (GameObject g in drags)
        {
            g.GetComponent<Photo1>().enabled = true;
        }

        GameObject[] drags1 = GameObject.FindGameObjectsWithTag("stick2");
        foreach (GameObject g in drags1)
        {
            g.GetComponent<Photo1>().enabled = true;
        }

        // This undoes showStickers1 with the same name rule: placed stickers are re-enabled, then
        // the list and its background are hidden, and finally the stick and input buttons come
        // back.
        for (int i = 0; i < stickers.Length; i++)
        {
            string name;
            if (stickers[i].name.Length == 9)
            {
                name = stickers[i].name.Substring(0, 7);
            }
            else
            {
                name = stickers[i].name.Substring(0, 8);
            }
            GameObject.Find(name).transform.renderer.enabled = false;
            GameObject.Find(name).transform.collider.enabled = false;
            GameObject.Find(name).GetComponent<tk2dButton>().enabled = false;
        }
        GameObject.Find("ScrollableArea").GetComponent<tk2dUIScrollableArea>().enabled = false;
        GameObject.Find("Background1").transform.renderer.enabled = false;
        stick.transform.renderer.enabled = true;
        stick.GetComponent<tk2dButton>().enabled = true;
        input.transform.renderer.enabled = true;
        input.GetComponent<tk2dButton>().enabled = true;
    }
    /// <summary>
    /// Picking sticker 0 raises stickFlag for a unique name, places the clone at stickPlace and
    /// closes the list. extras1 to extras11 repeat this for indexes 1 to 11, so stickers must hold
    /// more entries than the highest index used.
    /// </summary>
    void extras0()
    {
        stickFlag++;
        GameObject go = (GameObject)Instantiate(stickers[0], stickPlace.position, Quaternion.identity);
        go.name = go.name + stickFlag.ToString();
        hideStickers();
    }
    void extras1()
    {
        stickFlag++;
        GameObject go = (GameObject)Instantiate(stickers[1], stickPlace.position, Quaternion.identity);
        go.name = go.name + stickFlag.ToString();
        hideStickers();
    }
    void extras2()
    {
        stickFlag++;
        GameObject go = (GameObject)Instantiate(stickers[2], stickPlace.position, Quaternion.identity);
        go.name = go.name + stickFlag.ToString();
        hideStickers();
    }
    void extras3()
    {
        stickFlag++;
        GameObject go = (GameObject)Instantiate(stickers[3], stickPlace.position, Quaternion.identity);
        go.name = go.name + stickFlag.ToString();
        hideStickers();
    }
    void extras4()
    {
        stickFlag++;
        GameObject go = (GameObject)Instantiate(stickers[4], stickPlace.position, Quaternion.identity);
        go.name = go.name + stickFlag.ToString();
        hideStickers();
    }
    void extras5()
    {
        stickFlag++;
        GameObject go = (GameObject)Instantiate(stickers[5], stickPlace.position, Quaternion.identity);
        go.name = go.name + stickFlag.ToString();
        hideStickers();
    }
    void extras6()
    {
        stickFlag++;
        GameObject go = (GameObject)Instantiate(stickers[6], stickPlace.position, Quaternion.identity);
        go.name = go.name + stickFlag.ToString();
        hideStickers();
    }
    void extras7()
    {
        stickFlag++;
        GameObject go = (GameObject)Instantiate(stickers[7], stickPlace.position, Quaternion.identity);
        go.name = go.name + stickFlag.ToString();
        hideStickers();
    }
    void extras8()
    {
        stickFlag++;
        GameObject go = (GameObject)Instantiate(stickers[8], stickPlace.position, Quaternion.identity);
        go.name = go.name + stickFlag.ToString();
        hideStickers();
    }
    void extras9()
    {
        stickFlag++;
        GameObject go = (GameObject)Instantiate(stickers[9], stickPlace.position, Quaternion.identity);
        go.name = go.name + stickFlag.ToString();
        hideStickers();
    }
    void extras10()
    {
        stickFlag++;
        GameObject go = (GameObject)Instantiate(stickers[10], stickPlace.position, Quaternion.identity);
        go.name = go.name + stickFlag.ToString();
        hideStickers();
    }
    void extras11()
    {
        stickFlag++;
        GameObject go = (GameObject)Instantiate(stickers[11], stickPlace.position, Quaternion.identity);
        go.name = go.name + stickFlag.ToString();
        hideStickers();
    }
}
