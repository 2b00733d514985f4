/*
 * Decides which character skill slots are unlocked from play statistics and builds progress labels
 * for them. Awake keeps the first instance across scenes, finds the analytics and character
 * services by tag, and subscribes to both Prepared events. OnPrepared continues only once both
 * services report prepared, then UpdateMissionState walks the character list and checks slots 0
 * and 1 of each. GetCurrentState compares one statistic with a fixed target for that character and
 * slot, unlocks skill A or B when the target is met, and returns a label such as a line break
 * followed by (12/15).
 */
using Com.Mod.ThumbRun.Analytics.Application;
using Com.Mod.ThumbRun.CharacterManagement.Application;
using Com.Mod.ThumbRun.LuckyChance.Domain;
using Com.Mod.ThumbRun.Util;
using UnityEngine;

/// <summary>
/// 캐릭터 해금 조건 달성 여부를 제공하고,
/// 조건 달성했을 경우, 캐릭터 해금 시켜준다.
/// </summary>
public class MissionManager : MonoBehaviour
{
    /// <summary>
    /// Holds the first MissionManager to awake; while that object exists, later copies destroy
    /// themselves in Awake.
    /// </summary>
    private static MissionManager _instance;

    /// <summary>
    /// Found by tag in Awake; every statistic that GetCurrentState compares comes from this
    /// service.
    /// </summary>
    private AnalyticsService _analyticsServcie;
    /// <summary>
    /// Supplies the character list and the item lookups, and performs every skill unlock.
    /// </summary>
    private CharacterManagementService _characterManagementServcie;

