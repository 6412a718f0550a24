/*
 * Defines an abstract base for typed property access, where subclasses implement read, write,
 * delete and row listing keyed by context, description and an int or Int64 id, and errors are
 * appended to a MethodResult passed by reference. The in-memory Read logs and records a
 * not-implemented error unless overridden, and the two protected helpers support overrides by
 * filtering a list of change-notifying objects by type and predicate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public abstract class PropertyHandler<PropertyType> : IPropertyHandler<PropertyType>
    {
        public abstract PropertyType Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result);
        public abstract PropertyType Read(int contextId, string propDescr, Int64 dbId, string rowId, out bool valid, ref MethodResult result);

        public abstract void Write(int contextId, string propDescr, PropertyType value, bool valid, int dbId, string rowId, ref MethodResult result);
        public abstract void Write(int contextId, string propDescr, PropertyType value, bool valid, Int64 dbId, string rowId, ref MethodResult result);

        public abstract void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result);
        public abstract void Delete(int contextId, string propDescr, Int64 dbId, string rowId, ref MethodResult result);

        public abstract List<string> SelectAllRows(int contextId, string propValue, int linkValue, ref MethodResult result);
        public abstract List<string> SelectAllRows(int contextId, string propValue, Int64 linkValue, ref MethodResult result);

        /// <summary>
        /// Without an override, callers get default(PropertyType) plus the error code, for example
        /// null for a string or 0 for an int.
        /// </summary>
        public virtual PropertyType Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read from properties<{0}> for {1} is not implemented for this handler", typeof(PropertyType).Name, GetType().Name);
            return default(PropertyType);
        }

        protected PropertyType GetPropertyValue<TProp>(
            List<INotifyPropertyChanged> properties,
            Func<TProp, bool> singlePropertySelector,
            Func<TProp, PropertyType> valueSelector,
            ref MethodResult result) 
        {
            // SingleOrDefault throws if two or more TProp items match, so the selector must single
            // out at most one; no match leads to propertyNotFound.
            var property = properties.OfType<TProp>().SingleOrDefault(singlePropertySelector);

            if (property != null)
            {
                return valueSelector(property);
            }
            else
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound));
                return default(PropertyType);
            }
        }

        protected List<TListItem> GetPropertyValueList<TProp, TListItem>(
            List<INotifyPropertyChanged> properties,
            Func<TProp, bool> propertySelector,
            Func<TProp, TListItem> valueSelector,
            Func<TProp, int> orderSelector,
            ref MethodResult result)
        {
            // ToList runs the filter once, so Any and the ordering below do not repeat it.
            var selectedProperties = properties.OfType<TProp>().Where(propertySelector).ToList();
            if (selectedProperties.Any())
            {
                // OrderBy is stable, so order keys 2, 1, 2 yield the key-1 item first, then both
                // key-2 items in their list order.
                return selectedProperties.OrderBy(orderSelector).Select(valueSelector).ToList();
            }
            else
            {
                // The empty list, rather than null, lets callers iterate even on error.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound));
                return new List<TListItem>();
            }
        }
    }
}
