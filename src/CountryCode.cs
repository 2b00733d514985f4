using System.Collections.Generic;

/// <summary>
/// Three-digit calling codes for the opponents' flags.
/// </summary>
public class CountryCode
{
    private static List<string> _codeList = new List<string>() { "001", "082", "081", "086", "044", "049", "033" };

    public static string GetRandomCode()
    {
        return _codeList[UnityEngine.Random.Range(0, _codeList.Count)];
    }
}
