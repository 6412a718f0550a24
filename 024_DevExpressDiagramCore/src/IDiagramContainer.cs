/*
 * Declares the settable properties of a diagram container shape: header text and visibility,
 * header padding, content background, drag mode and a set of flags governing what child items may
 * do. The attributes on each property feed the category grouping and the XtraSerializableProperty
 * serializer, and DefaultValue gives the value that designers treat as unchanged. Shape and the
 * three header properties also share the AffectsActualPaddingAction custom action.
 */
using DevExpress.Diagram.Core.Native;
using DevExpress.Utils.Serializing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows;
namespace DevExpress.Diagram.Core {
	/// <summary>
	/// Joins the container base members with those of a shape, so one object exposes both sets.
	/// </summary>
	public interface IDiagramContainer : IDiagramContainerBase, IDiagramShapeBase {
		[CustomAction(typeof(DevExpress.Diagram.Core.CustomActions.AffectsActualPaddingAction))]
		[DevExpress.Utils.Serializing.XtraSerializableProperty]
		[DiagramCategory(DiagramCategory.Appearance)]
		new ContainerShapeDescription Shape { get; set; }
		[DefaultValue(null)]
		[CustomAction(typeof(DevExpress.Diagram.Core.CustomActions.AffectsActualPaddingAction))]
		[DiagramCategory(DiagramCategory.Common)]
		[XtraSerializableProperty()]
		string Header { get; set; }
		[CustomAction(typeof(DevExpress.Diagram.Core.CustomActions.AffectsActualPaddingAction))]
		[XtraSerializableProperty()]
		[DefaultValue(false)]
		[DiagramCategory(DiagramCategory.Common)]
		bool ShowHeader { get; set; }
		[XtraSerializableProperty()]
		BrushInfo ContentBackground { get; set; }
		[CustomAction(typeof(DevExpress.Diagram.Core.CustomActions.AffectsActualPaddingAction))]
		[DevExpress.Utils.Serializing.XtraSerializableProperty]
		[DefaultValue(typeof(ThicknessInfo), "0")]
		[DiagramCategory(DiagramCategory.Layout)]
		ThicknessInfo HeaderPadding { get; set; }
		[DefaultValue(ContainerDragMode.ByHeaderAndBounds)]
		[DiagramCategory(DiagramCategory.Behavior)]
		[DevExpress.Utils.Serializing.XtraSerializableProperty]
		ContainerDragMode DragMode { get; set; }
		[DevExpress.Utils.Serializing.XtraSerializableProperty]
		[DiagramCategory(DiagramCategory.Behavior)]
		[DefaultValue(true)]
		bool CanAddItems { get; set; }
		/// <summary>
		/// CanAddItems and every Items* flag default to true, so a new container restricts nothing
		/// until a flag is cleared; attaching a connector's begin point and its end point are
		/// controlled separately.
		/// </summary>
		[DefaultValue(true)]
		[DiagramCategory(DiagramCategory.Behavior)]
		[XtraSerializableProperty()]
		bool ItemsCanAttachConnectorBeginPoint { get; set; }
		[XtraSerializableProperty()]
		[DefaultValue(true)]
		[DiagramCategory(DiagramCategory.Behavior)]
		bool ItemsCanAttachConnectorEndPoint { get; set; }
		[DevExpress.Utils.Serializing.XtraSerializableProperty]
		[DefaultValue(true)]
		[DiagramCategory(DiagramCategory.Behavior)]
		bool ItemsCanSelect { get; set; }
		[DiagramCategory(DiagramCategory.Behavior)]
		[DefaultValue(true)]
		[XtraSerializableProperty()]
		bool ItemsCanEdit { get; set; }
		[DevExpress.Utils.Serializing.XtraSerializableProperty]
		[DefaultValue(true)]
		[DiagramCategory(DiagramCategory.Behavior)]
		bool ItemsCanMove { get; set; }
		[DiagramCategory(DiagramCategory.Behavior)]
		[DevExpress.Utils.Serializing.XtraSerializableProperty]
		[DefaultValue(true)]
		bool ItemsCanResize { get; set; }
		[DiagramCategory(DiagramCategory.Behavior)]
		[DevExpress.Utils.Serializing.XtraSerializableProperty]
		[DefaultValue(true)]
		bool ItemsCanRotate { get; set; }
		/// <summary>
		/// Snapping is split by direction: this flag covers items snapping to other items, and the
		/// next covers items snapping to this container.
		/// </summary>
		[DefaultValue(true)]
		[DiagramCategory(DiagramCategory.Behavior)]
		[XtraSerializableProperty()]
		bool ItemsCanSnapToOtherItems { get; set; }
		[XtraSerializableProperty()]
		[DefaultValue(true)]
		[DiagramCategory(DiagramCategory.Behavior)]
		bool ItemsCanSnapToThisItem { get; set; }
		[XtraSerializableProperty()]
		[DefaultValue(true)]
		[DiagramCategory(DiagramCategory.Behavior)]
		bool ItemsCanChangeParent { get; set; }
		[DiagramCategory(DiagramCategory.Behavior)]
		[DefaultValue(true)]
		[DevExpress.Utils.Serializing.XtraSerializableProperty]
		bool ItemsCanCopyWithoutParent { get; set; }
		[XtraSerializableProperty()]
		[DiagramCategory(DiagramCategory.Behavior)]
		[DefaultValue(true)]
		bool ItemsCanDeleteWithoutParent { get; set; }
	}
}
