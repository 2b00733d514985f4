/*
 * Drives the lobby scene from Program.BuildLobby through the engine host and checks several
 * things: the background music manager, the phone-language pick in GameManager, the Escape-key
 * exit popup and the ReplayData summary. Each test starts from the scene and the first frame that
 * the constructor sets up. It reads results from the captured console Output or from component
 * fields.
 */
using System.Collections.Generic;
using System.Globalization;
using Com.Mod.ThumbRun.UI.Popup;
using UnityEngine;
using Xunit;

public class LobbyTests : SceneTest
{
    private readonly BgmManager _bgm;
    private readonly AudioSource _audioSource;

    public LobbyTests()
    {
        Program.BuildLobby();
        // One frame at 60 fps lets the lobby objects start before the tests look up their
        // components.
        EngineHost.RunFrame(1f / 60);
        _bgm = Get<BgmManager>("bgm");
        // The manager and its AudioSource sit on the same "bgm" object, so the tests can watch the
        // manager's effect on the source directly.
        _audioSource = Get<AudioSource>("bgm");
    }

    [Fact]
    public void MusicOnPlaysTheClipAndFadesItIn()
    {
        _bgm.SetOnOff(true);
        _bgm.Play(5);

        Assert.Equal("bgm1", _audioSource.clip.name);
        Assert.Contains("[speaker] play bgm1 volume", Output);
        // Volume starts at 0 and reaches 0.8 within 0.6 s, which is 36 frames in Run.
        Assert.Equal(0f, _audioSource.volume);
        Run(0.6f);
        Assert.Equal(0.8f, _audioSource.volume);
    }

    [Fact]
    public void MusicOffOnlySetsTheClip()
    {
        _bgm.Play(0);

        Assert.Equal("bgm0", _audioSource.clip.name);
        Assert.DoesNotContain("[speaker]", Output);
    }

    [Fact]
    public void StopFadesOutThenStopsUnlessPlayComesFirst()
    {
        _bgm.SetOnOff(true);
        _bgm.Play(0);
        Run(0.6f);
        // Stop fades the volume out before it stops the speaker. 0.3 s after Stop nothing has
        // stopped, and by 0.6 s the stop is logged at volume 0.
        _bgm.Stop();
        Run(0.3f);
        Assert.DoesNotContain("[speaker] stop", Output);
        Run(0.3f);
        Assert.Contains("[speaker] stop bgm0 volume 0", Output);

        // A Play between Stop and the end of its fade cancels the pending stop. Only the earlier
        // stop is ever logged, and the volume comes back to 0.8.
        _bgm.Play(1);
        _bgm.Stop();
        _bgm.Play(1);
        Run(1f);
        Assert.Equal(1, Output.Split("[speaker] stop").Length - 1);
        Assert.Equal(0.8f, _audioSource.volume);
    }

    [Fact]
    public void SlowModeAndNormalModeMoveThePitch()
    {
        _bgm.SlowMode();
        Run(1.1f);
        Assert.Equal(0.3f, _audioSource.pitch);

        _bgm.NormalMode();
        Run(0.6f);
        Assert.Equal(1f, _audioSource.pitch);
    }

    [Theory]
    [InlineData("ko-KR", SystemLanguage.Korean)]
    [InlineData("ja-JP", SystemLanguage.Japanese)]
    [InlineData("de-DE", SystemLanguage.English)]
    public void GameManagerKeepsKoreanAndJapaneseElseEnglish(string culture, SystemLanguage expected)
    {
        CultureInfo uiCulture = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        new GameObject("game").AddComponent<GameManager>();
        EngineHost.RunFrame(1f / 60);
        // The UI culture is put back before the assertion, so a failing case cannot leave it
        // changed for later tests.
        CultureInfo.CurrentUICulture = uiCulture;

        Assert.Equal(expected, GameManager.phoneLanguage);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void EscapeOpensTheExitPopupAndClosesItOnlyWhenCloseable(bool isCloseable)
    {
        GameObject exitPopup = Program.objects["exitPopup"];
        exitPopup.GetComponent<BasicPopup>().isCloseable = isCloseable;

        // The popup opens on the frame after the release and stays open on the next frame, when no
        // key is released.
        EngineHost.ReleaseKey(KeyCode.Escape);
        EngineHost.RunFrame(1f / 60);
        Assert.True(exitPopup.activeSelf);
        EngineHost.RunFrame(1f / 60);
        Assert.True(exitPopup.activeSelf);

        // A second release closes the popup only when isCloseable is set.
        EngineHost.ReleaseKey(KeyCode.Escape);
        EngineHost.RunFrame(1f / 60);
        Assert.Equal(!isCloseable, exitPopup.activeSelf);
    }

    [Fact]
    public void ReplayDataSummarisesThroughAnObjectReference()
    {
        // The value is held as object so the assertion goes through the ToString override by
        // virtual dispatch.
        object replayData = new ReplayData(new List<int> { 3, 4 }, new List<Vector3> { Vector3.zero });

        Assert.Equal("< Replay Data >\nstateHash count: 2 \ntrailPosition count: 1 \n", replayData.ToString());
    }
}
