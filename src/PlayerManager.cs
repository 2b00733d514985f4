/*
 * Keeps the player's swoon, boost and shield timers, which items set and Update counts down each
 * frame. Each setter replaces the remaining time rather than adding to it, and an active shield
 * makes Swoon do nothing.
 */
using UnityEngine;

/// <summary>
/// The player's racer: the timers of the effects that items put on it.
/// </summary>
public class PlayerManager : MonoBehaviour, IRaceParticipant
{
    private float _swoonTime;
    private float _boostTime;
    private float _shieldTime;

    void Update()
    {
        _swoonTime = RunDown(_swoonTime, "Swoon");
        _boostTime = RunDown(_boostTime, "Boost");
        _shieldTime = RunDown(_shieldTime, "Shield");
    }

    float RunDown(float time, string effect)
    {
        // The end is logged once, on the frame a timer crosses zero. A timer can sit slightly
        // below zero for one frame, e.g. 0.01 − 1/60 ≈ −0.007, then becomes 0; IsSwoon treats both
        // as over.
        if (time > 0 && time - Time.deltaTime <= 0)
        {
            Debug.Log("PlayerManager - " + effect + " End");
        }
        return time > 0 ? time - Time.deltaTime : 0;
    }

    public bool IsSwoon()
    {
        return _swoonTime > 0;
    }

    public void Swoon(float duration)
    {
        // A shield keeps the player from being knocked out.
        if (_shieldTime > 0)
        {
            Debug.Log("PlayerManager - Swoon blocked by Shield");
            return;
        }
        Debug.Log("PlayerManager - Swoon " + duration + "s");
        _swoonTime = duration;
    }

    public void Boost(float duration)
    {
        Debug.Log("PlayerManager - Boost " + duration + "s");
        _boostTime = duration;
    }

    public void Shield(float duration)
    {
        Debug.Log("PlayerManager - Shield " + duration + "s");
        _shieldTime = duration;
    }
}
