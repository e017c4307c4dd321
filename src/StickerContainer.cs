/*
 * Holds the selection state and layout settings of one sticker, along with a static record of the
 * most recently selected one. Setting selected to true stores this instance in
 * CurrentStickerSelected; setting it false leaves that record unchanged. On start it gives focus
 * to its text input when one is assigned.
 */
using UnityEngine;

public class StickerContainer : MonoBehaviour
{
		[SerializeField]	
		private bool _selected;
		
		public bool selected {
			get {
					return _selected;
			}
			set {
					_selected = value;
					if (_selected == true) {
							StickerContainer.CurrentStickerSelected = this;
					}
			}
		}
		
		/// <summary>
		/// Forwards to selected, so setting either property updates the static record.
		/// </summary>
		public bool Selected {
				get {
						return selected;
				}
				set {
						selected = value;	
				}
		}
		
		private bool canDrag;

		private bool isTwist;

		private bool newPivot;

		public bool IsDraging=false;

		public tk2dSprite sticker;

		private Vector3 deltaPosition;

		// Delete Button
		public GameObject deleteButton;

		// Rotate Button
		public GameObject rotateButton;
		
		public bool isText;
		
		public tk2dUITextInput textInput;
		
		public float zoffset;
		
		/// <summary>
		/// Static, so all stickers share one value, which starts at -20.
		/// </summary>
		public static float zoffsetAccum = -20;
		
		public static StickerContainer CurrentStickerSelected;

		void Start ()
		{
				if (textInput != null) {
						textInput.SetFocus ();
				}
		}

}
