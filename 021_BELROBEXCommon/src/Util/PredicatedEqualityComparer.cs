using System;
using System.Collections.Generic;

namespace BELROBEX.Common.Util
{
    /// <summary>
    /// Compares two items with the given predicate. A predicate gives no hash, so every item hashes
    /// alike and lookups fall back to the predicate.
    /// </summary>
    public class PredicatedEqualityComparer<T> : IEqualityComparer<T>
    {
        private readonly Func<T, T, bool> equalityPredicate;

        public PredicatedEqualityComparer(Func<T, T, bool> equalityPredicate)
        {
            this.equalityPredicate = equalityPredicate;
        }

        public bool Equals(T x, T y)
        {
            return equalityPredicate(x, y);
        }

        public int GetHashCode(T obj)
        {
            return 0;
        }
    }
}
