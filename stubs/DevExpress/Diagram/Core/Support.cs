// Stand-in for further DevExpress.Diagram.Core members that 023/024 use but do not hold: the desired
// (planned) diagram of the interactive layout, the bounds cache of the quad tree, connector proxies,
// collection editing, postponed actions, tree layout settings, layout results, the input states and
// elements of the selection layer, the diagram's command registry and the named static helpers
// (control, file, property and connector actions, registrators, item sources, standard shapes).
// Layout algorithms and actions on a live diagram are plain; the data holders keep their data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using DevExpress.Diagram.Core.InteractiveLayout;
using DevExpress.Diagram.Core.Layout;
using DevExpress.Diagram.Core.Layout.Native;
using DevExpress.Diagram.Core.Localization;
using DevExpress.Diagram.Core.Native;
using DevExpress.Utils;

namespace DevExpress.Diagram.Core.InteractiveLayout {
    // The planned state of the items a move touches: owners, nested items, bounds and padding,
    // measured in rounds until nothing is left to measure.
    public class DesiredDiagram : IDesiredDiagram {
        internal readonly IDiagramControl diagram;
        readonly Dictionary<IDiagramItem, DesiredDiagramItem> items = new Dictionary<IDiagramItem, DesiredDiagramItem>();
        readonly List<ItemMoveInfo> moves = new List<ItemMoveInfo>();

        public DesiredDiagram(IDiagramControl diagram) {
            this.diagram = diagram;
        }
        public bool MeasureCompleted { get; private set; }
        public DesiredDiagramItem GetDesiredItem(IDiagramItem item) {
            DesiredDiagramItem result;
            if(!items.TryGetValue(item, out result))
                items.Add(item, result = new DesiredDiagramItem(item));
            return result;
        }
        public void MoveItem(ItemMoveInfo moveInfo) {
            moves.Add(moveInfo);
            MeasureCompleted = false;
        }
        public void DeleteItem(IDiagramItem item) {
            GetDesiredItem(item).DesiredOwner = null;
        }
        public void StartMeasureRound() { }
        // Measures each moved item once; the round then counts as the last.
        public void ApplyInvalidationsAndTraverseAffectedItems(Action<IDiagramItem> deleteItem, Action<IDiagramItem, ItemBoundsInfo, IActualPaddingInfo> measureItem) {
            foreach(ItemMoveInfo move in moves) {
                if(move.BoundsInfo == null)
                    deleteItem(move.Item);
                else
                    measureItem(move.Item, move.BoundsInfo, move.ActualPadding);
            }
            MeasureCompleted = true;
        }
        public void GetDiagramTreeChanges(out IDiagramItem[] removedItems, out ItemAddInfo[] addedItemsFromDiagram, out ItemAddInfo[] addedItemsFromModel) {
            removedItems = new IDiagramItem[0];
            addedItemsFromDiagram = new ItemAddInfo[0];
            addedItemsFromModel = new ItemAddInfo[0];
        }
    }
    public class DesiredDiagramItem {
        public DesiredDiagramItem(IDiagramItem item) {
            DesiredOwner = item.ParentItem();
            DesiredNestedItems = item.NestedItems.ToList();
            DesiredAttachedConnectors = Enumerable.Empty<IDiagramConnector>();
        }
        public IDiagramItem DesiredOwner { get; set; }
        public IList<IDiagramItem> DesiredNestedItems { get; }
        public IEnumerable<IDiagramConnector> DesiredAttachedConnectors { get; }
        public ItemBoundsInfo DesiredBoundsInfo { get; set; }
        public IMeasureInfo DesiredMeasureInfo { get; set; }
        public IActualPaddingInfo DesiredActualPaddingInfo { get; set; }
    }
}
namespace DevExpress.Diagram.Core.Native {
    // Each item's bounds as last seen, and the bounds of them all.
    public sealed class BoundsCache<T> where T : class {
        readonly Func<T, Rect> getBounds;
        readonly Dictionary<T, Rect> bounds = new Dictionary<T, Rect>();

