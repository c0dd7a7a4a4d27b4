/*
 * Scripted event that turns on the fakeBomber object and waits until its x position is no greater
 * than the target's. It then drops three bombs over the target and ends the event two seconds
 * later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventDropBomb : EventBase
{
    public VerticalBombEnemy bombPrefab;
    public Transform target;
    public GameObject fakeBomber;

    public override IEnumerator StartEvent()
    {
        yield return 0;
        fakeBomber.gameObject.active = true;
        while (fakeBomber.transform.position.x > target.position.x)
            yield return 0;

        for (int i = 0; i < 3; ++i)
        {
            // Each bomb spawns three units above the target with the prefab's rotation; the three
            // bombs are 0.1 seconds apart.
            Instantiate(bombPrefab, target.position + Vector3.up*3, bombPrefab.transform.rotation);
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(2.0f);
        EndEvent();
    }
}