    /// <summary>
    /// Null until some MissionManager has run Awake.
    /// </summary>
    public static MissionManager instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        // Uses Unity's object truth test, which is false both while no instance is stored and
        // after the stored one has been destroyed, so a new copy can take over then.
        if (!_instance)
        {
            _instance = this;

            // An object tagged Analytics carrying an AnalyticsService must exist at this point, or
            // the chained GetComponent call throws a NullReferenceException.
            _analyticsServcie = GameObject.FindGameObjectWithTag("Analytics").GetComponent<AnalyticsService>();
            // One handler serves both services and checks both flags itself, so whichever service
            // becomes prepared last triggers the update.
            _analyticsServcie.Prepared += OnPrepared;

            _characterManagementServcie = GameObject.FindGameObjectWithTag("CharacterManagement").GetComponent<CharacterManagementService>();
            _characterManagementServcie.Prepared += OnPrepared;

            // If both services already report prepared, the update runs at once instead of waiting
            // for an event.
            if (_analyticsServcie.isPrepared && _characterManagementServcie.isPrepared)
            {
                OnPrepared();
            }

            // Keeps the singleton and its two subscriptions alive across scene loads.
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A duplicate removes its whole GameObject, including any other components on it, not
            // just this script.
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Returns early while either service is not ready, so an event from the first service alone
    /// does nothing.
    /// </summary>
    private void OnPrepared()
    {
        if (!_analyticsServcie.isPrepared)
        {
            return;
        }

        if (!_characterManagementServcie.isPrepared)
        {
            return;
        }

        // Runs on every call that finds both flags set, so each later Prepared event re-evaluates
        // all missions again.
        UpdateMissionState();
    }

    /// <summary>
    /// Re-evaluates both slots of every character in the list so that any met condition unlocks its
    /// skill; the progress labels are not needed here.
    /// </summary>
    public void UpdateMissionState()
    {
        // GetItems(false) is called again for the bound check and for each slot, e.g. three calls
        // per character and one more for the final bound check.
        for (int i = 0; i < _characterManagementServcie.GetItems(false).Count; i++)
        {
            // Only the unlock side effect matters here; the returned label is discarded.
            GetCurrentState(_characterManagementServcie.GetItems(false)[i].characterId, 0);
            GetCurrentState(_characterManagementServcie.GetItems(false)[i].characterId, 1);
        }
    }

    /// <summary>
    /// 캐릭터의 해금 조건 달성 여부를 반환한다.
    /// </summary>
    /// <param name="characterId"></param>
    /// <param name="slotId"></param>
    /// <returns></returns>
    public string GetCurrentState(int characterId, int slotId)
    {
        // Each branch handles one fixed character id in no particular order; an id without a
        // branch, e.g. 5, reaches the final empty return without unlocking anything.
        if (characterId == 0)
        {
            // Throughout, slot 0 leads to UnlockSkillA and slot 1 to UnlockSkillB; any other slot
            // id gets an empty label and no unlock.
            if (slotId == 0) // A 슬롯
            {
                int targetCount = 15;
                int count = _analyticsServcie.GetspecificParticipantCount(1);

                // The comparison repeats on every call, so once the target is reached UnlockSkillA
                // is called again each time this slot is evaluated.
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillA(characterId);
                }

                // Example: a count of 12 against 15 yields a line break followed by (12/15); the
                // count is not capped, so 20 shows (20/15).
                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");

            }
            else if (slotId == 1) // B 슬롯
            {
                int targetCount = 10;
                // Total badges of every kind, compared with 10.
                int count = _analyticsServcie.GetTotalBadgeCount();

                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillB(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");

            }
            return string.Empty;
        }

        else if (characterId == 1)
        {
            if (slotId == 0)
            {
                // GetParticipantCount with target 25; characters 3, 24 and 53 use the same counter
                // with targets 100, 200 and 300.
                int targetCount = 25;
                int count = _analyticsServcie.GetParticipantCount();

                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillA(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");
            }
            else if (slotId == 1)
            {
                int targetCount = 5;
                // GetSuccessionRankingCount with target 5; characters 3, 24 and 53 reuse it with
                // targets 7, 10 and 15.
                int count = _analyticsServcie.GetSuccessionRankingCount();

                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillB(characterId);
                }
                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");

            }
            return string.Empty;
        }

        else if (characterId == 2)
        {
            if (slotId == 0)
            {
                // Character 2 has no slot 0 condition: nothing is unlocked and the label is empty.
                return string.Empty;
            }
            else if (slotId == 1)
            {
                int targetCount = 5;
                // Bomb kills with target 5; characters 18, 25 and 15 reuse this counter with
                // targets 25, 50 and 100.
                int count = _analyticsServcie.GetKilledPlayerCountWithBomb();
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillB(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");

            }
            return string.Empty;
        }

        else if (characterId == 4)
        {
            if (slotId == 0)
            {
                // Prize gold with target 2500; characters 29, 31 and 51 raise it to 250000,
                // 5000000 and 10000000, all within int range.
                int targetCount = 2500;
                int count = _analyticsServcie.GetTotalPrizeGold();
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillA(characterId);
                }

                // Gold labels format both numbers through GoldFormat.ConvertString, whereas count
                // labels print the count with default formatting.
                return string.Concat("\n", "(", GoldFormat.ConvertString(count), "/", GoldFormat.ConvertString(targetCount), ")");

            }
            else if (slotId == 1)
            {
                int targetCount = 3;
                // GetSuccessionFirstRankingCount with target 3; characters 29, 31 and 51 reuse it
                // with targets 5, 7 and 10.
                int count = _analyticsServcie.GetSuccessionFirstRankingCount();

                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillB(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");

            }
            return string.Empty;
        }

        else if (characterId == 6)
        {
            if (slotId == 0)
            {
                int targetCount = 10;
                // Watched ad count with target 10; characters 30 and 54 use the same counter with
                // targets 30 and 50.
                int count = _analyticsServcie.GetWatchedAdCount();
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillA(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");

            }

            else if (slotId == 1)
            {
                int targetCount = 10;
                // Missile kills with target 10; characters 30 and 54 use targets 30 and 50.
                int count = _analyticsServcie.GetKilledPlayerCountWithMissile();
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillB(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");

            }
            return string.Empty;

        }

        else if (characterId == 7)
        {
            if (slotId == 0)
            {
                int targetCount = 10;
                // Counts only bronze badges, target 10; character 44 counts silver against 30,
                // character 32 gold against 30 and character 19 gold against 50.
                int count = _analyticsServcie.GetSpecificBadgeCount(LuckyChanceBadge.badge.BRONZE);
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillA(characterId);
                }
                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");
            }
            else if (slotId == 1)
            {
                // The record is a time in seconds, where lower is better, so this check uses <=
                // instead of the >= used by the count checks.
                float targetBestRecord = 30f;
                // GetBestRecord takes a string key; characters 44, 32 and 19 use keys "2", "3" and
                // "3" with limits of 40, 45 and 42 seconds.
                float bestRecord = _analyticsServcie.GetBestRecord("1");

                // Example: a best of 28.5 against 30 unlocks skill B, while 31 does not.
                if (bestRecord <= targetBestRecord)
                {
                    _characterManagementServcie.UnlockSkillB(characterId);
                }
                // Both values pass through ScoreFormat.ConvertString and get an s suffix, giving a
                // label shaped like (best s/30 s).
                return string.Concat("\n", "(", ScoreFormat.ConvertString(bestRecord), "s/", ScoreFormat.ConvertString(targetBestRecord), "s)");
            }
            return string.Empty;
        }

        else if (characterId == 8)
        {
            if (slotId == 0)
            {
                int targetCount = 30;
                // GetspecificParticipantCount with argument 2 and target 30; characters 23 and 49
                // pass 3 and 4 with the same target, and character 0 passes 1 against 15.
                int count = _analyticsServcie.GetspecificParticipantCount(2);
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillA(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");
            }
            else if (slotId == 1)
            {
                int targetCount = 25;
                // Total badges with target 25; characters 0, 23 and 49 use targets 10, 50 and 100
                // on the same counter.
                int count = _analyticsServcie.GetTotalBadgeCount();
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillB(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");

            }
            return string.Empty;
        }

        else if (characterId == 3)
        {
            if (slotId == 0)
            {
                int targetCount = 100;
                int count = _analyticsServcie.GetParticipantCount();
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillA(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");
            }

            else if (slotId == 1)
            {
                int targetCount = 7;
                int count = _analyticsServcie.GetSuccessionRankingCount();
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillB(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");

            }
            return string.Empty;
        }

        else if (characterId == 18)
        {
            if (slotId == 0)
            {
                // Slot 0 of character 18 depends on character item 23 being unlocked rather than
                // on a statistic; character 25 depends on 49 and character 15 on 53 in the same
                // way.
                if (_characterManagementServcie.GetItemById(23).isUnlocked)
                {
                    _characterManagementServcie.UnlockSkillA(characterId);
                }

                // Dependency slots return an empty label whether or not they are unlocked, so no
                // progress is shown for them.
                return string.Empty;

            }
            else if (slotId == 1)
            {
                int targetCount = 25;
                // Same bomb-kill counter as character 2 but with target 25, so meeting this also
                // meets character 2's target of 5.
                int count = _analyticsServcie.GetKilledPlayerCountWithBomb();
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillB(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");

            }
            return string.Empty;
        }

        else if (characterId == 29)
        {
            if (slotId == 0)
            {
                int targetCount = 250000;
                int count = _analyticsServcie.GetTotalPrizeGold();
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillA(characterId);
                }

                // Example: 120000 gold against 250000 shows both values through
                // GoldFormat.ConvertString and unlocks nothing yet.
                return string.Concat("\n", "(", GoldFormat.ConvertString(count), "/", GoldFormat.ConvertString(targetCount), ")");

            }
            else if (slotId == 1)
            {
                int targetCount = 5;
                int count = _analyticsServcie.GetSuccessionFirstRankingCount();

                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillB(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");

            }
            return string.Empty;
        }

        else if (characterId == 30)
        {
            if (slotId == 0)
            {
                int targetCount = 30;
                // Same watched-ad counter as character 6 with a higher target, 30 instead of 10.
                int count = _analyticsServcie.GetWatchedAdCount();
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillA(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");

            }

            else if (slotId == 1)
            {
                int targetCount = 30;
                int count = _analyticsServcie.GetKilledPlayerCountWithMissile();
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillB(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");

            }
            return string.Empty;

        }

        else if (characterId == 44)
        {
            if (slotId == 0)
            {
                int targetCount = 30;
                int count = _analyticsServcie.GetSpecificBadgeCount(LuckyChanceBadge.badge.SILVER);
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillA(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");

            }
            else if (slotId == 1)
            {
                // Key "2" with a 40-second limit; a best of 39.9 unlocks skill B, and 40 exactly
                // also passes because the check is <=.
                float targetBestRecord = 40f;
                float bestRecord = _analyticsServcie.GetBestRecord("2");

                if (bestRecord <= targetBestRecord)
                {
                    _characterManagementServcie.UnlockSkillB(characterId);
                }
                return string.Concat("\n", "(", ScoreFormat.ConvertString(bestRecord), "s/", ScoreFormat.ConvertString(targetBestRecord), "s)");

            }
            return string.Empty;
        }

        else if (characterId == 23)
        {
            if (slotId == 0)
            {
                int targetCount = 30;
                // Participation count with argument 3, target 30; each argument value is counted
                // separately from the others.
                int count = _analyticsServcie.GetspecificParticipantCount(3);
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillA(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");
            }
            else if (slotId == 1)
            {
                int targetCount = 50;
                int count = _analyticsServcie.GetTotalBadgeCount();
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillB(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");

            }
            return string.Empty;
        }

        else if (characterId == 24)
        {
            if (slotId == 0)
            {
                int targetCount = 200;
                int count = _analyticsServcie.GetParticipantCount();
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillA(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");
            }

            else if (slotId == 1)
            {
                int targetCount = 10;
                int count = _analyticsServcie.GetSuccessionRankingCount();
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillB(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");

            }
            return string.Empty;
        }

        else if (characterId == 25)
        {
            if (slotId == 0)
            {
                // Unlocks skill A of character 25 only once character item 49 reports isUnlocked;
                // the check repeats on each evaluation.
                if (_characterManagementServcie.GetItemById(49).isUnlocked)
                {
                    _characterManagementServcie.UnlockSkillA(characterId);
                }

                return string.Empty;

            }
            else if (slotId == 1)
            {
                int targetCount = 50;
                int count = _analyticsServcie.GetKilledPlayerCountWithBomb();
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillB(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");

            }
            return string.Empty;
        }

        else if (characterId == 31)
        {
            if (slotId == 0)
            {
                // Five million gold; GetTotalPrizeGold returns an int, so the comparison stays in
                // integer arithmetic.
                int targetCount = 5000000;
                int count = _analyticsServcie.GetTotalPrizeGold();
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillA(characterId);
                }
                return string.Concat("\n", "(", GoldFormat.ConvertString(count), "/", GoldFormat.ConvertString(targetCount), ")");

            }
            else if (slotId == 1)
            {
                int targetCount = 7;
                int count = _analyticsServcie.GetSuccessionFirstRankingCount();

                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillB(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");

            }
            return string.Empty;
        }

        else if (characterId == 54)
        {
            if (slotId == 0)
            {
                int targetCount = 50;
                int count = _analyticsServcie.GetWatchedAdCount();
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillA(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");

            }

            else if (slotId == 1)
            {
                int targetCount = 50;
                int count = _analyticsServcie.GetKilledPlayerCountWithMissile();
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillB(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");

            }
            return string.Empty;

        }

        else if (characterId == 32)
        {
            if (slotId == 0)
            {
                int targetCount = 30;
                // Gold badges with target 30; character 19 counts the same gold badges against 50,
                // so reaching 19's target also meets this one.
                int count = _analyticsServcie.GetSpecificBadgeCount(LuckyChanceBadge.badge.GOLD);
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillA(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");

            }
            else if (slotId == 1)
            {
                float targetBestRecord = 45f;
                // Shares key "3" with character 19, but this limit is 45 seconds, so a best of 43
                // unlocks here while failing character 19's 42.
                float bestRecord = _analyticsServcie.GetBestRecord("3");

                if (bestRecord <= targetBestRecord)
                {
                    _characterManagementServcie.UnlockSkillB(characterId);
                }
                return string.Concat("\n", "(", ScoreFormat.ConvertString(bestRecord), "s/", ScoreFormat.ConvertString(targetBestRecord), "s)");

            }
            return string.Empty;
        }

        else if (characterId == 49)
        {
            if (slotId == 0)
            {
                int targetCount = 30;
                int count = _analyticsServcie.GetspecificParticipantCount(4);
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillA(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");
            }
            else if (slotId == 1)
            {
                // Total badges against 100, the highest badge target in this method.
                int targetCount = 100;
                int count = _analyticsServcie.GetTotalBadgeCount();
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillB(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");

            }
            return string.Empty;
        }

        else if (characterId == 53)
        {
            if (slotId == 0)
            {
                int targetCount = 300;
                // Participation target 300, the highest GetParticipantCount target in this method.
                int count = _analyticsServcie.GetParticipantCount();
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillA(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");
            }

            else if (slotId == 1)
            {
                int targetCount = 15;
                int count = _analyticsServcie.GetSuccessionRankingCount();
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillB(characterId);
                }

                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");

            }
            return string.Empty;
        }

        else if (characterId == 15)
        {
            if (slotId == 0)
            {
                // Unlocks skill A of character 15 only after character item 53 reports isUnlocked.
                if (_characterManagementServcie.GetItemById(53).isUnlocked)
                {
                    _characterManagementServcie.UnlockSkillA(characterId);
                }

                return string.Empty;

            }
            else if (slotId == 1)
            {
                int targetCount = 100;
                int count = _analyticsServcie.GetKilledPlayerCountWithBomb();
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillB(characterId);
                }
                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");
            }
            return string.Empty;
        }

        else if (characterId == 51)
        {
            if (slotId == 0)
            {
                // Ten million gold, the largest gold target here, still well below int.MaxValue.
                int targetCount = 10000000;
                int count = _analyticsServcie.GetTotalPrizeGold();
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillA(characterId);
                }
                return string.Concat("\n", "(", GoldFormat.ConvertString(count), "/", GoldFormat.ConvertString(targetCount), ")");

            }
            else if (slotId == 1)
            {
                int targetCount = 10;
                int count = _analyticsServcie.GetSuccessionFirstRankingCount();

                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillB(characterId);
                }
                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");
            }
            return string.Empty;
        }

        else if (characterId == 19)
        {
            if (slotId == 0)
            {
                int targetCount = 50;
                int count = _analyticsServcie.GetSpecificBadgeCount(LuckyChanceBadge.badge.GOLD);
                if (count >= targetCount)
                {
                    _characterManagementServcie.UnlockSkillA(characterId);
                }
                return string.Concat("\n", "(", count, "/", targetCount.ToString(), ")");
            }
            else if (slotId == 1)
            {
                // Same record key "3" as character 32 but a stricter 42 seconds, so any best
                // meeting this also meets character 32's 45.
                float targetBestRecord = 42f;
                float bestRecord = _analyticsServcie.GetBestRecord("3");

                if (bestRecord <= targetBestRecord)
                {
                    _characterManagementServcie.UnlockSkillB(characterId);
                }
                return string.Concat("\n", "(", ScoreFormat.ConvertString(bestRecord), "s/", ScoreFormat.ConvertString(targetBestRecord), "s)");
            }
            return string.Empty;
        }

        // Reached by any character id with no branch above, returning no label and unlocking
        // nothing.
        return string.Empty;
    }
}
