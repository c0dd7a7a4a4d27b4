/*
 * Walks the object back and forth. Update runs a three-state machine: walking moves along local
 * right with a sine wobble on local forward until a random leg length is covered, then turns 180
 * degrees, restores the start height and enters Stay; after stayTime seconds Stay resumes in the
 * walking state opposite the one that ended.
 */
using UnityEngine;

public class MoveLeftRight : MonoBehaviour 
{
	public float jumpHeight = 0.5f;
	public float moveSpeed = 1;
	public float minDistance = 2;
	public float maxDistance = 3;
	public float stayTime = 2;

	// current moving direction
    private enum State {
        GoLeft,
		GoRight,
		Stay
	}

	private State state;
	private State prevState;
	/// <summary>
	/// Length walked this leg; reset to 0 at each turn, it also sets the wobble phase, so every leg
	/// starts at sin(0) = 0.
	/// </summary>
	private float distance;
	private float distanceToChange;
	private float lastTime;
	private float defaultYPosition;

    /// <summary>
    /// Init the Mover!
    /// </summary>
	void Start () 
	{
		// Float Random.Range can return either bound, so with the defaults each leg is 2 to 3
		// units long.
		distanceToChange = Random.Range(minDistance, maxDistance);
		
		// set default state
		state = State.GoRight;
		
		// used in case y-position is changed
		defaultYPosition = transform.position.y;
	}
	
	/// <summary>
	/// Both walking states translate along local right; the 180-degree turn at each leg end
	/// reverses that axis in world space, which is what sends GoLeft and GoRight opposite ways.
	/// </summary>
	void Update () 
	{
		// handle different states
		switch (state)
		{
            // walking left
            case State.GoLeft:
            {
                // move itself
                transform.Translate(Vector3.right * Timer.deltaTime * moveSpeed);
                // One wobble cycle spans 2π/50 ≈ 0.126 units of walked distance, whatever
                // moveSpeed is.
                transform.Translate(Vector3.forward * Timer.deltaTime * 0.5f * Mathf.Sin(distance * 50.0f));

                distance += Timer.deltaTime * moveSpeed;
                if (distance > distanceToChange)
                {
                    prevState = State.GoLeft;
                    state = State.Stay;
                    lastTime = Time.time;
                    distance = 0;
                    distanceToChange = Random.Range(minDistance, maxDistance);

                    // flip 180 degrees
                    transform.RotateAround(transform.position, Vector3.up, 180);

                    // maintain ypos 
                    Vector3 pos = transform.position;
                    pos.y = defaultYPosition;
                    transform.position = pos;
                }

                break;
            }
			
			// walking right
			case State.GoRight:
            {
                // move itself
                transform.Translate(Vector3.right * Timer.deltaTime * moveSpeed);
                transform.Translate(Vector3.forward * Timer.deltaTime * 0.5f * Mathf.Sin(distance * 50.0f));

                distance += Timer.deltaTime * moveSpeed;
                if (distance > distanceToChange)
                {
                    prevState = State.GoRight;
                    state = State.Stay;
                    lastTime = Time.time;
                    distance = 0;
                    distanceToChange = Random.Range(minDistance, maxDistance);

                    // flip 180 degrees
                    transform.RotateAround(transform.position, Vector3.up, 180);

                    // maintain ypos 
                    Vector3 pos = transform.position;
                    pos.y = defaultYPosition;
                    transform.position = pos;
                }

                break;
            }
			
			// stay
			case State.Stay:
            {
                // Example: a leg ending as GoRight sets prevState GoRight, so after the pause the
                // object walks as GoLeft.
                if (Time.time > lastTime + stayTime)
                {
                    // if stay is over then return to the previous state
                    // GoLeft --> GoRight
                    // GoRight --> GoLeft
                    state = (prevState == State.GoLeft) ? State.GoRight : State.GoLeft;
                }
                
                break;
            }
		}
    }
}
