/*
 * Checks how RaceParticipationManager fills the five replayer slots: fixed Com players in tutorial
 * mode, and drawn local opponents in single mode. It also checks which data source each mode and
 * ParticipantCount choose. Replayers and Data read the replayer list and each replayer's private
 * _participantData.
 */
using System.Collections.Generic;
using System.Linq;
using Com.Mod.ThumbRun.Misc.Application;
using UnityEngine;
using Xunit;

public class RecruitTests : SceneTest
{
    private static List<Replayer> Replayers()
    {
        return Get<RaceParticipationManager>("participants").GetReplayerList().Cast<Replayer>().ToList();
    }

    private static ParticipantData Data(Replayer replayer)
    {
        return (ParticipantData)Field(replayer, "_participantData");
    }

    [Fact]
    public void TutorialRecruitsTheFiveComPlayersAndReportsAfterThreeSeconds()
    {
        int recruited = 0;
        BuildPlay(RaceMode.mode.SINGLE, true);
        // The handler is attached before the first frame so that the tutorial's recruit is
        // counted.
        Get<RaceParticipationManager>("participants").Recruited += (player, replayers) => recruited++;
        // Moving the start point shows that replayers are placed from it: the fifth stands at its
        // x and y, with z at 1.5.
        Program.objects["startPoint"].transform.localPosition = new Vector3(4f, 2f, 0f);
        EngineHost.RunFrame(1f / 60);

        List<Replayer> replayers = Replayers();
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, replayers.Select(r => r.GetID()));
        Assert.Equal(new[] { "Com 1", "Com 2", "Com 3", "Com 4", "Com 5" }, replayers.Select(r => Data(r).nickname));
        Assert.Equal(new[] { 55, 56, 57, 58, 59 }, replayers.Select(r => Data(r).characterId));
        Assert.All(replayers, r => Assert.Equal(1, Data(r).level));
        Assert.All(replayers, r => Assert.Equal("001", Data(r).countryCode));
        Assert.Equal(31.12f, Data(replayers[0]).record);
        Assert.Equal(new short[] { 100, 100, 100, 107, 107, 107, 107, 114 }, Data(replayers[0]).stateHashList.Take(8));
        Assert.Equal(new short[] { 0, 12, 24, 36, 48 }, Data(replayers[0]).posXList);
        Vector3 position = replayers[4].transform.localPosition;
        Assert.Equal(new[] { 4f, 2f, 1.5f }, new[] { position.x, position.y, position.z });

        // The tutorial recruit is reported between 2.9 and 3.1 s after the start, not at once.
        Run(2.9f);
        Assert.Equal(0, recruited);
        Run(0.2f);
        Assert.Equal(1, recruited);
    }

    [Fact]
    public void SingleModeDrawsOpponentsAndASecondRecruitReplacesThem()
    {
        // The player's own character, 1, must be left out of the drawn opponents.
        PlayerPrefs.SetInt("CharacterId", 1);
        BuildPlay(RaceMode.mode.SINGLE);
        EngineHost.RunFrame(1f / 60);
        List<Replayer> first = Replayers();

        Assert.Equal(5, first.Select(r => Data(r).nickname).Distinct().Count());
        Assert.All(first, r => Assert.InRange(Data(r).level, 1, 3));
        Assert.All(first, r => Assert.NotEqual(1, Data(r).characterId));
        // Each opponent gets its own tint material, whose _Texture is the character's texture and
        // which the renderer uses.
        Assert.Equal(5, first.Select(r => r.GetCharacter().tintMaterial).Distinct().Count());
        Assert.All(first, r => Assert.Same(r.GetCharacter().tex, r.GetCharacter().tintMaterial.GetTexture("_Texture")));
        Assert.All(first, r => Assert.Same(r.GetCharacter().tintMaterial, r.GetCharacter().GetComponent<SkinnedMeshRenderer>().material));

        Get<RaceParticipationManager>("participants").Recruit();
        // A second Recruit destroys the earlier replayers, and the five new ones are numbered from
        // 1 again.
        Assert.All(first, r => Assert.False(r));
        Assert.Equal(5, Replayers().Count);
        Assert.Equal(1, Replayers()[0].GetID());
    }

    /// <summary>
    /// Record mode and single mode choose single local data. Multi mode chooses basic local data at
    /// a count of 0 and online data at 4.
    /// </summary>
    [Theory]
    [InlineData(true, RaceMode.mode.MULTI, 9, "(Single) Local Data")]
    [InlineData(false, RaceMode.mode.SINGLE, 9, "(Single) Local Data")]
    [InlineData(false, RaceMode.mode.MULTI, 0, "(Basic) Local Data")]
    [InlineData(false, RaceMode.mode.MULTI, 4, "Online Data")]
    public void RecruitChoosesLocalOrOnlineOpponents(bool isRecordMode, RaceMode.mode raceMode, int participantCount, string path)
    {
        PlayerPrefs.SetInt("ParticipantCount", participantCount);
        BuildPlay(raceMode);
        Get<GameManager>("game").isRecordMode = isRecordMode;
        EngineHost.RunFrame(1f / 60);

        Assert.Contains("RaceParticipationManager - " + path, Output);
        // Each recruit here adds one to ParticipantCount in PlayerPrefs, whichever source it used.
        Assert.Equal(participantCount + 1, PlayerPrefs.GetInt("ParticipantCount"));
    }
}
