using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Item 0: boosts the player for its base time plus the bonus handed over at pickup.
/// </summary>
public class Boost : MonoBehaviour, IItem
{
    [SerializeField] private float _boostTime = 3f;
    private float _additionalTime;

    public int id
    {
        get { return 0; }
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
