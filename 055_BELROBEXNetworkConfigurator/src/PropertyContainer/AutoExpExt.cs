/*
 * Filters property sequences for auto-expansion: one method drops each property that implements
 * IAutoExpandingProperty, and the other keeps the rest whose common implementation type is built
 * from DefaultAutoExpandingProperty<>.
 */
using System.Collections.Generic;
using System.Linq;

using BELROBEX.Common;

#region Using

#endregion Using

namespace BELROBEX.NetworkConfigurator.PropertyContainer
{
    public static class AutoExpExt
    {
        public static IEnumerable<IProperty> ExceptAutoExpandingBaseProperty(this IEnumerable<IProperty> properties)
        {
            return properties.Where(p => p is IAutoExpandingProperty == false);
        }
        
        public static IEnumerable<IProperty> GetAutoExpandedProperties(this IEnumerable<IProperty> properties)
        {
            var autoExpandingChildType = typeof(DefaultAutoExpandingProperty<>);

            // Comparing generic type definitions matches DefaultAutoExpandingProperty<T> for any
            // T, so each remaining property must have a generic implementation type, because
            // GetGenericTypeDefinition throws otherwise.
            return properties.ExceptAutoExpandingBaseProperty()
                .Where(p => p.GetCommonImplementationType().GetGenericTypeDefinition() == autoExpandingChildType);
        }
    }

}
