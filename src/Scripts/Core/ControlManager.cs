/*
 * Turns left mouse clicks into orders for the one selected character. Messenger messages drive its
 * state: a player select sets the character, a pause switches click handling off and restores the
 * earlier setting afterwards, and game over or game clear hides the markers. The coroutine Start
 * polls each frame and raycasts a click against mask. The hit collider's tag then chooses a move,
 * an attack or a collect order, with a matching marker sprite. Update keeps the attack marker on
 * the current target, and game over ends the loop and disables the component.
 */
using UnityEngine;
using System.Collections;

public class ControlManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first ControlManager to wake; any later copy destroys its own GameObject in
    /// Awake, so Instance hands out this one object.
    /// </summary>
    private static ControlManager instance;

    /// <summary>
    /// Marker shown at the clicked target collider's bounds center for attack or collect orders;
    /// Update keeps it following the target.
    /// </summary>
    public PlaneSpriteAnimator  attackIndicator;
    /// <summary>
    /// Marker dropped on the clicked ground point for a move order; hidden whenever an Enemy,
    /// Building, Portal or PortalMonster collider is clicked.
    /// </summary>
    public PlaneSpriteAnimator  positionIndicator;
    /// <summary>
    /// Layers the click raycast in Start can hit; a click over colliders on other layers does
    /// nothing.
    /// </summary>
    public LayerMask            mask;

    /// <summary>
    /// Gates click handling in Start; forced false while paused and restored when the pause ends.
    /// </summary>
    public bool controlCharacterEnabled              = true;
    /// <summary>
    /// Value of controlCharacterEnabled saved when a pause starts, so resuming restores it instead
    /// of forcing true: controls that were off before the pause stay off after it.
    /// </summary>
    private bool controlCharacterEnabledBeforeGamePause = true;

    /// <summary>
    /// Character that receives click orders; while null, Start ignores every click.
    /// </summary>
    private ControllableCharacter   myCharacter;
    /// <summary>
    /// Last attack or collect target; Update uses it to move or hide the attack marker. A Stage
    /// click does not clear it.
    /// </summary>
    private Target                  myTarget;
    /// <summary>
    /// Collider hit for myTarget; its bounds center, not the target's transform, positions the
    /// attack marker.
    /// </summary>
    private Collider                myTargetCollider;
    /// <summary>
    /// Set by a game over message; ends the input loop in Start on its next pass.
    /// </summary>
    private bool                    myGameOver = false;

    ///////////////////////////////////////////////////////////////////////////    

    void Awake()
    {
        // A second manager in the scene removes itself, so only the first instance handles input.
        if (instance != null)
            Destroy(gameObject);
        else
        {
            instance = this;
            Init();
        }
    }

    ///////////////////////////////////////////////////////////////////////////    

    public static ControlManager Instance
    {
        get
        {
            // When no instance exists yet, this only logs and returns null, so callers running
            // before Awake get null.
            if (instance == null)
                Debug.Log("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
                
            return instance;
        }
    }

    ///////////////////////////////////////////////////////////////////////////    

    public void OnApplicationQuit()
    {
        instance = null;
    }

    ///////////////////////////////////////////////////////////////////////////

    public bool selecterHighlightEnabled
    {
        set
        {
            // Toggles the renderer of the first Highlight found on this object or its children;
            // the property has no getter.
            Component component = GetComponentInChildren(typeof(Highlight));
            component.renderer.enabled = value;
        }
    }

    ///////////////////////////////////////////////////////////////////////////

    private void Init()
    {}

    void OnEnable()
    {
        // Handlers are added while the component is enabled and removed in OnDisable with
        // delegates built from the same methods, so disabling the component unhooks them.
        Messenger.Listen(typeof(PlayerSelectMessage),   new Messenger.ReceiveMessageDelegate(OnPlayerSelect));
        Messenger.Listen(typeof(GameClearMessage),      new Messenger.ReceiveMessageDelegate(OnGameClear));
        Messenger.Listen(typeof(GameOverMessage),       new Messenger.ReceiveMessageDelegate(OnGameOver));
        Messenger.Listen(typeof(GamePauseMessage),      new Messenger.ReceiveMessageDelegate(OnGamePause));
    }

    void OnDisable()
    {
        Messenger.Remove(typeof(PlayerSelectMessage),   new Messenger.ReceiveMessageDelegate(OnPlayerSelect));
        Messenger.Remove(typeof(GameClearMessage),      new Messenger.ReceiveMessageDelegate(OnGameClear));
        Messenger.Remove(typeof(GameOverMessage),       new Messenger.ReceiveMessageDelegate(OnGameOver));
        Messenger.Remove(typeof(GamePauseMessage),      new Messenger.ReceiveMessageDelegate(OnGamePause));
    }

    ///////////////////////////////////////////////////////////////////////////

    private void OnGamePause(Message message)
    {
        GamePauseMessage pauseMessage = (GamePauseMessage)message;

        // Pausing saves the current flag before forcing it off. Example: if the flag was false
        // before the pause, the else branch puts false back.
        if (pauseMessage.paused)
        {
            controlCharacterEnabledBeforeGamePause = controlCharacterEnabled;

            controlCharacterEnabled = false;
        }
        else if (!pauseMessage.paused)
        {
            controlCharacterEnabled = controlCharacterEnabledBeforeGamePause;
        }

    }

    private void OnGameOver(Message message)
    {
        // Besides hiding the markers, this stops the Start loop, which then disables the whole
        // component.
        myGameOver = true;

        EnableIndicators(false);
    }

    private void OnGameClear(Message message)
    {
        // Game clear only hides the markers; the input loop keeps running.
        EnableIndicators(false);
    }

    private void OnPlayerSelect(Message message)
    {
        PlayerSelectMessage selectMessage = (PlayerSelectMessage)message;
        
        // Only objects tagged Monster or Friend become the controlled character; any other tag
        // leaves the current selection unchanged.
        switch (selectMessage.obj.tag)
        {
            case "Monster":
            case "Friend":
                // The previous character stops moving and loses its highlight before the new one
                // is taken, so at most one is marked selected.
                if (myCharacter)
                {
                    myCharacter.StopMove();
                    myCharacter.selected = false;
                }

                myCharacter                 = (ControllableCharacter)selectMessage.obj.GetComponent(typeof(ControllableCharacter));
                myCharacter.selected       = true;

                break;
        }
    }

    ///////////////////////////////////////////////////////////////////////////
    IEnumerator Start()
    {
        // Runs for the object's life, checking once per frame for a left click until game over.
        while (!myGameOver)
        {
            if (myCharacter != null && controlCharacterEnabled)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    Vector2 mousePosition = Input.mousePosition;
                    Ray ray = Camera.main.ScreenPointToRay(mousePosition);
                    RaycastHit hit = new RaycastHit();

                    // The return value is not used; a miss leaves hit at its default, whose
                    // collider is null, so the click is skipped.
                    Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, mask);

                    if (hit.collider != null)
                    {
                        // Check the tag on the clicked collider to 
                        // determine what our click did
                        string tag = hit.collider.tag;

                        switch (tag)
                        {
                            //If the collider is tagged Stage, that means
                            // move our character up to this position
                            case "Stage":
                                Vector3 point = hit.point;
                                
                                // Collider points are sometimes slightly off so we manually adjust
                                point.y = hit.collider.bounds.max.y;

                                myCharacter.MoveTo(point);

                                // While the marker reports isActive it is neither reset nor moved,
                                // so a quick second click moves the character but not the marker.
                                if (!positionIndicator.isActive)
                                {
                                    positionIndicator.Reset();
                                    positionIndicator.renderer.enabled  = true;
                                    // Raised 0.3 units above the clicked point so the sprite sits
                                    // above the stage surface.
                                    positionIndicator.transform.position = point + Vector3.up * 0.3f;
                                    positionIndicator.Play();
                                }

                                // A move order replaces any attack, so the attack marker is
                                // hidden.
                                attackIndicator.renderer.enabled        = false;
                                break;

                            // If the collider is tagged with Enemy or Building
                            // attack the entire parent which has a reference to Target
                            case "Enemy" :
                            case "Building" :
                            case "Portal":
                            {
                                // A Portal collider carries Target itself; Enemy and Building
                                // colliders are children, so Target is read from their parent.
                                if(tag == "Portal")
                                {
                                    myTarget = hit.collider.GetComponent(typeof(Target)) as Target;
                                    myTargetCollider = hit.collider;
                                }
                                else
                                {
                                    Transform parent = hit.collider.transform.parent;
                                
                                    if(parent != null)
                                    {
                                        myTarget = parent.GetComponent(typeof(Target)) as Target;
                                        myTargetCollider = hit.collider;
                                    }
                                }


                                // Also false when the found object has no Target; then no attack
                                // is ordered, but the position marker is still hidden below.
                                if (myTarget != null)
                                {
                                    myCharacter.Attack(myTarget);

                                    if (!attackIndicator.isActive)
                                    {
                                        attackIndicator.Reset();
                                        attackIndicator.renderer.enabled    = true;
                                        // Placed at the collider's bounds center and shifted 0.1
                                        // units toward negative z.
                                        attackIndicator.transform.position  = myTargetCollider.bounds.center - Vector3.forward * 0.1f;
                                        attackIndicator.Play();
                                    }
                                }

                                positionIndicator.renderer.enabled = false;
                                break;
                            }
                            
                            // if the collider is tagged with PortalMonster
                            // it's our special enemy who mustn't die.
                            // so we need to collect him
                            case "PortalMonster" :
                                // A PortalMonster is collected, not attacked: the character is
                                // sent to it through the Target overload of MoveTo.
                                myTarget = hit.collider.GetComponent<Target>();
                                myTargetCollider = hit.collider;
                                
                                if (myTarget != null)
                                {
                                    myCharacter.MoveTo(myTarget);

                                    if (!attackIndicator.isActive)
                                    {
                                        attackIndicator.Reset();
                                        attackIndicator.renderer.enabled    = true;
                                        attackIndicator.transform.position  = myTargetCollider.bounds.center - Vector3.forward * 0.1f;
                                        attackIndicator.Play();
                                    }
                                }

                                positionIndicator.renderer.enabled      = false;
                                
                                break;
                        }//eof_switch
                    }//eof_if(hit.collider != null)
                }//eof_if(Input.GetMouseButtonDown(0))
            }//eof_if(myCharacter != null)
            
            // Yielding 0 resumes the loop on the next frame.
            yield return 0;
        }

        // Once the loop ends, both markers are hidden and the component disables itself, which
        // stops Update and removes the message handlers through OnDisable.
        positionIndicator.renderer.enabled  = false;
        attackIndicator.renderer.enabled    = false;
    
        enabled                             = false;
    }

    ///////////////////////////////////////////////////////////////////////////

    void Update()
    {
        // While the target's GameObject is active, the marker tracks its collider every frame;
        // once the target is null or inactive, the marker is hidden.
        if (myTarget != null && myTarget.gameObject.active)
        {
            if (attackIndicator != null)
            {
                Vector3 pos = myTargetCollider.bounds.center - Vector3.forward * 0.1f;
                
                // Keeps the marker from sinking below y = -0.1; a bounds center at y = -0.5 is
                // drawn at -0.1.
                if (pos.y < -0.1f)
                    pos.y = -0.1f;
                    
                attackIndicator.transform.position = pos;
            }
        }
        else if(attackIndicator.renderer.enabled)
        {
            attackIndicator.renderer.enabled = false;
        }
    }

    /// <summary>
    /// Shows or hides both markers together; game over and game clear call it with false.
    /// </summary>
    private void EnableIndicators(bool enable)
    {
        positionIndicator.renderer.enabled  = enable;
        attackIndicator.renderer.enabled    = enable;
    }
}
