namespace Solnetro
{
  public static class PathHelper
  {
    /// <summary>
    /// Joins the first count parts with the separator, empty parts included.
    /// </summary>
    /// <param name="parts">The parts.</param>
    /// <param name="separator">The separator.</param>
    /// <param name="count">The number of parts to join; -1 for all.</param>
    /// <returns>The joined string.</returns>
    public static string Explode(string[] parts, string separator, int count)
    {
      var n = ((count < 0) || (count > parts.Length)) ? parts.Length : count;

      return string.Join(separator, parts, 0, n);
    }
  }
}
