/*
 * Finds the most derived class shared by the runtime types of a sequence's items, then uses
 * reflection to build a List of that type filled with those items. The common class is found by
 * walking up BaseType chains.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Solnetro
{
  public class TypeUtilities
  {
    public static IEnumerable CreateDynamicallyTypedList(IEnumerable source)
    {
      // An empty source yields typeof(object), so the result is an empty List<object>. A null item
      // makes GetType throw.
      var type = GetCommonBaseClass(source);
      var genericListType = typeof(List<>).MakeGenericType(type);
      var genericListTypeAdd = genericListType.GetMethod("Add");
      var result = genericListType.GetConstructor(Type.EmptyTypes).Invoke(null);

      foreach (var o in source)
      {
        genericListTypeAdd.Invoke(result, new object[] { o });
      }

      return (IEnumerable)result;
    }

    public static Type GetCommonBaseClass(IEnumerable e)
    {
      var types = e.Cast<object>().Select(o => o.GetType()).ToArray();

      return GetCommonBaseClass(types);
    }

    public static Type GetCommonBaseClass(Type[] types)
    {
      if (types.Length == 0)
        return typeof(object);

      var ret = types[0];

      for (int i = 1; i < types.Length; ++i)
      {
        // When the new type is a base of the current result, it becomes the result; e.g. [string,
        // object] gives object.
        if (types[i].IsAssignableFrom(ret))
          ret = types[i];
        else
        {
          // This will always terminate when ret = typeof(object)
          while (!ret.IsAssignableFrom(types[i]))
            ret = ret.BaseType;
        }
      }

      return ret;
    }
  }
}
