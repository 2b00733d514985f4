/*
 * Static fields carry race mode, stage id, entry index and tutorial flag across scene loads; Awake
 * keeps the first instance alive with DontDestroyOnLoad and destroys any later duplicate.
 */
using UnityEngine;
using Com.Mod.ThumbRun.Misc.Application;

/// <summary>
/// 정보를 유지하기 위해 싱글톤 형태로 구현됨.
/// </summary>
public class RaceModeInfo : MonoBehaviour
{
    public static RaceMode.mode raceMode;
    public static string stageId;
    public static int? entryIndex;
    public static bool isTutorialMode;
    private static GameObject _instance = null;


    void Awake()
    {
        if (_instance == null)
        {
            _instance = this.gameObject;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }


    void Start(){}


    void Update(){}  
}
