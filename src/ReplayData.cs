using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds a recording's state hashes and trail positions.
/// </summary>
public class ReplayData {
    public List<int> stateHash;
    public List<Vector3> trailPosition;

    public ReplayData (List<int> stateHash, List<Vector3> trailPosition) {
        this.stateHash = stateHash;
        this.trailPosition = trailPosition;
    }


    /// <summary>
    /// Declared without override, so this runs only when called through a ReplayData reference.
    /// </summary>
    public string ToString(){
        string value = "< Replay Data >" + "\n";
        value += "stateHash count: " + stateHash.Count + " " + "\n";
        value += "trailPosition count: " + trailPosition.Count + " " + "\n";
        return value;
    }
}
