/*
 * Gives the opponent nicknames, reading the text asset on the first call and caching the list for
 * every later call.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Names for local opponents (Resources "DummyNickname", one a line).
/// </summary>
public class DummyRacePlayDataCreator : MonoBehaviour
{
    private List<string> _nicknameList;

    public List<string> GetNickname()
    {
        if (_nicknameList == null)
        {
            TextAsset nicknameText = Resources.Load("DummyNickname") as TextAsset;
            _nicknameList = new List<string>();
            foreach (string line in nicknameText.text.Split('\n'))
            {
                if (line.Trim().Length > 0)
                {
                    _nicknameList.Add(line.Trim());
                }
            }
        }
        // The cached list itself is returned, so a caller's changes show up in later calls.
        return _nicknameList;
    }
}
