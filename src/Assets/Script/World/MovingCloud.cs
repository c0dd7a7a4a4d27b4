/*
 * Slides along local x at moveSpeed per second, wrapping from world x below -20 back to x 20.
 */
using UnityEngine;

public class MovingCloud : MonoBehaviour 
{
	public float moveSpeed = 0;
	
	void Start()
	{
	}

	void Update()
	{
		transform.Translate(Vector3.right * moveSpeed * Timer.deltaTime);

		if(transform.position.x < -20)
		{		
			Vector3 position = transform.position;
			position.x = 20;
			transform.position = position;
		}
	}
}
