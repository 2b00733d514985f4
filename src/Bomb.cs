/*
 * Swoons every replayer within reach of the player when used. Reach is _attackArea plus the bonus
 * area, and the swoon lasts _power plus the bonus power. The bonuses stay 0 unless their setters
 * run before Use.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Item 5: swoons every replayer within its attack area of the player.
/// </summary>
public class Bomb : MonoBehaviour, IItem
{
    [SerializeField] private float _attackArea = 5f;
    [SerializeField] private float _power = 2f;
    private float _additionalAttackArea;
    private float _additionalPower;

    public int id
    {
        get { return 5; }
    }

    public void SetAdditionalAttackArea(float additionalAttackArea)
    {
        _additionalAttackArea = additionalAttackArea;
    }

    public void SetAdditionalPower(float additionalPower)
    {
        _additionalPower = additionalPower;
    }

    public void Use(PlayerManager player, List<IRaceParticipant> replayers)
    {
        Debug.Log("Bomb - Exploded");
        foreach (IRaceParticipant replayer in replayers)
        {
            // The test is inclusive, so at the defaults a replayer exactly 5 units away is hit. A
            // replayer that is already swooned gets its time reset.
            if (Vector3.Distance(player.transform.position, ((MonoBehaviour)replayer).transform.position) <= _attackArea + _additionalAttackArea)
            {
                replayer.Swoon(_power + _additionalPower);
            }
        }
    }
}
