/*
 * Builds a Roman numeral by greedy subtraction, appending each table symbol as often as its value
 * still fits.
 */
using System.Text;

namespace Solnetro
{
  public enum RomanNumeralOptions
  {
    None
  }

  public class RomanNumeral
  {
    /// <summary>
    /// Paired by index with _symbols, largest first.
    /// </summary>
    private static readonly uint[] _values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
    private static readonly string[] _symbols = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

    /// <summary>
    /// The value in subtractive notation, e.g. 1994 gives "MCMXCIV".
    /// </summary>
    public string Numeral { get; private set; }

    public RomanNumeral(uint value, RomanNumeralOptions options)
    {
      var sb = new StringBuilder();

      // 0 yields an empty string, and 4000 and up repeat M, e.g. 4000 gives "MMMM".
      for (int i = 0; i < _values.Length; i++)
      {
        while (value >= _values[i])
        {
          sb.Append(_symbols[i]);
          value -= _values[i];
        }
      }

      Numeral = sb.ToString();
    }
  }
}
