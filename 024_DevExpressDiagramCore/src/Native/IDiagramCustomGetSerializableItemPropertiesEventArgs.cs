/*
 * Event data giving an item type and its serializable properties; it is keyed by type, not by
 * instance.
 */
using System.ComponentModel;
using System;

namespace DevExpress.Diagram.Core.Native {
    public interface IDiagramCustomGetSerializableItemPropertiesEventArgs {
        Type ItemType { get; }
        PropertyDescriptorCollection Properties { get; }
    }
}
