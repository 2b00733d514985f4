/*
 * Builds the mission, analytics and character services in either order. It then checks that
 * MissionManager unlocks skill slots from targets read from PlayerPrefs and formats each slot's
 * progress. Preferences are set before BuildServices, because its single frame is when these tests
 * expect the unlock check to run.
 */
using Com.Mod.ThumbRun.Analytics.Application;
using Com.Mod.ThumbRun.CharacterManagement.Application;
using UnityEngine;
using Xunit;

public class MissionTests : SceneTest
{
    private static void BuildServices(bool missionsFirst)
    {
        // missionsFirst puts MissionManager before or after the two tagged services, so the theory
        // shows the unlocks do not depend on creation order.
        if (missionsFirst) { new GameObject("missions").AddComponent<MissionManager>(); }
        new GameObject("analytics") { tag = "Analytics" }.AddComponent<AnalyticsService>();
        new GameObject("characters") { tag = "CharacterManagement" }.AddComponent<CharacterManagementService>();
        if (!missionsFirst) { new GameObject("missions").AddComponent<MissionManager>(); }
        EngineHost.RunFrame(1f / 60);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PreparedServicesUnlockTheSlotsWhoseTargetIsMet(bool missionsFirst)
    {
        PlayerPrefs.SetInt("ParticipantCount_1", 15);
        PlayerPrefs.SetInt("BadgeCount_GOLD", 9);
        PlayerPrefs.SetFloat("BestRecord_1", 28.5f);

        BuildServices(missionsFirst);

        // With these prefs, slot 0 unlocks only its A skill and slot 7 only its B skill, and the
        // slot 0 unlock is logged.
        Assert.Equal(1, PlayerPrefs.GetInt("SkillA_0"));
        Assert.Equal(0, PlayerPrefs.GetInt("SkillB_0"));
        Assert.Equal(1, PlayerPrefs.GetInt("SkillB_7"));
        Assert.Equal(0, PlayerPrefs.GetInt("SkillA_7"));
        Assert.Contains("Unlocked SkillA_0", Output);
    }

    [Fact]
    public void CurrentStateShowsTheProgress()
    {
        PlayerPrefs.SetInt("ParticipantCount_1", 7);
        PlayerPrefs.SetInt("TotalPrizeGold", 1234);
        PlayerPrefs.SetFloat("BestRecord_1", 28.5f);
        BuildServices(false);
        MissionManager missions = MissionManager.instance;

        // Progress strings start with a newline and show current over target. Integers get digit
        // grouping, and times get three decimals and a trailing s.
        Assert.Equal("\n(7/15)", missions.GetCurrentState(0, 0));
        Assert.Equal("\n(1,234/2,500)", missions.GetCurrentState(4, 0));
        Assert.Equal("\n(28.500s/30.000s)", missions.GetCurrentState(7, 1));
        Assert.Equal("\n(99.999s/40.000s)", missions.GetCurrentState(44, 1));
        // Slots 5 and 2 have no progress to show and give an empty string.
        Assert.Equal(string.Empty, missions.GetCurrentState(5, 0));
        Assert.Equal(string.Empty, missions.GetCurrentState(2, 0));
    }

    [Fact]
    public void SlotWaitsOnAnotherCharacterBeingUnlocked()
    {
        BuildServices(false);

        Assert.Equal(string.Empty, MissionManager.instance.GetCurrentState(18, 0));
        Assert.Equal(0, PlayerPrefs.GetInt("SkillA_18"));

        // Setting the character pref alone changes nothing until UpdateMissionState is called
        // again.
        PlayerPrefs.SetInt("Character_23", 1);
        MissionManager.instance.UpdateMissionState();
        Assert.Equal(1, PlayerPrefs.GetInt("SkillA_18"));
    }
}
