using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Globalization;

namespace Solnetro
{
  public static class StringEx
  {
    private const string _base36Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

    /// <summary>
    /// Creates a Base64-encoded MD5 hash from any string.
    /// </summary>
    /// <param name="s">The string.</param>
    /// <returns>A Base64-encoded MD5 hash</returns>
    public static string ComputeMD5Hash(this string s)
    {
      using (var md5 = MD5.Create())
      {
        var input = Encoding.UTF8.GetBytes(s);
        var hash = md5.ComputeHash(input);

        return Convert.ToBase64String(hash);
      }
    }

    public static long FromBase36String(this string s)
    {
      long result = 0;
      // Leading and trailing white space is ignored. Any other character outside 0-9, A-Z (either
      // case) makes the result -1, and an empty or blank string gives 0. Overflow is not checked,
      // so long inputs wrap silently.
      var validString = s.Trim();

      foreach (var c in validString)
      {
        // Upper-casing first lets "zz" and "ZZ" both parse as 35*36+35 = 1295.
        var digit = _base36Chars.IndexOf(char.ToUpper(c));

        if (digit < 0)
        {
          return -1;
        }

        result *= 36;
        result += digit;
      }

      return result;
    }

    /// <summary>
    /// Formats a copyright string from start year, end year and the copyright holder.
    /// </summary>
    /// <param name="from">The first year.</param>
    /// <param name="until">The last year.</param>
    /// <param name="copyrightHolder">The copyright holder.</param>
    /// <param name="romanic">true to write the years as roman numerals.</param>
    /// <param name="args">Options for converting the year to roman numerals. It can be
    /// one (for both years) or two (one for each year) RomanNumeralOptions members.</param>
    public static string FormatCopyright(int from, int until, string copyrightHolder, bool romanic, params object[] args)
    {
      if (romanic)
      {
        var o1 = RomanNumeralOptions.None;
        var o2 = RomanNumeralOptions.None;

        if (args != null)
        {
          if ((args.Length > 0) && (args[0] is RomanNumeralOptions)) { o1 = (RomanNumeralOptions)args[0]; }
          // A single option in args applies to both years, but only when it is not None; a second
          // option then overrides the end year.
          if (o1 != RomanNumeralOptions.None) { o2 = o1; }

          if ((args.Length > 1) && (args[1] is RomanNumeralOptions)) { o2 = (RomanNumeralOptions)args[1]; }
        }

        // Years are cast to uint, so a negative year becomes a very large value before conversion.
        var rn1 = new RomanNumeral((uint)from, o1);
        var rn2 = new RomanNumeral((uint)until, o2);

        return $"Copyright © {rn1.Numeral}-{rn2.Numeral} {copyrightHolder}";
      }
      else
      {
        return $"Copyright © {from}-{until} {copyrightHolder}";
      }
    }

    /// <summary>
    /// Quotes the string with a single character.
    /// </summary>
    public static string Quote(this string s, char quote = '"')
    {
      var sb = new StringBuilder();

      sb.Append(quote);
      sb.Append(s);
      sb.Append(quote);

      return sb.ToString();
    }

    /// <summary>
    /// Conditionally quotes the string with a single character.
    /// </summary>
    /// <param name="s">The string to be quoted.</param>
    /// <param name="condition">true to quote, false otherwise.</param>
    /// <param name="quote">The character to be used for quoting.</param>
    /// <returns>The quoted or unquoted string.</returns>
    public static string QuoteIf(this string s, bool condition, char quote = '"')
    {
      return condition ? s.Quote(quote) : s;
    }

    /// <summary>
    /// Determines whether the current string instance starts with a letter.
    /// </summary>
    /// <param name="s">This string.</param>
    /// <returns>true when this string (instance) starts with a letter; false otherwise.</returns>
    public static bool StartsWithLetter(this string s)
    {
      // Null and empty both return false.
      return (!string.IsNullOrEmpty(s) && (char.IsLetter(s, 0)));
    }