        public BoundsCache(Func<T, Rect> getBounds) {
            this.getBounds = getBounds;
        }
        public Rect ItemsBounds { get { return bounds.Values.GetContainingRect(); } }
        public Rect GetItemBounds(T item) { return bounds[item]; }
        public bool Contains(T item) { return bounds.ContainsKey(item); }
        public void Clear() { bounds.Clear(); }
        // The item's bounds, or null when it is already held.
        public Rect? Add(T item) {
            if(bounds.ContainsKey(item))
                return null;
            return bounds[item] = getBounds(item);
        }
        // The item's old bounds when they changed, else null.
        public Rect? BoundsChanged(T item) {
            Rect old;
            if(!bounds.TryGetValue(item, out old))
                return null;
            Rect current = getBounds(item);
            if(current == old)
                return null;
            bounds[item] = current;
            return old;
        }
        public Rect? Remove(T item) {
            Rect old;
            if(!bounds.TryGetValue(item, out old))
                return null;
            bounds.Remove(item);
            return old;
        }
    }
    // A connector's route as it is being planned: its ends and middle points.
    public sealed class ConnectorProxy {
        public ConnectorProxy(ConnectorPointProxy begin, ConnectorPointProxy end, IEnumerable<Point> points) {
            Begin = begin;
            End = end;
            Points = points;
        }
        public ConnectorPointProxy Begin { get; }
        public ConnectorPointProxy End { get; }
        public IEnumerable<Point> Points { get; }
        public Point ActualPoint(ConnectorPointType pointType) { return (pointType == ConnectorPointType.Begin ? Begin : End).Point; }
    }
    public sealed class ConnectorPointProxy {
        public ConnectorPointProxy(IDiagramItem item, Point point) {
            Item = item;
            Point = point;
        }
        public IDiagramItem Item { get; }
        public Point Point { get; }
    }
    public static class EditCollectionHelper {
        // The items of an item's list property, edited as models inside a transaction.
        public class StandaloneCollectionModel<TRoot, TList, TItem> : IEnumerable<IMultiModel> where TList : IList<TItem> {
            readonly IList<IMultiModel> models;
            public StandaloneCollectionModel(IList<IMultiModel> models) {
                this.models = models;
            }
            readonly List<TItem> items = new List<TItem>();
            public IEnumerator<IMultiModel> GetEnumerator() { return models.GetEnumerator(); }
            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
            // The edited items (the models of items already in the list are not made here).
            public void Add(TItem item) { items.Add(item); }
            public void Insert(int index, TItem item) { items.Insert(index, item); }
            public TItem RemoveAt(int index) {
                TItem item = items[index];
                items.RemoveAt(index);
                return item;
            }
            public int IndexOf(IMultiModel model) { return models.IndexOf(model); }
        }
        public static StandaloneCollectionModel<TRoot, TList, TItem> BeginEditCollection<TRoot, TList, TItem>(TRoot root, ITransaction transaction, IMultiModel multiModel, Func<TRoot, IItemFinder<TRoot>> getFinder, IAddRemoveActions addRemoveActions) where TList : IList<TItem> {
            return new StandaloneCollectionModel<TRoot, TList, TItem>(new List<IMultiModel>());
        }
    }
    // Runs an action now, or once the blocking condition is over when it is blocked.
    public sealed class PostponedAction<T> {
        readonly Action<T> action;
        readonly Func<bool> isBlocked;
        bool postponed;
        T postponedArgument;

