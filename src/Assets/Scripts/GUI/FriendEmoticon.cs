/*
 * Shows a state icon over a friend by swapping the renderer's material and switching particle
 * emission on or off. Setting state picks the material and turns emission on, or off for None.
 * Update then flips emission each time the blink timer is ready, so the icon blinks.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
[RequireComponent(typeof(ParticleEmitter))]
public class FriendEmoticon : MonoBehaviour
{
    public Material[] icons;
    public float blinkInterval;

    private State myState;
    /// <summary>
    /// Starts with a one-second delay; Start replaces it with blinkInterval.
    /// </summary>
    private TimedAction myBlinkTimer = new TimedAction(1);

    public enum State
    {
        None,
        Lost,
        Safe,
        Alert,
    }

    public State state
    {
        get { return myState; }
        set { myState = value; OnEnterState(myState); }
    }

    public bool show
    {
        get { return particleEmitter.emit; }
        set { particleEmitter.emit = value; }
    }

    void Start()
    {
        myBlinkTimer.delay = blinkInterval;
    }

    void OnEnterState(State s)
    {
        if (s == State.Lost)
        {
            // icons needs at least three materials: index 0 for Lost, 1 for Safe, 2 for Alert.
            renderer.material = icons[0];
            show = true;
            myBlinkTimer.Refresh();
        }
        else if (s == State.Safe)
        {
            renderer.material = icons[1];
            show = true;
            myBlinkTimer.Refresh();
        }
        else if (s == State.Alert)
        {
            renderer.material = icons[2];
            show = true;
            myBlinkTimer.Refresh();
        }
        else if (s == State.None)
        {
            show = false;
            myBlinkTimer.Refresh();
        }
    }

    void Update()
    {
        if (state != State.None && myBlinkTimer.Ready(Timer.deltaTime))
        {
            show = !show;
        }
    }
}
