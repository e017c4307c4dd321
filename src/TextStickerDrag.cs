/*
 * Drives a text sticker: a one-finger drag moves its container, a tap selects it, and the delete
 * and rotate buttons show only while it is selected and has text. Selection is shared through
 * EndGameManager.currentSelectedSticker, so selecting this sticker clears the flag on the one
 * selected before. The collider keeps its initial ratio to the label scale: rescaleCollider
 * reapplies that ratio after a resize, and OnTextChange resets the baseline when the text changes.
 */
using UnityEngine;

public class TextStickerDrag : MonoBehaviour {
	
	private bool canDrag = false;
    private bool isTwist = false;
    private bool newPivot = false;
    public bool IsDraging;
    private Vector3 deltaPosition;

    public GameObject container;
    public GameObject deleteButton;
    public GameObject rotateButton;
    public GameObject inputText;

    /// <summary>
    /// Set in Start; the drag, tap and Update code all read it.
    /// </summary>
    StickerContainer sc;
    public tk2dUITextInput txtinput;

    /// <summary>
    /// Baselines for rescaleCollider, taken in Start and again in OnTextChange.
    /// </summary>
    Vector2 SpriteScaleInitial;
    Vector2 colliderScaleInitial;
    BoxCollider boxCollider;
    public int clickCount;


    public float zoffset;

    void OnEnable() {
        EasyTouch.On_DragStart += On_DragStart;
        EasyTouch.On_Drag += On_Drag;
        EasyTouch.On_DragEnd += On_DragEnd;
        EasyTouch.On_SimpleTap += On_SimpleTap;
    }

    void UnsubscribeEvent() {
        EasyTouch.On_DragStart -= On_DragStart;
        EasyTouch.On_Drag -= On_Drag;
        EasyTouch.On_DragEnd -= On_DragEnd;
        EasyTouch.On_SimpleTap -= On_SimpleTap;
    }



    void Start() {
        sc = container.GetComponent<StickerContainer>();
        txtinput = GetComponent<tk2dUITextInput>();
        // Input is switched on here and switched off by On_DragEnd after a drag on this sticker.
        txtinput.GetComponent<tk2dUITextInput>().enabled = true;
        deleteButton.SetActive(false);
        rotateButton.SetActive(false);
        // Each sticker gets a random opaque colour.
        txtinput.inputLabel.color = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f), 1);

        SpriteScaleInitial = new Vector2(txtinput.inputLabel.scale.x, txtinput.inputLabel.scale.y);

        boxCollider = txtinput.GetComponent<BoxCollider>();
        colliderScaleInitial = new Vector2(boxCollider.size.x, boxCollider.size.y);
        // Starts at 2, and a tap elsewhere resets it to 0, so the increment in On_SimpleTap always
        // brings it to at least 1.
        clickCount = 2;
    }

    public void rescaleCollider() {
        // Collider size follows the label scale by the initial ratio: a label first at scale 1
        // with a collider 4 wide, now at scale 1.5, gets a width of 6.
        float newX = txtinput.inputLabel.scale.x * colliderScaleInitial.x / SpriteScaleInitial.x;
        float newY = txtinput.inputLabel.scale.y * colliderScaleInitial.y / SpriteScaleInitial.y;

        boxCollider.size = new Vector3(newX, newY, 2);
    }

    void Update() {
         

        // Checked every frame, so the buttons follow selection changes made by other stickers and
        // hide while the text is empty.
        if (sc.selected && txtinput.inputLabel.text.Length > 0) {
            deleteButton.SetActive(true);
            rotateButton.SetActive(true);
        } else {
            deleteButton.SetActive(false);
            rotateButton.SetActive(false);
        }
    }

    public void locateButtons() {

        // Buttons are placed from the estimated text bounds: delete at the left-middle edge and
        // rotate at the bottom-right corner, with rotate taking the delete button's z.
        Bounds boundLabel = txtinput.inputLabel.GetEstimatedMeshBoundsForString(txtinput.inputLabel.text);

        deleteButton.transform.localPosition = new Vector3(-boundLabel.extents.x, 0f, deleteButton.transform.localPosition.z);
        rotateButton.transform.localPosition = new Vector3(boundLabel.extents.x, -boundLabel.extents.y, deleteButton.transform.localPosition.z);



    }

    void OnDisable() {
        UnsubscribeEvent();

    }

    void OnDestroy() {
        UnsubscribeEvent();

    }

    void On_DragStart(Gesture gesture) {

        
        // Check that it is the object on which this script is.
        if (gesture.pickObject == gameObject) {
	
            canDrag = true;

            if (gesture.touchCount == 1) {

                // The touch is projected at depth 5, and the stored offset keeps the grab point
                // under the finger while the container moves.
                Vector3 worldDrag = gesture.GetTouchToWordlPoint(5);

                deltaPosition = worldDrag - transform.position;
            }
        }


    }

    void On_Drag(Gesture gesture) {

        // Check that it is the object on which this script is.
        if (gesture.pickObject == gameObject) {

            if (gesture.touchCount == 1) {


                Vector3 worldDrag = gesture.GetTouchToWordlPoint(5);


                if (newPivot) {
                    deltaPosition = worldDrag - transform.position;
                    newPivot = false;
                }


                IsDraging = true;
                // Dragging also selects this sticker, after clearing the previously selected one.
                if (EndGameManager.currentSelectedSticker != null) {
                    EndGameManager.currentSelectedSticker.selected = false;
                }
                sc.selected = true;
                EndGameManager.currentSelectedSticker = sc;
                container.transform.position = worldDrag - deltaPosition;
                // Z is replaced with minus the container's zoffset, so depth never comes from the
                // drag projection.
                container.transform.position = new Vector3(container.transform.position.x, container.transform.position.y, -sc.zoffset);

            }
        }
    }
    void On_DragEnd(Gesture gesture) {
        // Check that it is the object on which this script is.
        if (gesture.pickObject == gameObject) {
            canDrag = false;
            IsDraging = false;

            // Ending a drag on this sticker disables text input and hides the cursor when a child
            // named Cursor exists.
            txtinput.GetComponent<tk2dUITextInput>().enabled = false;
            Transform cursor = Utils.FindTransform(txtinput.transform, "Cursor");
            if (cursor != null) {
                cursor.renderer.enabled = false;
            }

		}
    }

    void On_SimpleTap(Gesture gesture) {

        
        Debug.Log("textstickerdrag - On_SimpleTap");
        // Each subscribed sticker receives every tap: the tapped one selects itself, and all the
        // others deselect and reset their count.
        if (gesture.pickObject == gameObject) {


            clickCount++;
            if (clickCount > 0) {
                if (EndGameManager.currentSelectedSticker != null) {
                    EndGameManager.currentSelectedSticker.selected = false;
                }

                EndGameManager.currentSelectedSticker = sc;
                sc.selected = true;
            }

            if (clickCount < 2) return;
			
        } else {
            clickCount = 0;
            sc.selected = false;
        }
    }



    /// <summary>
    /// Fits the collider width to the new text, then takes the current label scale and collider
    /// size as the new baseline for rescaleCollider.
    /// </summary>
    public void OnTextChange() {
        boxCollider.size = new Vector3(txtinput.inputLabel.GetEstimatedMeshBoundsForString(txtinput.inputLabel.text).size.x, boxCollider.size.y, boxCollider.size.z);
        SpriteScaleInitial = new Vector2(txtinput.inputLabel.scale.x, txtinput.inputLabel.scale.y);
        colliderScaleInitial = new Vector2(boxCollider.size.x, boxCollider.size.y);
        locateButtons();
    }
}
