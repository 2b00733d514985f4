/*
 * Keeps one static, process-wide list of trap objects so that they can all be destroyed together.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The traps dropped on the track.
/// </summary>
public class DroppedTrapManager
{
    private static List<GameObject> _trapList = new List<GameObject>();

    public static void AddTrap(GameObject trap)
    {
        _trapList.Add(trap);
    }

    public static void RemoveTrap(GameObject trap)
    {
        _trapList.Remove(trap);
    }

    public static void DestroyAllTraps()
    {
        // Unity destroys the objects at the end of the frame, and the list is emptied right after
        // the loop.
        foreach (GameObject trap in _trapList)
        {
            Object.Destroy(trap);
        }
        _trapList.Clear();
    }
}
