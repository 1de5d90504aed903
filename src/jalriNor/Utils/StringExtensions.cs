/*
 * Extension tests on a string: whether it parses as a bool or an int, or holds any letter.
 */
namespace jalriNor.Utils
{
    /// <summary>
    /// What kind of literal a piece of condition text is.
    /// </summary>
    public static class StringExtensions
    {
        public static bool IsBool(this string str)
        {
            bool value;
            // Accepts "true" or "false" in any case; null gives false.
            return bool.TryParse(str, out value);
        }

        public static bool ContainsLetter(this string str)
        {
            foreach (char c in str)
            {
                if (char.IsLetter(c))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsInteger(this string str)
        {
            int value;
            // Out-of-range text such as "2147483648" gives false.
            return int.TryParse(str, out value);
        }
    }
}
