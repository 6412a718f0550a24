using System.Collections.Generic;

namespace BELROBEX.Common.Extensions
{
  /// <summary>
  /// The standard IEqualityComparer convention of using ReferenceEquals
  /// for checking if two objects are equal is non-ideal in the case of
  /// views where identical (i.e. equal) views need to be recognized as the
  /// same model. This class provides an alternative convention where the
  /// object's implementation of Equals() is used for checking equality while
  /// the object's implementation of GetHashCode() is used for generating hashes.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public class EqualsEqualityCompare<T> : IEqualityComparer<T> where T : class
  {
    private static IEqualityComparer<T> defaultComparer;

    /// <summary>
    /// The instance is created lazily without locking. Racing threads may each create one, which
    /// does no harm because the comparer has no state.
    /// </summary>
    public static System.Collections.Generic.IEqualityComparer<T> Default
    {
      get
      {
        return defaultComparer ?? (defaultComparer = new EqualsEqualityCompare<T>());
      }
    }

    public bool Equals(T x, T y)
    {
      // Two nulls are equal, and a single null is never equal to anything.
      if (x == null && y == null) return true;
      else if (x != null && y != null) return x.Equals(y);
      return false;
    }

    public int GetHashCode(T obj)
    {
      if (obj == null) return 0;
      return obj.GetHashCode();
    }
  }
}
