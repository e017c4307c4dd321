/*
 * Lets the user move, scale, rotate and delete a tk2dSprite or tk2dUITextInput object with
 * EasyTouch gestures. One-finger drags move it only when the gesture picked this object. A tap
 * hands it to DragObjButtonsManager, which shows the delete and rotate children that locateButtons
 * places at its corners. Pinch and twist act only while a drag that began on this object is
 * running, tracked by canDrag. Releasing the object over the ButtonGarbage object destroys it.
 */
using UnityEngine;

public class DragObjects : MonoBehaviour
{
    public event DragginObject OnDragObject;

    public bool IsDraging;
    private GameObject TrashObj;
    private Vector3 deltaPosition;
    private bool newPivot;
    private bool canDrag;
    private bool isTwist;
    private bool readyTrash;
    private float origXScale;
    private float origYScale;
    private Vector2 SpriteScaleInitial;
    private Vector2 colliderScaleInitial;
    private BoxCollider boxCollider;
    public float zoffset  =0;
    private SimpleSlideAnimation slider;
    [HideInInspector]
    public tk2dSprite normalObject;
    [HideInInspector]
    public tk2dUITextInput textObject;

    public bool UsePinchAndZoom = true;

    /// <summary>
    /// -9999 marks each button depth as not yet captured, so locateButtons records the button's own
    /// local z only on its first run.
    /// </summary>
    private float initialZIndexDeleteButton =-9999f;
    private float initialZIndexRotateButton = -9999f;

    void OnEnable()
    {
        EasyTouch.On_DragStart += On_DragStart;
        EasyTouch.On_Drag += On_Drag;
        EasyTouch.On_DragEnd += On_DragEnd;
        EasyTouch.On_SimpleTap += On_SimpleTap;

        // Pinch and twist handlers are hooked only when UsePinchAndZoom is true, and
        // UnsubscribeEvent checks the same flag.
        if (UsePinchAndZoom)
        {
            EasyTouch.On_PinchIn += On_PinchIn;
            EasyTouch.On_PinchOut += On_PinchOut;
            EasyTouch.On_PinchEnd += On_PinchEnd;
            EasyTouch.On_Twist += On_Twist;
            EasyTouch.On_TwistEnd += On_TwistEnd;
        }
    }

    void Start()
    {
		slider = GetComponent<SimpleSlideAnimation>();

        GameObject garbageObj = GameObject.Find("ButtonGarbage");
        if (garbageObj != null) 
        {
            TrashObj = garbageObj;
        }
        normalObject = GetComponent<tk2dSprite>();
        textObject = GetComponent<tk2dUITextInput>();
        // Both branches expect a BoxCollider on the object. With neither component present, no
        // scales are recorded and rescaleCollider does nothing.
        if(normalObject!=null){
            locateButtons();
            origXScale = normalObject.scale.x;
            origYScale = normalObject.scale.y;
            SpriteScaleInitial = new Vector2(normalObject.scale.x , normalObject.scale.y);
            boxCollider = GetComponent<BoxCollider>();
            colliderScaleInitial =new Vector2(boxCollider.size.x,boxCollider.size.y);
        }else if(textObject!=null){
            SpriteScaleInitial = new Vector2(textObject.inputLabel.scale.x,textObject.inputLabel.scale.y);
            boxCollider = GetComponent<BoxCollider>();
            colliderScaleInitial =new Vector2(boxCollider.size.x,boxCollider.size.y);
        }

    }

    void OnDisable()
    {
        // OnDisable and OnDestroy both unsubscribe from the static EasyTouch events. Removing a
        // handler that is no longer attached does nothing, so the second call is harmless.
        UnsubscribeEvent();
    }

    void OnDestroy()
    {
        UnsubscribeEvent();
    }


    public void rescaleCollider(){
        if(normalObject!= null){
            // The collider keeps its initial ratio to the visual scale. A sprite scale of 1 with
            // collider width 2, later scaled to 1.5, gives 1.5 * 2 / 1 = 3. The collider's depth
            // is always set to 2.
            float x = (normalObject.scale.x * colliderScaleInitial.x)/ SpriteScaleInitial.x;
            float y = (normalObject.scale.y * colliderScaleInitial.y) / SpriteScaleInitial.y;

            boxCollider.size = new Vector3( x , y , 2);

        }else if(textObject != null){
            float x = (textObject.inputLabel.scale.x * colliderScaleInitial.x)/ SpriteScaleInitial.x;
            float y = (textObject.inputLabel.scale.y * colliderScaleInitial.y) / SpriteScaleInitial.y;

            boxCollider.size = new Vector3( x , y , 2);

        }

    }

    public void locateButtons(){
       
        // Expects children named DeleteStickerButton and RotateStickerButton. If either is
        // missing, Find returns null and the .gameObject access throws.
        GameObject deleteButton = transform.Find("DeleteStickerButton").gameObject;
        if(initialZIndexDeleteButton==-9999f){
            initialZIndexDeleteButton = deleteButton.transform.localPosition.z;
        }
    
        GameObject rotateButton = transform.Find("RotateStickerButton").gameObject;
        if(initialZIndexRotateButton==-9999f){
            initialZIndexRotateButton = rotateButton.transform.localPosition.z;
        }
    
        if(normalObject!=null){
            // Delete goes to the top-left corner and rotate to the bottom-right, using the
            // sprite's local bounds times its scale. Extents (0.5, 0.3) at scale 2 put delete at
            // (-1, 0.6) and rotate at (1, -0.6).
            Bounds boundsLocal = normalObject.CurrentSprite.GetBounds();
            
            deleteButton.transform.localPosition = new Vector3(-boundsLocal.extents.x * normalObject.scale.x, boundsLocal.extents.y * normalObject.scale.y, initialZIndexDeleteButton);
            rotateButton.transform.localPosition = new Vector3(boundsLocal.extents.x * normalObject.scale.x, -boundsLocal.extents.y * normalObject.scale.y, initialZIndexRotateButton);
        }else if(textObject!=null){
            // For text, the bounds come from the label's current string with no scale factor, and
            // the delete button stays at y = 0 on the left edge.
            Bounds boundsLocal = textObject.inputLabel.GetEstimatedMeshBoundsForString(textObject.inputLabel.text);
            
            deleteButton.transform.localPosition = new Vector3(-boundsLocal.extents.x, 0, initialZIndexDeleteButton);
            rotateButton.transform.localPosition = new Vector3(boundsLocal.extents.x, -boundsLocal.extents.y, initialZIndexRotateButton);
            
        }

    }

