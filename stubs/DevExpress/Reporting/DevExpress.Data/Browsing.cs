// Stands in for DevExpress.Data.Browsing (DevExpress.Data): the data context that lists a data source's members
// along a dotted member path, object names and the list type check. Small working replacement over
// System.ComponentModel type descriptors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.Data.Browsing
{
    public class DataContext : IDisposable
    {
        public DataContext(bool suppressListFilling) { }

        /// <summary>The properties of the items the member path leads to, those whose type passes the filter.</summary>
        public PropertyDescriptorCollection GetItemProperties(object dataSource, string dataMember, Predicate<Type> filter)
        {
            var properties = GetListItemProperties(dataSource, dataMember).Cast<PropertyDescriptor>().Where(x => filter(x.PropertyType));
            return new PropertyDescriptorCollection(properties.ToArray());
        }

        /// <summary>The properties of the items the member path leads to.</summary>
        public PropertyDescriptorCollection GetListItemProperties(object dataSource, string dataMember)
        {
            Type type = ItemType(dataSource == null ? null : dataSource.GetType());
            foreach (string member in (dataMember ?? string.Empty).Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                PropertyDescriptor property = type == null ? null : TypeDescriptor.GetProperties(type)[member];
                type = property == null ? null : ItemType(property.PropertyType);
            }
            return type == null ? PropertyDescriptorCollection.Empty : TypeDescriptor.GetProperties(type);
        }

        static Type ItemType(Type type)
        {
            if (type == null || !ListTypeHelper.IsListType(type))
                return type;
            Type enumerable = type.GetInterfaces().Concat(new[] { type }).FirstOrDefault(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable != null ? enumerable.GetGenericArguments()[0] : type.GetProperty("Item", new[] { typeof(int) })?.PropertyType;
        }

        public void Dispose() { }
    }

    public static class ListTypeHelper
    {
        public static bool IsListType(Type type)
        {
            return type != typeof(string) && (typeof(IList).IsAssignableFrom(type) || typeof(IListSource).IsAssignableFrom(type) || typeof(IEnumerable).IsAssignableFrom(type));
        }
    }

    public class ObjectName
    {
        public ObjectName(string fullName, string displayName)
        {
            FullName = fullName;
            DisplayName = displayName;
        }

        public string FullName { get; private set; }
        public string DisplayName { get; private set; }
    }

    public class ObjectNameCollection : List<ObjectName> { }
}
