/*
 * List item with a serializable Orientation whose declared default is Vertical.
 */
using System.ComponentModel;
using DevExpress.Utils.Serializing;

namespace DevExpress.Diagram.Core.Native {
    public interface IDiagramList : IDiagramItem {
        [DefaultValue(OrientationKind.Vertical), XtraSerializableProperty]
        OrientationKind Orientation { get; set; }
    }
}
