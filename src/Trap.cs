using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Item 6: left on the track, it swoons every racer within its size when its warning time ends.
/// </summary>
public class Trap : MonoBehaviour, IItem
{
    [SerializeField] private float _preTime = 1f;
    [SerializeField] private float _size = 2f;
    [SerializeField] private float _power = 2f;
    private float _additionalSize;
    private float _additionalPreTime;
    private float _additionalPower;

    public int id
    {
        get { return 6; }
    }

    public void SetAdditionalSize(float additionalSize)
    {
        _additionalSize = additionalSize;
    }

    public void SetAdditionalPreTime(float additionalPreTime)
    {
        _additionalPreTime = additionalPreTime;
    }

    public void SetAdditionalPower(float additionalPower)
    {
        _additionalPower = additionalPower;
    }

    public void Use(PlayerManager player, List<IRaceParticipant> replayers)
    {
        // The dropped trap is an object of its own where the player stands, so destroying the item
        // leaves it on the track.
        GameObject trapObject = new GameObject("DroppedTrap");
        trapObject.transform.localPosition = transform.position;
        DroppedTrapManager.AddTrap(trapObject);
        Debug.Log("Trap - Dropped");

        List<IRaceParticipant> racers = new List<IRaceParticipant>(replayers);
        racers.Add(player);
        float size = _size + _additionalSize;
        float power = _power + _additionalPower;
        DOVirtual.DelayedCall(_preTime + _additionalPreTime, () =>
        {
            // DestroyAllTraps may have taken the trap first.
            if (!trapObject)
            {
                return;
            }
            Debug.Log("Trap - Sprung");
            foreach (IRaceParticipant racer in racers)
            {
                if (Vector3.Distance(trapObject.transform.position, ((MonoBehaviour)racer).transform.position) <= size)
                {
                    racer.Swoon(power);
                }
            }
            DroppedTrapManager.RemoveTrap(trapObject);
            Destroy(trapObject);
        }, false);
    }
}
