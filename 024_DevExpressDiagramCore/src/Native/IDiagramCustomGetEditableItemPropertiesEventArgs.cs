/*
 * Event data exposing an item's editable property descriptor collection to handlers.
 */
using System.ComponentModel;

namespace DevExpress.Diagram.Core.Native {
    public interface IDiagramCustomGetEditableItemPropertiesEventArgs {
        IDiagramItem Item { get; }
        PropertyDescriptorCollection Properties { get; }
    }
}
