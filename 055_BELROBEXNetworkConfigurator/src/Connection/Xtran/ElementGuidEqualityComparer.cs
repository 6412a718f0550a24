/*
 * Treats two elements as equal when their Guid values match, whatever their object identity, so
 * Distinct and hashed collections merge separate objects that carry one Guid.
 */
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    public class ElementGuidEqualityComparer<T> : EqualityComparer<T> where T : IElementNc
    {
        public override bool Equals(T x, T y)
        {
            return x.Guid == y.Guid;
        }

        public override int GetHashCode(T obj)
        {
            if (obj != null)
            {
                return obj.Guid.GetHashCode();
            }
            return base.GetHashCode();
        }
    }
}
