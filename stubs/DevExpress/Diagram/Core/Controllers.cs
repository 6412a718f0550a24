// Stand-in for the DevExpress.Diagram.Core item controllers, input elements, input states and tools
// that 023/024 derive from but do not hold. Plain: the virtual members answer with neutral values
// (nothing allowed, nothing to draw) and keep what is set.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DevExpress.Diagram.Core.InteractiveLayout;
using DevExpress.Diagram.Core.Native;

namespace DevExpress.Diagram.Core {
    public partial class DiagramItemController {
        public const string ForegroundPropertyName = "Foreground";
        readonly IDiagramItem item;

        public DiagramItemController(IDiagramItem item) {
            this.item = item;
        }
        public IDiagramItem Item { get { return item; } }
        protected IDiagramControl Diagram { get { return null; } }
        LayoutTraits layout;
        internal LayoutTraits Layout { get { return layout ?? (layout = GetLayoutTraits()); } }
        public Rect Bounds { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public DiagramItemEditUnit BackgroundColor { get; set; }
        public DiagramItemEditUnit ForegroundColor { get; set; }
        public DiagramItemEditUnit StrokeColor { get; set; }
        public DiagramItemEditUnit StyleInfo { get; set; }
        internal Rect EditorBounds { get; set; }
        internal IEnumerable<PropertyDescriptor> EditableProperties { get { return GetEditablePropertiesCore(); } }
        internal bool ActualCanSelect { get { return item.CanSelect ?? true; } }
        internal ItemTabOrderProvider TabOrderProvider { get { return new ItemTabOrderProvider(item); } }
        internal void UpdateShape(bool updateCustomStyle) { }
        internal void MoveToOwner(IDiagramItem newOwner, int index) { }
        internal virtual void OnDeleting(IDesiredDiagram desiredDiagram) { }
        internal IAdorner CreateDragPreviewAdorner(IDiagramControl diagram) { return null; }
        internal virtual IAdjustment CreateLayoutAdjustment(Rect_Angle_Sides bounds, IActualPaddingInfo actualPadding, IMeasuredDiagram measuredDiagram) { return null; }
        internal IEnumerable<Point> GetIntersectionPoints(Point from, Point to) { return Enumerable.Empty<Point>(); }
        protected PropertyDescriptor WithBindingCustomCallbacks(PropertyDescriptor property, Func<object, bool> shouldSerialize, Action<object> reset) { return property; }

        internal virtual bool GetItemsCanAttachConnectorBeginPoint() { return true; }
        internal virtual bool GetItemsCanAttachConnectorEndPoint() { return true; }
        internal virtual bool GetItemsCanSelect() { return true; }
        internal virtual bool GetItemsCanEdit() { return true; }
        internal virtual bool GetItemsCanMove() { return true; }
        internal virtual bool GetItemsCanResize() { return true; }
        internal virtual bool GetItemsCanRotate() { return true; }
        internal virtual bool GetItemsCanSnapToOtherItems() { return true; }
        internal virtual bool GetItemsCanSnapToThisItem() { return true; }
        internal virtual bool GetItemsCanChangeParent() { return true; }
        internal virtual bool GetItemsCanCopyWithoutParent() { return true; }
        internal virtual bool GetItemsCanDeleteWithoutParent() { return true; }
        internal virtual bool ActualCanEdit { get { return false; } }
        internal virtual bool CanAddItemsCore { get { return false; } }
        internal virtual bool IsAllowedMoveArea(Point diagramPoint, bool allowMoveUnselectedItem) { return allowMoveUnselectedItem; }
        internal virtual AdjustBoundaryBehavior GetAdjustBoundaryBehavior(Side side) { return AdjustBoundaryBehavior.AutoAdjust; }
        internal virtual LayoutTraits GetLayoutTraits() { return null; }
        public virtual DiagramItemStyleId GetDefaultStyleId() { return null; }
        public virtual ReadOnlyCollection<DiagramItemStyleId> GetDiagramItemStylesId() { return new ReadOnlyCollection<DiagramItemStyleId>(new DiagramItemStyleId[0]); }
        protected internal virtual PropertyDescriptor GetTextProperty() { return null; }
        protected internal virtual IEnumerable<PropertyDescriptor> GetToolProperties() { return Enumerable.Empty<PropertyDescriptor>(); }
        protected internal virtual IEnumerable<PropertyDescriptor> GetEditablePropertiesCore() { return Enumerable.Empty<PropertyDescriptor>(); }
        protected internal virtual IEnumerable<PropertyDescriptor> GetItemPropertiesCore() { return Enumerable.Empty<PropertyDescriptor>(); }
        internal virtual DiagramDoubleCollection GetParameters() { return null; }
        internal virtual IActualPaddingInfo CalculateActualPadding(Size itemSize) { return null; }
        internal virtual Size ActualMinSize { get { return new Size(); } }
        protected virtual bool GetAllowLightStroke() { return true; }
        internal virtual DiagramItemStyle CorrectThemeStyle(DiagramItemStyle style, DiagramTheme theme) { return style; }
        internal virtual Rect GetInplaceEditAdornerBounds() { return Rect.Empty; }
        internal virtual double GetInplaceEditAdornerMinHeight() { return 0d; }
        internal virtual void OnPaddingChanged() { }
        internal virtual Rect CalcInactiveEditorBounds(Rect editorBounds) { return editorBounds; }
        internal virtual void OnSizeChangedCore(Size oldValue) { }
        internal virtual void OnMinSizeChanged() { }
        protected internal virtual FontTraits GetFontTraits() { return null; }
        protected virtual IEnumerable<Point> GetConnectionPointsCore() { return Enumerable.Empty<Point>(); }
    }
    public class DiagramShapeControllerBase : DiagramItemController {
        public DiagramShapeControllerBase(IDiagramShapeBase item) : base(item) { }
    }

