// Stand-in for the designer and editing helpers of DevExpress.Diagram.Core that 023 calls but 024 does
// not hold: the template designer's tables and callbacks (TemplateDiagramDesigner), the binding editor
// (DiagramBinding, BindingEditorViewModel), the colour helpers of item properties
// (DiagramItemStyleHelper), the start of a collection edit (DiagramCollectionEditorHelper), the
// selection layer that shows one adorner per selected item (SelectionPartsLayerHandler,
// AsUpdatableAdorner), moving a connector point (MoveConnectorPointInputElement), dash types, unit
// conversion, the StoreAsCloneable attribute and a list seen through two conversions (SimpleBridgeList).
// Plain: the template designer hides and moves no ribbon elements and items carry no bindings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using DevExpress.Diagram.Core.Native;
using DevExpress.Diagram.Core.Themes;
using Color = System.Drawing.Color;

namespace DevExpress.Diagram.Core {
    // A binding of an item property to an expression over the data item.
    public class DiagramBinding {
        public DiagramBinding() { }
        public DiagramBinding(string propertyName, string expression) {
            PropertyName = propertyName;
            Expression = expression;
        }
        public string PropertyName { get; set; }
        public string Expression { get; set; }
    }
    // A line dash pattern: the lengths of dashes and gaps in stroke widths.
    public class DashTypeDescription {
        public DashTypeDescription(string id, DiagramDoubleCollection dashArray) {
            Id = id;
            DashArray = dashArray;
        }
        public string Id { get; }
        public DiagramDoubleCollection DashArray { get; }
        public override string ToString() { return Id; }
    }
}
namespace DevExpress.Diagram.Core.Native {
    // The template designer: what it hides and moves in the designer's ribbon, and the binding
    // editor of the template's items.
    public static class TemplateDiagramDesigner {
        static readonly ConditionalWeakTable<IDiagramControl, TemplateDesignerCallbacks> callbacks = new ConditionalWeakTable<IDiagramControl, TemplateDesignerCallbacks>();

        public static readonly string[] HiddenRibbonPages = new string[0];
        public static readonly string[] HiddenRibbonGroups = new string[0];
        public static readonly string[] HiddenRibbonItems = new string[0];
        // Group name -> name of the page it moves to.
        public static readonly Dictionary<string, string> MovingRibbonGroupMap = new Dictionary<string, string>();
        // Item name -> name of the container it moves to.
        public static readonly Dictionary<string, string> MovingRibbonItemMap = new Dictionary<string, string>();
        // Item name -> (property name, value) pairs set on the moved item.
        public static readonly Dictionary<string, Tuple<string, object>[]> UpdateRibbonItemMap = new Dictionary<string, Tuple<string, object>[]>();
        // The designer window's title made from the diagram's title.
        public static readonly Func<string, string> WindowTitleConverter = title => title;

