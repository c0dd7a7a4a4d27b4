/*
 * Keeps a single arrow indicator that plays its animation, hides when the animation ends, and
 * plays it again after showInterval. The show property switches the renderer and the animation
 * together. SetActive turns the whole hierarchy on or off and sets show to match.
 */
using UnityEngine;
using System.Collections;

public class PortalMonster : Target
{
	static PortalMonster instance;

    /*EDITOR VARIABLES*/
    public PlaneSpriteAnimator arrowAnimation;
    public float showInterval = 5.0f;

    /*MEMBER VARIABLES*/
    TimedAction myShowTimer;
    bool myShow;

    void Awake()
    {
		//If I am the first instance, make me the Singleton
		if (instance != null) { Destroy( gameObject ); return; };
		
		instance = this;
		
		Init();
    }
	
	public static PortalMonster Instance{
		get{
			if (instance == null) {
				Debug.Log( "Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
			}
			return instance;
		}
	}
	
	public void OnApplicationQuit(){
		instance = null;
	}
		
    public bool show
    {
        get { return myShow; }
        set
        {
            myShow = value;
            if (value)
            {
                arrowAnimation.renderer.enabled = true;
                arrowAnimation.Play();
            }
            else
            {
                arrowAnimation.renderer.enabled = false;
                arrowAnimation.ResetAndStop();
            }
        }
    }

    void Init()
    {
        // The timer starts disarmed and is armed only after an animation finishes, so it times the
        // gap between plays.
        myShowTimer = new TimedAction(showInterval);
        myShowTimer.active = false;
    }
	
	IEnumerator Start()
	{
		while (true)
		{
			yield return 0;
		}

		gameObject.SetActiveRecursively(false);
	}
	
	public void SetActive(bool value)
	{
		gameObject.SetActiveRecursively(value);

        show = value;
	}

    void Update()
    {
        // An arrow that is still shown but no longer animating is hidden, and the timer is armed.
        // When the timer reports ready, the arrow shows again and the timer is disarmed.
        if(show && !arrowAnimation.isActive )
        {
            show = false;
            myShowTimer.active = true;
        }
        if (myShowTimer.Ready(Timer.deltaTime))
        {
            show = true;
            myShowTimer.active = false;
        }
    }
}
