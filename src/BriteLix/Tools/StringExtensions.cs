namespace BriteLix.Tools
{
    public static class StringExtensions {
        public static bool EqualToCaseInsensitive(this string left, string right) {
            // Ignores case under the current culture. Two nulls are equal, and null never equals a
            // non-null string.
            return 0 == string.Compare(left, right, true);
        }
    }
}
