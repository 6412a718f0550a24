/*
 * Contract for a property whose value is a typed list.
 */
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.PropertyContainer
{
    public interface IGenericNCListProperty<T>
    {
        List<T> ValueList
        {
            get;
        }

        /// <summary>
        /// Returns whether the list was set; details go into result.
        /// </summary>
        bool SetValueList(List<T> newList, ref MethodResult result);
    }
}
