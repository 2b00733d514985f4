/*
 * Holds one opponent's id, recorded data and swoon timer. PrepareForRace puts it at the start
 * point, and GetCharacter finds the Character on a child, as in the prefab built for the play
 * scene.
 */
using UnityEngine;

/// <summary>
/// An opponent that runs a recording.
/// </summary>
public class Replayer : MonoBehaviour, IRaceParticipant
{
    private int _id;
    private ParticipantData _participantData;
    private float _swoonTime;

    void Update()
    {
        if (_swoonTime > 0)
        {
            _swoonTime -= Time.deltaTime;
        }
    }

    public void SetID(int id)
    {
        _id = id;
    }

    public int GetID()
    {
        return _id;
    }

    public void SetParticipantData(ParticipantData participantData)
    {
        _participantData = participantData;
    }

    public void PrepareForRace(Vector3 startPoint)
    {
        transform.localPosition = startPoint;
    }

    public Character GetCharacter()
    {
        return GetComponentInChildren<Character>();
    }

    public bool IsSwoon()
    {
        return _swoonTime > 0;
    }

    public void Swoon(float duration)
    {
        Debug.Log("Replayer " + _id + " - Swoon " + duration + "s");
        // Unlike the player, a replayer has no shield, and a new swoon replaces the remaining
        // time.
        _swoonTime = duration;
    }
}
