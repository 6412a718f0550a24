// Stand-in for the extension methods of DevExpress.Diagram.Core that 023/024 call on the diagram, its
// items, connectors and mouse arguments but do not hold (selection, drag and drop, snapping, bounds,
// item tree walks, styles). Plain: queries answer from the item model (owners, nested items, size
// and position), actions that would change a live diagram do nothing.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Diagram.Core.Native;
using DevExpress.Utils;

namespace DevExpress.Diagram.Core {
    public static class DiagramExtensionsCore {
        // Asks whether to keep changes when there are any; true means the diagram may be left.
        public static bool TryApplyDiagramChanges(this IDiagramControl diagram, Func<IDiagramControl, bool> hasChanges, Action<IDiagramControl> applyChanges, Func<string> getConfirmationMessage) {
            return !hasChanges(diagram);
        }
        public static void CopyTo(this IDiagramControl source, IDiagramControl target, RootDeserializationContext context) { }
    }
    public static class DiagramControlExtensionsCore {
        public static IDiagramRoot RootItem(this IDiagramControl diagram) { return null; }
        public static IList<IDiagramItem> Items(this IDiagramControl diagram) {
            IDiagramRoot root = diagram.RootItem();
            return root == null ? new List<IDiagramItem>() : root.NestedItems;
        }
        public static UndoManager UndoManagerCore(this IDiagramControl diagram) { return new UndoManager(); }
        public static void ClearSelection(this IDiagramControl diagram) { }
        public static void SelectItem(this IDiagramControl diagram, IDiagramItem item) { }
        public static void SelectItems(this IDiagramControl diagram, IEnumerable<IDiagramItem> items, ModifySelectionMode mode) { }
        public static void SelectItemWithModifier(this IDiagramControl diagram, IDiagramItem item, IMouseArgs mouse) { }
        public static void UnselectItemWithModifier(this IDiagramControl diagram, IMouseButtonArgs mouse, IDiagramItem item) { }
        public static void ShowPopupMenuIfRightButton(this IDiagramControl diagram, IMouseButtonArgs mouse) { }
        public static AllowedMoveEffects GetSelectedItemsAllowedEffects(this IDiagramControl diagram) { return AllowedMoveEffects.None; }
        public static IDiagramShape CreateShape(this IDiagramControl diagram) { return null; }
        public static IDiagramContainer CreateContainer(this IDiagramControl diagram) { return null; }
        public static IDiagramConnector CreateConnector(this IDiagramControl diagram) { return null; }
        public static IAdorner CreateShadow(this IDiagramControl diagram) { return null; }
        public static bool CanMoveItemsTo(this IDiagramControl diagram, IEnumerable<IDiagramItem> items, Point position) { return false; }
        public static void CopyItems(this IDiagramControl diagram, IEnumerable<IDiagramItem> items, Point from, Point to) { }
        public static void MoveItems(this IDiagramControl diagram, IEnumerable<IDiagramItem> items, Point from, Point to) { }
        public static void DrawItemAtPoint(this IDiagramControl diagram, IDiagramItem item, Point position, Rect bounds) { }
        public static void UpdateLayout(this IDiagramControl diagram) { }
        internal static DragDropTarget_Cursor DragDrop(this IDiagramControl diagram, AllowedMoveEffects allowedEffects, IMouseArgs mouse, IDragDropData data, DragDropOperation operation, DragDropTarget target) {
            return new DragDropTarget_Cursor(target, DiagramCursor.Default);
        }
        public static SnapInfo GetSnapInfo(this IDiagramControl diagram, IEnumerable<IDiagramItem> items, IDiagramItem primaryItem, bool snappingEnabled) { return new SnapInfo(); }
        public static SnapInfo GetSnapInfo(this IDiagramControl diagram, IEnumerable<IDiagramItem> items, Point position, bool snappingEnabled, bool snapToItems) { return new SnapInfo(); }
        public static IEnumerable<IDiagramItem> GetResizableSelectedItems(this IDiagramControl diagram) { return diagram.SelectedItems; }
        public static double SnapRotationAngle(this IDiagramControl diagram, double angle, bool snappingEnabled) { return angle; }
        public static void RotateItems(this IDiagramControl diagram, ITransaction transaction, Item_Angle[] items, double angle, Point center) { }
        public static void ExecuteWithDisabledLiveLayout(this IDiagramControl diagram, Action<ITransaction> action, ITransactionBase rootTransaction) {
            var transaction = new Transaction();
            action(transaction);
            (rootTransaction ?? diagram.UndoManagerCore()).Commit(transaction, true);
        }
        public static void ExecuteWithDisabledLiveLayoutAndBeginEndUpdate(this IDiagramControl diagram, Action<ITransaction> action, bool allowMerge, ITransactionBase rootTransaction) {
            diagram.ExecuteWithDisabledLiveLayout(action, rootTransaction);
        }
        public static void LoadDocumentCore(this IDiagramControl diagram, Action loadAction, bool clearExistingItems, Action afterLoadAction, bool fitToPage) {
            loadAction();
            afterLoadAction?.Invoke();
        }
        public static void RaiseRelayoutItemsCompleted(this IDiagramControl diagram, IEnumerable<IDiagramItem> items, DiagramLayoutKind layoutKind) {
            diagram.RaiseRelayoutItemsCompleted(items, (DiagramLayoutKind?)layoutKind);
        }
    }
    public static class DiagramItemExtensionsCore {
        public static IDiagramItem ParentItem(this IDiagramItem item) { return null; }
        // The nested items below the item, depth first, each before its own nested items.
        public static IEnumerable<IDiagramItem> GetChildren(this IDiagramItem item) {
            foreach(IDiagramItem child in item.NestedItems) {
                yield return child;
                foreach(IDiagramItem grandChild in child.GetChildren())
                    yield return grandChild;
            }
        }
        public static IDiagramItem OwnerCollection(this IDiagramItem item) { return item.ParentItem(); }
        public static int GetIndexInOwnerCollection(this IDiagramItem item) { return item.ParentItem()?.NestedItems.IndexOf(item) ?? -1; }
        public static IEnumerable<IDiagramItem> GetParentsIncludingSelf(this IDiagramItem item) {
            for(IDiagramItem current = item; current != null; current = current.ParentItem())
                yield return current;
        }
        public static IEnumerable<IDiagramItem> GetParents(this IDiagramItem item) { return item.GetParentsIncludingSelf().Skip(1); }
        public static IEnumerable<IDiagramItem> GetSelfAndChildren(this IDiagramItem item) {
            yield return item;
            foreach(IDiagramItem child in item.NestedItems.SelectMany(x => x.GetSelfAndChildren()))
                yield return child;
        }
        // The items of the set whose owners are not in the set themselves.
        public static IEnumerable<IDiagramItem> GetParentsOnly(this IEnumerable<IDiagramItem> items) {
            var set = new HashSet<IDiagramItem>(items);
            return set.Where(x => !x.GetParents().Any(set.Contains));
        }
        public static bool IsInDiagram(this IDiagramItem item) { return item.GetParentsIncludingSelf().LastOrDefault() is IDiagramRoot; }
        public static Rect ActualBounds(this IDiagramItem item) { return new Rect(item.Position, item.Size); }
        public static Rect ActualDiagramBounds(this IDiagramItem item) {
            Point position = item.GetParents().Aggregate(item.Position, (p, parent) => p.OffsetPoint(parent.Position));
            return new Rect(position, item.Size);
        }
        public static Rect ClientDiagramBounds(this IDiagramItem item) { return item.ActualDiagramBounds().InflateRect(item.ActualPadding.Invert()); }
        public static Rect_Angle RotatedBounds(this IDiagramItem item) { return new Rect_Angle(item.ActualBounds(), item.Angle); }
        public static Rect_Angle RotatedDiagramBounds(this IDiagramItem item) { return new Rect_Angle(item.ActualDiagramBounds(), item.Angle); }
        public static Rect_Angle RotatedClientDiagramBounds(this IDiagramItem item) { return new Rect_Angle(item.ClientDiagramBounds(), item.Angle); }
        public static Rect GetDiagramRect(this IDiagramItem item, Rect rect, bool rotate) { return rect.OffsetRect(item.ActualDiagramBounds().Location); }
        public static void SetBounds(this IDiagramItem item, Rect bounds) {
            item.Position = bounds.Location;
            item.Size = bounds.Size;
        }
        public static void NotifyLayoutChanged(this IDiagramItem item) { }
        public static void SetItemProperty(this IDiagramItem item, ITransaction transaction, object value, PropertyDescriptor property) {
            if(transaction == null)
                property.SetValue(item, value);
            else
                transaction.SetItemProperty(item, value, property);
        }
        public static DiagramItemStyles Styles(this IDiagramItem item) { return new DiagramItemStyles(item); }
        public static ItemStylePair<T> WithStyle<T>(this T item, IDiagramItemStyle style) where T : class, IDiagramItem { return new ItemStylePair<T>(item, style); }
        public static double CalcTextBoxBestHeight(this IDiagramItem item, string text, Size availableSize) { return 0d; }
        public static double CalcTextBoxMinWidth(this IDiagramItem item) { return 0d; }
        public static Item_Angle[] GetRotatableItems(this IEnumerable<IDiagramItem> items) { return items.Select(x => new Item_Angle(x, x.Angle)).ToArray(); }
        public static Rect GetOutlineDiagramBounds(this IDiagramConnector connector) { return connector.ActualDiagramBounds(); }
        public static IEnumerable<ConnectorSegment> Segments(this IDiagramConnector connector) {
            var points = new[] { connector.BeginPoint }.Concat(connector.Points ?? Enumerable.Empty<Point>()).Concat(new[] { connector.EndPoint }).ToArray();
            return points.Take(points.Length - 1).Select((p, i) => new ConnectorSegment(connector, p, points[i + 1], i));
        }
        public static Point GetActualParameterPoint(this IDiagramShape shape, ParameterDescription parameter) { return shape.Position; }
    }
    public static class MouseArgsExtensions {
        public static bool IsSnappingEnabled(this IMouseArgs mouse) { return (mouse.Modifiers & ModifierKeys.Alt) == 0; }
        public static bool IsCloneSelectionModifierPressed(this IMouseArgs mouse) { return (mouse.Modifiers & ModifierKeys.Control) != 0; }
        public static ModifySelectionMode GetModifySelectionMode(this IMouseArgs mouse) {
            return (mouse.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) != 0 ? ModifySelectionMode.AddToSelection : ModifySelectionMode.ReplaceSelection;
        }
    }
    public enum ModifySelectionMode { ReplaceSelection, AddToSelection }
    // An item with the angle it had when a rotation started.
    public sealed class Item_Angle {
        public readonly IDiagramItem Item;
        public readonly double Angle;
        public Item_Angle(IDiagramItem item, double angle) {
            Item = item;
            Angle = angle;
        }
    }
    // The custom styles applied to one item.
    public sealed class DiagramItemStyles {
        readonly IDiagramItem item;
        public DiagramItemStyles(IDiagramItem item) { this.item = item; }
        public void AddCustomStyle(object style) { }
        public void RemoveCustomStyle(object style) { }
        public void AddStyleId<TKey>(TKey key) { }
        public bool HasStyleFromProvider(ICustomStyleProvider provider) { return false; }
    }
}
namespace DevExpress.Diagram.Core.Native {
    // Finds an item again by holding it.
    public sealed class DiagramItemFinder : IItemFinder<IDiagramItem> {
        readonly IDiagramItem item;
        public DiagramItemFinder(IDiagramItem item) { this.item = item; }
        public IDiagramItem FindItem() { return item; }
    }
    public sealed class SnapInfo {
        public SnapOffsetResult GetRectSnapOffset(Point offset, Rect rect) { return new SnapOffsetResult(offset, Enumerable.Empty<SnapLine>()); }
        public SnapResult<Rect> SnapRectLocation(Rect rect, Point offset) { return new SnapResult<Rect>(rect, Enumerable.Empty<SnapLine>()); }
    }
    public sealed class SnapLine {
    }
    public class SnapResult<T> {
        public SnapResult(T result, IEnumerable<SnapLine> snapLines) {
            Result = result;
            SnapLines = snapLines;
        }
        public T Result { get; }
        public IEnumerable<SnapLine> SnapLines { get; }
    }
    public class SnapOffsetResult {
        public SnapOffsetResult(Point offset, IEnumerable<SnapLine> snapLines) {
            Offset = offset;
            SnapLines = snapLines;
        }
        public Point Offset { get; }
        public IEnumerable<SnapLine> SnapLines { get; }
    }
    public class SnapPointResult {
        public Point Point { get; set; }
        public IEnumerable<SnapLine> SnapLines { get; set; }
    }
    public class SnapLinesPresenter {
        public void RecreateSnapLineAdorners(IDiagramControl diagram, IEnumerable<SnapLine> snapLines) { }
        public void DestroySnapLineAdorners() { }
    }
    public class DragDropTarget {
    }
    public sealed class DragDropTarget_Cursor {
        public DragDropTarget_Cursor(DragDropTarget target, DiagramCursor cursor) {
            Target = target;
            Cursor = cursor;
        }
        public DragDropTarget Target { get; }
        public DiagramCursor Cursor { get; }
    }
}
