using System;

namespace Solnetro
{
  public static class Ticks
  {
    /// <summary>
    /// Converts milliseconds to ticks.
    /// </summary>
    /// <param name="milliseconds">Time in milliseconds.</param>
    /// <returns>The ticks.</returns>
    public static long FromMilliseconds(int milliseconds)
    {
      // There are 10,000 ticks per millisecond, so the result takes a long: an int would overflow
      // above about 214,748 ms.
      return milliseconds * TimeSpan.TicksPerMillisecond;
    }

    /// <summary>
    /// Converts ticks to milliseconds.
    /// </summary>
    /// <param name="ticks">The ticks to convert.</param>
    /// <returns>The milliseconds.</returns>
    public static int ToMilliseconds(long ticks)
    {
      // Integer division truncates, e.g. 19,999 ticks gives 1 ms.
      return (int)(ticks / TimeSpan.TicksPerMillisecond);
    }
  }
}