        // Remembers how the designer shows binding indicators and edits bindings.
        public static void InitializeTemplateDesignerDiagram(IDiagramControl diagram, Func<IDiagramItem, IAdorner<IBindingIndicatorAdorner>> createBindingIndicator, Func<IDiagramItem, DiagramBinding> showBindingEditor) {
            callbacks.Remove(diagram);
            callbacks.Add(diagram, new TemplateDesignerCallbacks(createBindingIndicator, showBindingEditor));
        }
        public static void SetDefaultSerializableDiagramProperties(IDiagramControl diagram) {
        }
        public static BindingEditorViewModel InitBindingEditorViewModel(IDiagramItem item) {
            return new BindingEditorViewModel(GetContentBinding(item));
        }
        // The binding of the item's content; items carry no bindings here.
        public static DiagramBinding GetContentBinding(IDiagramItem item) {
            return null;
        }
        sealed class TemplateDesignerCallbacks {
            public TemplateDesignerCallbacks(Func<IDiagramItem, IAdorner<IBindingIndicatorAdorner>> createBindingIndicator, Func<IDiagramItem, DiagramBinding> showBindingEditor) {
                CreateBindingIndicator = createBindingIndicator;
                ShowBindingEditor = showBindingEditor;
            }
            public Func<IDiagramItem, IAdorner<IBindingIndicatorAdorner>> CreateBindingIndicator { get; }
            public Func<IDiagramItem, DiagramBinding> ShowBindingEditor { get; }
        }
    }
    // The binding editor dialog's data: the expression edited for one property.
    public class BindingEditorViewModel {
        public BindingEditorViewModel(DiagramBinding binding) {
            PropertyName = binding?.PropertyName;
            Expression = binding?.Expression;
        }
        public string PropertyName { get; set; }
        public string Expression { get; set; }
        // No expression means no binding.
        public DiagramBinding GetBinding() {
            return string.IsNullOrEmpty(Expression) ? null : new DiagramBinding(PropertyName, Expression);
        }
    }
    // Colours of item properties: a theme colour id (property name + "Id") or a fixed brush.
    public static class DiagramItemStyleHelper {
        public static PropertyDescriptor GetColorIdPropertyDescriptor(string propertyName) {
            return TypeDescriptor.GetProperties(typeof(IDiagramItem))[propertyName + "Id"];
        }
        public static PropertyDescriptor GetColorPropertyDescriptor(string propertyName) {
            return TypeDescriptor.GetProperties(typeof(IDiagramItem))[propertyName];
        }
        public static Color? GetColorByEditUnit(DiagramItemEditUnit editUnit, string propertyName, ColorPalette palette) {
            if(editUnit == null)
                return null;
            if(editUnit.Value is DiagramThemeColorId)
                return GetColor(palette, (DiagramThemeColorId)editUnit.Value);
            var brush = editUnit.Value as SolidColorBrushInfo;
            return brush == null ? (Color?)null : brush.Color;
        }
        // The colour the diagram's items show for the property when nothing is chosen; none here.
        public static Color? GetDefaultColorFromBrush(IDiagramControl diagram, string propertyName) {
            return null;
        }
        public static DiagramThemeColorId? GetColorIdByColor(ColorPalette palette, Color color) {
            foreach(DiagramThemeColorId id in Enum.GetValues(typeof(DiagramThemeColorId))) {
                Color? idColor = GetColor(palette, id);
                if(idColor.HasValue && idColor.Value.ToArgb() == color.ToArgb())
                    return id;
            }
            return null;
        }
        static Color? GetColor(ColorPalette palette, DiagramThemeColorId id) {
            switch(id) {
                case DiagramThemeColorId.Black: return Color.Black;
                case DiagramThemeColorId.White: return Color.White;
            }
            if(palette == null)
                return null;
            switch(id) {
                case DiagramThemeColorId.Dark: return palette.Dark;
                case DiagramThemeColorId.Light: return palette.Light;
                case DiagramThemeColorId.Accent1: return palette.Accent1;
                case DiagramThemeColorId.Accent2: return palette.Accent2;
                case DiagramThemeColorId.Accent3: return palette.Accent3;
                case DiagramThemeColorId.Accent4: return palette.Accent4;
                case DiagramThemeColorId.Accent5: return palette.Accent5;
                case DiagramThemeColorId.Accent6: return palette.Accent6;
            }
            return null;
        }
    }
    // Starts editing the list behind a collection model of an item's list property.
    public static class DiagramCollectionEditorHelper {
        public static DiagramCollectionEditor<TList, TItem> BeginEdit<TList, TItem>(CollectionModel<IDiagramItem, TList, TItem> model, IAddRemoveActions addRemoveActions) where TList : IList<TItem> {
            var provider = (PropertiesProvider<IDiagramItem, TList>)((IMultiModel)model).PropertiesProvider;
            IDiagramItem item = provider.MainComponent;
            return new DiagramCollectionEditor<TList, TItem>(item.GetRootDiagram(), item, provider.Context.GetValue, null, addRemoveActions);
        }
    }
    // Shows an adorner for each selected item, made by the factory (item, is primary selection,
    // diagram).
    public class SelectionPartsLayerHandler : ISelectionLayerHandler {
        readonly Func<IDiagramItem, bool, IDiagramControl, IUpdatableAdorner> createAdorner;
        readonly List<IUpdatableAdorner> adorners = new List<IUpdatableAdorner>();