        public PostponedAction(Action<T> action, Func<bool> isBlocked) {
            this.action = action;
            this.isBlocked = isBlocked;
        }
        public void DoOrPostpone(T argument) {
            if(isBlocked()) {
                postponed = true;
                postponedArgument = argument;
            } else
                action(argument);
        }
        public void DoIfPostponed() {
            if(!postponed)
                return;
            postponed = false;
            action(postponedArgument);
        }
    }
    public class PropertiesProvider<TRoot, TList> : IPropertiesProvider {
        public TRoot MainComponent { get; set; }
        public IEnumerable<TRoot> Components { get; set; }
        public IEnumerable<TList> Values { get; set; }
        public MultiModelContext<TRoot, TList> Context { get; set; }
        public PropertyDescriptorCollection Properties { get { return PropertyDescriptorCollection.Empty; } }
        IEnumerable<object> IPropertiesProvider.Values { get { return Values.Cast<object>(); } }
        public void ExecuteTransactionAction(Action<ITransaction> action) {
            var transaction = new Transaction();
            action(transaction);
        }
        public void UpdateProperties() { }
    }
    // Where a multi-model reads its value from each component.
    public sealed partial class MultiModelContext<TRoot, TValue> {
        public MultiModelContext(Func<TRoot, TValue> getValue) {
            GetValue = getValue;
        }
        public Func<TRoot, TValue> GetValue { get; }
        public MultiModelContext<TRoot, TNew> ChangeType<TNew>(Func<TRoot, TNew> getValue) { return new MultiModelContext<TRoot, TNew>(getValue); }
    }
    public static class MultiPropertyHelper {
        public static IMultiModel CreateMultimodel<TRoot, TValue>(TRoot mainComponent, IEnumerable<TRoot> components, MultiModelContext<TRoot, TValue> context) { return null; }
    }
    public sealed class FakeFinder<T> : IItemFinder<T> {
        readonly T item;
        public FakeFinder(T item) { this.item = item; }
        public T FindItem() { return item; }
    }
    public struct DisposableInfo<T> where T : IDisposable {
        readonly T value;
        readonly bool dispose;
        public DisposableInfo(T value, bool dispose) {
            this.value = value;
            this.dispose = dispose;
        }
        // Runs the action on the value, then disposes the value if it was opened for this.
        public void DoFinalAction(Action<T> action) {
            try {
                action(value);
            } finally {
                if(dispose)
                    value.Dispose();
            }
        }
    }
    public static class DiagramFileActions {
        public static bool SaveFileAs(IDiagramControl diagram) { return false; }
        // A stream for a path or a stream source; null for anything else.
        public static DisposableInfo<System.IO.Stream>? TryGetDocumentStreamInfo(object source) {
            var path = source as string;
            if(path != null)
                return new DisposableInfo<System.IO.Stream>(System.IO.File.OpenRead(path), true);
            var stream = source as System.IO.Stream;
            if(stream != null)
                return new DisposableInfo<System.IO.Stream>(stream, false);
            return null;
        }
    }
    public static class DiagramControlActions {
        public static IEnumerable<IDiagramItem> GetMovableItems(IEnumerable<IDiagramItem> items) { return items.Where(x => x.CanMove ?? true); }
        public static IEnumerable<IDiagramItem> GetCopyableItems(IEnumerable<IDiagramItem> items) { return items.Where(x => x.CanCopy); }
        public static IDiagramItem[] CloneItems(IDiagramControl diagram, IDiagramItem[] items) { return items; }
        public static void MoveItemsCore(IDiagramControl diagram, ItemMoveInfo[] moveInfos) { }
        // Whether every selected image is shown at scale times its source size.
        public static bool IsScaleAppliedForSelectedImages(IDiagramControl diagram, double scale) {
            var images = diagram.SelectedItems.OfType<IDiagramImage>().Where(x => x.Image != null).ToArray();
            return images.Any() && images.All(x => MathHelper.AreEqual(x.ActualSize, MathHelper.ScaleSize(x.SourceImageSize, scale), 0.5));
        }
        public static bool CanSetSelectedImagesScale(IDiagramControl diagram) {
            return diagram.SelectedItems.OfType<IDiagramImage>().Any(x => x.Image != null);
        }
    }
    public static class DiagramControlChangeParameterActions {
        public static void ChangeParameter(IDiagramControl diagram, IDiagramShape shape, ParameterDescription parameter, Point point, SnapInfo snapInfo, ITransaction transaction) { }
    }
    public static class AddRemoveDiagramItemActions {
        public static void RemoveItems(ITransaction transaction, IDiagramControl diagram, IEnumerable<IDiagramItem> items) { }
        public static void AddItems(ITransaction transaction, IDiagramControl diagram, IEnumerable<ItemAddInfo> items) { }
    }
    public static partial class PropertyActions {
        // Records a property change of a component that the finder can find again.
        public static void SetProperty<T>(ITransaction transaction, object value, T component, PropertyDescriptor property, Func<T, IItemFinder<T>> getFinder, object context) {
            transaction.SetProperty(value, component, property, getFinder);
        }
    }
    public static class TransactionExtensions {
        // Sets the value in the transaction; undoing it restores the old value.
        public static void SetProperty<T>(this ITransaction transaction, object value, T component, PropertyDescriptor property, Func<T, IItemFinder<T>> getFinder) {
            var finder = getFinder(component);
            transaction.Execute(new object[] { value }, redo => {
                T target = finder.FindItem();
                object old = property.GetValue(target);
                property.SetValue(target, redo[0]);
                return new object[] { old };
            }, undo => {
                property.SetValue(finder.FindItem(), undo[0]);
                return undo;
            });
        }
        public static void ResetProperty<T>(this ITransaction transaction, T component, PropertyDescriptor property, Func<T, IItemFinder<T>> getFinder) {
            var finder = getFinder(component);
            transaction.Execute(new object[0], redo => {
                T target = finder.FindItem();
                object old = property.GetValue(target);
                property.ResetValue(target);
                return new object[] { old };
            }, undo => {
                property.SetValue(finder.FindItem(), undo[0]);
                return new object[0];
            });
        }
    }
    public static class DiagramConnectorActions {
        public static readonly PropertyDescriptor PointsProperty = Internal.ExpressionHelper.GetProperty<IDiagramConnector, DiagramPointCollection>(x => x.Points);
    }
    public static class DiagramConnectorItemExtensions {
        public static PropertyDescriptor GetPointProperty(ConnectorPointType pointType) {
            return pointType == ConnectorPointType.Begin ? Internal.ExpressionHelper.GetProperty<IDiagramConnector, Point>(x => x.BeginPoint) : Internal.ExpressionHelper.GetProperty<IDiagramConnector, Point>(x => x.EndPoint);
        }
        public static PropertyDescriptor GetItemFinderProperty(ConnectorPointType pointType) {
            return pointType == ConnectorPointType.Begin ? Internal.ExpressionHelper.GetProperty<IDiagramConnector, IDiagramItem>(x => x.BeginItem) : Internal.ExpressionHelper.GetProperty<IDiagramConnector, IDiagramItem>(x => x.EndItem);
        }
    }
    public static class DiagramItemTypeRegistrator {
        public static string GetItemKind(IDiagramItem item) { return item == null ? null : item.GetType().Name; }
    }
    public static class DiagramProperties {
        public static readonly PropertyDescriptor PageSizeProperty = Internal.ExpressionHelper.GetProperty<IDiagramControl, Size>(x => x.PageSize);
        public static readonly PropertyDescriptor PageMarginProperty = Internal.ExpressionHelper.GetProperty<IDiagramControl, ThicknessInfo>(x => x.PageMargin);
        public static readonly PropertyDescriptor LineJumpProperty = Internal.ExpressionHelper.GetProperty<IDiagramControl, LineJumpDescription>(x => x.LineJumpStyle);
        public static readonly PropertyDescriptor LineJumpSizeProperty = Internal.ExpressionHelper.GetProperty<IDiagramControl, Size>(x => x.LineJumpSize);
        public static readonly PropertyDescriptor LineJumpPlacementProperty = Internal.ExpressionHelper.GetProperty<IDiagramControl, LineJumpPlacement>(x => x.LineJumpPlacement);
    }
    public enum ItemPropertyNotificationMode { None, PropertyChanged }
    public static class BindingListAdapterBase {
        public static IBindingList CreateFromList(IList list, ItemPropertyNotificationMode mode) {
            var result = new BindingList<object>();
            foreach(object item in list)
                result.Add(item);
            return result;
        }
    }
    public sealed class EnumerableObservableWrapper<T> : List<T> {
        public EnumerableObservableWrapper(IEnumerable source) : base(source.Cast<T>()) { }
    }
    public static class DiagramLayoutKindExtensions {
        public static Action<IDiagramControl, IEnumerable<IDiagramItem>> GetApplyAutoLayoutMethod(this DiagramLayoutKind layoutKind) { return (diagram, items) => { }; }
    }
    public static class ThemeRegistrator {
        static readonly Dictionary<string, DiagramTheme> themes = new Dictionary<string, DiagramTheme>();
        public static DiagramTheme GetTheme(string id) {
            DiagramTheme theme;
            if(!themes.TryGetValue(id, out theme))
                themes.Add(id, theme = new DiagramTheme(id, new Themes.ColorPalette(), new DiagramFontSettings(12), new DiagramFontSettings(14)));
            return theme;
        }
    }
    public static class ItemsSources {
        public static readonly IEnumerable ImageScales = new[] { 0.25, 0.5, 0.75, 1.0, 1.5, 2.0 };
        public static readonly IEnumerable ContainerPaddings = Enum.GetValues(typeof(ContainerPaddings));
        public static readonly IEnumerable Orientations = Enum.GetValues(typeof(OrientationKind));
        public static readonly IEnumerable PaperSizes = PaperSizeCalculator.PaperSizeTable.Keys;
        public static readonly IEnumerable CanvasSizeModes = Enum.GetValues(typeof(CanvasSizeMode));
    }
    public static class AngleParameters {
        public const double Right90 = 90;
        public const double Left90 = -90;
    }
    public static class DiagramCommandsHelper {
        public static bool IsNumericType(Type type) { return Type.GetTypeCode(type) >= TypeCode.SByte && Type.GetTypeCode(type) <= TypeCode.Decimal; }
        public static string GetParameterNameFromParameterValue(object value) { return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture); }
    }
    public static class ZoomActions {
        public static void FitToPage(IDiagramControl diagram) { }
    }
    // The numeric list separator of a culture: ';' where ',' is the decimal separator, else ','.
    public sealed class Tokenizer {
        public Tokenizer(string value, IFormatProvider formatProvider) {
            if(value == null)
                throw new ArgumentNullException("value");
        }
        public static char GetNumericListSeparator(IFormatProvider formatProvider) {
            var format = System.Globalization.NumberFormatInfo.GetInstance(formatProvider);
            return format.NumberDecimalSeparator == "," ? ';' : ',';
        }
    }
    public static class DiagramItemValidator {
        public static System.ComponentModel.DataAnnotations.ValidationResult IsSizeValid(double value) {
            return value > 0 ? System.ComponentModel.DataAnnotations.ValidationResult.Success : new System.ComponentModel.DataAnnotations.ValidationResult("The size must be positive.");
        }
    }
    public class ContainerMeasureInfo : IMeasureInfo {
        public ContainerMeasureInfo(Rect_Angle_Sides boundedRect) {
            BoundedRect = boundedRect;
        }
        public Rect_Angle_Sides BoundedRect { get; }
    }
    // The diagram's command registry.
    public sealed partial class DiagramCommands {
        readonly IDiagramControl diagram;
        public DiagramCommands(IDiagramControl diagram) {
            this.diagram = diagram;
            UseTool = new UseToolCommand(diagram);
        }
        public void RegisterHandlers(Action<DiagramCommandsRegistrator> register, bool updateCommands) { register(new DiagramCommandsRegistrator()); }
        // Makes the tool given as the parameter the diagram's active tool.
        public System.Windows.Input.ICommand UseTool { get; }
        sealed class UseToolCommand : System.Windows.Input.ICommand {
            readonly IDiagramControl diagram;
            public UseToolCommand(IDiagramControl diagram) {
                this.diagram = diagram;
            }
            public event EventHandler CanExecuteChanged { add { } remove { } }
            public bool CanExecute(object parameter) { return parameter is DiagramTool; }
            public void Execute(object parameter) { diagram.ActiveTool = (DiagramTool)parameter; }
        }
    }
    public sealed class DiagramCommandsRegistrator {
        public void RegisterHandler(DiagramCommand command, Action execute, Func<bool> canExecute) { }
    }
    public static class DiagramCommandsExtensions {
        public static DiagramCommands Commands(this IDiagramControl diagram) { return new DiagramCommands(diagram); }
    }
    public partial class LayersHostController {
        public void ScrollToPoint(Point diagramPoint, HorizontalAlignmentKind? horizontalAlignment, VerticalAlignmentKind? verticalAlignment) { }
    }
    // An input element given by delegates: its cursor, the state a press starts and its hit info.
    public sealed class SimpleInputElement : IInputElement {
        readonly Func<DiagramCursor> getCursor;
        readonly Func<IDiagramControl, IMouseButtonArgs, InputState> createPressedState;
        readonly Action<HitInfoCallbacks> hitInfo;

        SimpleInputElement(Func<DiagramCursor> getCursor, Func<IDiagramControl, IMouseButtonArgs, InputState> createPressedState, Action<HitInfoCallbacks> hitInfo) {
            this.getCursor = getCursor;
            this.createPressedState = createPressedState;
            this.hitInfo = hitInfo;
        }
        public static IInputElement Create(Func<DiagramCursor> getCursor, Func<IDiagramControl, IMouseButtonArgs, InputState> createPressedState, Action<HitInfoCallbacks> hitInfo) {
            return new SimpleInputElement(getCursor, createPressedState, hitInfo);
        }
        public static IInputElement CreateStandard(DiagramCursor cursor, IDiagramItem item, Func<IDiagramControl, IMouseButtonArgs, Point, MouseButtonKind, InputState> createDragState, Action<HitInfoCallbacks> hitInfo) {
            return new SimpleInputElement(() => cursor, (diagram, mouse) => createDragState(diagram, mouse, mouse.Position, mouse.ChangedButton), hitInfo);
        }
        InputState IInputElement.CreatePointerToolMousePressedState(IDiagramControl diagram, IMouseButtonArgs mouseArgs) { return createPressedState(diagram, mouseArgs); }
        InputState IInputElement.CreateItemToolMousePressedState(IDiagramControl diagram, IMouseButtonArgs mouseArgs, ItemTool tool) { return createPressedState(diagram, mouseArgs); }
        InputState IInputElement.CreateConnectorToolMousePressedState(IDiagramControl diagram, IMouseButtonArgs mouseArgs, IDiagramConnector connector) { return createPressedState(diagram, mouseArgs); }
        DiagramCursor IInputElement.GetPointerToolCursor(IMouseArgs mouse) { return getCursor(); }
        DiagramCursor IInputElement.GetItemToolCursor(IDiagramControl diagram, IMouseArgs mouse) { return getCursor(); }
        DiagramCursor IInputElement.GetConnectorToolCursor(IDiagramControl diagram, IMouseArgs mouse, IDiagramConnector connector) { return getCursor(); }
        Action<HitInfoCallbacks> IInputElement.GetHitInfo(Point rootItemPoint) { return hitInfo; }
    }
    // A drag: each move calls move, the release calls commit, Escape calls cancel.
    public sealed class DragMouseActiveInputState : MouseActiveInputState {
        readonly Action<IMouseArgs> move, commit;
        readonly Action cancel;

        DragMouseActiveInputState(IDiagramControl diagram, DiagramCursor cursor, MouseButtonKind button, Action<IMouseArgs> move, Action<IMouseArgs> commit, Action cancel) : base(diagram, cursor, button) {
            this.move = move;
            this.commit = commit;
            this.cancel = cancel;
        }
        public static InputState Create(IDiagramControl diagram, DiagramCursor cursor, MouseButtonKind button, IMouseArgs mouseArgs, Action<IMouseArgs> move, Action<IMouseArgs> commit, Action cancel) {
            return new DragMouseActiveInputState(diagram, cursor, button, move, commit, cancel);
        }
        protected override InputState MouseMove(IMouseArgs mouse) {
            move(mouse);
            return this;
        }
        protected override InputState MouseUp(IMouseButtonArgs mouse) {
            commit(mouse);
            return base.MouseUp(mouse);
        }
        protected override InputState Escape(IMouseArgs mouse) {
            cancel();
            return base.Escape(mouse);
        }
    }
    public static class ResizeState {
        public static InputState CreateResizePreviewState(IDiagramControl diagram, ResizeMode mode, IMouseButtonArgs mouseArgs, Rect[] adornersSizeInfo, IEnumerable<IDiagramItem> items,
            Action<Rect> updateAdorner, Action finish, Func<IMouseArgs, SnapInfo> getSnapInfo, MouseButtonKind button, double angle) {
            return DragMouseActiveInputState.Create(diagram, mode.GetCursor(), button, mouseArgs, x => { }, x => finish(), () => { });
        }
        public static InputState CreateResizeLiveState(IDiagramControl diagram, ResizeMode mode, IMouseButtonArgs mouseArgs, IEnumerable<IDiagramItem> items,
            Func<IMouseArgs, SnapInfo> getSnapInfo, MouseButtonKind button, double angle) {
            return DragMouseActiveInputState.Create(diagram, mode.GetCursor(), button, mouseArgs, x => { }, x => { }, () => { });
        }
    }
}
namespace DevExpress.Diagram.Core {
    public static class ShapeRegistratorHelper {
        public static DiagramControlStringId GetLineJumpStringId(string id) {
            DiagramControlStringId result;
            return Enum.TryParse("LineJump_" + id, out result) ? result : default(DiagramControlStringId);
        }
    }
    // A selection layer's state: the selection adorner's angle and centre.
    public class DefaultSelectionLayerHandler : ISelectionLayerHandler {
        public DefaultSelectionLayerHandler(IDiagramControl diagram) {
            Diagram = diagram;
        }
        public IDiagramControl Diagram { get; }
        public double SelectionAdornerAngle { get; private set; }
        public Point SelectionAdornerRotationCenter { get; private set; }
        public Rect[] GetAdornersSizeInfo(Native.ResizeMode mode) { return new Rect[0]; }
        public void UpdateMultipleSelectionAdorner(Rect bounds) { }
        public void SetMultipleSelectionAdornerAngle(ITransaction transaction, double angle) { SelectionAdornerAngle = angle; }
    }
    public static class BasicShapes {
        public static readonly ShapeDescription Rectangle = new ShapeDescription("Rectangle", () => "Rectangle", new Size(100, 75));
    }
    public static class StandardContainers {
        public static readonly ContainerShapeDescription Plain = ContainerShapeDescription.CreateTemplateShape("Plain", "Plain", null);
    }
    public static class DiagramItemControllerExtensions {
        public static DiagramContainerController Controller(this IDiagramContainer item) { return (DiagramContainerController)item.Controller; }
        public static DiagramConnectorController Controller(this IDiagramConnector item) { return (DiagramConnectorController)item.Controller; }
    }
}
namespace DevExpress.Diagram.Core.Layout {
    // Tree layout settings: spacing, direction, compactness and alignment. Direction and the
    // orientations are worked out from LayoutDirection on every read.
    public struct TreeLayoutSettings : ITreeLayoutSettings {
        public readonly double HorizontalSpacing;
        public readonly double VerticalSpacing;
        public readonly LayoutDirection LayoutDirection;
        public readonly bool IsCompact;
        public readonly Alignment Alignment;

