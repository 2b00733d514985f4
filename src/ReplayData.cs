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
    /// The summary, also when the data is logged or joined to a string.
    /// </summary>
    public override string ToString(){
        string value = "< Replay Data >" + "\n";
        value += "stateHash count: " + stateHash.Count + " " + "\n";
        value += "trailPosition count: " + trailPosition.Count + " " + "\n";
        return value;
    }
}
