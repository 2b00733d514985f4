using UnityEngine;

/// <summary>
/// The track of a stage.
/// </summary>
public class RaceTerrain : MonoBehaviour
{
    [SerializeField] private CheckPointManager _checkPointManager;

    public CheckPointManager GetCheckPointManager()
    {
        return _checkPointManager;
    }
}
