/*
 * Holds one value of T; each get or set of Value, including the implicit conversion to T, runs
 * under _lock, but a read followed by a write is two separate locked steps.
 */
namespace Solnetro
{
  public class ThreadSafeVar<T>
  {
    protected T _value;

    public T Value
    {
      get { lock (_lock) return _value; }
      set { lock (_lock) _value = value; }
    }

    protected readonly object _lock = new object();

    public ThreadSafeVar()
    {
      _value = default;
    }

    public ThreadSafeVar(T value)
    {
      _value = value;
    }

    public static implicit operator T(ThreadSafeVar<T> obj)
    {
      // Reads through Value, under the lock.
      return obj.Value;
    }
  }
}
