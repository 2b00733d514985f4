/*
 * Times a race from RaceStart and raises TimeOut once the elapsed time reaches the limit, 180
 * seconds unless set otherwise. In Awake it finds RaceManager through the RaceManager tag and
 * listens to its start, end and stop events. End and stop both halt the clock without raising
 * anything.
 */
using UnityEngine;

namespace Com.Mod.ThumbRun.Race.Application
{
    /// <summary>
    /// Raises TimeOut once when a started race runs past its time limit.
    /// </summary>
    public class TimeOutService : MonoBehaviour
    {
        public event RaceEvent.RaceEventHandler TimeOut;

        [SerializeField] private float _timeLimit = 180f;
        private RaceManager _raceManager;
        private float _time;
        private bool _isRunning = false;

        void Awake()
        {
            _raceManager = GameObject.FindGameObjectWithTag("RaceManager").GetComponent<RaceManager>();
            _raceManager.RaceStart += OnRaceStart;
            _raceManager.RaceEnd += OnRaceStop;
            _raceManager.RaceStop += OnRaceStop;
        }

        void Update()
        {
            if (!_isRunning)
            {
                return;
            }

            _time += Time.deltaTime;
            if (_time >= _timeLimit)
            {
                // The flag is cleared before raising the event, so TimeOut fires once per start,
                // and a new start resets the clock to the full limit.
                _isRunning = false;
                Debug.Log("TimeOutService - Time Out: " + _timeLimit + "s");
                if (TimeOut != null) { TimeOut(); }
            }
        }

        void OnRaceStart()
        {
            _time = 0;
            _isRunning = true;
        }

        void OnRaceStop()
        {
            _isRunning = false;
        }
    }
}
