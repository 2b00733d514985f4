/// <summary>
/// Declares the race event handler types, one of which takes the current lap.
/// </summary>
public class RaceEvent
{
    public delegate void RaceEventHandler();
    public delegate void RaceRoundEventHandler(int currentLap);
}
