/*
 * Exercises small Solnetro helpers: wildcard patterns turned into regexes, lists typed by their
 * items' common base class, tick and millisecond conversion, a thread-safe value holder and an
 * IntPtr wrapper that pins or hands out a handle.
 */
using System.Collections;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Solnetro;

namespace Tests.Solnetro
{
  public class UtilitiesTests
  {
    [Fact]
    public void WildcardMatchesAnywhereOrWholeLine()
    {
      // '*' and '?' are wildcards while '.' is literal; without the flag a match may lie anywhere
      // in the text, with true it must cover the whole input.
      Assert.Matches(new Wildcard("a*.t?t"), "xx abc.txt yy");
      Assert.Matches(new Wildcard("a*.t?t", true), "abc.txt");
      Assert.DoesNotMatch(new Wildcard("a*.t?t", true), "abc.txt yy");
      Assert.DoesNotMatch(new Wildcard("a.b"), "axb");
      Assert.Matches(new Wildcard("ABC", RegexOptions.IgnoreCase, true), "abc");
    }

    [Fact]
    public void DynamicallyTypedListTakesCommonBaseClass()
    {
      // The two exceptions share ArgumentException as nearest base, so the list is typed to it;
      // empty input falls back to List<object>.
      var list = TypeUtilities.CreateDynamicallyTypedList(new object[] { new ArgumentNullException(), new ArgumentOutOfRangeException() });

      Assert.IsType<List<ArgumentException>>(list);
      Assert.Equal(2, ((IList)list).Count);
      Assert.Equal(typeof(object), TypeUtilities.GetCommonBaseClass(new[] { typeof(string), typeof(int) }));
      Assert.Equal(typeof(Exception), TypeUtilities.GetCommonBaseClass(new[] { typeof(ArgumentException), typeof(Exception) }));
      Assert.IsType<List<object>>(TypeUtilities.CreateDynamicallyTypedList(Array.Empty<object>()));
    }

    [Fact]
    public void TicksConvertBothWays()
    {
      // One millisecond is 10,000 ticks; ToMilliseconds truncates, so 19,999 ticks give 1, and
      // 300,000 ms give 3,000,000,000 ticks, beyond int range.
      Assert.Equal(20000, Ticks.FromMilliseconds(2));
      Assert.Equal(1, Ticks.ToMilliseconds(19999));
      Assert.Equal(3_000_000_000L, Ticks.FromMilliseconds(300_000));
      Assert.Equal(300_000, Ticks.ToMilliseconds(Ticks.FromMilliseconds(300_000)));
    }

    [Fact]
    public void ThreadSafeVarKeepsItsValue()
    {
      var v = new ThreadSafeVar<int>(3);

      Parallel.For(0, 100, i => v.Value = i + 1000);

      Assert.InRange(v.Value, 1000, 1099);
      v.Value = 103;
      int plain = v;
      Assert.Equal(103, plain);
      Assert.Equal(0, new ThreadSafeVar<int>().Value);
    }

    [Fact]
    public void AutoIntPtrPinsOrHandsOutHandle()
    {
      var data = new byte[] { 7, 8 };

      // true pins the array and the pointer addresses its first byte; false gives a GCHandle
      // pointer whose target is the array, and a second Dispose doesn't throw.
      using (var pinned = new AutoIntPtr(data, true))
      {
        Assert.Equal(8, Marshal.ReadByte((IntPtr)pinned, 1));
      }

      var ptr = new AutoIntPtr(data, false);
      Assert.Same(data, GCHandle.FromIntPtr(ptr).Target);
      ptr.Dispose();
      ptr.Dispose();
    }
  }
}
