// Stand-in for the DevExpress.Diagram.Core item and control model that 023/024 use but do not hold:
// the IDiagramItem/IDiagramControl interfaces, their controllers and the values they carry. Plain:
// members are declared as the callers use them, bodies keep values and do nothing more.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using DevExpress.Diagram.Core.InteractiveLayout;
using DevExpress.Diagram.Core.Layout;
using DevExpress.Diagram.Core.Layout.Native;

namespace DevExpress.Diagram.Core {
    public partial interface IDiagramItem {
        DiagramItemController Controller { get; }
        object DataContext { get; set; }
        Size ActualSize { get; }
        object Tag { get; set; }
        IList<IDiagramItem> NestedItems { get; }
        Point Position { get; set; }
        Size Size { get; set; }
        Size MinSize { get; set; }
        double Angle { get; set; }
        double Weight { get; set; }
        ThicknessInfo Padding { get; set; }
        ThicknessInfo ActualPadding { get; set; }
        Sides Anchors { get; set; }
        bool IsSelected { get; }
        bool IsTabStop { get; set; }
        bool AffectedByLayoutAlgorithms { get; set; }
        bool CanCopy { get; set; }
        bool CanDelete { get; set; }
        bool? CanAttachConnectorBeginPoint { get; set; }
        bool? CanAttachConnectorEndPoint { get; set; }
        bool? CanChangeParent { get; set; }
        bool? CanCopyWithoutParent { get; set; }
        bool? CanDeleteWithoutParent { get; set; }
        bool? CanEdit { get; set; }
        bool? CanMove { get; set; }
        bool? CanResize { get; set; }
        bool? CanRotate { get; set; }
        bool? CanSelect { get; set; }
        bool? CanSnapToOtherItems { get; set; }
        bool? CanSnapToThisItem { get; set; }
        DiagramPointCollection ConnectionPoints { get; set; }
        ISelectionLayer SelectionLayer { get; set; }
        BrushInfo Stroke { get; set; }
        double StrokeThickness { get; set; }
        DiagramDoubleCollection StrokeDashArray { get; set; }
        DiagramItemStyleId ThemeStyleId { get; set; }
        object CustomStyleId { get; set; }
        DiagramThemeColorId? ForegroundId { get; set; }
        DiagramThemeColorId? BackgroundId { get; set; }
        DiagramThemeColorId? StrokeId { get; set; }
        string TemplateName { get; set; }
    }
    public interface IDiagramShapeBase : IDiagramItem {
        string ContentBase { get; }
        ShapeDescriptionBase ShapeBase { get; }
        ShapeGeometry ShapeGeometry { get; set; }
        Rect EditorBounds { get; set; }
    }
    public interface IDiagramShape : IDiagramShapeBase {
        ShapeDescription Shape { get; set; }
        string Content { get; set; }
        BrushInfo ContentBackground { get; set; }
        DiagramDoubleCollection Parameters { get; set; }
        bool CanChangeParameter { get; set; }
    }
    public interface IDiagramStack : IDiagramContainerBase { }
    public interface IDiagramRoot : IDiagramContainerBase {
        IDiagramControl Diagram { get; }
    }
    public interface IOrgChartBehavior : IDataBindingBehaviorBase {
        string ChildrenPath { get; }
        IChildrenSelector ChildrenSelector { get; }
        string ParentMember { get; }
        DiagramLayoutKind LayoutKind { get; }
        object CreateConnectorDataContext(object parent, object child);
    }
    // The diagram as the core sees it: its settable options (the generator tables list them), what
    // it holds, and the events it raises.
    public interface IDiagramControl {
        DiagramController Controller { get; }
        Native.IDiagramEvents Events { get; }
        IDiagramItem PrimarySelection { get; }
        IEnumerable<IDiagramItem> SelectedItems { get; }
        SelectionModel<IDiagramItem> SelectionModel { get; }
        bool HasChanges { get; }
        string Title { get; }
        object DocumentSource { get; set; }
        bool EnableProportionalResizing { get; set; }
        double ExportDPI { get; set; }
        double ExportScale { get; set; }
        string FileDialogFilter { get; set; }
        double MinDragDistance { get; set; }
        DiagramTool ActiveTool { get; set; }
        DiagramTool ConnectorTool { get; set; }
        DiagramTool RectangleTool { get; set; }
        DiagramTool EllipseTool { get; set; }
        DiagramTool RightTriangleTool { get; set; }
        DiagramTool HexagonTool { get; set; }
        Size PageSize { get; set; }
        bool Landscape { get; set; }
        System.Drawing.Printing.PaperKind PaperKind { get; set; }
        ThicknessInfo PageMargin { get; set; }
        ThicknessInfo ScrollMargin { get; set; }
        ThicknessInfo FitToDrawingMargin { get; set; }
        double BringIntoViewMargin { get; set; }
        double ZoomFactor { get; set; }
        Size? GridSize { get; set; }
        ResizingMode ResizingMode { get; set; }
        bool SnapToGrid { get; set; }
        bool SnapToItems { get; set; }
        double SnapToItemsDistance { get; set; }
        double GlueToConnectionPointDistance { get; set; }
        double GlueToItemDistance { get; set; }
        MeasureUnit MeasureUnit { get; set; }
        bool AllowEmptySelection { get; set; }
        DiagramTheme Theme { get; set; }
        CanvasSizeMode CanvasSizeMode { get; set; }
        PropertiesPanelVisibility PropertiesPanelVisibility { get; set; }
        ToolboxVisibility ToolboxVisibility { get; set; }
        bool AllowPropertiesPanel { get; set; }
        DiagramStencilCollection Stencils { get; set; }
        bool ShowQuickShapes { get; set; }
        bool ShowGrid { get; set; }
        bool ShowRulers { get; set; }
        bool ShowPageBreaks { get; set; }
        LineJumpDescription LineJumpStyle { get; set; }
        Size LineJumpSize { get; set; }
        LineJumpPlacement LineJumpPlacement { get; set; }
        bool ShowSelectionRectangle { get; set; }
        bool SelectPartiallyCoveredItems { get; set; }
        double TreeLayoutHorizontalSpacing { get; set; }
        double TreeLayoutVerticalSpacing { get; set; }
        LayoutDirection TreeLayoutDirection { get; set; }
        Alignment TreeLayoutAlignment { get; set; }
        bool TreeLayoutIsCompact { get; set; }
        SplitToConnectedComponentsMode TreeLayoutSplitMode { get; set; }
        double SugiyamaLayoutColumnSpacing { get; set; }
        double SugiyamaLayoutLayerSpacing { get; set; }
        LayoutDirection SugiyamaLayoutDirection { get; set; }
        TipOverDirection TipOverTreeLayoutDirection { get; set; }
        TipOverOffsetMode TipOverTreeLayoutOffsetMode { get; set; }
        double TipOverTreeLayoutOffset { get; set; }
        double TipOverTreeLayoutVerticalSpacing { get; set; }
        SplitToConnectedComponentsMode TipOverTreeLayoutSplitMode { get; set; }
        double CircularLayoutNodesSpacing { get; set; }
        CircularLayoutOrder CircularLayoutOrder { get; set; }
        double CircularLayoutStartAngle { get; set; }

