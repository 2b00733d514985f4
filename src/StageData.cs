/// <summary>
/// Holds one stage table row: its id and replay data version.
/// </summary>
public class StageData
{
    public string id;
    public string replayDataVer;

    public StageData(string id, string replayDataVer)
    {
        this.id = id;
        this.replayDataVer = replayDataVer;
    }
}
