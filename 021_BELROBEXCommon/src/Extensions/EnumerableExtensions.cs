/*
 * Adds helpers that take items from the end of a sequence and filter sequences with a
 * caller-supplied equality predicate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common.Util;

namespace BELROBEX.Common.Extensions
{
  public static class EnumerableExtensions
  {
    /// <summary>
    /// Counts first, so the source is enumerated twice; an n at or above the count returns every
    /// item.
    /// </summary>
    public static IEnumerable<T> TakeLast<T>(this IEnumerable<T> items, int n)
    {
      return items.Skip(Math.Max(0, items.Count() - n));
    }

    /// <summary>
    /// With 5 items, n = 1 gives index 3, the second-to-last; n = 0 gives the last, a large n
    /// clamps to the first, and an empty sequence throws.
    /// </summary>
    public static T TakeNthLast<T>(this IEnumerable<T> items, int n)
    {
      return items.ElementAt(Math.Max(0, items.Count() - n - 1));
    }

    public static IEnumerable<T> Distinct<T>(this IEnumerable<T> items, Func<T, T, bool> equalityPredicate)
    {
      PredicatedEqualityComparer<T> comparer = new PredicatedEqualityComparer<T>(equalityPredicate);
      return items.Distinct(comparer);
    }

    public static IEnumerable<T> Except<T, Ty>(this IEnumerable<T> items, IEnumerable<Ty> second, Func<T, Ty, bool> equalityPredicate)
      where T : class
      where Ty : class
    {
      // Rescans second for every item, so the cost is the product of both lengths.
      return items.Where(x => !second.Any(y => equalityPredicate(x, y)));
    }

    public static IEnumerable<T> Except<T>(this IEnumerable<T> items, T itemToExclude)
    {
      return items.Except(new T[] { itemToExclude });
    }
  }
}