        void RaiseSelectionChanged();
        void RaiseExceptionMessage(ExceptionMessageOrigin origin, Exception exception, ref string message, ref ExceptionMessageAction action, ref MessageBoxImageKind icon);
        void RaiseShowingOpenDialog(ref string filter, ref string title, ref string initialDirectory, ref object documentSourceToOpen);
        void RaiseShowingOpenImageDialog(ref string filter, ref string title, ref string initialDirectory, ref object imageSourceToOpen);
        void RaiseShowingSaveDialog(ref string filter, ref string title, ref string initialDirectory, ref string defaultFileName, ref object documentSourceToSave, ref int filterIndex);
        void RaiseCustomSaveDocument(object documentSource);
        void RaiseCustomLoadDocument(object documentSource);
        void RaiseCustomLoadImage(IDiagramImage item, object imageData, ref object imageSource, DevExpress.Utils.ITransactionBase rootTransaction);
        void RaiseDocumentLoaded(Version version);
        void RaiseShowingEditor(IDiagramItem item);
        void RaiseClosedEditor(IDiagramItem item, bool valueChanged, string oldValue, ref string newValue);
        void RaiseItemContentChanged(IDiagramItem item, string oldValue, string newValue, ActionType actionType);
        void RaiseItemsChanged(IDiagramItem item, ItemsChangedAction action);
        void RaiseItemInitializing(IDiagramItem item, ItemUsage itemUsage);
        void RaiseAddingNewItem(IDiagramItem item, IDiagramItem parent);
        void RaiseDeletingItems(IList<IDiagramItem> items);
        void RaiseRelayoutItemsCompleted(IEnumerable<IDiagramItem> affectedItems, DiagramLayoutKind? layoutKind);
        void RaiseCanvasBoundsChanged(Rect oldBounds, Rect newBounds);
        void RaiseItemDragStart(IDiagramItem sourceItem, Point sourceItemPoint, IEnumerable<IDiagramItem> draggingItems, ref Native.IDragDropData data, ref AllowedMoveEffects allowedEffects);
        void RaiseItemDragFinish(Native.IDragDropData data);
        void RaiseItemDragEntering(IDiagramItem targetItem, Native.IDragDropData data, ref bool allowDrop);
        void RaiseItemDragEntered(IDiagramItem targetItem, MoveEffect? effect, Native.IDragDropData data, ref Native.DiagramCursor cursor);
        void RaiseItemDragOver(IDiagramItem targetItem, MoveEffect? effect, Native.IDragDropData data, ref Native.DiagramCursor cursor);
        void RaiseItemDragLeave(IDiagramItem targetItem, Native.IDragDropData data);
        void RaiseItemDrop(IDiagramItem targetItem, Native.IDragDropData data, Action defaultDrop);
        void RaiseCustomItemAdorners(IDiagramItem item, ref IEnumerable<IAdorner> adorners);
        void RaiseCustomMouseMoveFeedback(Point? documentPoint);
        void RaiseContainerShowHeaderChanged(IDiagramContainer item);
        void RaiseHasChangesChangedInternal();
        void RaiseCustomGetSerializableItemProperties(IDiagramItem item, PropertyDescriptorCollection properties);
        void RaiseCustomGetEditableItemPropertiesCacheKey(IDiagramItem item, ref object cacheKey);
        void RaiseCustomGetEditableItemProperties(IDiagramItem item, PropertyDescriptorCollection properties);
    }
    public interface IDiagramItemStyle {
        void Apply(IDiagramItem item);
        void Remove(IDiagramItem item);
    }
    public interface ISelectionLayer {
        ISelectionLayerHandler CreateSelectionHandler(IDiagramControl diagram);
    }
    public interface ISelectionLayerHandler { }
    public interface ISupportId { }
    public interface IInplaceEditorAdorner {
        string SelectedText { get; set; }
        string Text { get; }
        bool CanUndo { get; }
        bool CanRedo { get; }
        void Undo();
        void Redo();
        void Cut();
        void Copy();
        void Paste();
        event EventHandler TextChanged;
        event EventHandler LostFocus;
        void UpdateAppearance();
    }
    public interface ISelectionPartAdorner { }
    public interface IAttachedFormBehavior { }


}
namespace DevExpress.Diagram.Core.InteractiveLayout {
    public interface IMeasuredDiagram { }
    public interface IDesiredDiagram : IMeasuredDiagram {
        void DeleteItem(IDiagramItem item);
    }
    public interface IMeasureInfo { }
    public interface IArrangeHint { }
    public interface IAdjustment {
        bool HasChanges { get; }
        IEnumerable<IDiagramItem> Items { get; }
        void Apply(DevExpress.Utils.ITransaction transaction);
    }
    public interface IActualPaddingInfo {
        ThicknessInfo ActualPadding { get; }
        bool HasChanges { get; }
        IDiagramItem Item { get; }
        void Apply(DevExpress.Utils.ITransaction transaction);
    }
    public interface ILayoutBehavior<T> where T : IDiagramItem {
        void UpdateLayout(T item);
        ItemBoundsInfo MeasureBounds(T item, IDesiredDiagram desiredDiagram);
        IMeasureInfo MeasureInfo(T item, ItemBoundsInfo info, IDesiredDiagram desiredDiagram);
        ItemsAdjustment ArrangeNestedItems(T item, ItemAdjustmentInfo info, IMeasuredDiagram measuredDiagram);
        Rect GetMaxChildBounds(T item, IDiagramItem child, Side side, IMeasuredDiagram measuredDiagram);
        Size? GetMinResizingSize(T item, Sides sides, IMeasuredDiagram measuredDiagram);
    }
}
namespace DevExpress.Diagram.Core.Native {
    public interface IDiagramHasChangesChangedInternalEventArgs { }
    // Equality through the typed Equals of the derived class.
    public abstract class EquatableObject<T> where T : EquatableObject<T> {
        protected abstract bool Equals(T other);
        public override bool Equals(object obj) {
            T other = obj as T;
            return other != null && (ReferenceEquals(this, other) || Equals(other));
        }
        public override int GetHashCode() {
            return base.GetHashCode();
        }
        public static bool operator ==(EquatableObject<T> a, EquatableObject<T> b) {
            return ReferenceEquals(a, b) || !ReferenceEquals(a, null) && a.Equals((object)b);
        }
        public static bool operator !=(EquatableObject<T> a, EquatableObject<T> b) {
            return !(a == b);
        }
    }
    // A type descriptor that answers for the object itself; derived classes give the properties.
    public abstract class CustomTypeDescriptorBase : ICustomTypeDescriptor {
        public virtual AttributeCollection GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
        public virtual string GetClassName() { return TypeDescriptor.GetClassName(this, true); }
        public virtual string GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
        public virtual TypeConverter GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        public virtual EventDescriptor GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
        public virtual PropertyDescriptor GetDefaultProperty() { return TypeDescriptor.GetDefaultProperty(this, true); }
        public virtual object GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
        public virtual EventDescriptorCollection GetEvents() { return TypeDescriptor.GetEvents(this, true); }
        public virtual EventDescriptorCollection GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
        public virtual PropertyDescriptorCollection GetProperties() { return GetProperties(null); }
        public virtual PropertyDescriptorCollection GetProperties(Attribute[] attributes) { return TypeDescriptor.GetProperties(this, attributes, true); }
        public virtual object GetPropertyOwner(PropertyDescriptor pd) { return this; }
    }
    public class DiagramDeserializingItemsContainer { }
}
namespace DevExpress.Diagram.Core.Native.Serialization {
    public sealed class CustomSerializableObjectAttribute : System.Attribute {
        public CustomSerializableObjectAttribute(string id) { }
    }
}
namespace DevExpress.Diagram.Core.Routing {
    public abstract class DiagramRoutingStrategy {
        protected abstract IEnumerable<Point> GetRoutePoints(IDiagramControl diagram, IEnumerable<IDiagramItem> items, Native.ConnectorProxy proxy);
        protected abstract IEnumerable<Point> GetValidatedRoute(IDiagramControl diagram, IEnumerable<IDiagramItem> items, Native.ConnectorProxy connectorProxy);
    }
}
namespace DevExpress.Diagram.Core.Layout {
    public interface ITreeLayoutSettings {
        double GetStartTotalDepth(PageInfo pageInfo);
        double GetBreadth(Size size);
        double GetPageOffset(PageInfo pageInfo, Size size, double totalBreadth);
        Tuple<double, Point> GetOffsetAndAdvanceDepth(Size size, double totalDepth, double pageOffset);
        LayoutInfo<T> LayoutTree<T>(Tree<T> tree, Func<T, Size> getSize);
    }
}
namespace DevExpress.Diagram.Core.TypeConverters {
    public class ExpandableSizeConverter : System.ComponentModel.ExpandableObjectConverter { }
    public class ExpandablePointConverter : System.ComponentModel.ExpandableObjectConverter { }
    public class CriteriaOperatorConverter : System.ComponentModel.TypeConverter { }
    public class StretchModeTypeConverter : System.ComponentModel.EnumConverter { public StretchModeTypeConverter() : base(typeof(StretchMode)) { } }
    public class FlipModeTypeConverter : System.ComponentModel.EnumConverter { public FlipModeTypeConverter() : base(typeof(ImageFlipMode)) { } }
    public class ConnectorTypeConverter : System.ComponentModel.TypeConverter { }
}
namespace DevExpress.Diagram.Core {
    public enum PageSetupTabs { PageSize, LayoutAndRouting }
}
