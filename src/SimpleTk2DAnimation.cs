/*
 * Cycles a tk2d sprite through named frames on a repeating timer. Play starts the timer,
 * changeSprite shows the current frame and wraps the index, and Stop cancels the timer and shows
 * the first frame.
 */
using UnityEngine;

public class SimpleTk2DAnimation : MonoBehaviour
{
		[SerializeField]
		private string[] frames;
		
		private tk2dBaseSprite sprite;

		private int currentFrame;

		[SerializeField]
		private float speed = 0.15f;

		void Start ()
		{
				sprite = this.GetComponent<tk2dBaseSprite> ();
		}

		public void Play ()
		{
				// The first frame change runs at once, then every speed seconds.
				InvokeRepeating ("changeSprite", 0, speed);
		}

		public void Stop ()
		{
				// currentFrame is not reset, so the next Play resumes the cycle where it stopped.
				CancelInvoke ("changeSprite");
				//reset to first sprite
				sprite.SetSprite (frames [0]);
		}

		void changeSprite ()
		{
				sprite.SetSprite (frames [currentFrame]);

				currentFrame++;
				// With three frames, the index runs 0, 1, 2, 0.
				if (currentFrame > frames.Length - 1) {
						currentFrame = 0;					
				}
		}
}
