/*
 * Declares the appearance and content contract of a diagram content item: corner radius, border
 * thickness and brush, plus free-form Content. Every member is marked XtraSerializableProperty.
 * The three border members are categorized as Appearance, and two of them use expandable type
 * converters.
 */
using System.Windows;
using DevExpress.Xpf.Diagram.Native;
using System.ComponentModel;
using DevExpress.Diagram.Core;
using DevExpress.Utils.Serializing;
using DevExpress.Diagram.Core.Native;
using System.Windows.Media;
using DevExpress.Xpf.Editors;
namespace DevExpress.Xpf.Diagram {
	public interface IDiagramContentItem : DevExpress.Diagram.Core.IDiagramItem {
		[XtraSerializableProperty(), DiagramCategory(DiagramCategory.Appearance), TypeConverter(typeof(ExpandableCornerRadiusConverter))]
		CornerRadius CornerRadius { get; set; }
		[XtraSerializableProperty(), DiagramCategory(DiagramCategory.Appearance), TypeConverter(typeof(ExpandableThicknessConverter))]
		Thickness BorderThickness { get; set; }
		[XtraSerializableProperty(), DiagramCategory(DiagramCategory.Appearance)]
		System.Windows.Media.Brush BorderBrush { get; set; }
		[XtraSerializableProperty()]
		object Content { get; set; }
	}
}
