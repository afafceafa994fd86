/*
 * Thin wrappers over string methods: Replace throws when text is null, and IsNullOrEmpty treats
 * null and empty alike.
 */
namespace com.jalvanix.zmrunlib.appcom.common.util
{
    public static class StringUtil
    {
        public static bool IsNullOrEmpty(string s)
        {
            return string.IsNullOrEmpty(s);
        }

        public static string Replace(string text, string oldValue, string newValue)
        {
            return text.Replace(oldValue, newValue);
        }
    }
}
