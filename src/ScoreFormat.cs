using System.Globalization;

namespace Com.Mod.ThumbRun.Util
{
    public class ScoreFormat
    {
        /// <summary>
        /// Seconds with three decimals whatever the culture, e.g. 28.5 -> "28.500", as recordings keep them.
        /// </summary>
        public static string ConvertString(float seconds)
        {
            return seconds.ToString("0.000", CultureInfo.InvariantCulture);
        }
    }
}
