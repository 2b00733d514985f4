/*
 * Runs a single-mode race with a one-second time limit and records every RaceManager event by name
 * in _events. It then checks the order the phases occur in, and how the timeout, EndRace and the
 * two-second close delay interact.
 */
using System.Collections.Generic;
using Com.Mod.ThumbRun.Misc.Application;
using Com.Mod.ThumbRun.Race.Application;
using UnityEngine;
using Xunit;

public class RaceFlowTests : SceneTest
{
    private readonly List<string> _events = new List<string>();
    private readonly RaceManager _race;

    public RaceFlowTests()
    {
        BuildPlay(RaceMode.mode.SINGLE);
        // A one-second limit keeps the timeout tests short: the timeout fires between 0.9 and 1.1
        // s after EndCountdown.
        EngineHost.SetSerializedField(Get<TimeOutService>("race"), "_timeLimit", 1f);
        _race = Get<RaceManager>("race");
        _race.RaceInfoPanelShow += () => _events.Add("RaceInfoPanelShow");
        _race.RaceOpen += () => _events.Add("RaceOpen");
        _race.ParticipantsRecruited += () => _events.Add("ParticipantsRecruited");
        _race.RacePrepare += () => _events.Add("RacePrepare");
        _race.RoutePreviewStart += () => _events.Add("RoutePreviewStart");
        _race.RoutePreviewEnd += () => _events.Add("RoutePreviewEnd");
        _race.CountdownStart += () => _events.Add("CountdownStart");
        _race.CountdownEnd += () => _events.Add("CountdownEnd");
        _race.RaceStart += () => _events.Add("RaceStart");
        _race.RoundEnd += lap => _events.Add("RoundEnd " + lap);
        _race.RacePause += () => _events.Add("RacePause");
        _race.RaceResume += () => _events.Add("RaceResume");
        _race.RaceStop += () => _events.Add("RaceStop");
        _race.RaceTimeout += () => _events.Add("RaceTimeout");
        _race.RaceEnd += () => _events.Add("RaceEnd");
        _race.RaceClose += () => _events.Add("RaceClose");
        // Handlers are attached before the first frame so that the opening events are recorded.
        EngineHost.RunFrame(1f / 60);
    }

    [Fact]
    public void TheRaceRunsThroughEveryPhase()
    {
        // 3.1 s of frames takes the race through its info panel, open and recruit events before
        // PrepareRace is called.
        Run(3.1f);
        GameObject trap = new GameObject("trap");
        DroppedTrapManager.AddTrap(trap);
        _race.PrepareRace();
        // PrepareRace destroys dropped traps, and a destroyed GameObject converts to false.
        Assert.False(trap);
        _race.EndRoutePreview();
        _race.EndCountdown();
        _race.PauseRace();
        _race.ResumeRace();
        _race.EndRound(2);
        _race.StopRace();
        _race.EndRace();
        // RaceClose follows EndRace by about two seconds: it has not come at 1.9 s, but it has by
        // 2.1 s.
        Run(1.9f);
        Assert.DoesNotContain("RaceClose", _events);
        Run(0.2f);

        Assert.Equal(new[] { "RaceInfoPanelShow", "RaceOpen", "ParticipantsRecruited", "RacePrepare", "RoutePreviewStart",
            "RoutePreviewEnd", "CountdownStart", "CountdownEnd", "RaceStart", "RacePause", "RaceResume", "RoundEnd 2",
            "RaceStop", "RaceEnd", "RaceClose" }, _events);

        _events.Clear();
        // Hiding the result screen starts the next race, which again reaches recruitment within
        // 3.1 s.
        _race.HideResultScreen();
        Run(3.1f);
        Assert.Equal(new[] { "RaceInfoPanelShow", "RaceOpen", "ParticipantsRecruited" }, _events);
    }

    [Fact]
    public void TimeOutClosesTheRace()
    {
        _race.EndCountdown();
        Run(0.9f);
        Assert.DoesNotContain("RaceTimeout", _events);
        Run(0.2f);
        Assert.Contains("RaceTimeout", _events);
        // The race closes within two seconds after the timeout, and the timeout fires only once.
        Run(2f);

        Assert.Single(_events, e => e == "RaceTimeout");
        Assert.Equal("RaceClose", _events[_events.Count - 1]);
    }

    [Fact]
    public void RaceEndedBeforeTheLimitTimesOutNever()
    {
        _race.EndCountdown();
        _race.EndRace();
        Run(3f);

        Assert.DoesNotContain("RaceTimeout", _events);
        Assert.Single(_events, e => e == "RaceClose");
    }

    [Fact]
    public void EndRaceAfterATimeOutClosesTheRaceOnce()
    {
        _race.EndCountdown();
        Run(1.1f);
        Assert.Contains("RaceTimeout", _events);
        Run(1f);
        _race.EndRace();
        Run(1.5f);
        // By 1.5 s after EndRace, which is 3.6 s after the countdown, no close has come, though a
        // timeout alone closes by 3.1 s. The close comes within 2.5 s after EndRace, and only
        // once.
        Assert.DoesNotContain("RaceClose", _events);
        Run(1f);

        Assert.Single(_events, e => e == "RaceClose");
    }

    [Fact]
    public void EscapePausesTheRace()
    {
        EngineHost.ReleaseKey(KeyCode.Escape);
        EngineHost.RunFrame(1f / 60);

        Assert.Contains("RacePause", _events);
    }
}
