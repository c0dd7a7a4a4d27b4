/*
 * Supplies a frame delta that reads zero while the pause flag is set.
 */
using UnityEngine;

public static class Timer
{
    public static bool pause = false;

    public static float deltaTime
    {
        get { return pause ? 0f : Time.deltaTime; }
    }
}
