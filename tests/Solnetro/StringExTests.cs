using Solnetro;

namespace Tests.Solnetro
{
  public class StringExTests
  {
    [Fact]
    public void HexStringBecomesBytes()
    {
      // Hex digits are read in either letter case, two per byte, and an empty string gives an
      // empty array.
      Assert.Equal(new byte[] { 0xA5, 0x0f, 0x90 }, "A50f90".ToByteArray());
      Assert.Empty("".ToByteArray());
    }

    /// <summary>
    /// A non-hex digit, an odd count of digits and a non-hex first character each throw
    /// ArgumentException.
    /// </summary>
    [Theory]
    [InlineData("A5G0")]
    [InlineData("A5F")]
    [InlineData("x0")]
    public void BadHexStringsThrow(string hex)
    {
      Assert.Throws<ArgumentException>(() => hex.ToByteArray());
    }

    [Fact]
    public void Base36GoesBothWays()
    {
      // 1295 is 35*36+35, the largest two-digit base-36 value; letters are read in either case,
      // surrounding spaces are ignored, an empty string gives 0 and a '-' inside the digits gives
      // -1.
      Assert.Equal("ZZ", StringEx.ToBase36String(1295));
      Assert.Equal("0", StringEx.ToBase36String(0));
      Assert.Equal(1295, "zz".FromBase36String());
      Assert.Equal(1295, " ZZ ".FromBase36String());
      Assert.Equal(0, "".FromBase36String());
      Assert.Equal(-1, "Z-Z".FromBase36String());
      Assert.Equal(123456789, StringEx.ToBase36String(123456789).FromBase36String());
    }

    [Fact]
    public void CopyrightWithPlainAndRomanYears()
    {
      // With the Roman flag both years become Roman numerals, e.g. 1994 = M+CM+XC+IV; the longer
      // overloads give the same form here.
      Assert.Equal("Copyright © 1994-2024 Me", StringEx.FormatCopyright(1994, 2024, "Me", false));
      Assert.Equal("Copyright © MCMXCIV-MMXXIV Me", StringEx.FormatCopyright(1994, 2024, "Me", true));
      Assert.Equal("Copyright © MMXIX-MMXXVI Me", StringEx.FormatCopyright(2019, 2026, "Me", true, RomanNumeralOptions.None, "x"));
      Assert.Equal("Copyright © XLIX-CDXCIX Me", StringEx.FormatCopyright(49, 499, "Me", true, null));
    }

    [Fact]
    public void QuotingRules()
    {
      Assert.Equal("'a'", "a".Quote('\''));
      Assert.Equal("\"a\"", "a".QuoteIf(true));
      Assert.Equal("a", "a".QuoteIf(false));
      // Only a matching pair of quotes is removed, so a lone leading quote stays.
      Assert.Equal("a", "\"a\"".Unquote());
      Assert.Equal("\"a", "\"a".Unquote());
      Assert.Equal("", "\"\"".Unquote());
    }

    [Fact]
    public void PrefixAndPostfixRules()
    {
      // Stripping also drops the whitespace left around the remaining text, as in "Mr.  Bar "
      // giving "Bar".
      Assert.Equal("Foo", "Foo  Ltd".StripPostfix("Ltd"));
      Assert.Equal("Foo Inc", "Foo Inc".StripPostfix("Ltd"));
      Assert.Equal("Bar", "Mr.  Bar ".StripPrefix("Mr."));
      Assert.Equal("Bar", "Bar".StripPrefix("Mr."));
      Assert.True("a1".StartsWithLetter());
      Assert.False("1a".StartsWithLetter());
      Assert.False(((string)null).StartsWithLetter());
      Assert.True("1a".StartsWithNumber());
      Assert.False("".StartsWithNumber());
    }

    [Fact]
    public void HashAndTitleCase()
    {
      Assert.Equal("XrY7u+Ae7tCTyyK7j1rNww==", "hello world".ComputeMD5Hash());
      Assert.Equal("Hey Kid, Play Us", "hey kid, play us".ToProper(System.Globalization.CultureInfo.InvariantCulture));
    }
  }
}
