/*
 * Reads and updates the player's running counts in PlayerPrefs. Each getter gives 0, or 99.999 for
 * a best record, when its key was never written. Awake marks the service prepared and raises
 * Prepared at once, so a listener that subscribes afterwards misses the event and checks
 * isPrepared instead. AddParticipantCount is the only writer here: it bumps the total and, given
 * an entry, that entry's own count, then saves.
 */
using Com.Mod.ThumbRun.LuckyChance.Domain;
using UnityEngine;

namespace Com.Mod.ThumbRun.Analytics.Application
{
    /// <summary>
    /// The player's counts and records, kept in PlayerPrefs so that progress survives a restart.
    /// </summary>
    public class AnalyticsService : MonoBehaviour
    {
        public delegate void AnalyticsServiceEvent();
        public event AnalyticsServiceEvent Prepared;

        private bool _isPrepared = false;

        public bool isPrepared
        {
            get { return _isPrepared; }
        }

        private void Awake()
        {
            _isPrepared = true;
            if (Prepared != null) { Prepared(); }
        }

        public int GetParticipantCount()
        {
            return PlayerPrefs.GetInt("ParticipantCount", 0);
        }

        /// <summary>
        /// The key is per entry, e.g. entry 2 reads "ParticipantCount_2".
        /// </summary>
        public int GetspecificParticipantCount(int entry)
        {
            return PlayerPrefs.GetInt("ParticipantCount_" + entry, 0);
        }

        /// <summary>
        /// With null, only the total goes up; with 3, both ParticipantCount and ParticipantCount_3
        /// rise by one.
        /// </summary>
        public void AddParticipantCount(int? entryIndex)
        {
            PlayerPrefs.SetInt("ParticipantCount", GetParticipantCount() + 1);
            if (entryIndex.HasValue)
            {
                PlayerPrefs.SetInt("ParticipantCount_" + entryIndex.Value, GetspecificParticipantCount(entryIndex.Value) + 1);
            }
            // Save writes the changed prefs to disk right away rather than leaving that to quit.
            PlayerPrefs.Save();
        }

        public int GetSpecificBadgeCount(LuckyChanceBadge.badge badge)
        {
            // The key uses the enum member's name, e.g. "BadgeCount_GOLD".
            return PlayerPrefs.GetInt("BadgeCount_" + badge, 0);
        }

        public int GetTotalBadgeCount()
        {
            // The sum covers exactly the three listed badge members.
            return GetSpecificBadgeCount(LuckyChanceBadge.badge.BRONZE)
                + GetSpecificBadgeCount(LuckyChanceBadge.badge.SILVER)
                + GetSpecificBadgeCount(LuckyChanceBadge.badge.GOLD);
        }

        public int GetSuccessionRankingCount()
        {
            return PlayerPrefs.GetInt("SuccessionRankingCount", 0);
        }

        public int GetSuccessionFirstRankingCount()
        {
            return PlayerPrefs.GetInt("SuccessionFirstRankingCount", 0);
        }

        public int GetKilledPlayerCountWithBomb()
        {
            return PlayerPrefs.GetInt("KilledPlayerCountWithBomb", 0);
        }

        public int GetKilledPlayerCountWithMissile()
        {
            return PlayerPrefs.GetInt("KilledPlayerCountWithMissile", 0);
        }

        public int GetTotalPrizeGold()
        {
            return PlayerPrefs.GetInt("TotalPrizeGold", 0);
        }

        public int GetWatchedAdCount()
        {
            return PlayerPrefs.GetInt("WatchedAdCount", 0);
        }

        /// <summary>
        /// Seconds. A stage never finished gives 99.999, the longest record that the replay format
        /// holds, so it meets no record target.
        /// </summary>
        public float GetBestRecord(string stageId)
        {
            return PlayerPrefs.GetFloat("BestRecord_" + stageId, 99.999f);
        }
    }
}
