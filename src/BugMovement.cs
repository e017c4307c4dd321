/*
 * Makes an object wander by easing toward a random point in a rectangle around where it started,
 * then picking a new point whenever it gets within 3 units.
 */
using UnityEngine;

public class BugMovement : MonoBehaviour 
{
	private Transform ownTransform;

	public float MinX = -10f;
	public float MaxX = 10f;
	public float MinY = -10f;
	public float MaxY = 10f;
	public float Speed = 10f;

	private Vector3 initialPosition = Vector3.zero;
	private Vector3 position = Vector3.zero;
	private Vector3 targetPos = Vector3.zero;

	void Start ()
	{
		ownTransform = transform;
		initialPosition = ownTransform.position;
		targetPos = ownTransform.position;				
		targetPos.x = Random.Range (initialPosition.x + MinX, initialPosition.x + MaxX);
		targetPos.y = Random.Range (initialPosition.y + MinY, initialPosition.y + MaxY);
	}

	void Update ()
	{
		// Lerp with t = deltaTime * Speed covers a fixed share of the remaining gap each frame.
		// For example, 0.016 * 10 covers 16%, so motion slows near the target. z never changes.
		ownTransform.position = Vector3.Lerp (ownTransform.position, targetPos, Time.deltaTime * Speed);
		
		if (Vector3.Distance (ownTransform.position, targetPos) < 3f)
		{
			targetPos.x = Random.Range (initialPosition.x + MinX, initialPosition.x + MaxX);
			targetPos.y = Random.Range (initialPosition.y + MinY, initialPosition.y + MaxY);
		}
    }

	/// <summary>
	/// Bounces t between min and max. With min 2 and max 5, t = 6 gives 2 + PingPong(4, 3) = 4.
	/// </summary>
	public float PingPong(float t, float max, float min){
		return min + Mathf.PingPong(t - min, max - min);
	} 
}
