/*
 * Fades the alpha of a tk2dSprite, or else of the renderer material's _TintColor, down to zero or
 * back up over time. An optional callback runs once when a fade ends. FadeOut and FadeIn pick the
 * target and its start alpha and raise a flag. Update then advances a 0-to-1 parameter and writes
 * the interpolated alpha each frame through Fading.
 */
using UnityEngine;

public class SimpleAlphaAnimation : MonoBehaviour
{
		public float Speed = 1.0f;

		/// <summary>
		/// Grows by deltaTime times Speed each frame. At Speed 2 and 60 frames per second it gains
		/// about 0.033 per frame and reaches 1 after about half a second.
		/// </summary>
		private float tParam;
		
		private float Alpha;		
		
		/// <summary>
		/// This is 1 for tk2d sprites, or else the material alpha when the fade starts. A fade-out
		/// starts from it and a fade-in ends on it.
		/// </summary>
		private float InitialAlpha;
		
		public bool FadeOutOnStart;
		
		private bool isFadingIn, isFadingOut;
		
		private SimpleEventSender callback;
		
		/// <summary>
		/// Freezes the alpha where it is without clearing the fade flags; only FadeOut and FadeIn
		/// clear it, and both restart tParam from 0.
		/// </summary>
		private bool stop;

		void Start ()
		{
				if (FadeOutOnStart) {
					FadeOut ();
				}
		}
		
		// Update is called once per frame
		void Update ()
		{
				if (!(isFadingIn || isFadingOut) || stop)
					return;

				// If both flags are set, as after FadeIn is called during a fade-out, this branch
				// wins and the fade-out carries on.
				if (isFadingOut) {
						if (tParam < 1.0f)
								tParam += Time.deltaTime * Speed;
						Alpha = Mathf.Lerp (InitialAlpha,
				                            0.0f,
				                            tParam); 

						// Alpha hits exactly 0 once tParam passes 1. The callback is cleared after
						// it runs, so it fires once per fade.
						if (Alpha == 0.0f) {
								Fading ();
								isFadingOut = false;
								if (callback != null) {
										callback.Invoke (this.gameObject);
										callback = null;
								}
						} else {
								Fading ();
						}
				} else if (isFadingIn) {
						if (tParam < 1.0f)
								tParam += Time.deltaTime * Speed;
			
						Alpha = Mathf.Lerp (0.0f,
				                            InitialAlpha,
				                            tParam); 
			
						// Lerp clamps tParam at 1, so this test holds once the result equals
						// InitialAlpha exactly.
						if (Alpha == InitialAlpha) {
								Fading ();
								isFadingIn = false;
								if (callback != null) {
										callback.Invoke (this.gameObject);
										callback = null;
								}
						} else {
								Fading ();
						}
				}
		}
		
		public void Stop ()
		{
				stop = true;
		}

		public void FadeOut (SimpleEventSender callback)
		{
				this.callback = callback;
				FadeOut ();
		}

		public void FadeOut ()
		{
				stop = false;
				tParam = 0.0f;
			
				// When neither a tk2dSprite nor a renderer material is found, no flag is set and
				// Update stays idle. Any callback passed to the overload then stays stored for a
				// later fade.
				if (this.GetComponent<tk2dSprite> () != null) {
					InitialAlpha = 1;
					isFadingOut = true;
				} else if (this.renderer != null && this.renderer.material != null) {
					InitialAlpha = this.renderer.material.GetColor ("_TintColor").a;
					isFadingOut = true;
				}
		}

		public void FadeIn (SimpleEventSender callback)
		{
				this.callback = callback;
				FadeIn ();
		}

		public void FadeIn ()
		{
				stop = false;
				tParam = 0.0f;
		
				if (this.GetComponent<tk2dSprite> () != null) {
					InitialAlpha = 1;
					isFadingIn = true;
				} else if (this.renderer != null && this.renderer.material != null) {
					InitialAlpha = this.renderer.material.GetColor ("_TintColor").a;
					isFadingIn = true;
				}
		}
		
		/// <summary>
		/// Sets alpha to 1, not to InitialAlpha, and cancels both fades; the stop flag and any
		/// stored callback are left as they are.
		/// </summary>
		public void ResetToIntialAlpha ()
		{
				if (this.GetComponent<tk2dSprite> () != null) {
					Color color = this.GetComponent<tk2dSprite> ().color;
					color.a = 1;
					this.GetComponent<tk2dSprite> ().color = color;
				} else if (this.renderer != null && this.renderer.material != null) {
					Color color = this.renderer.material.GetColor ("_TintColor");
					color.a = 1;
					this.renderer.material.SetColor ("_TintColor", color);
				}
			
				tParam = 0.0f;
				isFadingIn = isFadingOut = false;
		}
		
		/// <summary>
		/// Same as ResetToIntialAlpha but with the given alpha.
		/// </summary>
		public void ResetAlpha (float alpha)
		{
			if (this.GetComponent<tk2dSprite> () != null) {
					Color color = this.GetComponent<tk2dSprite> ().color;
					color.a = alpha;
					this.GetComponent<tk2dSprite> ().color = color;
				} else if (this.renderer != null && this.renderer.material != null) {
					Color color = this.renderer.material.GetColor ("_TintColor");
					color.a = alpha;
					this.renderer.material.SetColor ("_TintColor", color);
				}
			
				tParam = 0.0f;
				isFadingIn = isFadingOut = false;
		}

		/// <summary>
		/// Replaces only the alpha and keeps the current red, green and blue.
		/// </summary>
		private void Fading ()
		{
				if (this.GetComponent<tk2dSprite> () != null) {
					Color color = this.GetComponent<tk2dSprite> ().color;
					this.GetComponent<tk2dSprite> ().color = new Color (color.r, color.g, color.b, Alpha);
					} else if (this.renderer != null && this.renderer.material != null) {
					Color color = this.renderer.material.GetColor ("_TintColor");
					this.renderer.material.SetColor ("_TintColor", new Color (color.r, color.g, color.b, Alpha));

				}

		}

}
