/*
 * Declares the shared enumerations and delegate types of the diagram core, plus the connector
 * contract that uses several of them. Two enums carry the Flags attribute and define members meant
 * to be combined bitwise. The others are single choices, and members without explicit values are
 * numbered from zero in declaration order. IDiagramConnector annotates each property with
 * serialization, default value, editor, converter, category and custom action attributes, and adds
 * three methods to refresh appearance, update the route and read content bounds.
 */
namespace DevExpress.Diagram.Core {
    /// <summary>
    /// Computes a ThicknessInfo from an item's width and height, its header height and header
    /// padding, and a padding value; each implementation decides how these five inputs combine.
    /// </summary>
    public delegate ThicknessInfo ActualPaddingGetter(double width, double height, double headerHeight, ThicknessInfo headerPadding, ThicknessInfo padding);
    /// <summary>
    /// Members take 0, 1 and 2 in order, so a field of this type that is never assigned reads as
    /// Direct.
    /// </summary>
    public enum ActionType {
        Direct,
        Undo,
        Redo
    }
    /// <summary>
    /// Produces a rectangle from a width, a height and a sequence of extra numbers; the sequence
    /// may hold any count of values, and their meaning is up to the implementation.
    /// </summary>
    public delegate System.Windows.Rect EditorBoundsGetter(double width, double height, System.Collections.Generic.IEnumerable<double> parameters);
    public enum Alignment {
        Near,
        Center,
        Far
    }
    public enum HorizontalAlignmentKind {
        Left,
        Center,
        Right,
        Stretch
    }
    public enum AdjustBoundaryBehavior {
        None,
        AutoAdjust,
        DisableOutOfBounds
    }
    /// <summary>
    /// Flags lets members combine: Move | Copy is 3 and carries both bits, while None (0) carries
    /// neither. Test membership with a bitwise AND, because 3 equals neither Move nor Copy.
    /// </summary>
    [System.Flags]
    public enum AllowedMoveEffects {
        None = 0,
        Move = 1,
        Copy = 2
    }
    public enum CanvasSizeMode {
        None,
        AutoSize,
        Fill
    }
    public enum ConnectorPointType {
        Begin,
        End
    }
    public enum ConnectorsZOrder {
        BehindItems,
        InFrontOfItems
    }
    /// <summary>
    /// Left is 0, Up 1, Right 2 and Down 3, so the order turns clockwise starting from Left.
    /// </summary>
    public enum Direction {
        Left, Up, Right, Down
    }
    public enum DiagramMenuPlacement {
        Mouse,
        PrimarySelection
    }
    public enum DiagramLayoutKind {
        Sugiyama,
        Tree,
        TipOverTree,
        Circular
    }
    /// <summary>
    /// ClosedFilled is declared as Closed | Filled, giving 3; a value with only one bit set is
    /// Closed (1) or Filled (2).
    /// </summary>
    [System.Flags]
    public enum GeometryKind {
        None = 0,
        Closed = 1,
        Filled = 2,
        ClosedFilled = Closed | Filled
    }
    public enum ContainerDragMode {
        ByHeaderAndBounds,
        ByAnyPoint
    }
    public enum FontStyleKind {
        Normal,
        Italic,
        Oblique
    }
    /// <summary>
    /// Numbering follows declaration order, not weight: Normal is 0, Black 1 and Bold 2, so numeric
    /// comparison does not order these from light to heavy.
    /// </summary>
    public enum FontWeightKind {
        Normal,
        Black,
        Bold,
        DemiBold,
        ExtraBlack,
        ExtraBold,
        ExtraLight,
        Heavy,
        Light,
        Medium,
        Regular,
        SemiBold,
        Thin,
        UltraBlack,
        UltraBold,
        UltraLight
    }
    public enum FontStretchKind {
        Normal,
        Condensed,
        Expanded,
        ExtraCondensed,
        ExtraExpanded,
        Medium,
        SemiCondensed,
        SemiExpanded,
        UltraCondensed,
        UltraExpanded
    }
    /// <summary>
    /// Each member's value is its position, 0 to 6, not the number in its name: P4 is 1 and P32 is
    /// 6, so casting a member to int does not give that number.
    /// </summary>
    public enum ContainerPaddings {
        P0,
        P4,
        P8,
        P12,
        P16,
        P24,
        P32
    }
    /// <summary>
    /// These values are passed to DiagramCategoryAttribute; in this file only Appearance, Layout,
    /// Behavior and Common are applied, all on the connector properties below.
    /// </summary>
    public enum DiagramCategory {
        Layout,
        Appearance,
        Behavior,
        Options,
        Common,
        Data,
        DiagramPropertyChanged,
        DiagramDocument,
        DiagramItems,
        DiagramPaint,
        PropertyChanged,
        SizeAndPosition,
        Export
    }
    /// <summary>
    /// The trailing comma after GIF is legal C# and adds no member, so there are four formats.
    /// </summary>
    public enum DiagramExportFormat {
        PNG,
        JPEG,
        BMP,
        GIF,
    }
    /// <summary>
    /// Values are set explicitly from 0 to 3, and there is no Flags attribute, so
    /// KeepConnectedToCurrentItem (3) is its own choice even though it equals KeepDisconnected |
    /// KeepConnected numerically.
    /// </summary>
    public enum ConnectorPointRestrictions {
        None = 0,
        KeepDisconnected = 1,
        KeepConnected = 2,
        KeepConnectedToCurrentItem = 3
    }
    public enum BringIntoViewMode {
        ShowAll,
        AllowPartialVisibility
    }
    public enum DiagramBindingMode {
        OneWay,
        TwoWay
    }
    internal enum DragDropOperation {
        Drag,
        Cancel,
        Drop
    }
    public enum ExceptionMessageAction {
        ShowMessage,
        Ignore,
        Rethrow
    }
    public enum ExceptionMessageOrigin {
        OpenFile,
        SaveFile,
        PasteFromClipboard,
        InsertImage,
        ExportDiagram
    }
    /// <summary>
    /// Each end of a connector is described both by a point and by an optional attached item with a
    /// point index. Points holds the route between the two ends.
    /// </summary>
    public interface IDiagramConnector : IDiagramItem {
        [DevExpress.Utils.Serializing.XtraSerializableProperty]
        [System.ComponentModel.DefaultValueAttribute(null)]
        [System.ComponentModel.EditorAttribute("DevExpress.XtraDiagram.Native.BeginArrowEditor, DevExpress.XtraDiagram.v16.2", typeof(System.Drawing.Design.UITypeEditor))]
        [DevExpress.Diagram.Core.DiagramCategoryAttribute(DevExpress.Diagram.Core.DiagramCategory.Appearance)]
        DevExpress.Diagram.Core.ArrowDescription BeginArrow { get; set; }
        /// <summary>
        /// The default is given as a type plus the string Filled90, which DefaultValueAttribute
        /// converts with ArrowDescription's type converter. BeginArrow above defaults to null, so
        /// by these attributes the two ends differ.
        /// </summary>
        [DevExpress.Utils.Serializing.XtraSerializableProperty]
        [System.ComponentModel.DefaultValueAttribute(typeof(DevExpress.Diagram.Core.ArrowDescription), "Filled90")]
        [System.ComponentModel.EditorAttribute("DevExpress.XtraDiagram.Native.EndArrowEditor, DevExpress.XtraDiagram.v16.2", typeof(System.Drawing.Design.UITypeEditor))]
        [DevExpress.Diagram.Core.DiagramCategoryAttribute(DevExpress.Diagram.Core.DiagramCategory.Appearance)]
        DevExpress.Diagram.Core.ArrowDescription EndArrow { get; set; }
        /// <summary>
        /// Both arrow sizes default to 7 by 7, parsed from a string by the Size converter, and
        /// carry the same routing custom action as the begin and end points.
        /// </summary>
        [DevExpress.Utils.Serializing.XtraSerializableProperty]
        [System.ComponentModel.DefaultValueAttribute(typeof(System.Windows.Size), "7,7")]
        [System.ComponentModel.TypeConverterAttribute(typeof(DevExpress.Diagram.Core.TypeConverters.ExpandableSizeConverter))]
        [DevExpress.Diagram.Core.Native.CustomAction(typeof(DevExpress.Diagram.Core.CustomActions.ActionAffectsConnectorsRouting))]
        [DevExpress.Diagram.Core.DiagramCategoryAttribute(DevExpress.Diagram.Core.DiagramCategory.Appearance)]
        System.Windows.Size BeginArrowSize { get; set; }
        [DevExpress.Utils.Serializing.XtraSerializableProperty]
        [System.ComponentModel.DefaultValueAttribute(typeof(System.Windows.Size), "7,7")]
        [System.ComponentModel.TypeConverterAttribute(typeof(DevExpress.Diagram.Core.TypeConverters.ExpandableSizeConverter))]
        [DevExpress.Diagram.Core.Native.CustomAction(typeof(DevExpress.Diagram.Core.CustomActions.ActionAffectsConnectorsRouting))]
        [DevExpress.Diagram.Core.DiagramCategoryAttribute(DevExpress.Diagram.Core.DiagramCategory.Appearance)]
        System.Windows.Size EndArrowSize { get; set; }
        /// <summary>
        /// Defaults to -1, a value no array index can take; EndItemPointIndex below uses the same
        /// default.
        /// </summary>
        [DevExpress.Utils.Serializing.XtraSerializableProperty]
        [System.ComponentModel.DefaultValueAttribute(-1)]
        [DevExpress.Diagram.Core.DiagramCategoryAttribute(DevExpress.Diagram.Core.DiagramCategory.Layout)]
        int BeginItemPointIndex { get; set; }
        [DevExpress.Utils.Serializing.XtraSerializableProperty]
        [System.ComponentModel.DefaultValueAttribute(-1)]
        [DevExpress.Diagram.Core.DiagramCategoryAttribute(DevExpress.Diagram.Core.DiagramCategory.Layout)]
        int EndItemPointIndex { get; set; }
        /// <summary>
        /// Both end points default to the origin, are edited through an expandable point converter
        /// and carry the routing custom action.
        /// </summary>
        [DevExpress.Utils.Serializing.XtraSerializableProperty]
        [System.ComponentModel.DefaultValueAttribute(typeof(System.Windows.Point), "0,0")]
        [System.ComponentModel.TypeConverterAttribute(typeof(DevExpress.Diagram.Core.TypeConverters.ExpandablePointConverter))]
        [DevExpress.Diagram.Core.Native.CustomAction(typeof(DevExpress.Diagram.Core.CustomActions.ActionAffectsConnectorsRouting))]
        [DevExpress.Diagram.Core.DiagramCategoryAttribute(DevExpress.Diagram.Core.DiagramCategory.Layout)]
        System.Windows.Point BeginPoint { get; set; }
        [DevExpress.Utils.Serializing.XtraSerializableProperty]
        [System.ComponentModel.DefaultValueAttribute(typeof(System.Windows.Point), "0,0")]
        [System.ComponentModel.TypeConverterAttribute(typeof(DevExpress.Diagram.Core.TypeConverters.ExpandablePointConverter))]
        [DevExpress.Diagram.Core.Native.CustomAction(typeof(DevExpress.Diagram.Core.CustomActions.ActionAffectsConnectorsRouting))]
        [DevExpress.Diagram.Core.DiagramCategoryAttribute(DevExpress.Diagram.Core.DiagramCategory.Layout)]
        System.Windows.Point EndPoint { get; set; }
        /// <summary>
        /// Points carries only the serialization marker, with no DefaultValue, category or
        /// converter attribute.
        /// </summary>
        [DevExpress.Utils.Serializing.XtraSerializableProperty]
        DiagramPointCollection Points { get; set; }
        /// <summary>
        /// All three permission flags default to true.
        /// </summary>
        [DevExpress.Utils.Serializing.XtraSerializableProperty]
        [System.ComponentModel.DefaultValueAttribute(true)]
        [DevExpress.Diagram.Core.DiagramCategoryAttribute(DevExpress.Diagram.Core.DiagramCategory.Behavior)]
        bool CanDragBeginPoint { get; set; }
        [DevExpress.Utils.Serializing.XtraSerializableProperty]
        [System.ComponentModel.DefaultValueAttribute(true)]
        [DevExpress.Diagram.Core.DiagramCategoryAttribute(DevExpress.Diagram.Core.DiagramCategory.Behavior)]
        bool CanDragEndPoint { get; set; }
        [DevExpress.Utils.Serializing.XtraSerializableProperty]
        [System.ComponentModel.DefaultValueAttribute(true)]
        [DevExpress.Diagram.Core.DiagramCategoryAttribute(DevExpress.Diagram.Core.DiagramCategory.Behavior)]
        bool CanChangeRoute { get; set; }
        [DevExpress.Utils.Serializing.XtraSerializableProperty]
        [System.ComponentModel.DefaultValueAttribute(ConnectorPointRestrictions.None)]
        [DevExpress.Diagram.Core.DiagramCategoryAttribute(DevExpress.Diagram.Core.DiagramCategory.Behavior)]
        DevExpress.Diagram.Core.ConnectorPointRestrictions BeginPointRestrictions { get; set; }
        [DevExpress.Utils.Serializing.XtraSerializableProperty]
        [System.ComponentModel.DefaultValueAttribute(ConnectorPointRestrictions.None)]
        [DevExpress.Diagram.Core.DiagramCategoryAttribute(DevExpress.Diagram.Core.DiagramCategory.Behavior)]
        DevExpress.Diagram.Core.ConnectorPointRestrictions EndPointRestrictions { get; set; }
        /// <summary>
        /// The default RightAngle is parsed from a string by ConnectorType's converter. A change of
        /// Type carries a different custom action from the routing one used on points and sizes.
        /// </summary>
        [DevExpress.Utils.Serializing.XtraSerializableProperty]
        [System.ComponentModel.DefaultValueAttribute(typeof(ConnectorType), "RightAngle")]
        [System.ComponentModel.EditorAttribute("DevExpress.XtraDiagram.Native.ConnectorTypeEditor, DevExpress.XtraDiagram.v16.2", typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.TypeConverterAttribute(typeof(DevExpress.Diagram.Core.TypeConverters.ConnectorTypeConverter))]
        [DevExpress.Diagram.Core.Native.CustomAction(typeof(DevExpress.Diagram.Core.CustomActions.ChangeConnectorTypeAffectsClearMiddlePointsAction))]
        [DevExpress.Diagram.Core.DiagramCategoryAttribute(DevExpress.Diagram.Core.DiagramCategory.Layout)]
        DevExpress.Diagram.Core.ConnectorType Type { get; set; }
        [DevExpress.Utils.Serializing.XtraSerializableProperty]
        [System.ComponentModel.DefaultValueAttribute(null)]
        [DevExpress.Diagram.Core.DiagramCategoryAttribute(DevExpress.Diagram.Core.DiagramCategory.Common)]
        string Content { get; set; }
        [DevExpress.Utils.Serializing.XtraSerializableProperty]
        [DevExpress.Diagram.Core.DiagramCategoryAttribute(DevExpress.Diagram.Core.DiagramCategory.Appearance)]
        DevExpress.Diagram.Core.BrushInfo ContentBackground { get; set; }
        /// <summary>
        /// BeginItem and EndItem default to null and, unlike the other stored properties here,
        /// carry no XtraSerializableProperty attribute.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(null)]
        [DevExpress.Diagram.Core.DiagramCategoryAttribute(DevExpress.Diagram.Core.DiagramCategory.Layout)]
        DevExpress.Diagram.Core.IDiagramItem BeginItem { get; set; }
        [System.ComponentModel.DefaultValueAttribute(null)]
        [DevExpress.Diagram.Core.DiagramCategoryAttribute(DevExpress.Diagram.Core.DiagramCategory.Layout)]
        DevExpress.Diagram.Core.IDiagramItem EndItem { get; set; }
        void InvalidateAppearance();
        void UpdateRoute();
        System.Windows.Rect GetContentBounds();
    }
}
