/*
 * Declares two serializable behavior settings shared by diagram containers, whether the container
 * is a snap scope and how its bounds are adjusted, with defaults of false and AutoAdjust.
 */
using DevExpress.Diagram.Core.Native;
using DevExpress.Utils.Serializing;
using System.ComponentModel;
using System.Windows;
namespace DevExpress.Diagram.Core {
	public interface IDiagramContainerBase : IDiagramItem {
		[DefaultValue(false)]
		[DiagramCategory(DiagramCategory.Behavior)]
		[XtraSerializableProperty()]
		bool IsSnapScope { get; set; }
		[DevExpress.Utils.Serializing.XtraSerializableProperty]
		[DiagramCategory(DiagramCategory.Behavior)]
		[DefaultValue(AdjustBoundaryBehavior.AutoAdjust)]
		AdjustBoundaryBehavior AdjustBoundsBehavior { get; set; }
	}
}
