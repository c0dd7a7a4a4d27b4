/*
 * Drops enemies from a pool at a fixed interval while this object's x stays within [minX, maxX].
 * Start makes maxDropped copies of droppedEnemy and parks them out of view. Update counts down the
 * interval and calls DropEnemy, which wakes the next inactive copy at this position plus
 * dropOffset. A game-clear or game-over message nulls droppedEnemy, which stops all further drops.
 * FlyOut slides the object 10 units sideways, and OnAnimationEnd then destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

public class AerialEnemy : MonoBehaviour
{
	public enum Dir
	{
		Left, Right
	}

	public Enemy droppedEnemy;
	public int maxDropped;
	public float dropInterval;
	public Vector3 dropOffset;

	public float minX = -6.5f;
	public float maxX = 6.5f;
	
	/// <summary>
	/// Fixed-size pool built once in Start and reused, so no enemy is created after startup.
	/// </summary>
	private List<Enemy> myEnemyPool;
	private TimedAction myInterval = new TimedAction();
	/// <summary>
	/// Index of the last slot used; DropEnemy starts its search from the slot after it.
	/// </summary>
	private int objectCtr;

	private void OnEnable()
	{
		Messenger.Listen(typeof(GameClearMessage), OnGameClear);
		Messenger.Listen(typeof(GameOverMessage), OnGameOver);
	}
	
	private void OnDisable()
	{
		Messenger.Remove(typeof(GameClearMessage), OnGameClear);
		Messenger.Remove(typeof(GameOverMessage), OnGameOver);
	}
	
	private void OnGameClear(Message message)
	{
		GameEnd();
	}
	
	private void OnGameOver(Message message)
	{
		GameEnd();
	}
	
	private void GameEnd()
	{
	   // Clearing the prefab makes both the Update check and the DropEnemy guard fail, so dropping
	   // stops for good.
	   droppedEnemy = null;
	}

	private void Start()
	{
		myEnemyPool = new List<Enemy>(maxDropped);
		objectCtr = 0;
		for (int i = 0; i < maxDropped; ++i)
		{
			myEnemyPool.Add((Enemy)Instantiate(droppedEnemy));
			myEnemyPool[i].Reset();
			Vector3 position = myEnemyPool[i].transform.position;
			// Each copy waits at y = -100 until Wake moves it into place.
			position.y = -100f;
			myEnemyPool[i].transform.position = position;
		}
		StartTiming();
	}

	private void Update()
	{
        if (droppedEnemy)
        {
            Vector3 position = this.transform.position;

            if (position.x >= this.minX)
            {
                if (this.transform.position.x <= this.maxX)
                {
                    // When the timer reports ready, one enemy drops and the interval starts again.
                    if (myInterval.Ready(Timer.deltaTime))
                    {
                        DropEnemy();
                        StartTiming();
                    }
                }
            }
        }
	}

	private void FlyOut(Dir dir)
	{
	    PositionAnimator anim = this.GetComponent<PositionAnimator>();
	    if (anim == null)
	    {
	        anim = this.gameObject.AddComponent<PositionAnimator>();
	    }
		// Moves 10 units along x, which is negative for Left.
		Vector3 destination = this.transform.position + (dir == Dir.Left ? -Vector3.right : Vector3.right)*10f;
		anim.StartFixedDurationAnimation(destination, 1f);
	}

	private void OnAnimationEnd()
	{
		Destroy(this.gameObject);
	}

	private void StartTiming()
	{
		myInterval.Reset(dropInterval);
		myInterval.active = true;
	}

	private void DropEnemy()
	{
	    if (droppedEnemy == null)
	    {
	        return;
	    }
		
		int initial = objectCtr;
	    // The counter moves forward at least once and wraps to 0. For example, with maxDropped 3,
	    // a start of 0, slot 1 active and slot 2 inactive, the search stops at 2.
	    do
	    {		
			objectCtr++;		
			if (objectCtr >= maxDropped)
			{
				objectCtr = 0;
			}		
 		} while (myEnemyPool[objectCtr].IsActive() && objectCtr != initial);
 		
 		// With more than one slot, coming back to the start means no other slot was free. With a
 		// single slot, it drops only if that enemy is inactive.
 		if ((objectCtr == initial && maxDropped > 1) || (maxDropped == 1 && myEnemyPool[objectCtr].IsActive()))
 		{
 			return;
 		}	
 		
 		if (myEnemyPool[objectCtr].IsActive() == false)	
 		{
 		       Vector3 scale = myEnemyPool[objectCtr].transform.localScale;
           
                // The enemy faces the opposite way from this object's x scale sign.
                if (this.transform.localScale.x > 0)
                {
				    scale.x = -Mathf.Abs(scale.x);
                }
                else
                {
                    scale.x = Mathf.Abs(scale.x);
                }
				
 				myEnemyPool[objectCtr].transform.localScale = scale;
   			 	myEnemyPool[objectCtr].Wake(this.transform.position + dropOffset);
  		}
	}
}
