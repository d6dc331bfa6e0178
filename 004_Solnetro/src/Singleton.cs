using System;

namespace Solnetro
{
  /// <summary>
  /// The one instance of T per process, created on first use.
  /// </summary>
  public abstract class Singleton<T> : Disposable where T : class, new()
  {
    private static readonly Lazy<T> _instance = new Lazy<T>(() => new T(), true);

    public static T Instance => _instance.Value;

    /// <summary>
    /// True once the instance has been created.
    /// </summary>
    public static bool CheckInstance()
    {
      return _instance.IsValueCreated;
    }
  }
}
