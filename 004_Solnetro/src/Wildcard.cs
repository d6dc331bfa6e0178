/*
 * Regex built from a wildcard pattern where * matches any run of characters, ? matches one
 * character, and all else is literal.
 */
using System.Text.RegularExpressions;

namespace Solnetro
{
  public class Wildcard : Regex
  {
    public Wildcard(string pattern, bool oneline = false) :
      base(WildcardToRegex(pattern, oneline))
    { }

    public Wildcard(string pattern, RegexOptions options, bool oneline = false) :
      base(WildcardToRegex(pattern, oneline), options)
    { }

    public static string WildcardToRegex(string wildcardPattern, bool oneline)
    {
      var regex = Escape(wildcardPattern).Replace("\\*", ".*").Replace("\\?", ".");

      // With oneline the pattern must match the whole input.
      return oneline ? "^" + regex + "$" : regex;
    }
  }
}
