/*
 * Singleton that holds tutorial progress flags; the setters of the two playing flags also switch
 * the matching tutorial objects on or off. It listens for EventEndMessage. Unless a skip is
 * pending, it sends IncrementAndStartNext upward from the ended event's object to reach the
 * ScriptedEventCounter above it; a pending skip is used up instead. In either case, the ended
 * event's object is then deactivated.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScriptedEventManager : MonoBehaviour
{
	private static ScriptedEventManager instance;

    public GameObject tutorialSpaceship;
    public GameObject tutorialBattlefield;

    [HideInInspector]
	public  bool doneTutorialSpaceship;
    [HideInInspector]
    public bool doneTutorialBattle;

    [HideInInspector]
    public bool skipToChoice;
    [HideInInspector]
    public bool skipToScientist;

    private bool myIsPlayingTutorialSpaceship;
    private bool myIsPlayingTutorialBattle;
    private ScriptedEventCounter myCounter;
    private bool myIsSkipping;

    void Awake()
    {
        // A duplicate destroys its own object, so the flags are reset only by the first instance's
        // Init.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    	Init ();
    }

    /// <summary>
    /// Gets the singleton instance.
    /// </summary>
    /// <value>
    /// The instance.
    /// </value>
    public static ScriptedEventManager Instance
    {
		get
        {
			if (instance == null)
            {
				Debug.Log("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
			}
			
			return instance;
        }
	}   

    /// <summary>
    /// Sets the instance to null when app quit.
    /// </summary>
    public void OnApplicationQuit() {
        instance = null;
    }

    public bool IsPlayingTutorialSpaceship
    {
        get { return myIsPlayingTutorialSpaceship; }
        set 
        {
            myIsPlayingTutorialSpaceship = value;
            // Activates or deactivates tutorialSpaceship and all of its children to match the
            // flag.
            tutorialSpaceship.SetActiveRecursively(value);
        }
    }

    public bool IsPlayingTutorialBattle
    {
        get { return myIsPlayingTutorialBattle; }
        set
        {
            myIsPlayingTutorialBattle = value;
            // Keeps tutorialBattlefield's active state, children included, in step with the flag.
            tutorialBattlefield.SetActiveRecursively(value);
        }
    }

    public bool IsSkipping
    {
        get { return myIsSkipping; }
        set
        {
            myIsSkipping = value;
        }
    }

    void OnEnable()
    {
        Messenger.Listen(typeof(EventEndMessage), OnEventEnd);
    }

    void OnDisable()
    {
        Messenger.Remove(typeof(EventEndMessage), OnEventEnd);
    }

    private void OnEventEnd(Message message)
    {
        EventEndMessage endMessage = (EventEndMessage)message;
        // A pending skip blocks the advance for one end message and is then cleared.
        if (IsSkipping == false)
            endMessage.eventObject.SendMessageUpwards("IncrementAndStartNext", null, SendMessageOptions.DontRequireReceiver);
        else
            IsSkipping = false;
        endMessage.eventObject.gameObject.active = false;
    }

    private void Init()
    {
        // Both done flags start false each time the kept instance wakes.
        doneTutorialSpaceship = false;
        doneTutorialBattle = false;
        myCounter = GetComponent<ScriptedEventCounter>();
    }
}
