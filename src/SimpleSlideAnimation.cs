/*
 * Moves a transform between InitialPosition and DesiredPosition, in world or local space, with an
 * easing step or a constant-speed step chosen by Type. The Slide methods set the target, store the
 * full offset for linear steps, and enable the component. Update steps the position and, once
 * within SensitivityToStop, calls EndAnimation. For default types that stops and runs the optional
 * callback; for loop types it jumps back to InitialPosition and slides again.
 */
using UnityEngine;

public class SimpleSlideAnimation : MonoBehaviour
{	
		public float Speed = 1;

		public Vector3 InitialPosition = Vector3.zero;
               
		public Vector3 DesiredPosition = Vector3.zero;

		public float SensitivityToStop = 0.01f;
		
		public AnimationType Type;
		
		public bool SlideOnStart;
		
		public bool UseLocalPosition;
		
		private SimpleEvent callback;
		
		private Transform ownTransform;
               
		/// <summary>
		/// transformPos holds the current position in whichever space UseLocalPosition selects.
		/// </summary>
		private Vector3 targetPos = Vector3.zero, transformPos = Vector3.zero;
               
		/// <summary>
		/// Offset from the start point to the target, taken when a slide begins; only the linear
		/// step size depends on it.
		/// </summary>
		private Vector3 directionTarget = Vector3.zero;
		
		private bool isSliding;
		
		void OnEnable ()
		{
				if (ownTransform == null) {
						ownTransform = this.transform;
				}
		}
               
		// Use this for initialization
		void Start ()
		{
				if (SlideOnStart) {
						SlideToDesiredPos ();
				}
		}
               
		// Update is called once per frame
		void Update ()
		{
				if (!isSliding)
						return;
        
				transformPos = UseLocalPosition ? ownTransform.localPosition : ownTransform.position;
        
				switch (Type) {
				case AnimationType.Default_EasyOut:
				case AnimationType.Loop_EasyOut:
						// Covers the fraction deltaTime times Speed of the remaining gap each
						// frame, so the slide slows as it nears the target.
						transformPos = Vector3.Lerp (transformPos, 
				                                     targetPos, 
				                                     Time.deltaTime * Speed);
						break;
				case AnimationType.Default_Linear:
				case AnimationType.Loop_Linear:
						// directionTarget is the whole offset from the start, so a linear slide
						// takes about 1/Speed seconds whatever its length. A 4-unit offset at
						// Speed 2 moves 8 units per second for half a second. The last step stops on
						// the target instead of passing it, so the stop test below is met.
						transformPos = Vector3.MoveTowards (transformPos, targetPos, directionTarget.magnitude * Time.deltaTime * Speed);
						break;
				}
               
				if (UseLocalPosition) {
						ownTransform.localPosition = transformPos;    
				} else {
						ownTransform.position = transformPos;    
				}
                
				// If a slide starts on its target, directionTarget is zero and linear steps do not
				// move, but the distance is already within the threshold, so the slide ends on the
				// first frame.
				if (Vector3.Distance (transformPos, targetPos) <= SensitivityToStop) {
						EndAnimation ();            
				}
		}
		
		private void EndAnimation ()
		{
				switch (Type) {
				case AnimationType.Default_EasyOut:
				case AnimationType.Default_Linear:
						Stop ();
						break;
				// A loop always restarts toward DesiredPosition, even after SlideToInitialPos, and
				// never calls Stop. Any callback therefore waits until Stop is called directly.
				case AnimationType.Loop_EasyOut:
				case AnimationType.Loop_Linear:
					
						if (UseLocalPosition) {
								ownTransform.localPosition = InitialPosition;    
						} else {
								ownTransform.position = InitialPosition;    
						}
						SlideToDesiredPos ();
						break;
				}
		}
		
		public void Stop ()
		{
				// Disabling the component stops Update; the callback is cleared after it runs, so
				// it fires once.
				isSliding = enabled = false;

				if (callback != null) {
						callback.Invoke ();
						callback = null;
				}
		}
		
		public void SlideToInitialPos (SimpleEvent callback)
		{
				this.callback = callback;
				SlideToInitialPos ();
		}
		
		public void SlideToInitialPos ()
		{
				targetPos = InitialPosition;
				
				isSliding = enabled = true;
		
				// The offset is measured in the same space that Update reads, so the linear step
				// size matches the path.
				if (UseLocalPosition) {
						directionTarget = targetPos - ownTransform.localPosition;  
				} else {
						directionTarget = targetPos - ownTransform.position;  
				}
		}
		
		public void SlideToDesiredPos (SimpleEvent callback)
		{
				this.callback = callback;
				SlideToDesiredPos ();
		}
		
		public void SlideToDesiredPos ()
		{
				targetPos = DesiredPosition;
				isSliding = enabled = true;

				if (UseLocalPosition) {
						directionTarget = targetPos - ownTransform.localPosition;  
				} else {
						directionTarget = targetPos - ownTransform.position;  
				}
		}
}
