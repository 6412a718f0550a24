using System;
using System.Collections.Generic;

namespace BELROBEX.Common.Model
{
    /// <summary>
    /// Holds the properties of an element by name; PropertyContainer is the base implementation
    /// and NetworkElement hands these calls on to its own container.
    /// </summary>
    public interface IPropertyContainer : IDisposable
    {
        void AddProperty(IProperty property);

        IProperty GetProperty(string propertyName);

        IProperty GetProperty(string propertyName, ref MethodResult result);

        IProperty GetProperty(PropertyIdentifier propertyIdentifier, ref MethodResult result);

        NullableValue<T> GetPropertyValue<T>(string propertyName, Selection selection);

        bool SetPropertyValue(PropertyData data, SetTo setTo, ref MethodResult result);

        List<IProperty> Properties { get; }

        List<string> GetPropertyNames();

        /// <summary>
        /// Fills in what the identifier leaves out, such as the element address.
        /// </summary>
        void CompletePropertyIdentifier(ref PropertyIdentifier propertyIdentifier);
    }
}