        public TreeLayoutSettings(double horizontalSpacing, double verticalSpacing, LayoutDirection layoutDirection = LayoutDirection.TopToBottom, bool isCompact = false, Alignment alignment = Alignment.Center) {
            HorizontalSpacing = horizontalSpacing;
            VerticalSpacing = verticalSpacing;
            LayoutDirection = layoutDirection;
            IsCompact = isCompact;
            Alignment = alignment;
        }
        public Direction Direction { get { return LayoutDirection.ToDirection(); } }
        public OrientationKind DepthOrientation { get { return Direction.GetOrientation(); } }
        public OrientationKind BreadthOrientation { get { return Direction.GetOrientation().Rotate(); } }
        public LogicalDirectionKind LogicalDirection { get { return Direction.GetLogicalDirection(); } }
        public Size Spacing { get { return new Size(HorizontalSpacing, VerticalSpacing); } }

        double ITreeLayoutSettings.GetStartTotalDepth(PageInfo pageInfo) { return this.GetStartTotalDepth(pageInfo); }
        double ITreeLayoutSettings.GetBreadth(Size size) { return this.GetBreadth(size); }
        double ITreeLayoutSettings.GetPageOffset(PageInfo pageInfo, Size size, double totalBreadth) { return this.GetPageOffset(pageInfo, size, totalBreadth); }
        Tuple<double, Point> ITreeLayoutSettings.GetOffsetAndAdvanceDepth(Size size, double totalDepth, double pageOffset) { return this.GetOffsetAndAdvanceDepth(size, totalDepth, pageOffset); }
        LayoutInfo<T> ITreeLayoutSettings.LayoutTree<T>(Tree<T> tree, Func<T, Size> getSize) { return TreeLayout.LayoutTree(tree, getSize, this); }
    }
    // The positions of one laid out tree and the size they take.
    public sealed class LayoutInfo<T> {
        public static readonly LayoutInfo<T> Empty = new LayoutInfo<T>(Enumerable.Empty<PositionInfo<T>>(), new Size());
        public LayoutInfo(IEnumerable<PositionInfo<T>> positions, Size totalSize) {
            Positions = positions;
            TotalSize = totalSize;
        }
        public IEnumerable<PositionInfo<T>> Positions { get; }
        public Size TotalSize { get; }
    }
    // The layering layout algorithms are not part of the sources: they place nothing.
    public static class SugiyamaLayout {
        public static IEnumerable<PositionInfo<T>> LayoutGraph<T>(Graph<T> graph, SugiyamaSteps<T> steps) { return Enumerable.Empty<PositionInfo<T>>(); }
    }
    public sealed class SugiyamaSteps<T> {
    }
    public static class SugiyamaLayoutAlgorithm<T> {
        public static SugiyamaSteps<T> DefaultSugiyamaSteps(Func<T, Size> getSize, GraphSugiyamaLayoutSettings settings) { return new SugiyamaSteps<T>(); }
    }
    public static class CircularLayout {
        public static IEnumerable<PositionInfo<T>> LayoutGraph<T>(Graph<T> graph, Func<T, Size> getSize, GraphCircularLayoutSettings settings) { return Enumerable.Empty<PositionInfo<T>>(); }
    }
}
namespace DevExpress.Diagram.Core.Native {
    // The pages a diagram prints on: its page area cut into page-sized pieces (the margins taken off
    // each page), row by row; a print range keeps only some of them.
    public sealed class DiagramPrintPages {
        readonly List<Rect> pages;
        int from, to;

        public DiagramPrintPages(IDiagramControl diagram, Size pageSize, ThicknessInfo pageMargin, double scale) {
            pages = new List<Rect>();
            Rect area = diagram.Controller.ActualPageBounds;
            double width = Math.Max(1, (pageSize.Width - pageMargin.Left - pageMargin.Right) / scale);
            double height = Math.Max(1, (pageSize.Height - pageMargin.Top - pageMargin.Bottom) / scale);
            for(double y = area.Top; y < area.Bottom || pages.Count == 0 && y == area.Top; y += height)
                for(double x = area.Left; x < area.Right || x == area.Left; x += width)
                    pages.Add(new Rect(x, y, width, height));
            TotalPageCount = pages.Count;
            SetPrintRange(1, TotalPageCount);
        }
        public int TotalPageCount { get; }
        public IEnumerable<Rect> Pages { get { return pages.Skip(from - 1).Take(to - from + 1); } }
        public void SetPrintRange(int pageFrom, int pageTo) {
            from = Math.Max(1, pageFrom);
            to = Math.Min(TotalPageCount, pageTo);
        }
    }
}
