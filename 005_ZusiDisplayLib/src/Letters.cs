/*
 * Gives a string's first character, or '_' when the string is empty.
 */
namespace ZusiDisplayLib;

internal static class Letters
{
    public static char FirstLetter(this string s) => s.Length > 0 ? s[0] : '_';
}
