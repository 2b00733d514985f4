using System.Globalization;

namespace Com.Mod.ThumbRun.Util
{
    public class GoldFormat
    {
        /// <summary>
        /// Groups thousands with commas whatever the culture, e.g. 250000 -> "250,000".
        /// </summary>
        public static string ConvertString(int gold)
        {
            return gold.ToString("#,0", CultureInfo.InvariantCulture);
        }
    }
}
