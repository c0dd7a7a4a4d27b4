/*
 * Runs a chain of scripted events stored as children named "0", "1", "2" and so on. Start collects
 * each active child's EventBase, disables them all and starts the first one. Each event's
 * coroutine runs on this component. When an event ends, ScriptedEventManager sends
 * IncrementAndStartNext upward, which enables and starts the next event in the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScriptedEventCounter : MonoBehaviour
{
    private int myCounter;
    private List<EventBase> myEventObjects = new List<EventBase>();

    public int GetCounter()
    {
        return myCounter;
    }

    public void SetToAndStart(int counter)
    {
        myCounter = counter;
        StartCurrentEvent();
    }

    /// <summary>
    /// The counter indexes the collected list, not child names; the first counter events are
    /// deactivated.
    /// </summary>
    public void SkipEventsBefore(int counter)
    {
        for (int i = 0; i < counter; ++i)
        {
            myEventObjects[i].gameObject.active = false;
        }
    }

    public void IncrementAndStartNext()
    {
        myCounter++;
        StartCurrentEvent();
    }

    public List<EventBase> GetEventList()
    {
        return myEventObjects;
    }

    void Start()
    {
        int i = 0;
        Transform child = transform.Find(i.ToString());
        int addedChildCounter = 0;
        // Only the names "0" to childCount-1 are searched. For example, with children "0" and "2",
        // childCount is 2, so only "0" and "1" are looked up and "2" is never collected.
        while (i < transform.childCount)
        {
            if (child && child.gameObject.active)
            {
                EventBase eventBase = child.GetComponent<EventBase>();
                if (eventBase)
                {
                    myEventObjects.Add(eventBase);
                    // addedChildCounter equals the list length, so list positions stay contiguous
                    // when children are missing or inactive.
                    myEventObjects[addedChildCounter++].enabled = false;
                }
                else
                    print("WARNING: EVENT NOT FOUND!");
            }
            i++;
            child = transform.Find(i.ToString());
        }
        myCounter = 0;
        StartCurrentEvent();
    }

    private void StartCurrentEvent()
    {
        // Once the counter passes the last event, nothing more starts.
        if (myCounter >= myEventObjects.Count)
            return;
        myEventObjects[myCounter].enabled = true;
        StartCoroutine(myEventObjects[myCounter].StartEvent());
    }
}
