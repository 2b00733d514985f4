/// <summary>
/// A racer that items act on.
/// </summary>
public interface IRaceParticipant
{
    bool IsSwoon();

    /// <summary>
    /// Knocks the racer out for duration seconds.
    /// </summary>
    void Swoon(float duration);
}
