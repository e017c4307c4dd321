/*
 * Lets a touch drag a sticker and toggles its selection on tap; it moves the container object and
 * shows the delete and rotate buttons while the sticker is selected. Start caches the sprite, the
 * container's StickerContainer, and the starting sprite scale and collider size, then places the
 * buttons at the sprite's corners. A drag start records the grab offset. Each drag step moves the
 * container and makes it the selected sticker in EndGameManager, and Update shows or hides the
 * buttons from that selection every frame.
 */
using UnityEngine;

public class StickerDrag : MonoBehaviour
{
		private bool canDrag;

		private bool isTwist;

		private bool newPivot;

		public bool IsDraging=false;

		private Vector3 deltaPosition;

		// Container gameobject
		public GameObject container;

		// Delete Button
		public GameObject deleteButton;

		// Rotate Button
		public GameObject rotateButton;
	
		private StickerContainer sc;
	
		public tk2dSprite sp;
	
		private float origXScale;
	
		private float origYScale;
	
		/// <summary>
		/// SpriteScaleInitial and colliderScaleInitial are the ratios rescaleCollider uses to keep
		/// the collider in step with the sprite.
		/// </summary>
		private Vector2 SpriteScaleInitial;
	
		private Vector2 colliderScaleInitial;
	
		private BoxCollider boxCollider;
	
		public float zoffset;
	
		void OnEnable ()
		{
				EasyTouch.On_DragStart += On_DragStart;
				EasyTouch.On_Drag += On_Drag;
				EasyTouch.On_DragEnd += On_DragEnd;
				EasyTouch.On_SimpleTap += On_SimpleTap;
		}
	
		/**
        *  @brief  Unsubscribe to the events
        **/
		void UnsubscribeEvent ()
		{
				EasyTouch.On_DragStart -= On_DragStart;
				EasyTouch.On_Drag -= On_Drag;
				EasyTouch.On_DragEnd -= On_DragEnd;
				EasyTouch.On_SimpleTap -= On_SimpleTap;
		}
	
		void Update ()
		{
				// sc is set in Start, which runs before the first Update.
				if (sc.selected == true) {
						deleteButton.SetActive (true);
						rotateButton.SetActive (true);
				} else { 
						deleteButton.SetActive (false);
						rotateButton.SetActive (false);
				}
		}
	
		void Start ()
		{
				sp = GetComponent<tk2dSprite> ();
				sc = container.GetComponent<StickerContainer> ();
				locateButtons ();
				origXScale = sp.scale.x;
				origYScale = sp.scale.y;
				SpriteScaleInitial = new Vector2 (sp.scale.x, sp.scale.y);
				boxCollider = sp.GetComponent<BoxCollider> ();
				colliderScaleInitial = new Vector2 (boxCollider.size.x, boxCollider.size.y);
		}
	
		public void rescaleCollider ()
		{
				// The collider grows in proportion to the sprite scale. With a starting scale of 1
				// and a collider width of 2, a scale of 1.5 gives a width of 3; the depth is
				// always set to 2.
				float newXsize = sp.scale.x * colliderScaleInitial.x / SpriteScaleInitial.x;
				float newYsize = sp.scale.y * colliderScaleInitial.y / SpriteScaleInitial.y;
				boxCollider.size = new Vector3 (newXsize, newYsize, 2);
		}
	
		public void locateButtons ()
		{
				// Puts the delete button at the top-left corner and the rotate button at the
				// bottom-right corner of the scaled sprite; both take the delete button's z.
				Bounds b = sp.CurrentSprite.GetBounds ();
				deleteButton.transform.localPosition = new Vector3 (-b.extents.x * sp.scale.x, b.extents.y * sp.scale.y, deleteButton.transform.localPosition.z);
				rotateButton.transform.localPosition = new Vector3 (b.extents.x * sp.scale.x, -b.extents.y * sp.scale.y, deleteButton.transform.localPosition.z);
		}
	
		void OnDisable ()
		{
				UnsubscribeEvent ();
		}
	
		void OnDestroy ()
		{
				UnsubscribeEvent ();
		}
	
		private void On_DragStart (Gesture gesture)
		{
				if (gesture.pickObject == gameObject) {
						canDrag = true;
						if (gesture.touchCount == 1) {
								// Projects the touch to a world point at depth 5 and keeps its
								// offset from the sprite, so the sticker does not jump to the
								// finger.
								Vector3 position = gesture.GetTouchToWordlPoint (5f, false);
								deltaPosition = position - transform.position;
								
						}
				}
		}
	
		private void On_Drag (Gesture gesture)
		{
				if (gesture.pickObject == gameObject) {
						if (gesture.touchCount == 1) {
								Vector3 position = gesture.GetTouchToWordlPoint (5f, false);
								// not quite semantically correct, but if the sprite container just got hit
								// we need to reset the deltaPosition
								if (newPivot) {
										deltaPosition = position - transform.position;
										newPivot = false;
								}
								IsDraging = true;
								// Deselects the previously selected sticker first, so only one
								// shows its buttons.
								if (EndGameManager.currentSelectedSticker != null)
										EndGameManager.currentSelectedSticker.selected = false;
								sc.selected = true;
								EndGameManager.currentSelectedSticker = sc;
								
								
								// Subtracting the grab offset keeps the same sprite point under
								// the finger; z is then forced to the container's negated zoffset.
								container.transform.position = position - deltaPosition;
								container.transform.position = new Vector3 (container.transform.position.x, container.transform.position.y, -sc.zoffset);								
						}
				}
		}
	
		private void On_DragEnd (Gesture gesture)
		{
				if (gesture.pickObject == gameObject) {
						canDrag = IsDraging = false;
				}
		}
	
		private void On_PinchEnd (Gesture gesture)
		{
				Debug.Log ("On_PinchEnd");
				isTwist = false;
		}
	
		private void On_SimpleTap (Gesture gesture)
		{
				if (gesture.pickObject == gameObject) {
					// A tap on a selected sticker deselects it unless a twist is in progress;
					// otherwise the previous selection is cleared and this sticker becomes
					// selected.
					if (sc.selected == true) {
							if (!isTwist) {
								sc.selected = false;		
							}
					} else {
						if (EndGameManager.currentSelectedSticker != null)
						EndGameManager.currentSelectedSticker.selected = false;
						sc.selected = true;
						EndGameManager.currentSelectedSticker = sc;	
					}
				}
		}
}
