/*
 * Builds a set of static property tables, one per diagram item kind, each a PropertiesInfo holding
 * a name and arrays of ordinary, read-only and hidden property descriptors. Ordinary entries give
 * a value type, a default, a change callback and optional coercion, category, platform and
 * attribute settings. Hidden entries pin an inherited property to a fixed value for one item kind.
 * Members picked by lambdas are checked by the compiler, but defaults, callbacks, coercion names
 * and attributes are C# source kept as string literals, so nothing here checks that they compile.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.CustomActions;
using System.ComponentModel.DataAnnotations;
using DevExpress.Diagram.Core.InteractiveLayout.Native;
using System.Windows;
using DevExpress.Utils.Design;
namespace DevExpress.Diagram.Core.Native.Generation {
#pragma warning disable 1591
    public static partial class CommonProperties {
        /// <summary>
        /// The CLR runs this once, before the first access to any static member of the class, and
        /// the assignments run in written order. No assignment here reads another of these fields,
        /// so reordering them is harmless. An exception thrown by any descriptor factory aborts the
        /// whole body, and every later use of the class then fails with
        /// TypeInitializationException.
        /// </summary>
        static CommonProperties() {
            // This is the base item table: ordinary entries first, then read-only ones. Position,
            // Angle and the connector Type further down are the only entries carrying the
            // ActionAffectsConnectorsRouting action text. Size and Padding are Win-only and the
            // three Stroke entries are WPF-only. Nullable permission flags carry
            // NullableBooleanConverter text, while CanDelete, CanCopy and
            // AffectedByLayoutAlgorithms are plain bool. ConnectionPoints and IsSelected are
            // declared by name and type text rather than by lambda. Weight puts an EditorBrowsable
            // attribute in its Action slot instead of a CustomAction.
            DiagramItem = new PropertiesInfo("DiagramItem", new PropertyInfo[] {
                                                         @Property<IDiagramItem, Point>(x => x.Position, null, "OnPositionChanged({0})", TypeConverter: "TypeConverter(typeof(PointFloatConverter))", Category: DiagramCategory.Layout, Action: "CustomAction(typeof(DevExpress.Diagram.Core.CustomActions.ActionAffectsConnectorsRouting))", AffectsRender: true, NotifyModel: DiagramCategory.DiagramPropertyChanged),
                                                         @Property<IDiagramItem, Size>(x => x.Size, null, "OnSizeChanged({0}, Size)", null, null, "Localizable(true)", Category: DiagramCategory.Layout, AffectsRender: true, NotifyModel: DiagramCategory.DiagramPropertyChanged, Platform: Platform.Win),
                                                         @Property<IDiagramItem, double>(x => x.Angle, null, "OnAngleChanged()", CoerceValue: "CoerceAngle", Category: DiagramCategory.SizeAndPosition, Action: "CustomAction(typeof(DevExpress.Diagram.Core.CustomActions.ActionAffectsConnectorsRouting))", AffectsRender: true, NotifyModel: DiagramCategory.DiagramPropertyChanged),
                                                         @Property<IDiagramItem, ThicknessInfo>(x => x.Padding, "default(ThicknessInfo)", "Controller.OnPaddingChanged()", Platform: Platform.Win),
                                                         @Property<IDiagramItem, double>(x => x.Weight, null, "NotifyLayoutChanged()", CoerceValue: "CoerceWeight", Modifier: PropertyModifier.Public, DesignerSerializationAction: OptionCategory.Default, Action: "EditorBrowsable(EditorBrowsableState.Never)"),

                                                         @Property<IDiagramItem, Boolean>(x => x.CanDelete, null, "NotifyInteractionAndSelectionCommandsChanged()", DesignerSerializationAction: OptionCategory.Default),
                                                         @Property<IDiagramItem, Boolean?>(x => x.CanDeleteWithoutParent, null, "NotifyInteractionAndSelectionCommandsChanged()", DesignerSerializationAction: OptionCategory.Default, TypeConverter: "TypeConverter(typeof(DevExpress.Utils.Design.NullableBooleanConverter))"),
                                                         @Property<IDiagramItem, Boolean?>(x => x.CanEdit, null, null, DesignerSerializationAction: OptionCategory.Default, TypeConverter: "TypeConverter(typeof(DevExpress.Utils.Design.NullableBooleanConverter))"),
                                                         @Property<IDiagramItem, Boolean?>(x => x.CanResize, null, "NotifyInteractionChanged()", DesignerSerializationAction: OptionCategory.Default, TypeConverter: "TypeConverter(typeof(DevExpress.Utils.Design.NullableBooleanConverter))"),
                                                         @Property<IDiagramItem, Boolean>(x => x.AffectedByLayoutAlgorithms, null, null, DesignerSerializationAction: OptionCategory.Default),
                                                         @Property<IDiagramItem, Boolean?>(x => x.CanAttachConnectorBeginPoint, null, null, DesignerSerializationAction: OptionCategory.Default, TypeConverter: "TypeConverter(typeof(DevExpress.Utils.Design.NullableBooleanConverter))"),
                                                         @Property<IDiagramItem, Boolean?>(x => x.CanAttachConnectorEndPoint, null, null, DesignerSerializationAction: OptionCategory.Default, TypeConverter: "TypeConverter(typeof(DevExpress.Utils.Design.NullableBooleanConverter))"),
                                                         @Property<IDiagramItem, Boolean?>(x => x.CanMove, null, null, DesignerSerializationAction: OptionCategory.Default, TypeConverter: "TypeConverter(typeof(DevExpress.Utils.Design.NullableBooleanConverter))"),
                                                         @Property<IDiagramItem, Boolean?>(x => x.CanChangeParent, null, "NotifyInteractionAndSelectionCommandsChanged()", TypeConverter: "TypeConverter(typeof(DevExpress.Utils.Design.NullableBooleanConverter))"),
                                                         @Property<IDiagramItem, Boolean>(x => x.CanCopy, null, "NotifyInteractionAndSelectionCommandsChanged()", DesignerSerializationAction: OptionCategory.Default),
                                                         @Property<IDiagramItem, Boolean?>(x => x.CanCopyWithoutParent, null, "NotifyInteractionAndSelectionCommandsChanged()", DesignerSerializationAction: OptionCategory.Default, TypeConverter: "TypeConverter(typeof(DevExpress.Utils.Design.NullableBooleanConverter))"),
                                                         @Property<IDiagramItem, Boolean?>(x => x.CanRotate, null, "NotifyInteractionChanged()", TypeConverter: "TypeConverter(typeof(DevExpress.Utils.Design.NullableBooleanConverter))", DesignerSerializationAction: OptionCategory.Default),
                                                         @Property<IDiagramItem, Boolean?>(x => x.CanSnapToThisItem, null, null, DesignerSerializationAction: OptionCategory.Default, TypeConverter: "TypeConverter(typeof(DevExpress.Utils.Design.NullableBooleanConverter))"),
                                                         @Property<IDiagramItem, Boolean?>(x => x.CanSnapToOtherItems, null, null, DesignerSerializationAction: OptionCategory.Default, TypeConverter: "TypeConverter(typeof(DevExpress.Utils.Design.NullableBooleanConverter))"),
                                                         @Property<IDiagramItem, Boolean?>(x => x.CanSelect, null, null, DesignerSerializationAction: OptionCategory.Default, TypeConverter: "TypeConverter(typeof(DevExpress.Utils.Design.NullableBooleanConverter))"),
                                                         @Property<IDiagramItem, Sides>(x => x.Anchors, null, null, DesignerSerializationAction: OptionCategory.Default), 
                                                         @Property<IDiagramItem, ISelectionLayer>(x => x.SelectionLayer, "DefaultSelectionLayer.Instance", "OnSelectionLayerChanged()", CoerceValue: "Controller.CoerceSelectionLayer", DesignerSerializationAction: OptionCategory.Default, CalculateDefaultValue: false),
                                                         @Property<IDiagramItem, BrushInfo>(x => x.Stroke, null, "InvalidateVisual()", Platform: Platform.WPF, DesignerSerializationAction: OptionCategory.Default, CalculateDefaultValue: false),
                                                         @Property<IDiagramItem, Double>(x => x.StrokeThickness, null, "OnStrokeThicknessChanged()", CoerceValue: "CoerceStrokeThickness", Platform: Platform.WPF, DesignerSerializationAction: OptionCategory.Default, CalculateDefaultValue: false),
                                                         @Property<IDiagramItem, DiagramDoubleCollection>(x => x.StrokeDashArray, null, "InvalidateVisual()", Platform: Platform.WPF, DesignerSerializationAction: OptionCategory.Default, CalculateDefaultValue: false),
                                                         @Property<IDiagramItem, DiagramItemStyleId>(x => x.ThemeStyleId, "DiagramItemStyleId.DefaultStyleId", "Styles().UpdateThemeStyleId()", DesignerSerializationAction: OptionCategory.Default, CalculateDefaultValue: false),
                                                         @Property<IDiagramItem, Object>(x => x.CustomStyleId, null, "Styles().OnCustomStyleIdChanged({0})", DesignerSerializationAction: OptionCategory.Default, CalculateDefaultValue: false),
                                                         @Property<IDiagramItem, DiagramThemeColorId?>(x => x.ForegroundId, null, "Styles().UpdateThemeStyleId()", DesignerSerializationAction: OptionCategory.Default, CalculateDefaultValue: false),
                                                         @Property<IDiagramItem, DiagramThemeColorId?>(x => x.BackgroundId, null, "Styles().UpdateThemeStyleId()", DesignerSerializationAction: OptionCategory.Default, CalculateDefaultValue: false),
                                                         @Property<IDiagramItem, DiagramThemeColorId?>(x => x.StrokeId, null, "Styles().UpdateThemeStyleId()", DesignerSerializationAction: OptionCategory.Default, CalculateDefaultValue: false),
                                                         @Property("ConnectionPoints", "PointCollection", null, "NotifyInteractionChanged()", Getter: "null", DesignerSerializationAction: OptionCategory.Default, CalculateDefaultValue: false),
                                                         @Property<IDiagramItem, String>(x => x.TemplateName, null, null, DesignerSerializationAction: OptionCategory.Default, CalculateDefaultValue: false)
                                                         }, new ReadOnlyPropertyInfo[] {
                                                         @ReadOnlyProperty("IsSelected", "bool", DesignerSerializationAction: OptionCategory.Default, CalculateDefaultValue: false),
                                                         @ReadOnlyProperty<IDiagramItem, ThicknessInfo>(x => x.ActualPadding, default(Modifier), null, false, "EditorBrowsable(EditorBrowsableState.Never)", "NotifyLayoutChanged()", Platform: Platform.All, DesignerSerializationAction: OptionCategory.Default)
                                                         }
            );
            // Passes an empty ordinary array, so the root only narrows what it inherits. Every
            // permission flag listed is pinned to false, Angle to (Double)0, Position to new
            // Point() and Anchors and AdjustBoundsBehavior to their None values. Size and MinSize
            // pass a null reference as Value, which is not the same as the source text "null"
            // given for ConnectionPoints. Size is selected through
            // DiagramItemProperties.SizeProperty rather than a lambda. CanSelect is hidden only
            // for Platform.Win, so on other platforms the root keeps the inherited CanSelect
            // entry.
            DiagramRoot = new PropertiesInfo("DiagramRoot", new PropertyInfo[0], new HiddenPropertyInfo[] {
                                                            HiddenProperty<IDiagramRoot, Boolean?>(x => x.CanRotate, Value: "false"),
                                                            HiddenProperty<IDiagramRoot, Double>(x => x.Angle, Value: "(Double)0"),
                                                            HiddenProperty<IDiagramRoot, Boolean>(x => x.CanDelete, Value: "false"),
                                                            HiddenProperty<IDiagramRoot, Boolean?>(x => x.CanDeleteWithoutParent, Value: "false"),
                                                            HiddenProperty<IDiagramRoot, Boolean?>(x => x.CanEdit, Value: "false"),
                                                            HiddenProperty<IDiagramRoot, Boolean?>(x => x.CanResize, Value: "false"),
                                                            HiddenProperty<IDiagramRoot, Boolean?>(x => x.CanMove, Value: "false"),
                                                            HiddenProperty<IDiagramRoot, Boolean>(x => x.CanCopy, Value: "false"),
                                                            HiddenProperty<IDiagramRoot, Boolean?>(x => x.CanCopyWithoutParent, Value: "false"),
                                                            HiddenProperty<IDiagramRoot, DiagramPointCollection>(x => x.ConnectionPoints, Value: "null", ValueTypeName: "PointCollection"),
                                                            HiddenProperty<IDiagramRoot, AdjustBoundaryBehavior>(x => x.AdjustBoundsBehavior, Value: "AdjustBoundaryBehavior.None"),
                                                            HiddenProperty<IDiagramRoot, Point>(x => x.Position, Value: "new Point()"),
                                                            HiddenProperty<IDiagramRoot, Boolean?>(x => x.CanSnapToThisItem, Value: "false"),
                                                            HiddenProperty<IDiagramRoot, Boolean?>(x => x.CanSnapToOtherItems, Value: "false"),
                                                            HiddenProperty<IDiagramRoot, Boolean>(x => x.IsSnapScope, Value: "false"),
                                                            HiddenProperty(DiagramItemProperties.SizeProperty, Value: null),
                                                            HiddenProperty<IDiagramRoot, Sides>(x => x.Anchors, Value: "Sides.None"),
                                                            HiddenProperty<IDiagramRoot, Size>(x => x.MinSize, Value: null),
                                                            HiddenProperty<IDiagramRoot, Boolean?>(x => x.CanSelect, Value: "false", Platform: Platform.Win)
                                                            }
            );
            // Shares the name "DiagramItem" with the main item table but is a separate field
            // holding only Tag. Its Getter is the source text "null", the same form used for
            // ConnectionPoints and for the connector's Points.
            DiagramItem_Win = new PropertiesInfo("DiagramItem", new PropertyInfo[] {
                                                 @Property<IDiagramItem, Object>(x => x.Tag, Getter: "null")
                                                 });
            // Shape defaults to BasicShapes.Rectangle. Shape and Parameters share
            // Controller().UpdateShape and differ only in updateCustomStyle: a new shape passes
            // true, new parameters pass false. ContentProperty gets null here, unlike the
            // connector's call, which supplies OnContentChanged. EditorBounds is selected through
            // IDiagramShapeBase rather than IDiagramShape. The hidden entry pins Padding to new
            // ThicknessInfo(), so the Win-only Padding from the item table is not exposed on
            // shapes.
            DiagramShape = new PropertiesInfo("DiagramShape", new PropertyInfo[] {
                                              @Property<IDiagramShape, ShapeDescription>(x => x.Shape, "BasicShapes.Rectangle", "Controller().UpdateShape(updateCustomStyle: true)", CoerceValue: "Controller().CoerceShape"),
                                              ContentProperty(null),
                                              @Property<IDiagramShape, BrushInfo>(x => x.ContentBackground, Platform: Platform.WPF),
                                              @Property<IDiagramShape, Boolean>(x => x.CanChangeParameter, null, "NotifyInteractionChanged()"),
                                              @Property<IDiagramShape, DiagramDoubleCollection>(x => x.Parameters, null, "Controller().UpdateShape(updateCustomStyle: false)", CalculateDefaultValue: false, DesignerSerializationAction: OptionCategory.Default)
                                              }, new ReadOnlyPropertyInfo[] {
                                              @ReadOnlyProperty<IDiagramShape, ShapeGeometry>(x => x.ShapeGeometry, CalculateDefaultValue: false),
                                              @ReadOnlyProperty<IDiagramShapeBase, Rect>(x => x.EditorBounds, CalculateDefaultValue: false)
                                              }, new HiddenPropertyInfo[] {
                                              HiddenProperty<IDiagramShape, ThicknessInfo>(x => x.Padding, Value: "new ThicknessInfo()")
                                              });
            // BeginArrow has a null default while EndArrow defaults to ArrowDescriptions.Filled90.
            // Both arrow sizes default to DiagramConnector.DefaultArrowSize, and all four arrow
            // entries route to OnAppearancePropertyChanged. Per-end entries come in pairs that
            // call one controller method with ConnectorPointType.Begin or End, so a new per-end
            // property should keep that argument matched to its end. Among the hidden entries,
            // Position, CanResize, CanChangeParent and Size pass no Value, while the others pin a
            // fixed value such as false, (Double)0, Sides.None or new Size().
            DiagramConnector = new PropertiesInfo("DiagramConnector", new PropertyInfo[] {
                                                  @Property<IDiagramConnector, ArrowDescription>(x => x.BeginArrow, null, "Controller().OnAppearancePropertyChanged()"),
                                                  @Property<IDiagramConnector, ArrowDescription>(x => x.EndArrow, "ArrowDescriptions.Filled90", "Controller().OnAppearancePropertyChanged()"),
                                                  @Property<IDiagramConnector, Size>(x => x.BeginArrowSize, "DiagramConnector.DefaultArrowSize", "Controller().OnAppearancePropertyChanged()"),
                                                  @Property<IDiagramConnector, Size>(x => x.EndArrowSize, "DiagramConnector.DefaultArrowSize", "Controller().OnAppearancePropertyChanged()"),
                                                  @Property<IDiagramConnector, ConnectorType>(x => x.Type, "ConnectorType.RightAngle", "Controller().OnTypeChanged()", Action: "CustomAction(typeof(DevExpress.Diagram.Core.CustomActions.ActionAffectsConnectorsRouting))"),
                                                  @ContentProperty("Controller().OnContentChanged()"),
                                                  @Property<IDiagramConnector, BrushInfo>(x => x.ContentBackground, Platform: Platform.WPF),
                                                  @Property<IDiagramConnector, Point>(x => x.BeginPoint, null, "Controller().OnPointChanged(ConnectorPointType.Begin)"),
                                                  @Property<IDiagramConnector, Point>(x => x.EndPoint, null, "Controller().OnPointChanged(ConnectorPointType.End)"),
                                                  @Property<IDiagramConnector, IDiagramItem>(x => x.BeginItem, null, "Controller().OnItemChanged(ConnectorPointType.Begin)"),
                                                  @Property<IDiagramConnector, IDiagramItem>(x => x.EndItem, null, "Controller().OnItemChanged(ConnectorPointType.End)"),
                                                  @Property<IDiagramConnector, Int32>(x => x.BeginItemPointIndex, null, "Controller().OnItemPointIndexChanged(ConnectorPointType.Begin)"),
                                                  @Property<IDiagramConnector, Int32>(x => x.EndItemPointIndex, null, "Controller().OnItemPointIndexChanged(ConnectorPointType.End)"),
                                                  @Property<IDiagramConnector, Boolean>(x => x.CanDragBeginPoint, null, "NotifyInteractionChanged()"),
                                                  @Property<IDiagramConnector, Boolean>(x => x.CanDragEndPoint, null, "NotifyInteractionChanged()"),
                                                  @Property<IDiagramConnector, Boolean>(x => x.CanChangeRoute, null, "NotifyInteractionChanged()"),
                                                  @Property<IDiagramConnector, ConnectorPointRestrictions>(x => x.BeginPointRestrictions, null, "NotifyInteractionChanged()"),
                                                  @Property<IDiagramConnector, ConnectorPointRestrictions>(x => x.EndPointRestrictions, null, "NotifyInteractionChanged()"),
                                                  @Property("Points", "PointCollection", null, "Controller().OnPointsChanged()", CalculateDefaultValue: false, Getter: "null")
                                                  }, new HiddenPropertyInfo[] {
                                                  HiddenProperty<IDiagramConnector, Double>(x => x.Angle, Value: "(Double)0"),
                                                  HiddenProperty<IDiagramConnector, Point>(x => x.Position),
                                                  HiddenProperty<IDiagramConnector, Boolean?>(x => x.CanRotate, Value: "false"),
                                                  HiddenProperty<IDiagramConnector, Boolean?>(x => x.CanResize),
                                                  HiddenProperty<IDiagramConnector, Boolean?>(x => x.CanChangeParent),
                                                  HiddenProperty<IDiagramConnector, Boolean?>(x => x.CanAttachConnectorBeginPoint, Value: "false"),
                                                  HiddenProperty<IDiagramConnector, Boolean?>(x => x.CanAttachConnectorEndPoint, Value: "false"),
                                                  HiddenProperty<IDiagramConnector, Boolean?>(x => x.CanSnapToThisItem, Value: "false"),
                                                  HiddenProperty<IDiagramConnector, Boolean?>(x => x.CanSnapToOtherItems, Value: "false"),
                                                  HiddenProperty<IDiagramConnector, DiagramPointCollection>(x => x.ConnectionPoints, Value: "null", ValueTypeName: "PointCollection"),
                                                  HiddenProperty(DiagramItemProperties.SizeProperty),
                                                  HiddenProperty<IDiagramConnector, Sides>(x => x.Anchors, Value: "Sides.None"),
                                                  HiddenProperty<IDiagramConnector, Size>(x => x.MinSize, Value: "new Size()"),
                                                  HiddenProperty<IDiagramShape, ThicknessInfo>(x => x.Padding, Value: "new ThicknessInfo()")
                                                  });
            // Adds IsSnapScope and AdjustBoundsBehavior under the Behavior category, which the
            // root table instead hides as false and None. It uses the overload without a read-only
            // array. Each table here that hides CanRotate as false also hides Angle as (Double)0:
            // the root, connector, container base, list, stack and collapsible container. Keep the
            // two entries together when editing.
            DiagramContainerBase = new PropertiesInfo("DiagramContainerBase", new PropertyInfo[] {
                                               @Property<IDiagramContainerBase, Boolean>(x => x.IsSnapScope, Category: DiagramCategory.Behavior),
                                               @Property<IDiagramContainerBase, AdjustBoundaryBehavior>(x => x.AdjustBoundsBehavior, Category: DiagramCategory.Behavior)
                                               }, new HiddenPropertyInfo[] {
                                               HiddenProperty<IDiagramContainerBase, Boolean?>(x => x.CanRotate, Value: "false"),
                                               HiddenProperty<IDiagramContainerBase, Double>(x => x.Angle, Value: "(Double)0")
                                               });
            // Shape defaults to StandardContainers.Plain and reuses the same UpdateShape and
            // CoerceShape text as DiagramShape. Header passes the text "null" as its default, not
            // a null reference. Like Position, Size and Angle, Header is marked AffectsRender and
            // notifies with DiagramPropertyChanged. The ItemsCan flags mirror the per-item flags'
            // callbacks: ItemsCanResize and ItemsCanRotate call NotifyInteractionChanged, and the
            // three parent-related flags call NotifyInteractionAndSelectionCommandsChanged. The
            // rest have none, as with CanSelect, CanEdit, CanMove and the snap and attach flags on
            // items.
            DiagramContainer = new PropertiesInfo("DiagramContainer", new PropertyInfo[] {
                                               @Property<IDiagramContainer, ContainerShapeDescription>(x => x.Shape, "StandardContainers.Plain", "Controller().UpdateShape(updateCustomStyle: true)", CoerceValue: "Controller().CoerceShape"),
                                               @Property<IDiagramContainer, String>(x => x.Header, "null", "NotifyLayoutChanged()", NotifyModel: DiagramCategory.DiagramPropertyChanged, AffectsRender: true),
                                               @Property<IDiagramContainer, BrushInfo>(x => x.ContentBackground, Platform: Platform.WPF),
                                               @Property<IDiagramContainer, ThicknessInfo>(x => x.HeaderPadding, null, "Controller.OnPaddingChanged()"),
                                               @Property<IDiagramContainer, Boolean>(x => x.ShowHeader, null, "Controller.OnShowHeaderChanged()"),
                                               @Property<IDiagramContainer, ContainerDragMode>(x => x.DragMode),
                                               @Property<IDiagramContainer, Boolean>(x => x.CanAddItems),
                                               @Property<IDiagramContainer, Boolean>(x => x.ItemsCanAttachConnectorBeginPoint),
                                               @Property<IDiagramContainer, Boolean>(x => x.ItemsCanAttachConnectorEndPoint),
                                               @Property<IDiagramContainer, Boolean>(x => x.ItemsCanSelect),
                                               @Property<IDiagramContainer, Boolean>(x => x.ItemsCanEdit),
                                               @Property<IDiagramContainer, Boolean>(x => x.ItemsCanMove),
                                               @Property<IDiagramContainer, Boolean>(x => x.ItemsCanResize, null, "NotifyInteractionChanged()"),
                                               @Property<IDiagramContainer, Boolean>(x => x.ItemsCanRotate, null, "NotifyInteractionChanged()"),
                                               @Property<IDiagramContainer, Boolean>(x => x.ItemsCanSnapToOtherItems),
                                               @Property<IDiagramContainer, Boolean>(x => x.ItemsCanSnapToThisItem),
                                               @Property<IDiagramContainer, Boolean>(x => x.ItemsCanChangeParent, null, "NotifyInteractionAndSelectionCommandsChanged()"),
                                               @Property<IDiagramContainer, Boolean>(x => x.ItemsCanCopyWithoutParent, null, "NotifyInteractionAndSelectionCommandsChanged()"),
                                               @Property<IDiagramContainer, Boolean>(x => x.ItemsCanDeleteWithoutParent, null, "NotifyInteractionAndSelectionCommandsChanged()")
                                               }, new ReadOnlyPropertyInfo[] {
                                               @ReadOnlyProperty<IDiagramContainer, ShapeGeometry>(x => x.ShapeGeometry, CalculateDefaultValue: false),
                                               @ReadOnlyProperty<IDiagramContainer, Rect>(x => x.EditorBounds, CalculateDefaultValue: false)
                                               });
            // This overload takes a leading "Native" argument and all three arrays, so an empty
            // read-only array must be spelled out even though the list adds none. Orientation is
            // its only own property, in the Layout category, and rotation is pinned off.
            DiagramList = new PropertiesInfo("Native", "DiagramList", new PropertyInfo[] {
                                                  @Property<IDiagramList, OrientationKind>(x => x.Orientation, Category: DiagramCategory.Layout)
                                                  }, new ReadOnlyPropertyInfo[0], new HiddenPropertyInfo[] {
                                                  HiddenProperty<IDiagramList, Boolean?>(x => x.CanRotate, Value: "false"),
                                                  HiddenProperty<IDiagramList, Double>(x => x.Angle, Value: "(Double)0")});
            // Declares no own ordinary or read-only properties. The stack's table exists only to
            // pin CanRotate to false and Angle to (Double)0.
            DiagramStack = new PropertiesInfo("Native", "DiagramStack", new PropertyInfo[0], new ReadOnlyPropertyInfo[0], new HiddenPropertyInfo[] {
                                                  HiddenProperty<IDiagramStack, Boolean?>(x => x.CanRotate, Value: "false"),
                                                  HiddenProperty<IDiagramStack, Double>(x => x.Angle, Value: "(Double)0")});
            // IsCollapsed sits in the Layout category. Content is typed as string here and filed
            // under Appearance. Rotation is pinned off in the same way as for the list and the
            // stack.
            CollapsableContainer = new PropertiesInfo("Native", "CollapsableContainer", new PropertyInfo[] {
                                                  @Property<ICollapsableContainer, Boolean>(x => x.IsCollapsed, Category: DiagramCategory.Layout),
                                                  @Property<ICollapsableContainer, string>(x => x.Content, Category: DiagramCategory.Appearance)
                                                  }, new ReadOnlyPropertyInfo[0], new HiddenPropertyInfo[] {
                                                  HiddenProperty<ICollapsableContainer, Boolean?>(x => x.CanRotate, Value: "false"),
                                                  HiddenProperty<ICollapsableContainer, Double>(x => x.Angle, Value: "(Double)0")});
            // FlipMode calls OnFlipModeChanged directly, while Image and StretchMode go through
            // Controller(). Image uses positional arguments for its Editor and TypeConverter
            // attribute text. Inside that text, the escaped quotes keep "+
            // AssemblyInfo.SRAssemblyDesign" as part of the stored source instead of evaluating it
            // here. SourceImageSize is read-only, hidden from designer serialization and defaults
            // to Size.Empty. CanEdit is pinned to false for images.
            DiagramImage = new PropertiesInfo("DiagramImage", new PropertyInfo[] {
                                              @Property<IDiagramImage, ImageFlipMode>(x => x.FlipMode, "ImageFlipMode.None", "OnFlipModeChanged({0})"),
                                              @Property<IDiagramImage, Object>(x => x.Image, "null", "Controller().OnImageChanged({0})", null, null, "Editor(\"DevExpress.Utils.Design.DXImageEditor, \" + AssemblyInfo.SRAssemblyDesign, typeof(System.Drawing.Design.UITypeEditor))", null, "TypeConverter(typeof(DiagramImageTypeConverter))"),
                                              @Property<IDiagramImage, StretchMode>(x => x.StretchMode, "StretchMode.Uniform", "Controller().OnStretchChanged({0})")
                                              }, new ReadOnlyPropertyInfo[] {
                                              @ReadOnlyProperty<IDiagramImage, ShapeGeometry>(x => x.PlaceholderGeometry, CalculateDefaultValue: false),
                                              @ReadOnlyProperty<IDiagramImage, Size>(x => x.SourceImageSize, Attributes: "DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)", DesignerSerializationAction: OptionCategory.Default, DefaultValue: "Size.Empty")
                                              }, new HiddenPropertyInfo[] {
                                              HiddenProperty<IDiagramImage, Boolean?>(x => x.CanEdit, Value: "false")
                                          });
        }
    }
#pragma warning restore 1591
}
