namespace Solnetro
{
  public static class CharEx
  {
    /// <summary>
    /// Converts a hex digit to its value.
    /// </summary>
    /// <param name="c">The hex digit ('0'-'9', 'a'-'f' or 'A'-'F').</param>
    /// <returns>The value 0 to 15, or -1 when the character is no hex digit.</returns>
    public static int ToNibble(char c)
    {
      if ((c >= '0') && (c <= '9')) { return c - '0'; }
      if ((c >= 'a') && (c <= 'f')) { return c - 'a' + 10; }
      if ((c >= 'A') && (c <= 'F')) { return c - 'A' + 10; }

      return -1;
    }
  }
}
