/*
 * Converts between booleans and text. ToBoolean treats "true", "yes" or "1" in any case, with
 * surrounding whitespace, as true, and anything else as false. fromBoolean writes upper-case TRUE
 * or FALSE.
 */
namespace xpulsar
{
    public static class BoolUtil
    {
        public static bool ToBoolean(string boolString)
        {
            if (string.IsNullOrEmpty(boolString))
            {
                return false;
            }
            var boolValue = boolString.Trim().ToLower();
            if ((boolValue == "true") || (boolValue == "yes") || (boolValue == "1"))
            {
                return true;
            }
            return false;
        }

        public static string fromBoolean(bool boolValue)
        {
            return boolValue ? "TRUE" : "FALSE";
        }
    }
}
