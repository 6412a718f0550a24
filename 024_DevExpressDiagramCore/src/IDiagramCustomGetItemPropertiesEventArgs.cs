/*
 * Describes the arguments for customizing the property descriptors exposed for a diagram item
 * type, letting a handler wrap existing descriptors or build new ones from getter and setter
 * delegates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace DevExpress.Diagram.Core {
	public interface IDiagramCustomGetItemPropertiesEventArgs {
		System.Type ItemType { get; }
		PropertyDescriptorCollection Properties { get; }
		PropertyDescriptor CreateProxyProperty(PropertyDescriptor property, Func<IDiagramItem, object> getObject, IEnumerable<Attribute> additionalAttributes = null);
		PropertyDescriptor CreateProxyProperty<TProperty>(string name, Func<IDiagramItem, TProperty> getter, Action<IDiagramItem, TProperty> setter, IEnumerable<Attribute> attributes = null);
	}
}
