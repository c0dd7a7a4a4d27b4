/*
 * Accumulates elapsed time and reports when a set delay has passed, keeping any overshoot for the
 * next period. Changing delay or active restarts the count. The parameterless constructor yields
 * an inactive timer with zero delay.
 */
using System;
using UnityEngine;

[Serializable]
public class TimedAction
{
    private float _delay;
    private float _currentTick;

    private bool _active=true;

    public TimedAction() : this(0f)
    {
        _active = false;
    }

    public TimedAction(float delay)
    {
        this.delay = delay;
    }

    public bool Ready(float elapsedTime)
    {
        if (_active && _delay > 0f)
        {
            _currentTick += elapsedTime;
            if (_currentTick >= _delay)
            {
                // Keeps the overshoot: with delay 1, calls of 0.6 and 0.6 return true on the
                // second and leave 0.2; one call of 2.5 returns true once and leaves 1.5.
                _currentTick -= _delay;
                return true;
            }
        }

        return false;
    }

    public void Refresh()
    {
        _currentTick = 0f;
    }

    public bool active
    {
        get { return _active; }
        set
        {
            _active = value;
            Refresh();
        }
    }

    public float delay
    {
        get { return _delay; }
        set
        {
            _delay = value;
            Refresh();
        }
    }

    public float currentTick
    {
        get { return _currentTick; }
        set { _currentTick = value; }
    }

    public void Reset(float delay)
    {
        this.delay = delay;
        _currentTick = 0f;
    }
}
