/*
 * Defines the three badge kinds that AnalyticsService counts separately.
 */
namespace Com.Mod.ThumbRun.LuckyChance.Domain
{
    public class LuckyChanceBadge
    {
        public enum badge { BRONZE, SILVER, GOLD }
    }
}
