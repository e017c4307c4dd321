/*
 * Whitens this sprite: when a collider named tool31 enters while the sprite's red channel is
 * exactly 0.76, Update blends its color from a tan tone to opaque white over about three seconds.
 */
using UnityEngine;

public class teethInteract : MonoBehaviour {
    bool goWhite;
    Color color1, color2;
    float tColor;
    void OnTriggerEnter(Collider other)
    {
        if (other.name == "tool31")
        {
            if (GetComponent<tk2dSprite>().color.r == 0.76f)
            {
                goWhite = true;
                color1 = new Color(0.81f, 0.725f, 0.33f, 1f);
                color2 = new Color(1f, 1f, 1f, 1f);
            }
            
        }
    }
	// Update is called once per frame
	void Update () {
        if (goWhite && tColor <= 1f)
        {
            //colori
            tColor += Time.deltaTime / 3f;
            GetComponent<tk2dSprite>().color = Color.Lerp(color1, color2, tColor);

        }
	}
}
