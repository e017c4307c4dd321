/*
 * Shows a clock and sweeps its hand through targetAngle degrees over duration seconds. It then
 * shrinks the clock and runs the callback, if any, once.
 */
using UnityEngine;

public class ClockTimerAnimation : MonoBehaviour {
	
	[SerializeField]
	private Transform clockPoint;	
	
	[SerializeField]
	private float duration = 3f;
	
	[SerializeField]	
	private float initialAngle = 90f;
	
	[SerializeField]
	private float targetAngle = 360f;
	
	[SerializeField]
	private bool isClockWise = true;
	
	private SimpleEvent callback;
	private bool isPlaying;
	private float timer;
	
	public void PlayAnimation(SimpleEvent callback)
	{
		if(!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
		
		// Calling again while running restarts the timer and replaces the pending callback.
		this.callback = callback;
		BasicAnimation.Instance.Scale(transform, new Vector3(1f, 1f, 1f), 10f);
		timer = 0f;
		isPlaying = true;
	}
	
	void Update()
	{
		if(isPlaying)
		{
			timer += Time.deltaTime;
			Vector3 euler = clockPoint.localEulerAngles;
			// With the defaults at 1.5 s, the angle is 1.5 * 360 / 3 negated, plus 90, which gives
			// -90. timer is not clamped, so the final frame can land slightly past the end angle.
			euler.z = timer * targetAngle / duration * (isClockWise? -1: 1) + initialAngle;
			clockPoint.localEulerAngles = euler;
			
			if(timer >= duration)
			{
				isPlaying = false;
				BasicAnimation.Instance.Scale(transform, Vector3.zero, 10f);
				if(callback != null)
				{
					callback();
				}
			}
		}
	}
}
