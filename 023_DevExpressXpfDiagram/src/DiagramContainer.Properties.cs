/*
 * Declares the WPF dependency properties of a diagram container and passes their changes to its
 * controller. The static constructor registers each property with a default and, for some,
 * callbacks. A Shape value is coerced by the controller and then triggers a shape update. Header
 * text and font changes report a layout change, and padding and header visibility go to controller
 * handlers. The resize, rotate and parent-related permissions raise interaction or command
 * notifications. Only this class writes ShapeGeometry and EditorBounds, and core code reaches them
 * through the explicit IDiagramShapeBase setters.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Xpf.Diagram.Native;
namespace DevExpress.Xpf.Diagram {
	[ItemContentProperty("Header")]
	[TemplatePart(Name = "ItemsPanel", Type=typeof(Canvas))]
	public partial class DiagramContainer : DiagramContainerBase, IDiagramContainer {
		#region Dependency properties
		public static readonly DependencyProperty ShapeProperty;
		public static readonly DependencyProperty HeaderProperty;
		public static readonly DependencyProperty ContentBackgroundProperty;
		public static readonly DependencyProperty HeaderPaddingProperty;
		public static readonly DependencyProperty ShowHeaderProperty;
		public static readonly DependencyProperty DragModeProperty;
		public static readonly DependencyProperty CanAddItemsProperty;
		public static readonly DependencyProperty ItemsCanAttachConnectorBeginPointProperty;
		public static readonly DependencyProperty ItemsCanAttachConnectorEndPointProperty;
		public static readonly DependencyProperty ItemsCanSelectProperty;
		public static readonly DependencyProperty ItemsCanEditProperty;
		public static readonly DependencyProperty ItemsCanMoveProperty;
		public static readonly DependencyProperty ItemsCanResizeProperty;
		public static readonly DependencyProperty ItemsCanRotateProperty;
		public static readonly DependencyProperty ItemsCanSnapToOtherItemsProperty;
		public static readonly DependencyProperty ItemsCanSnapToThisItemProperty;
		public static readonly DependencyProperty ItemsCanChangeParentProperty;
		public static readonly DependencyProperty ItemsCanCopyWithoutParentProperty;
		public static readonly DependencyProperty ItemsCanDeleteWithoutParentProperty;
		/// <summary>
		/// The key stays private so only this class can set ShapeGeometry, while the public
		/// identifier that follows allows only reading and binding; EditorBounds uses the same
		/// pairing.
		/// </summary>
		static readonly DependencyPropertyKey ShapeGeometryPropertyKey;
		public static readonly DependencyProperty ShapeGeometryProperty;
		static readonly DependencyPropertyKey EditorBoundsPropertyKey;
		public static readonly DependencyProperty EditorBoundsProperty;
		/// <summary>
		/// Runs once, before the type is first used. Each read-only identifier is taken from its
		/// key after RegisterReadOnly, so those pairs must keep their order.
		/// </summary>
		static DiagramContainer() {
			// Default shape is StandardContainers.Plain. WPF runs the coerce callback first, so
			// the controller can substitute another description, and stores that result. The
			// changed callback then calls UpdateShape(true), but only when the stored value
			// differs from the old one.
			ShapeProperty = DependencyProperty.Register("Shape", typeof(ContainerShapeDescription), typeof(DiagramContainer),
				new PropertyMetadata(StandardContainers.Plain,
					(d, e) => { ((DiagramContainer)d).Controller.UpdateShape(true); },
					(d, o) => ((DiagramContainer)d).Controller.CoerceShape((ContainerShapeDescription)o)
				)
			);
			// Null by default. A new header text is reported as a layout change, the same handling
			// the font overrides below use.
			HeaderProperty = DependencyProperty.Register("Header", typeof(string), typeof(DiagramContainer),
				new PropertyMetadata(null, (d, e) => ((DiagramContainer)d).NotifyLayoutChanged())
			);
			// Has no change callback, so setting it notifies neither the controller nor the
			// layout.
			ContentBackgroundProperty = DependencyProperty.Register("ContentBackground", typeof(Brush), typeof(DiagramContainer), new PropertyMetadata(null));
			// Zero on every side by default. The same value is returned as ContentPadding, and
			// OnPaddingChanged lets the controller react to a change.
			HeaderPaddingProperty = DependencyProperty.Register("HeaderPadding", typeof(Thickness), typeof(DiagramContainer),
				new PropertyMetadata(new Thickness(0.0, 0.0, 0.0, 0.0), (d, e) => ((DiagramContainer)d).Controller.OnPaddingChanged())
			);
			// Off by default; toggling it is handed to the controller's OnShowHeaderChanged.
			ShowHeaderProperty = DependencyProperty.Register("ShowHeader", typeof(bool), typeof(DiagramContainer),
				new PropertyMetadata(false, (d, e) => ((DiagramContainer)d).Controller.OnShowHeaderChanged()));
			// Defaults to ByHeaderAndBounds. With no callback, a change takes effect only where
			// the value is next read.
			DragModeProperty = DependencyProperty.Register("DragMode", typeof(ContainerDragMode), typeof(DiagramContainer), new PropertyMetadata(ContainerDragMode.ByHeaderAndBounds));
			// This permission and those after it all default to true, so items in a new container
			// are unrestricted until one is switched off. The ones without a callback raise no
			// notification when they change.
			CanAddItemsProperty = DependencyProperty.Register("CanAddItems", typeof(bool), typeof(DiagramContainer), new PropertyMetadata(true));
			ItemsCanAttachConnectorBeginPointProperty = DependencyProperty.Register("ItemsCanAttachConnectorBeginPoint", typeof(bool), typeof(DiagramContainer), new PropertyMetadata(true));
			ItemsCanAttachConnectorEndPointProperty = DependencyProperty.Register("ItemsCanAttachConnectorEndPoint", typeof(bool), typeof(DiagramContainer), new PropertyMetadata(true));
			ItemsCanSelectProperty = DependencyProperty.Register("ItemsCanSelect", typeof(bool), typeof(DiagramContainer), new PropertyMetadata(true));
			ItemsCanEditProperty = DependencyProperty.Register("ItemsCanEdit", typeof(bool), typeof(DiagramContainer), new PropertyMetadata(true));
			ItemsCanMoveProperty = DependencyProperty.Register("ItemsCanMove", typeof(bool), typeof(DiagramContainer), new PropertyMetadata(true));
			// Resize and rotate permissions call NotifyInteractionChanged, so interaction state is
			// refreshed as soon as either one flips.
			ItemsCanResizeProperty = DependencyProperty.Register("ItemsCanResize", typeof(bool), typeof(DiagramContainer), new PropertyMetadata(true,
				(d, e) => ((DiagramContainer)d).NotifyInteractionChanged()));
			ItemsCanRotateProperty = DependencyProperty.Register("ItemsCanRotate", typeof(bool), typeof(DiagramContainer), new PropertyMetadata(true,
				(d, e) => ((DiagramContainer)d).NotifyInteractionChanged()));
			ItemsCanSnapToOtherItemsProperty = DependencyProperty.Register("ItemsCanSnapToOtherItems", typeof(bool), typeof(DiagramContainer), new PropertyMetadata(true));
			ItemsCanSnapToThisItemProperty = DependencyProperty.Register("ItemsCanSnapToThisItem", typeof(bool), typeof(DiagramContainer), new PropertyMetadata(true));
			// The parent-change, copy-without-parent and delete-without-parent permissions refresh
			// interaction and selection-command state together.
			ItemsCanChangeParentProperty = DependencyProperty.Register("ItemsCanChangeParent", typeof(bool), typeof(DiagramContainer), new PropertyMetadata(true,
				(d, e) => ((DiagramContainer)d).NotifyInteractionAndSelectionCommandsChanged()));
			ItemsCanCopyWithoutParentProperty = DependencyProperty.Register("ItemsCanCopyWithoutParent", typeof(bool), typeof(DiagramContainer), new PropertyMetadata(true,
				(d, e) => ((DiagramContainer)d).NotifyInteractionAndSelectionCommandsChanged()));
			ItemsCanDeleteWithoutParentProperty = DependencyProperty.Register("ItemsCanDeleteWithoutParent", typeof(bool), typeof(DiagramContainer), new PropertyMetadata(true,
				(d, e) => ((DiagramContainer)d).NotifyInteractionAndSelectionCommandsChanged()));
			// ShapeGeometry starts null until a value is assigned. EditorBounds starts as an empty
			// Rect at 0,0 with width and height 0.
			ShapeGeometryPropertyKey = DependencyProperty.RegisterReadOnly("ShapeGeometry", typeof(ShapeGeometry), typeof(DiagramContainer), new PropertyMetadata(null));
			ShapeGeometryProperty = ShapeGeometryPropertyKey.DependencyProperty;
			EditorBoundsPropertyKey = DependencyProperty.RegisterReadOnly("EditorBounds", typeof(Rect), typeof(DiagramContainer), new PropertyMetadata(new Rect()));
			EditorBoundsProperty = EditorBoundsPropertyKey.DependencyProperty;
			FixPropertyValues();
			// Changes metadata of inherited Control and UIElement properties for this type only.
			// Font size, weight and family changes call NotifyLayoutChanged. Content is centred
			// horizontally and vertically by default, and ClipToBounds defaults to false, so
			// content is not clipped to the container. The default style key is also overridden
			// for this type.
			DevExpress.Mvvm.UI.Native.DependencyPropertyRegistrator<DiagramContainer>.New()
				.OverrideMetadata(Control.FontSizeProperty, delegate(DiagramContainer x) { x.NotifyLayoutChanged(); })
				.OverrideMetadata(Control.FontWeightProperty, delegate(DiagramContainer x) { x.NotifyLayoutChanged(); })
				.OverrideMetadata(Control.FontFamilyProperty, delegate(DiagramContainer x) { x.NotifyLayoutChanged(); })
				.OverrideMetadata(Control.VerticalContentAlignmentProperty, VerticalAlignment.Center)
				.OverrideMetadata(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Center)
				.OverrideMetadata(UIElement.ClipToBoundsProperty, false)
				.OverrideDefaultStyleKey();
		}
		#endregion
		#region Dependency Properties
		/// <summary>
		/// These wrappers only call GetValue and SetValue. XAML and bindings bypass them, so logic
		/// that must run on a change belongs in the registered callbacks, not here.
		/// </summary>
		[DiagramCategory(DiagramCategory.Appearance)]
		public ContainerShapeDescription Shape {
			get { return (ContainerShapeDescription)GetValue(ShapeProperty); }
			set { SetValue(ShapeProperty, value); }
		}
		[DiagramCategory(DiagramCategory.Common)]
		public string Header {
			get { return (string)GetValue(HeaderProperty); }
			set { SetValue(HeaderProperty, value); }
		}
		public Brush ContentBackground {
			get { return (Brush)GetValue(ContentBackgroundProperty); }
			set { SetValue(ContentBackgroundProperty, value); }
		}
		[DiagramCategory(DiagramCategory.Appearance)]
		public Thickness HeaderPadding {
			get { return (Thickness)GetValue(HeaderPaddingProperty); }
			set { SetValue(HeaderPaddingProperty, value); }
		}
		[DiagramCategory(DiagramCategory.Common)]
		public bool ShowHeader {
			get { return (bool)GetValue(ShowHeaderProperty); }
			set { SetValue(ShowHeaderProperty, value); }
		}
		[DiagramCategory(DiagramCategory.Behavior)]
		public ContainerDragMode DragMode {
			get { return (ContainerDragMode)GetValue(DragModeProperty); }
			set { SetValue(DragModeProperty, value); }
		}
		[DiagramCategory(DiagramCategory.Behavior)]
		public bool CanAddItems {
			get { return (bool)GetValue(CanAddItemsProperty); }
			set { SetValue(CanAddItemsProperty, value); }
		}
		[DiagramCategory(DiagramCategory.Behavior)]
		public bool ItemsCanAttachConnectorBeginPoint {
			get { return (bool)GetValue(ItemsCanAttachConnectorBeginPointProperty); }
			set { SetValue(ItemsCanAttachConnectorBeginPointProperty, value); }
		}
		[DiagramCategory(DiagramCategory.Behavior)]
		public bool ItemsCanAttachConnectorEndPoint {
			get { return (bool)GetValue(ItemsCanAttachConnectorEndPointProperty); }
			set { SetValue(ItemsCanAttachConnectorEndPointProperty, value); }
		}
		[DiagramCategory(DiagramCategory.Behavior)]
		public bool ItemsCanSelect {
			get { return (bool)GetValue(ItemsCanSelectProperty); }
			set { SetValue(ItemsCanSelectProperty, value); }
		}
		[DiagramCategory(DiagramCategory.Behavior)]
		public bool ItemsCanEdit {
			get { return (bool)GetValue(ItemsCanEditProperty); }
			set { SetValue(ItemsCanEditProperty, value); }
		}
		[DiagramCategory(DiagramCategory.Behavior)]
		public bool ItemsCanMove {
			get { return (bool)GetValue(ItemsCanMoveProperty); }
			set { SetValue(ItemsCanMoveProperty, value); }
		}
		[DiagramCategory(DiagramCategory.Behavior)]
		public bool ItemsCanResize {
			get { return (bool)GetValue(ItemsCanResizeProperty); }
			set { SetValue(ItemsCanResizeProperty, value); }
		}
		[DiagramCategory(DiagramCategory.Behavior)]
		public bool ItemsCanRotate {
			get { return (bool)GetValue(ItemsCanRotateProperty); }
			set { SetValue(ItemsCanRotateProperty, value); }
		}
		[DiagramCategory(DiagramCategory.Behavior)]
		public bool ItemsCanSnapToOtherItems {
			get { return (bool)GetValue(ItemsCanSnapToOtherItemsProperty); }
			set { SetValue(ItemsCanSnapToOtherItemsProperty, value); }
		}
		[DiagramCategory(DiagramCategory.Behavior)]
		public bool ItemsCanSnapToThisItem {
			get { return (bool)GetValue(ItemsCanSnapToThisItemProperty); }
			set { SetValue(ItemsCanSnapToThisItemProperty, value); }
		}
		[DiagramCategory(DiagramCategory.Behavior)]
		public bool ItemsCanChangeParent {
			get { return (bool)GetValue(ItemsCanChangeParentProperty); }
			set { SetValue(ItemsCanChangeParentProperty, value); }
		}
		[DiagramCategory(DiagramCategory.Behavior)]
		public bool ItemsCanCopyWithoutParent {
			get { return (bool)GetValue(ItemsCanCopyWithoutParentProperty); }
			set { SetValue(ItemsCanCopyWithoutParentProperty, value); }
		}
		[DiagramCategory(DiagramCategory.Behavior)]
		public bool ItemsCanDeleteWithoutParent {
			get { return (bool)GetValue(ItemsCanDeleteWithoutParentProperty); }
			set { SetValue(ItemsCanDeleteWithoutParentProperty, value); }
		}
		
		/// <summary>
		/// Hidden from property browsing. The private setter writes through the key, so outside
		/// code can read the value but not set it.
		/// </summary>
		[Browsable(false)]
		public ShapeGeometry ShapeGeometry {
			get { return (ShapeGeometry)GetValue(ShapeGeometryProperty); }
			private set { this.SetValue(ShapeGeometryPropertyKey, value); }
		}
		#endregion
		#region Read Only Dependency Properties
		[Browsable(false)]
		public Rect EditorBounds {
			get { return (Rect)GetValue(EditorBoundsProperty); }
			private set { this.SetValue(EditorBoundsPropertyKey, value); }
		}
		#endregion Read Only Dependency Properties
		
		/// <summary>
		/// Hides the base property with a typed view. The as cast yields null if the base
		/// controller has another type, so controllers are built through CreateContainerController,
		/// whose return type is DiagramContainerController.
		/// </summary>
		protected internal new DiagramContainerController Controller {
			get { return base.Controller as DiagramContainerController; }
		}
		/// <summary>
		/// A container's content padding is its header padding, so the two always change together.
		/// </summary>
		internal override Thickness ContentPadding {
			get { return HeaderPadding; }
		}
		/// <summary>
		/// Sealed so that subclasses customise the controller only through
		/// CreateContainerController, which keeps the typed Controller cast above valid.
		/// </summary>
		protected sealed override DiagramItemController CreateItemController() {
			return CreateContainerController();
		}
		protected virtual DiagramContainerController CreateContainerController() {
			return new DiagramContainerController(this);
		}
		/// <summary>
		/// Core code sees the header text as the shape's content and Shape as its shape
		/// description.
		/// </summary>
		string IDiagramShapeBase.ContentBase {
			get { return Header; }
		}
		ShapeDescriptionBase IDiagramShapeBase.ShapeBase {
			get { return Shape; }
		}
		/// <summary>
		/// The explicit implementation lets core code set ShapeGeometry while the public setter
		/// stays private.
		/// </summary>
		ShapeGeometry IDiagramShapeBase.ShapeGeometry {
			get {
				return ShapeGeometry;
			}
			set {
				ShapeGeometry = value;
			}
		}
		Rect IDiagramShapeBase.EditorBounds {
			get {
				return EditorBounds;
			}
			set {
				EditorBounds = value;
			}
		}
		#region IDiagramContainer Members
		/// <summary>
		/// Each get and set converts between the WPF Brush and the core BrushInfo. Nothing is
		/// cached here.
		/// </summary>
		BrushInfo IDiagramContainer.ContentBackground {
			get { return ContentBackground.ToCoreBrush(); }
			set { ContentBackground = value.ToPlatformBrush(); }
		}
		/// <summary>
		/// Converts HeaderPadding between WPF Thickness and the core ThicknessInfo. A core write
		/// that changes the value therefore also reaches OnPaddingChanged.
		/// </summary>
		ThicknessInfo IDiagramContainer.HeaderPadding {
			get { return HeaderPadding.ToCoreThickness(); }
			set { HeaderPadding = value.ToPlatformThickness(); }
		}
		#endregion
		static void FixPropertyValues() {
		}
	}
}
