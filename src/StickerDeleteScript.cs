/*
 * Destroys its sticker container when this object is the one picked by an EasyTouch simple tap.
 */
using UnityEngine;

public class StickerDeleteScript : MonoBehaviour
{
		public GameObject stickerContainer;
	
		void OnEnable ()
		{
				EasyTouch.On_SimpleTap += On_SimpleTap;
		}
	
		void OnDisable ()
		{
				EasyTouch.On_SimpleTap -= On_SimpleTap;
		}
	
		void OnDestroy ()
		{
				// OnDestroy removes the handler again; removing a handler that is not subscribed
				// leaves the event unchanged.
				EasyTouch.On_SimpleTap -= On_SimpleTap;
		}
	
		private void On_SimpleTap (Gesture gesture)
		{
				if (gesture.pickObject == gameObject)
						Destroy (stickerContainer);
		}
}
