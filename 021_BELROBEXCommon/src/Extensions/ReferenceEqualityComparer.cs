/*
 * Compares objects by identity only: two references are equal just when they point to the same
 * instance, and hashes come from RuntimeHelpers.GetHashCode, so any Equals or GetHashCode override
 * on T is ignored. Default lazily caches one instance per T.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace BELROBEX.Common.Extensions
{
  /// <summary>
  /// This class is not available in C#
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public class ReferenceEqualityComparer<T> : IEqualityComparer<T> where T : class
  {
    private static IEqualityComparer<T> defaultComparer;

    public static System.Collections.Generic.IEqualityComparer<T> Default
    {
      get
      {
        return defaultComparer ?? (defaultComparer = new ReferenceEqualityComparer<T>());
      }
    }

    public bool Equals(T x, T y)
    {
      return ReferenceEquals(x, y);
    }

    public int GetHashCode(T obj)
    {
      return RuntimeHelpers.GetHashCode(obj);
    }
  }
}
