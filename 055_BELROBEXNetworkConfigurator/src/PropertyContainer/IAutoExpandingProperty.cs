/*
 * Contract for a property that is handed a mutable list of properties to expand.
 */
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.PropertyContainer
{
    public interface IAutoExpandingProperty
    {
        void Expand(List<IProperty> properties);
    }
}
