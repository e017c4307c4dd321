/*
 * Eases a transform's local scale toward InitialScale or DesiredScale. It stops within
 * SensitivityToStop and then runs an optional one-shot callback. The Scale methods set the target
 * and enable the component, Update moves the scale, and Stop or Pause disable it again.
 */
using UnityEngine;

public class SimpleScaleAnimation : MonoBehaviour
{
		public float Speed = 1.0f;

		public Vector3 InitialScale = Vector3.zero;
               
		public Vector3 DesiredScale = Vector3.zero;

		public float SensitivityToStop = 0.01f;
		
		public bool PlayOnStart;
		
		private SimpleEvent callback;
		
		private Transform ownTransform;
               
		private Vector3 targetScale = Vector3.zero;
		
		private bool isPlaying;
		
		public bool IsPlaying {
				get {
						return isPlaying;
				}
		}
               
		void OnEnable ()
		{
				if (ownTransform == null) {
						ownTransform = this.transform;
				}
		}
               
		// Use this for initialization
		void Start ()
		{
				if (PlayOnStart) {
						ScaleToDesiredPos ();
				}
		}
               
		// Update is called once per frame
		void Update ()
		{
				if (!isPlaying)
						return;
        
				// Each frame covers the fraction deltaTime times Speed of the remaining gap, so
				// the motion slows near the end. At Speed 6 and 60 fps that is a tenth of the gap
				// per frame; a fraction of 1 or more snaps straight to the target.
				ownTransform.localScale = Vector3.Lerp (ownTransform.localScale, 
                                                        targetScale, 
                                                        Time.deltaTime * Speed);
                              
				// The easing only approaches the target, so this threshold is what ends the
				// animation.
				if (Vector3.Distance (ownTransform.localScale, targetScale) <= SensitivityToStop) {
						Stop ();
				}
		}
		
		/// <summary>
		/// Gets the percentage of completeness
		/// </summary>
		/// <returns>
		/// The percentage.
		/// </returns>
		public float GetPercentage ()
		{
				// Distance to DesiredScale times 100: a gap of 0.5 gives 50, and reaching the
				// scale gives 0.
				return Vector3.Distance (ownTransform.localScale, DesiredScale) * 100;
		}

		public void Pause ()
		{
				// Disables the component without running or clearing the callback, so a later Stop
				// still fires it.
				isPlaying = enabled = false;
		}

		public void Stop ()
		{
				isPlaying = enabled = false;

				if (callback != null) {
						callback.Invoke ();
						callback = null;
				}
		}

		public void ScaleToInitialPos (SimpleEvent callback)
		{
				this.callback = callback;
				ScaleToInitialPos ();
		}

		public void ScaleToInitialPos ()
		{
				targetScale = InitialScale;
				// Setting enabled to true restarts Update; OnEnable caches the transform if it is
				// not cached yet.
				isPlaying = enabled = true;
		}
		
		public void ScaleToDesiredPos (SimpleEvent callback)
		{
				this.callback = callback;
				ScaleToDesiredPos ();
		}
		
		public void ScaleToDesiredPos ()
		{
				targetScale = DesiredScale;
				isPlaying = enabled = true;
		}
}
