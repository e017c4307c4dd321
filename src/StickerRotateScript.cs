/*
 * Rotates and scales a sticker from a handle object. A one-finger drag that starts on this object
 * turns the sticker to face the finger. It also resizes the sticker by the ratio of the finger's
 * current distance from the sticker centre to its distance at the start. On_DragStart records that
 * starting distance and the starting scale, On_Drag applies rotation and scale on each move, and
 * On_DragEnd asks the sticker's drag script to resize its collider. sd is used when set, otherwise
 * tsd; the image branch scales sd.sp and the text branch scales the tsd input label, each within
 * its own limits.
 */
using UnityEngine;

public class StickerRotateScript : MonoBehaviour {
	
	private bool canDrag = false;
    private bool isTwist = false;
    private bool newPivot = false;
    public bool IsDraging;
    private Vector3 deltaPosition;
    public GameObject sticker;

	private float prevAngle = 0f;
	
    private Vector3 perpendicularVector;

    /// <summary>
    /// Finger-to-centre distance at drag start, measured in the XY plane; it is the divisor of the
    /// scale ratio in calculateScale.
    /// </summary>
    private float startDistance;
    private Vector3 initScale;

    public StickerDrag sd;
    public TextStickerDrag tsd;

	private float maxDistance = 40f;
	private float minDistance = 10f;
	
	
	void Update(){
	}
	
	/// <summary>
	/// Handlers are added on each enable and removed again in OnDisable and OnDestroy.
	/// </summary>
	void OnEnable(){
        EasyTouch.On_DragStart += On_DragStart;
        EasyTouch.On_Drag += On_Drag;
        EasyTouch.On_DragEnd += On_DragEnd;
	}
	
	void UnsubscribeEvent(){
        EasyTouch.On_DragStart -= On_DragStart;
        EasyTouch.On_Drag -= On_Drag;
        EasyTouch.On_DragEnd -= On_DragEnd;
	}
	
    void On_DragStart(Gesture gesture) {
        Debug.Log("On_DragStart gesture.pickObject: " + gesture.pickObject.name);
        // Check that it is the object on which this script is.
        if (gesture.pickObject == gameObject) {
            Debug.Log("lalala");
            canDrag = true;

            Vector3 worldDrag = Camera.main.ScreenToWorldPoint(gesture.position);
            // Only X and Y are compared, so the depth of the touch projection does not affect the
            // scale ratio.
            startDistance = Vector2.Distance(new Vector2(worldDrag.x, worldDrag.y), new Vector2(sticker.transform.position.x, sticker.transform.position.y));


            calculatePerpendicularVector(gesture.position);


            // The sticker already turns toward the touch point at drag start, not only on the
            // first move.
            calculateAngle(new Vector3(gesture.position.x, gesture.position.y, 0f));

            // The scale at drag start is the base for every later calculateScale call, not the
            // previous frame's scale.
            if (sd != null) {
                initScale = sd.sp.scale;
            } else {
                initScale = tsd.txtinput.inputLabel.scale;
            }

        }
    }

    void On_DragEnd(Gesture gesture) {
        // Only a drag this script started is finished here; other drags ending elsewhere are
        // ignored.
        if (canDrag) {
            canDrag = false;
            IsDraging = false;
            if (sd != null) {
                // The collider is resized once, at the end of the drag, instead of on every move.
                sd.rescaleCollider();
            } else if (tsd != null) {
                tsd.rescaleCollider();
            }
        }
    }
    void On_Drag(Gesture gesture) {
        // Check that it is the object on which this script is.
        if (gesture.pickObject == gameObject) {
            // Only single-finger drags rotate and scale; the check is on pickObject and
            // touchCount, not on canDrag.
            if (gesture.touchCount == 1) {

                calculateAngle(new Vector3(gesture.position.x, gesture.position.y, 0f));

                calculateScale(gesture.position);
            }
        }
    }

