using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Item 4: flies at the nearest replayer that isn't swooned and swoons it on hitting.
/// </summary>
public class Missile : MonoBehaviour, IItem
{
    [SerializeField] private float _speed = 20f;
    [SerializeField] private float _power = 2f;
    private float _additionalSpeed;
    private float _additionalPower;

    public int id
    {
        get { return 4; }
    }

    public void SetAdditionalSpeed(float additionalSpeed)
    {
        _additionalSpeed = additionalSpeed;
    }

    public void SetAdditionalPower(float additionalPower)
    {
        _additionalPower = additionalPower;
    }

    public void Use(PlayerManager player, List<IRaceParticipant> replayers)
    {
        IRaceParticipant target = null;
        float targetDistance = float.MaxValue;
        foreach (IRaceParticipant replayer in replayers)
        {
            float distance = Vector3.Distance(player.transform.position, ((MonoBehaviour)replayer).transform.position);
            if (!replayer.IsSwoon() && distance < targetDistance)
            {
                target = replayer;
                targetDistance = distance;
            }
        }

        if (target == null)
        {
            Debug.Log("Missile - No target");
            return;
        }

        // The hit is timed by the flight, not by this component, which may be destroyed first.
        float power = _power + _additionalPower;
        float flightTime = targetDistance / (_speed + _additionalSpeed);
        Debug.Log("Missile - Fired, hits in " + flightTime + "s");
        DOVirtual.DelayedCall(flightTime, () => { target.Swoon(power); }, false);
    }
}
