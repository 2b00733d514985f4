/*
 * A released Escape key, which Unity also reports for the Android back button, pauses the race
 * through the RaceManager found in Awake.
 */
using Com.Mod.ThumbRun.UI.Popup;
using UnityEngine;

public class PlaySceneBackButtonManager : MonoBehaviour
{
    public PlayScene playScene;

    //
    // Play Scene Dynamic Allowcation Class
    //
    [Header("Dynamic Allowcation Class")]
    [SerializeField]
    private RaceManager _raceManager;

    void Awake()
    {
        // Replaces any Inspector value with the object tagged RaceManager.
        _raceManager = GameObject.FindGameObjectWithTag("RaceManager").GetComponent<RaceManager>();
    }

    // Use this for initialization
    void Start()
    {

    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            _raceManager.PauseRace();
        }
    }
}
