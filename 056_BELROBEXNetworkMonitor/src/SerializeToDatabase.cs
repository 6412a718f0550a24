using System;
using System.Collections.Generic;
using System.Reflection;

namespace BELROBEX.NetworkMonitor
{
    /// <summary>
    /// Marks a property of a measurement's parameters or persistent properties that the
    /// MeasurementSerializer stores in the configuration database, under DbPropertyName or, when
    /// that is empty, the property's own name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SerializeToDatabase : Attribute
    {
        public SerializeToDatabase(PropertySerializationType databaseType)
        {
            DatabaseType = databaseType;
        }

        /// <summary>
        /// Without a type the value is stored as an integer (the properties marked so are ints).
        /// </summary>
        public SerializeToDatabase() : this(PropertySerializationType.IntProp)
        {
        }

        public PropertySerializationType DatabaseType { get; private set; }

        public string DbPropertyName { get; set; }
    }

    public static class SerializeToDatabaseExtensions
    {
        /// <summary>
        /// The public instance properties of the type that carry SerializeToDatabase, with their
        /// attribute.
        /// </summary>
        public static Dictionary<PropertyInfo, SerializeToDatabase> GetPropertiesMarkedSerializeToDatabase(this Type type)
        {
            var properties = new Dictionary<PropertyInfo, SerializeToDatabase>();
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var attribute = (SerializeToDatabase)Attribute.GetCustomAttribute(property, typeof(SerializeToDatabase));
                if (attribute != null)
                {
                    properties.Add(property, attribute);
                }
            }
            return properties;
        }
    }
}
