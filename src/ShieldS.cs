using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Item 3: shields the player for its base duration plus the bonus.
/// </summary>
public class ShieldS : MonoBehaviour, IItem
{
    [SerializeField] private float _shieldDuration = 3f;
    private float _additionalShieldDuration;

    public int id
    {
        get { return 3; }
    }

    public void SetAdditionalShieldDuration(float additionalShieldDuration)
    {
        _additionalShieldDuration = additionalShieldDuration;
    }

    public void Use(PlayerManager player, List<IRaceParticipant> replayers)
    {
        player.Shield(_shieldDuration + _additionalShieldDuration);
    }
}
