/*
 * Holds the stage's RaceTerrain, which the scene assigns.
 */
using UnityEngine;

public class TerrainManager : MonoBehaviour
{
    [SerializeField] private RaceTerrain _terrain;

    public RaceTerrain GetTerrain()
    {
        return _terrain;
    }
}
