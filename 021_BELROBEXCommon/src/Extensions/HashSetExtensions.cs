/*
 * Adds every item of a sequence to a HashSet one at a time; duplicates are dropped by Add.
 */
using System.Collections.Generic;

namespace BELROBEX.Common.Extensions
{
  public static class HashSetExtensions
  {
    public static void AddRange<T>(this HashSet<T> set, IEnumerable<T> items)
    {
      foreach (var item in items)
        set.Add(item);
    }
  }
}
