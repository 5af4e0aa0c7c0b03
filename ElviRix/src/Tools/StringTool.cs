/*
 * Parses integers leniently, returning a default instead of throwing; the one-argument overload
 * uses 0.
 */
namespace ElviRix.Tools
{
    public class StringTool
    {
        internal static int ToInt(string that) { return ToInt(that, 0); }
        internal static int ToInt(string that, int defaultValue)
        {
            // Null or empty input skips parsing, and any parse failure also returns the default,
            // such as "12a" or a value beyond int range like "3000000000".
            if (that != null && that.Length > 0)
            {
                try
                {
                    return int.Parse(that);
                }
                catch
                {
                    return defaultValue;
                }
            }
            return defaultValue;
        }
    }
}