    public abstract class DiagramTool {
        public abstract string ToolId { get; }
        public abstract string ToolName { get; }
    }
    public abstract class ItemTool : DiagramTool {
        public virtual Size DefaultItemSize { get { return new Size(); } }
        public virtual bool IsQuick { get { return false; } }
        protected abstract IDiagramItem CreateItemCore(IDiagramControl diagram);
        public IDiagramItem CreateItem(IDiagramControl diagram, ItemUsage usage) { return CreateItemCore(diagram); }
    }
    public abstract class ConnectorTool : DiagramTool {
        internal abstract IDiagramConnector CreateConnector(IDiagramControl diagram);
    }
}
namespace DevExpress.Diagram.Core.Native {
    // The input element of an item or adorner: the tools ask it for their pressed state and cursor.
    public abstract class DefaultInputElement : IInputElement {
        protected virtual AllowedMoveEffects GetAllowedEffects(Point diagramPoint) { return AllowedMoveEffects.None; }
        protected virtual bool CanUseItemTool(Point startPosition, IMouseArgs mouse) { return false; }
        protected virtual bool CanDrawFreeConnector(Point startPosition, IMouseArgs mouse) { return false; }
        protected virtual MouseUpHandler GetMouseUpHandler(IMouseButtonArgs buttonArgs) { return null; }
        protected abstract IDragDropData StartDrag(IDiagramControl diagram, IMouseArgs mouse, Point startPosition, ref AllowedMoveEffects allowedEffects);
        protected abstract Action<HitInfoCallbacks> GetHitInfo(Point rootItemPoint);

        InputState IInputElement.CreatePointerToolMousePressedState(IDiagramControl diagram, IMouseButtonArgs mouseArgs) { return null; }
        InputState IInputElement.CreateItemToolMousePressedState(IDiagramControl diagram, IMouseButtonArgs mouseArgs, ItemTool tool) { return null; }
        InputState IInputElement.CreateConnectorToolMousePressedState(IDiagramControl diagram, IMouseButtonArgs mouseArgs, IDiagramConnector connector) { return null; }
        DiagramCursor IInputElement.GetPointerToolCursor(IMouseArgs mouse) { return DiagramCursor.Default; }
        DiagramCursor IInputElement.GetItemToolCursor(IDiagramControl diagram, IMouseArgs mouse) { return DiagramCursor.Default; }
        DiagramCursor IInputElement.GetConnectorToolCursor(IDiagramControl diagram, IMouseArgs mouse, IDiagramConnector connector) { return DiagramCursor.Default; }
        Action<HitInfoCallbacks> IInputElement.GetHitInfo(Point rootItemPoint) { return GetHitInfo(rootItemPoint); }
    }
    public abstract class DiagramItemInputElementBase : DefaultInputElement {
        readonly Func<IDiagramItem> getItem;

        protected DiagramItemInputElementBase() : this(() => null) { }
        protected DiagramItemInputElementBase(Func<IDiagramItem> getItem) {
            this.getItem = getItem;
        }
        protected IDiagramItem Item { get { return getItem(); } }
    }
    // A state that lasts while a mouse button is held; Escape and a release go back to idle.
    public abstract class MouseActiveInputState : InputState {
        protected readonly IDiagramControl diagram;
        protected readonly MouseButtonKind button;