        public SelectionPartsLayerHandler(IDiagramControl diagram, int adornersPerItem, Func<IDiagramItem, bool, IDiagramControl, IUpdatableAdorner> createAdorner) {
            Diagram = diagram;
            AdornersPerItem = adornersPerItem;
            this.createAdorner = createAdorner;
        }
        public IDiagramControl Diagram { get; }
        public int AdornersPerItem { get; }
        // Makes the adorners anew for the diagram's selection.
        public void Update() {
            adorners.ForEach(x => x.Adorner.Destroy());
            adorners.Clear();
            IDiagramItem primary = Diagram.PrimarySelection;
            foreach(IDiagramItem item in Diagram.SelectedItems)
                adorners.Add(createAdorner(item, item == primary, Diagram));
            adorners.ForEach(x => x.Update());
        }
    }
    public static class UpdatableAdornerExtensions {
        // The adorner with an update that reads its model.
        public static IUpdatableAdorner AsUpdatableAdorner<T>(this IAdorner<T> adorner, Action<T> update) where T : class {
            return new UpdatableAdorner<T>(adorner, update);
        }
        sealed class UpdatableAdorner<T> : IUpdatableAdorner where T : class {
            readonly IAdorner<T> adorner;
            readonly Action<T> update;
            public UpdatableAdorner(IAdorner<T> adorner, Action<T> update) {
                this.adorner = adorner;
                this.update = update;
            }
            public IAdorner Adorner { get { return adorner; } }
            public void Update() { update(adorner.Model); }
        }
    }
    // Dragging a middle point of a connector: the point follows the mouse; Escape puts it back.
    public static class MoveConnectorPointInputElement {
        public static IInputElement CreateMoveMiddlePointElement(IDiagramConnector connector, int pointIndex) {
            return SimpleInputElement.Create(() => DiagramCursor.MoveConnectorPoint, (diagram, mouse) => {
                DiagramPointCollection oldPoints = connector.Points;
                return DragMouseActiveInputState.Create(diagram, DiagramCursor.MoveConnectorPoint, mouse.ChangedButton, mouse,
                    move => connector.Points = SetPoint(oldPoints, pointIndex, move.Position),
                    commit => { },
                    () => connector.Points = oldPoints);
            }, null);
        }
        static DiagramPointCollection SetPoint(DiagramPointCollection points, int index, Point point) {
            if(points == null || index < 0 || index >= points.Count)
                return points;
            return new DiagramPointCollection(points.Select((x, i) => i == index ? point : x));
        }
    }
    public static class DiagramValuesConverter {
        // Points are 1/72 inch, pixels 1/96 inch.
        public static double PointsToPixels(double points) { return points * 96d / 72d; }
    }
    // Marks a class whose values the property grid stores as clones.
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public sealed class StoreAsCloneableAttribute : Attribute {
    }
    public static class DiagramItemRootExtensions {
        // The diagram of the root the item lies in, or null for an item outside a diagram.
        public static IDiagramControl GetRootDiagram(this IDiagramItem item) {
            for(IDiagramItem current = item; current != null; current = current.ParentItem()) {
                var root = current as IDiagramRoot;
                if(root != null)
                    return root.Diagram;
            }
            return null;
        }
    }
}
namespace DevExpress.Utils {
    // A list of TKey seen as a list of TItem: reads convert with toItem, writes with toKey.
    public class SimpleBridgeList<TItem, TKey> : IList<TItem> {
        readonly IList<TKey> keys;
        readonly Func<TKey, TItem> toItem;
        readonly Func<TItem, TKey> toKey;

        public SimpleBridgeList(IList<TKey> keys, Func<TKey, TItem> toItem, Func<TItem, TKey> toKey) {
            this.keys = keys;
            this.toItem = toItem;
            this.toKey = toKey;
        }
        public TItem this[int index] { get { return toItem(keys[index]); } set { keys[index] = toKey(value); } }
        public int Count { get { return keys.Count; } }
        public bool IsReadOnly { get { return keys.IsReadOnly; } }
        public void Add(TItem item) { keys.Add(toKey(item)); }
        public void Clear() { keys.Clear(); }
        public bool Contains(TItem item) { return keys.Contains(toKey(item)); }
        public void CopyTo(TItem[] array, int arrayIndex) {
            for(int i = 0; i < keys.Count; i++)
                array[arrayIndex + i] = toItem(keys[i]);
        }
        public IEnumerator<TItem> GetEnumerator() { return keys.Select(toItem).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public int IndexOf(TItem item) { return keys.IndexOf(toKey(item)); }
        public void Insert(int index, TItem item) { keys.Insert(index, toKey(item)); }
        public bool Remove(TItem item) { return keys.Remove(toKey(item)); }
        public void RemoveAt(int index) { keys.RemoveAt(index); }
    }
}
