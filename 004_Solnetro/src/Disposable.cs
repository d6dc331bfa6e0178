using System;

namespace Solnetro
{
  /// <summary>
  /// Base of classes that release what they hold in Dispose(bool).
  /// </summary>
  public abstract class Disposable : IDisposable
  {
    public void Dispose()
    {
      Dispose(true);

      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
    }

    /// <summary>
    /// Disposes the object, if any, and sets the reference to null.
    /// </summary>
    protected static void Dispose<T>(ref T obj) where T : class, IDisposable
    {
      if (obj != null)
      {
        obj.Dispose();
        obj = null;
      }
    }
  }
}
