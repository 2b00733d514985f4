using System.Collections.Generic;

/// <summary>
/// An item that the player picks up and uses on the racers.
/// </summary>
public interface IItem
{
    int id { get; }

    void Use(PlayerManager player, List<IRaceParticipant> replayers);
}