    private void UnsubscribeEvent()
    {
        EasyTouch.On_DragStart -= On_DragStart;
        EasyTouch.On_Drag -= On_Drag;
        EasyTouch.On_DragEnd -= On_DragEnd;
        EasyTouch.On_SimpleTap -= On_SimpleTap;

        if (UsePinchAndZoom)
        {
            EasyTouch.On_PinchIn -= On_PinchIn;
            EasyTouch.On_PinchOut -= On_PinchOut;
            EasyTouch.On_PinchEnd -= On_PinchEnd;
            EasyTouch.On_Twist -= On_Twist;
            EasyTouch.On_TwistEnd -= On_TwistEnd;
        }
    }

    private void On_SimpleTap(Gesture gesture)
    {
        if (gesture.pickObject == this.gameObject)
            DragObjButtonsManager.Instance.ShowActionButtons(this.gameObject);
    }

    private void On_DragStart(Gesture gesture)
    {
		// The slide animation is stopped on every drag event, even one that picked another object.
		if(slider != null)
		{
			slider.Stop();
		}
		
        if (gesture.pickObject == this.gameObject)
        {
            canDrag = true;
            if (gesture.touchCount == 1)
            {
                // The stored offset keeps the object from jumping under the finger. With the
                // object at (2, 0) and the touch at (3, 1), the offset is (1, 1), so moving the
                // touch to (5, 1) puts the object at (4, 0).
                Vector3 touchPos = gesture.GetTouchToWordlPoint(5.0f, false);
                this.deltaPosition = touchPos - transform.position;
            }
        }
    }

    private void On_Drag(Gesture gesture)
    {
		if(slider != null)
		{
			slider.Stop();
		}
		
	    if (gesture.pickObject == this.gameObject)
        {
            if (gesture.touchCount == 1)
            {
                Vector3 touchPos = gesture.GetTouchToWordlPoint(5.0f, false);
                if (newPivot)
                {
                    this.deltaPosition = touchPos - transform.position;
                    newPivot = false;
                }
                IsDraging = true;
                transform.position = touchPos - deltaPosition;
                // Over the trash the trash opens, and dropping there deletes the sticker.
                readyTrash = TrashObj != null && TrashObj.collider.bounds.Contains(transform.position);
                if (TrashObj != null)
                    TrashObj.GetComponent<tk2dSlicedSprite>().SetSprite(readyTrash ? "trash_open" : "trash_closed");
            }
        }  
    }

    private void On_DragEnd(Gesture gesture)
    {
		if(slider != null)
		{
			slider.Stop();
		}
		
        // IsDraging and canDrag clear only when the ended drag was on this object.
        if (gesture.pickObject == this.gameObject)
        {
            IsDraging = false;
            canDrag = false;
        }

        // readyTrash is set only by this object's own drag, so only the object that was over the
        // trash is destroyed. The trash sprite is closed first.
        if (readyTrash)
        {
            readyTrash = false;
            TrashObj.GetComponent<tk2dSlicedSprite>().SetSprite("trash_closed");
            Destroy(this.gameObject);
        }
    }

    private void On_PinchIn(Gesture gesture)
    {
        if (canDrag)
        {
            // step = deltaTime * deltaPinch / 25, so 0.02 * 50 / 25 = 0.04 per event. x and y
            // shrink by the same step and z is forced to 1. The step is skipped when x would fall
            // to 0.01 or below.
            float displacement = Time.deltaTime * gesture.deltaPinch / 25;
            // Pinching changes transform.localScale, not the sprite or label scale that
            // rescaleCollider and locateButtons read.
            Vector3 currTransformLocalScale = transform.localScale;

            isTwist = true;
            if (currTransformLocalScale.x - displacement > 0.01f)
                transform.localScale = new Vector3(currTransformLocalScale.x - displacement, currTransformLocalScale.y - displacement, 1);
        }
    }

    private void On_PinchOut(Gesture gesture)
    {
        if (canDrag)
        {
            float displacement = Time.deltaTime * gesture.deltaPinch / 25;
            Vector3 currTransformLocalScale = transform.localScale;

            isTwist = true;
            // Growth is skipped when x would reach 3. Only x is tested, and y follows by the same
            // step.
            if (currTransformLocalScale.x + displacement < 3)
                transform.localScale = new Vector3(currTransformLocalScale.x + displacement, currTransformLocalScale.y + displacement, 1);
        }
    }

    private void On_PinchEnd(Gesture gesture)
    {
        isTwist = false;
    }

    private void On_Twist(Gesture gesture)
    {
        if (canDrag)
        {
            isTwist = true;
            // Each twist event rotates the object about z by that event's twistAngle.
            transform.Rotate(new Vector3(0, 0, gesture.twistAngle));
        }
    }

    private void On_TwistEnd(Gesture gesture)
    {
        isTwist = false;
    }
}
