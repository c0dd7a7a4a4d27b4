/*
 * Idle behaviour for a friend that switches between pausing and taking a short random step. It
 * changes to following once the monster comes within sight range. A timer gates each switch, and
 * its delay is reset after every step or pause.
 */
using UnityEngine;
public class FriendWanderer : Friend {

	public float wanderInterval = 1.2f;
	private TimedAction myWanderTimer;
	private bool myIsWandering = false;
	protected override void UpdateIdle()
	{
		if (CheckIsAlive())
		{
			if (IsTargetInRange(myMonster, sightRange))
			{
				state = Friend.State.Follow;
			}
			else if (myWanderTimer.Ready (Timer.deltaTime)) {
				if (myIsWandering)
				{
					// The integer overload of Random.Range excludes the upper bound, so rand is 0
					// to 3: 0 steps back, 1 steps forward, 3 steps right, and 2 falls through to
					// left.
					int rand = Random.Range(0, 4);
					if (rand == 0)
					{
						StartWander(-transform.forward, 0.5f * wanderInterval);
					}
					else if (rand == 1)
					{
						StartWander(transform.forward, 0.2f * wanderInterval);
					}
					else if (rand == 3){
						StartWander(transform.right, wanderInterval);
					}
					else
					{
						StartWander(-transform.right, wanderInterval);
					}
				}
				else {
					myController.StopMove();
					myWanderTimer.delay = wanderInterval;
				}
				myIsWandering = !myIsWandering;
			}
		}
	}

	protected void Start()
	{
		base.Start ();
		// UpdateIdle reads this timer, so it needs Start to have run first.
		myWanderTimer = new TimedAction (wanderInterval);
	}

	private void StartWander(Vector3 direction, float delay)
	{
		MoveTo(transform.position + direction);
		myWanderTimer.delay = delay;
	}
}
