/*
 * Loads a text asset from Resources and splits it into lines, then each line at commas, dropping
 * blank lines.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Com.Mod.Io
{
    /// <summary>
    /// Reads a CSV text resource into rows of fields.
    /// </summary>
    public class CSVLoader : MonoBehaviour
    {
        public List<string[]> Load(string path)
        {
            List<string[]> rows = new List<string[]>();
            TextAsset csvText = Resources.Load(path) as TextAsset;
            foreach (string line in csvText.text.Split('\n'))
            {
                if (line.Trim().Length > 0)
                {
                    // There is no quoting, so a comma always splits. Trim drops a trailing \r, but
                    // fields keep inner spaces, e.g. "a, b" gives " b".
                    rows.Add(line.Trim().Split(','));
                }
            }
            return rows;
        }
    }
}
