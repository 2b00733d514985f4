/// <summary>
/// One opponent of a race: its profile and its recording.
/// </summary>
public class ParticipantData
{
    public float record;
    public string nickname;
    public int level;
    public int characterId;
    public short[] stateHashList;
    public string countryCode;
    public short[] posXList;
    public short[] posYList;

    public ParticipantData(float record)
    {
        this.record = record;
    }
}
