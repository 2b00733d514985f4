/*
 * Loads the stage table in Awake and finds stages by id. Awake also sets the static instance, so
 * the last manager to wake is the one reached through it.
 */
using System.Collections.Generic;
using Com.Mod.Io;
using UnityEngine;

/// <summary>
/// The stage table (Resources "StageData": id,replayDataVer a line).
/// </summary>
public class StageDataManager : MonoBehaviour
{
    public static StageDataManager instance;

    private List<StageData> _stageDataList = new List<StageData>();

    void Awake()
    {
        instance = this;

        foreach (string[] row in gameObject.AddComponent<CSVLoader>().Load("StageData"))
        {
            _stageDataList.Add(new StageData(row[0], row[1]));
        }
    }

    public StageData GetStageDataByID(string stageId)
    {
        // Returns null when no stage has that id.
        return _stageDataList.Find(stageData => stageData.id == stageId);
    }
}
