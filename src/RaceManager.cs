/*
 * Moves a race through its phases by raising one event per phase, so listeners react while this
 * class only sequences them. Opening shows the info panel, raises RaceOpen and asks the
 * participation manager to recruit, whose Recruited callback becomes ParticipantsRecruited. Public
 * calls then advance it: preparing clears dropped traps and starts the route preview, ending the
 * preview starts the countdown, and ending the countdown starts the race. Ending or timing out
 * schedules a close two seconds later, and hiding the result screen opens the race again, so the
 * cycle repeats within one scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Com.Mod.ThumbRun.Race.Application;

public class RaceManager : MonoBehaviour 
{
	public event RaceEvent.RaceEventHandler RaceOpen;
	public event RaceEvent.RaceEventHandler RaceInfoPanelShow;
	public event RaceEvent.RaceEventHandler ParticipantsRecruited;
	public event RaceEvent.RaceEventHandler RacePrepare;
	public event RaceEvent.RaceEventHandler RoutePreviewStart;
	public event RaceEvent.RaceEventHandler RoutePreviewEnd;
	public event RaceEvent.RaceEventHandler CountdownStart;
	public event RaceEvent.RaceEventHandler CountdownEnd;
	public event RaceEvent.RaceEventHandler RaceStart;
	public event RaceEvent.RaceRoundEventHandler RoundEnd;
	public event RaceEvent.RaceEventHandler RacePause;
	public event RaceEvent.RaceEventHandler RaceResume;
	public event RaceEvent.RaceEventHandler RaceStop;
	public event RaceEvent.RaceEventHandler RaceTimeout;
	public event RaceEvent.RaceEventHandler RaceEnd;
	public event RaceEvent.RaceEventHandler RaceClose;
	[SerializeField] private RaceParticipationManager _raceParticipationManager;
	[SerializeField] private TimeOutService _timeOutService;
	private bool _isDebug = true;
	private string _className = "RaceManager - ";


	/// <summary>
	/// Both serialized references must be assigned before Awake runs; the two subscriptions made
	/// here are removed again in OnDestroy.
	/// </summary>
	private void Awake()
	{
		_timeOutService.TimeOut += OnTimeOut;		
		_raceParticipationManager.Recruited += OnRecruited;
	}


	private void Start(){
		OpenRace();
	}

	private void Update () {}

	private void OnDestroy()
	{
		_timeOutService.TimeOut -= OnTimeOut;
		_raceParticipationManager.Recruited -= OnRecruited;
	}



	private void OnTimeOut(){
		TimeoutRace();
	}



	private void OnRecruited(IRaceParticipant player, List<IRaceParticipant> replayers){
		if(_isDebug){Debug.Log( _className + "Participants Recruited: " + replayers.Count );}
		if(ParticipantsRecruited != null){ ParticipantsRecruited(); }
	}



	/// <summary>
	/// RaceOpen is raised before Recruit is called, so listeners see it before the participant list
	/// is rebuilt; ParticipantsRecruited follows about three seconds later on the local paths, or
	/// when the server answers on the online path.
	/// </summary>
	public void OpenRace(){

		if(_isDebug){Debug.Log( _className + "Open Race" );}

		ShowRaceInfoPanel();
		if(RaceOpen != null){ RaceOpen(); }
		_raceParticipationManager.Recruit();
	}



	void ShowRaceInfoPanel(){

		if(_isDebug){Debug.Log( _className + "Show Race Info Panel" );}

		if(RaceInfoPanelShow != null){ RaceInfoPanelShow (); }
	}



	public void PrepareRace(){

		if(_isDebug){Debug.Log( _className + "Prepare Race" );}

		if(RacePrepare != null){ RacePrepare(); }

		// Traps left from a previous race are removed before the route preview, since OpenRace can
		// run again after the result screen.
		DroppedTrapManager.DestroyAllTraps();

		StartRoutePreview();
	}



	public void StartRoutePreview(){
		if(RoutePreviewStart != null){ RoutePreviewStart(); }
	}



	public void EndRoutePreview(){
		if(RoutePreviewEnd != null){ RoutePreviewEnd(); }
		StartCountdown();
	}



	void StartCountdown(){
		Debug.Log ( "********** StartCountdown" );
		if(CountdownStart != null){ CountdownStart(); }
	}



	public void EndCountdown(){
		Debug.Log ( "********** EndCountdown" );
		if(CountdownEnd != null){ CountdownEnd(); }
		StartRace();
	}



	public void StartRace(){
		Debug.Log ( "********** StartRace" );
		if(RaceStart != null){ RaceStart(); }
	}



	public void PauseRace(){
		Debug.Log ( "********** PauseRace" );
		if(RacePause != null){ RacePause(); }
	}



	public void ResumeRace(){
		Debug.Log ( "********** ResumeRace" );
		if(RaceResume != null){ RaceResume(); }
	}



    
	public void EndRound(int currentLap){
        Debug.Log ( "********** EndRound" );
		if(RoundEnd != null){ RoundEnd(currentLap); }
	}    



	public void StopRace(){
		Debug.Log ( "********** StopRace" );
		if(RaceStop != null){ RaceStop(); }
	}



	void TimeoutRace(){
		Debug.Log ( "********** TimeoutRace" );
		if(RaceTimeout != null){ RaceTimeout(); }
		// Killing a pending close with the same id first keeps at most one delayed CloseRace per
		// manager, and the instance id keeps two managers from cancelling each other's; the
		// two-second delay runs on unscaled time, so a zero time scale still closes the race.
		DOTween.Kill ( "CloseRace." + GetInstanceID() );
		DOVirtual.DelayedCall(2f, CloseRace, true).SetId("CloseRace." + GetInstanceID()).SetUpdate(true);
	}



	public void EndRace(){
		Debug.Log ( "********** EndRace" );
		if(RaceEnd != null){ RaceEnd(); }
		DOTween.Kill ( "CloseRace." + GetInstanceID() );
		DOVirtual.DelayedCall(2f, CloseRace, true).SetId("CloseRace." + GetInstanceID()).SetUpdate(true);
	}


	
	void CloseRace(){
		Debug.Log ( "********** CloseRace" );
		if(RaceClose != null){ RaceClose(); }	
	}



	public void ShowResultScreen(){}



	/// <summary>
	/// Reopening calls Recruit again, which destroys the previous replayers before building new
	/// ones.
	/// </summary>
	public void HideResultScreen(){

		Debug.Log ( "********** HideResultScreen" );

		OpenRace();
	}

}
