/*
 * Builds property descriptors for diagram items, either by wrapping an existing descriptor so its
 * value is read from another object or by assembling one from getter and setter callbacks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Internal;
using DevExpress.Mvvm.Native;
namespace DevExpress.Diagram.Core.Native {
    internal static class CustomPropertiesHelper {
        public static PropertyDescriptor CreateProxyProperty(PropertyDescriptor property, Func<IDiagramItem, object> getObject, IEnumerable<Attribute> additionalAttributes = null) {
            var result = ProxyPropertyDescriptor.Create(property, getObject);
            if(additionalAttributes != null)
                result = PropertyDescriptorHelper.ConcatAttributes(result, additionalAttributes.ToArray());
            return result;
        }
        public static PropertyDescriptor CreateProxyProperty<TProperty>(string name, Func<IDiagramItem, TProperty> getter, Action<IDiagramItem, TProperty> setter, IEnumerable<Attribute> attributes = null, TypeConverter typeConverter = null) {
            // The attributes are materialized once, so the descriptor and the default-value check
            // below share the same array.
            var attributesArray = (attributes ?? Enumerable.Empty<Attribute>()).ToArray();
            return new CallbacksPropertyDescriptor<IDiagramItem, TProperty>(
                name,
                typeConverter,
                getter,
                setter,
                delegate(IDiagramItem x) {
                    DefaultValueAttribute attribute = attributesArray.OfType<DefaultValueAttribute>().FirstOrDefault();
                    return attribute == null || !object.Equals(getter(x), attribute.Value);
                },
                attributesArray);
        }
    }
}
