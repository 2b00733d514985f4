using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Item 1: boosts the player for its base time plus the bonus handed over at pickup.
/// </summary>
public class BoostS : MonoBehaviour, IItem
{
    [SerializeField] private float _boostTime = 1.5f;
    private float _additionalTime;

    public int id
    {
        get { return 1; }
    }

    public void SetBoostAdditionalTime(float additionalTime)
    {
        _additionalTime = additionalTime;
    }

    public void Use(PlayerManager player, List<IRaceParticipant> replayers)
    {
        player.Boost(_boostTime + _additionalTime);
    }
}