        protected MouseActiveInputState(IDiagramControl diagram, DiagramCursor cursor, MouseButtonKind button) : base(cursor) {
            this.diagram = diagram;
            this.button = button;
        }
        protected virtual InputState MouseUp(IMouseButtonArgs mouse) { return Escape(mouse); }
        protected virtual InputState Escape(IMouseArgs mouse) { return null; }
        protected virtual InputState MouseMove(IMouseArgs mouse) { return this; }
        protected virtual InputState ModifiersChanged(IMouseArgs mouse) { return this; }

        public override InputResult HandleMouseUp(IInputElement item, IMouseButtonArgs mouseArgs) { return null; }
        public override InputResult HandleMouseDown(IInputElement item, IMouseButtonArgs mouseArgs) { return null; }
        public override InputResult HandleMouseMove(IInputElement item, IMouseArgs mouseArgs) { return null; }
        public override InputResult HandleEscape(IMouseArgs mouse) { return null; }
        public override InputResult HandleMouseLeave(IMouseArgs mouse) { return null; }
        public override InputResult HandleModifiersChanged(IMouseArgs mouseArgs) { return null; }
    }
}
namespace DevExpress.Diagram.Core {
    // The diagram's own controller: page, layers, drag start and init bookkeeping.
    public class DiagramController {
        public Rect ActualPageBounds { get; set; }
        internal bool IsLiveLayoutEnabled { get; set; }
        internal Action formDetachAction;
        internal Native.ILayersHost LayersHost { get; set; }
        internal Native.ConnectorsController Connectors { get { return new Native.ConnectorsController(); } }
        internal void BringRectIntoView(Rect rect, BringIntoViewMode viewMode) { }
        internal void OnBeginInit() { }
        internal void OnEndInit() { }
        internal void RegisterStyleProvider(ICustomStyleProvider provider) { }
        internal void UnregisterStyleProvider(ICustomStyleProvider provider) { }
        internal Native.IDragDropData DragStart(IDiagramItem item, IEnumerable<IDiagramItem> items, Native.IMouseArgs mouse, Point startPosition, ref AllowedMoveEffects allowedEffects) { return null; }
        internal IMultiModel CreateDiagramMultimodelContext<TValue>(Type selectionModelType, Type itemModelType, Func<IDiagramItem, TValue> getComponent, DevExpress.Utils.ITransaction transaction, bool allowMerge, Func<DiagramItemController, IEnumerable<PropertyDescriptor>> getProperties) { return null; }
    }
    public class MeasureUnit {
    }
    public class DiagramConnectorController : DiagramItemController {
        public DiagramConnectorController(IDiagramConnector item) : base(item) { }
        public double BeginX { get; set; }
        public double BeginY { get; set; }
        public double EndX { get; set; }
        public double EndY { get; set; }
        internal IItemFinder<IDiagramItem> BeginItemFinder { get; set; }
        internal IItemFinder<IDiagramItem> EndItemFinder { get; set; }
    }
    // The children of an item in tab order.
    public class ItemTabOrderProvider {
        readonly IDiagramItem item;
        public ItemTabOrderProvider(IDiagramItem item) { this.item = item; }
        public IList<IDiagramItem> GetChildren() { return item.NestedItems; }
        public int IndexOf(IDiagramItem child) { return item.NestedItems.IndexOf(child); }
    }
}
namespace DevExpress.Diagram.Core.Native {
    public class ConnectorsController {
        internal void UpdateRouteForItems(IEnumerable<IDiagramItem> items, DevExpress.Utils.ITransaction transaction) { }
        internal static ConnectorSegment GetHorizontalSegment(IntersectionInfo info) { return info.Segment1.IsHorizontal ? info.Segment1 : info.Segment2; }
    }
}
namespace DevExpress.Diagram.Core {
    // One edited value of an item's appearance: the property it goes to and the value.
    public sealed class DiagramItemEditUnit {
        DiagramItemEditUnit(PropertyDescriptor property, object value) {
            Property = property;
            Value = value;
        }
        public PropertyDescriptor Property { get; }
        public object Value { get; }
        public static DiagramItemEditUnit CreateEditUnit(PropertyDescriptor property, object value) { return new DiagramItemEditUnit(property, value); }
    }
}
