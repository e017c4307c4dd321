/*
 * Moves its object forward along local z at 0.8 units per second, destroying it after two
 * real-time seconds.
 */
using UnityEngine;

public class Bullet : MonoBehaviour 
{
	float startTime;
	
	void Start () 
	{
		startTime = Time.realtimeSinceStartup;
	}
	
	void Update () 
	{
		if(Time.realtimeSinceStartup - startTime < 2f)
		{
			transform.Translate(new Vector3(0f, 0f, 1f) * 0.8f * Time.deltaTime);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
