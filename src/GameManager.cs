/*
 * Sets the frame rate to 60, keeps its object across scene loads, and records the phone language
 * in a static field alongside other static flags.
 */
using UnityEngine.SceneManagement;
using Com.Mod.ThumbRun.Util;
using UnityEngine;
using UnityEngine.Advertisements;

public class GameManager : MonoBehaviour
{
    public ADManager adManager;
    public ADMediator adMediator;
    public CharacterDataManager characterDataManager;

    public SceneLoader sceneLoader;

    public static SystemLanguage phoneLanguage;
    public static bool isSimpleControlMode = true;
    public static bool useDebugPannel = false;

    public bool isRecordMode;

    public static bool isFirstTimeLobbyTemp = true;

    public static bool isCrossBannerEnded = false;
    public static string cliendID = "YOUR_CLIENT_ID";
    public static string secretKey = "YOUR_SECRET_KEY";

    void Awake()
    {
        Application.targetFrameRate = 60;

        // The whole object, with its components, persists across scene loads.
        DontDestroyOnLoad(this.gameObject);

        // Only Korean and Japanese are kept as detected; any other system language, e.g. French,
        // is stored as English.
        if (Application.systemLanguage == SystemLanguage.Korean)
            phoneLanguage = Application.systemLanguage;
        else if (Application.systemLanguage == SystemLanguage.Japanese)
            phoneLanguage = Application.systemLanguage;
        else phoneLanguage = SystemLanguage.English;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }


}
