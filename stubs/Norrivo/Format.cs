// Stand-in for Norrivo.Utils: a small working replacement for the one call the game makes.
namespace Norrivo.Utils
{
    public static class Format
    {
        // Pads value with fill at the "front" or the "back" to digits characters: ("5", 2, "0", "front") gives "05".
        public static string ConvertDigit(string value, int digits, string fill, string direction)
        {
            while (value.Length < digits)
            {
                value = direction == "front" ? fill + value : value + fill;
            }
            return value;
        }
    }
}
