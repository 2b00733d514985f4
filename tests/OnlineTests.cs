/*
 * Each test sets _answer to a JSON player list. The background Serve thread records the query
 * string of each request and returns that answer, and Recruit runs frames until the Recruited
 * event fires once. The assertions then read the ParticipantData of each replayer. When fewer than
 * five server players arrive, local opponents take the first slots; more than five are cut to the
 * first five.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Com.Mod.ThumbRun.Misc.Application;
using UnityEngine;
using Xunit;

/// <summary>
/// Online opponents through ServerMessenger, against a matching server that the test runs on loopback.
/// </summary>
public class OnlineTests : SceneTest
{
    private readonly HttpListener _listener = new HttpListener();
    private readonly List<string> _requests = new List<string>();
    private string _answer;
    /// <summary>
    /// Counts Recruited events; Recruit compares it before and after to know that a recruit has
    /// finished.
    /// </summary>
    private int _recruited;
    private readonly CultureInfo _culture = CultureInfo.CurrentCulture;

    public OnlineTests()
    {
        // Port 0 makes the OS pick a free loopback port, and the TcpListener is stopped at once so
        // HttpListener can bind that port.
        TcpListener port = new TcpListener(IPAddress.Loopback, 0);
        port.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
        port.Stop();
        _listener.Prefixes.Add(url);
        _listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();

        Environment.SetEnvironmentVariable("MATCHING_SERVER_URL", url);
        PlayerPrefs.SetInt("ParticipantCount", 9);
        // The build itself starts the first recruit and so sends the first request, as
        // FailedRequestIsLoggedAndARetryRecruitsOnce relies on.
        BuildPlay(RaceMode.mode.MULTI);
        Get<RaceParticipationManager>("participants").Recruited += (player, replayers) => _recruited++;
    }

    private void Serve()
    {
        try
        {
            // GetContext blocks until a request arrives. The loop ends only when stopping or
            // closing the listener throws one of the two caught exceptions.
            while (true)
            {
                HttpListenerContext context = _listener.GetContext();
                _requests.Add(context.Request.Url.Query);
                // _answer is read per request, so it must be set before the frames that send the
                // request.
                byte[] body = Encoding.UTF8.GetBytes(_answer);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
        catch (HttpListenerException) { }
        catch (ObjectDisposedException) { }
    }

    private static string Recording(params short[] values)
    {
        // Each short becomes two bytes in the machine's byte order, and the bytes are then turned
        // into Base64 text for game_data.
        byte[] bytes = new byte[values.Length * 2];
        Buffer.BlockCopy(values, 0, bytes, 0, bytes.Length);
        return Convert.ToBase64String(bytes);
    }

    private static readonly string GoodRecording = Recording(2, 5, -2, 2, 10, 20, 2, 0, 1);

    private static string Player(string nickname, string gameData = null, int record = 29450)
    {
        // Every player has level 12 and country 082. Record defaults to 29450, and game_data
        // defaults to GoodRecording.
        return "{\"nickname\":\"" + nickname + "\",\"level\":12,\"country\":\"082\",\"record\":" + record
            + ",\"game_data\":\"" + (gameData ?? GoodRecording) + "\"}";
    }

    private List<ParticipantData> Recruit(params string[] players)
    {
        _answer = "{\"player\":[" + string.Join(",", players) + "]}";
        int recruited = _recruited;
        // Up to 500 frames with 10 ms sleeps give the server thread time to answer. The loop stops
        // as soon as the count moves.
        for (int frame = 0; frame < 500 && _recruited == recruited; frame++)
        {
            Thread.Sleep(10);
            EngineHost.RunFrame(1f / 60);
        }
        // Exactly one new Recruited event is required, so a duplicate recruit fails here.
        Assert.Equal(recruited + 1, _recruited);
        return Get<RaceParticipationManager>("participants").GetReplayerList()
            .Select(r => (ParticipantData)Field(r, "_participantData")).ToList();
    }

    [Fact]
    public void ThreeServerPlayersAreJoinedByTwoLocalOnes()
    {
        List<ParticipantData> opponents = Recruit(Player("A"), Player("B"), Player("C"));

        Assert.Equal(new[] { "?replayDataKey=ReplayData_0_1&count=5" }, _requests);
        Assert.Equal(5, opponents.Count);
        Assert.Equal(new[] { "A", "B", "C" }, opponents.Skip(2).Select(o => o.nickname));
        // The two local opponents come first, with levels 5 to 50 and records 31 to 36 s. A server
        // record of 29450 arrives as 29.45.
        Assert.All(opponents.Take(2), o => Assert.InRange(o.level, 5, 50));
        Assert.All(opponents.Take(2), o => Assert.InRange(o.record, 31f, 36f));
        Assert.Equal(new short[] { 5, 5, 5 }, opponents[2].stateHashList);
        Assert.Equal(29.45f, opponents[2].record);
    }

    [Fact]
    public void SevenServerPlayersAreCutToFive()
    {
        List<ParticipantData> opponents = Recruit(Player("A"), Player("B"), Player("C"), Player("D"), Player("E"), Player("F"), Player("G"));

        Assert.Equal(new[] { "A", "B", "C", "D", "E" }, opponents.Select(o => o.nickname));
    }

    [Fact]
    public void RichPlayerMeetsAFastLocalOpponentFirst()
    {
        PlayerPrefs.SetFloat("Gold", 1100001f);

        List<ParticipantData> opponents = Recruit(Player("A"), Player("B"), Player("C"));

        Assert.Equal(5, opponents.Count);
        Assert.InRange(opponents[0].record, 24f, 27f);
        Assert.InRange(opponents[1].record, 31f, 36f);
        Assert.Equal(new[] { "A", "B", "C" }, opponents.Skip(2).Select(o => o.nickname));
    }

    [Fact]
    public void MalformedRecordingIsSkippedAndItsSlotStaysEmpty()
    {
        // B's recording is rejected as malformed. It is dropped, its place is not refilled, and
        // four opponents remain.
        List<ParticipantData> opponents = Recruit(Player("A"), Player("B", Recording(9, 1, 2)), Player("C"), Player("D"), Player("E"));

        Assert.Equal(new[] { "A", "C", "D", "E" }, opponents.Select(o => o.nickname));
        Assert.Contains("skipped: malformed replay data", Output);
    }

    [Fact]
    public void RecordingCarriesItsOwnRecordWhateverTheDecimalSeparator()
    {
        // Under de-DE the decimal separator is a comma. The opponent's record, 32.087, still comes
        // from the recording rather than from the 29450 field.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        List<ParticipantData> opponents = Recruit(Player("A", Recording(1, 5, 1, 0, 1, 0, 32, 87), 29450));

        Assert.Equal(32.087f, opponents[4].record);
        Assert.All(opponents.Take(4), o => Assert.InRange(o.record, 31f, 36f));
    }

    [Fact]
    public void SecondOnlineRaceAgainHasFiveOpponentsWithIdsOneToFive()
    {
        Recruit(Player("A"), Player("B"), Player("C"));
        Get<RaceManager>("race").HideResultScreen();
        Recruit(Player("D"), Player("E"), Player("F"));

        RaceParticipationManager participants = Get<RaceParticipationManager>("participants");
        Assert.Equal(5, participants.GetReplayerList().Count);
        // A second race after HideResultScreen replaces the five opponents rather than adding to
        // them, and it sends one new request.
        Assert.All(new[] { 1, 2, 3, 4, 5 }, id => Assert.NotNull(participants.GetReplayerByID(id)));
        Assert.Equal(2, _requests.Count);
    }

    [Fact]
    public void LocalRecordingsAreDrawnInShuffledOrder()
    {
        HashSet<float> firstRecords = new HashSet<float>();
        for (int race = 0; race < 16; race++)
        {
            // The build recruits for the first race; later races start their own recruit before
            // the helper waits.
            if (race > 0) { Get<RaceParticipationManager>("participants").Recruit(); }
            firstRecords.Add(Recruit(Player("A"), Player("B"), Player("C"), Player("D"))[0].record);
        }

        // Four server players leave one local slot, and over 16 races its record must differ at
        // least once.
        Assert.True(firstRecords.Count > 1);
    }

    [Fact]
    public void FailedRequestIsLoggedAndARetryRecruitsOnce()
    {
        // With the listener stopped, the pending request fails and Serve's thread ends on the
        // exception. That is why a new thread is started when the listener comes back.
        _listener.Stop();
        for (int frame = 0; frame < 200 && !Output.Contains("Request failed"); frame++)
        {
            Thread.Sleep(10);
            EngineHost.RunFrame(1f / 60);
        }

        Assert.Contains("ServerMessenger - Request failed", Output);
        Assert.Equal(0, _recruited);

        _listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
        Get<RaceParticipationManager>("participants").Recruit();
        Assert.Equal(5, Recruit(Player("A"), Player("B"), Player("C")).Count);
    }

    public override void Dispose()
    {
        // Restores the culture a test may have changed, and closes the listener, which also ends
        // the Serve thread.
        CultureInfo.CurrentCulture = _culture;
        _listener.Close();
        base.Dispose();
    }
}