    /// <summary>
    /// Determines whether the current string instance starts with a number.
    /// </summary>
    /// <param name="s">This string.</param>
    /// <returns>true when this string (instance) starts with a number; false otherwise.</returns>
    public static bool StartsWithNumber(this string s)
    {
      return (!string.IsNullOrEmpty(s) && (char.IsNumber(s, 0)));
    }

    /// <summary>
    /// Strips the given postfix from this string. It will trim all spaces before the postfix.
    /// </summary>
    /// <param name="s">This string.</param>
    /// <param name="postfix">The postfix.</param>
    /// <returns>The string without the postfix or this string.</returns>
    public static string StripPostfix(this string s, string postfix)
    {
      // Only spaces directly before the postfix are trimmed, e.g. "Foo Ltd" with postfix "Ltd"
      // gives "Foo". The EndsWith check is culture-sensitive.
      return s.EndsWith(postfix) ? s[0..^postfix.Length].TrimEnd(' ') : s;
    }

    /// <summary>
    /// Strips the given prefix from this string. It will trim all white space around the remaining string.
    /// </summary>
    /// <param name="s">This string.</param>
    /// <param name="prefix">The prefix.</param>
    /// <returns>The string without the prefix or this string.</returns>
    public static string StripPrefix(this string s, string prefix)
    {
      // Unlike StripPostfix, white space on both ends of the remainder is trimmed.
      return s.StartsWith(prefix) ? s[prefix.Length..].Trim() : s;
    }

    public static string ToBase36String(long value)
    {
      var sb = new StringBuilder();

      // The do-while ensures that 0 still yields "0". Digits come out least significant first, so
      // they are reversed afterwards, e.g. 1295 gives "ZZ".
      do
      {
        // A negative value gives a negative remainder and throws on indexing; the loop is only
        // meaningful for value >= 0.
        sb.Append(_base36Chars[(int)(value % 36)]);

        value /= 36;
      } while (value > 0);

      return new string(sb.ToString().ToCharArray().Reverse().ToArray());
    }

    /// <summary>
    /// Creates a byte array from a hex string.
    /// </summary>
    /// <param name="s">The hex string.</param>
    /// <returns>A byte array.</returns>
    public static byte[] ToByteArray(this string s)
    {
      var charCount = s.Length;

      // Each byte needs two hex digits, so an odd length is rejected before any parsing.
      if ((charCount & 1) != 0)
      {
        throw new ArgumentException("Invalid hex string (length should be even)");
      }

      var result = new byte[charCount / 2];

      var srcPos = 0;
      var destPos = 0;

      while (srcPos < charCount)
      {
        var value = CharEx.ToNibble(s[srcPos]);

        if (value < 0)
        {
          throw new ArgumentException($"Invalid character in hex string at position {srcPos}");
        }

        // The first digit of each pair is the high nibble, e.g. "A5" gives 0xA0 | 0x5 = 0xA5.
        value <<= 4;

        srcPos++;

        var digit = CharEx.ToNibble(s[srcPos]);

        if (digit < 0)
        {
          throw new ArgumentException($"Invalid character in hex string at position {srcPos}");
        }

        value |= digit;

        srcPos++;

        result[destPos++] = (byte)value;
      }

      return result;
    }

    /// <summary>
    /// Converts this (proper) string in title case, e.g. “Hey Kid, Play Us Some Music”.
    /// </summary>
    public static string ToProper(this string s)
    {
      return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(s);
    }

    /// <summary>
    /// Converts this (proper) string in title case, e.g. “Hey Kid, Play Us Some Music”.
    /// </summary>
    public static string ToProper(this string s, CultureInfo cultureInfo)
    {
      return cultureInfo.TextInfo.ToTitleCase(s);
    }

    /// <summary>
    /// Unquotes a string that starts and ends with the given quote.
    /// </summary>
    /// <param name="s">The quoted string.</param>
    /// <param name="quote">The quote.</param>
    /// <returns>The unquoted string.</returns>
    public static string Unquote(this string s, string quote = "\"")
    {
      // Only one character is cut from each end, whatever the length of quote, so the default
      // single-character quote is assumed. A lone quote character is returned as it is.
      return (s.Length > 1 && s.StartsWith(quote) && s.EndsWith(quote)) ? s[1..^1] : s;
    }
  }
}