    /// <summary>
    /// Returns the difference of the two lines' headings in degrees. Atan2 takes x before y here,
    /// so each heading is measured from the +Y axis. Example: line A pointing down (0,-1) gives π,
    /// line B pointing right (1,0) gives π/2, so the result is 90. The result lies between -360 and
    /// 360.
    /// </summary>
    float GetAngleBetweenLinesInDegrees(Vector3 beginLineA,Vector3 endLineA,Vector3 beginLineB,Vector3 endLineB)
    {
        float lineAvecX = endLineA.x - beginLineA.x;
        float lineAvecY = endLineA.y - beginLineA.y;
        float lineBvecX = endLineB.x - beginLineB.x;
        float lineBvecY = endLineB.y - beginLineB.y;

        float angleInRadians =  Mathf.Atan2(lineAvecX, lineAvecY)  - Mathf.Atan2(lineBvecX, lineBvecY);
        return angleInRadians*180f/Mathf.PI; 
    }


    private void calculatePerpendicularVector(Vector3 currentPosition) {
		
        //calculate touch to world point

        Vector3 worldDrag = Camera.main.ScreenToWorldPoint(currentPosition);

        // Cross product of the touch world point and the sticker position, both taken as vectors
        // from the world origin.
        perpendicularVector = Vector3.Cross(worldDrag, sticker.transform.position);
	}

	
	private float calculateAngle(Vector3 currentPosition) {
        //calculate touch to world point
        Vector3 worldDrag = Camera.main.ScreenToWorldPoint(currentPosition);

        Vector3 centerLine = new Vector3(sticker.transform.position.x, sticker.transform.position.y, sticker.transform.position.z);

        // The reference line points straight down from the sticker centre, and the angle runs from
        // it to the centre-to-touch line; a touch directly right of the centre gives 90.
        float newAngle;
        // rotate object based on all finger changings

        newAngle = GetAngleBetweenLinesInDegrees(centerLine, new Vector3(sticker.transform.position.x, sticker.transform.position.y - 1, sticker.transform.position.z),
            centerLine, worldDrag);

        // Fixed offsets: 45 degrees always, plus 25 more when only tsd is set. A touch right of
        // centre ends at 45 for an image sticker and at 20 for a text sticker.
        newAngle -= 45;
        if (sd == null && tsd != null) {
            newAngle -= 25;
        }
        // The raw value can be as low as about -430, so one wrap can still leave it negative;
        // Unity reads that as the same rotation.
        if (newAngle < 0) {
            newAngle += 360;
        }
        sticker.transform.eulerAngles = new Vector3(0f, 0f, newAngle);

		return newAngle;
	}
	

    void OnDisable(){
        UnsubscribeEvent();
    }
        
    void OnDestroy(){
        UnsubscribeEvent();
    }

    void calculateScale(Vector2 currentPosition) {
        Vector3 worldDrag = Camera.main.ScreenToWorldPoint(currentPosition);
        float currentDistance = Vector2.Distance(worldDrag, new Vector2(sticker.transform.position.x, sticker.transform.position.y));
        // Relative change in distance: going from 10 to 15 units gives 0.5, so the new scale is
        // 1.5 times initScale on X and Y.
        float scaleAdd = (currentDistance - startDistance) / startDistance;

        Vector3 newScale;
        if (sd != null) {
            newScale = new Vector3(scaleAdd * initScale.x + initScale.x, scaleAdd * initScale.y + initScale.y, 1);
            // Out-of-range results are dropped rather than clamped, so the scale stays at the last
            // accepted value; only X is checked.
            if (newScale.x > 2) return;
            if (newScale.x < 0.2f) return;
            sd.sp.scale = newScale;
            sd.locateButtons();
        } else if (tsd != null) {
            newScale = new Vector3(scaleAdd * initScale.x + initScale.x, scaleAdd * initScale.y + initScale.y, 1);

            Debug.Log(newScale);

            // Text labels are limited to 200 to 2000, against 0.2 to 2 for image stickers.
            if (newScale.x > 2000) return;
            if (newScale.x < 200) return;
            tsd.txtinput.inputLabel.scale = newScale;
            tsd.locateButtons();
        }
    }

}
