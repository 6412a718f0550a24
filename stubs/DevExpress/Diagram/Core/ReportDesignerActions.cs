// Stand-in for further DevExpress.Diagram.Core members the report designer (020) uses that 023/024 do
// not: the diagram's command keys and registry (commands by key and those with a parameter), the item
// controller's overridable steps (adorners, layout, copy/delete, input element), the pointer tool, the
// layers host controller's offsets, property descriptor wrappers and helpers, the collection editor
// and custom action marks of metadata, multi-item property actions, item add/remove in a transaction,
// the index map kept across undo (plain: nothing is reordered), selection model values, font helpers
// and a few geometry helpers. Small working replacements; the commands of this stand-in diagram are
// never enabled.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm;
using DevExpress.Utils;

namespace DevExpress.Diagram.Core {
    public partial interface IDiagramItem {
        VerticalAlignment VerticalContentAlignment { get; set; }
    }
    // Underline and strike-through of an item's text.
    [Flags]
    public enum TextDecorationKind { None = 0, Underline = 1, Strikethrough = 2 }
    // The font of an item: the item's own font properties when it is a control.
    public partial class FontTraits {
        Control Control { get { return Item as Control; } }
        public double FontSize {
            get { return Control == null ? 0d : Control.FontSize; }
            set { if(Control != null) Control.FontSize = value; }
        }
        public bool IsBold {
            get { return Control != null && Control.FontWeight.ToOpenTypeWeight() >= FontWeights.Bold.ToOpenTypeWeight(); }
            set { if(Control != null) Control.FontWeight = value ? FontWeights.Bold : FontWeights.Normal; }
        }
        public bool IsItalic {
            get { return Control != null && Control.FontStyle != FontStyles.Normal; }
            set { if(Control != null) Control.FontStyle = value ? FontStyles.Italic : FontStyles.Normal; }
        }
        public TextDecorationKind TextDecorations { get; set; }
    }
    public static class DiagramCommandsBase {
        public static readonly DiagramCommand SaveFileCommand = new DiagramCommand("SaveFile");
        public static readonly DiagramCommand CancelCommand = new DiagramCommand("Cancel");
        public static readonly DiagramCommand DeleteCommand = new DiagramCommand("Delete");
        public static readonly DiagramCommand CopyCommand = new DiagramCommand("Copy");
        public static readonly DiagramCommand PasteCommand = new DiagramCommand("Paste");
        public static readonly DiagramCommand CutCommand = new DiagramCommand("Cut");
        public static readonly DiagramCommand SelectAllCommand = new DiagramCommand("SelectAll");
        public static readonly DiagramCommand EditCommand = new DiagramCommand("Edit");
        public static readonly DiagramCommand FitToPageCommand = new DiagramCommand("FitToPage");
        public static readonly DiagramCommand UndoCommand = new DiagramCommand("Undo");
        public static readonly DiagramCommand RedoCommand = new DiagramCommand("Redo");
        public static readonly DiagramCommand NewFileCommand = new DiagramCommand("NewFile");
        public static readonly DiagramCommand OpenFileCommand = new DiagramCommand("OpenFile");
        public static readonly DiagramCommand SaveFileAsCommand = new DiagramCommand("SaveFileAs");
        public static readonly DiagramCommand<VerticalAlignment> SetVerticalAlignmentCommand = new DiagramCommand<VerticalAlignment>("SetVerticalAlignment");
        public static readonly DiagramCommand<TextAlignment> SetHorizontalAlignmentCommand = new DiagramCommand<TextAlignment>("SetHorizontalAlignment");
        public static readonly DiagramCommand IncreaseFontSizeCommand = new DiagramCommand("IncreaseFontSize");
        public static readonly DiagramCommand DecreaseFontSizeCommand = new DiagramCommand("DecreaseFontSize");
        public static readonly DiagramCommand ToggleFontBoldCommand = new DiagramCommand("ToggleFontBold");
        public static readonly DiagramCommand ToggleFontItalicCommand = new DiagramCommand("ToggleFontItalic");
        public static readonly DiagramCommand ToggleFontUnderlineCommand = new DiagramCommand("ToggleFontUnderline");
        public static readonly DiagramCommand ToggleFontStrikethroughCommand = new DiagramCommand("ToggleFontStrikethrough");
        public static readonly DiagramCommand BringToFrontCommand = new DiagramCommand("BringToFront");
        public static readonly DiagramCommand BringForwardCommand = new DiagramCommand("BringForward");
        public static readonly DiagramCommand SendToBackCommand = new DiagramCommand("SendToBack");
        public static readonly DiagramCommand SendBackwardCommand = new DiagramCommand("SendBackward");
        public static readonly DiagramCommand SelectPrevItemCommand = new DiagramCommand("SelectPrevItem");
        public static readonly DiagramCommand SelectNextItemCommand = new DiagramCommand("SelectNextItem");
        public static readonly DiagramCommand<Direction> MoveSelectionCommand = new DiagramCommand<Direction>("MoveSelection");
        public static readonly DiagramCommand<Direction> MoveSelectionNoSnapCommand = new DiagramCommand<Direction>("MoveSelectionNoSnap");
    }
    // The tool that selects, moves and resizes items.
    public class PointerTool : DiagramTool {
        public override string ToolId { get { return "PointerTool"; } }
        public override string ToolName { get { return "Pointer"; } }
    }
    public static class ItemRelativeRectExtensions {
        // The diagram rectangle in the item's own coordinates.
        public static Rect GetItemRelativeRect(this IDiagramItem item, Rect diagramRect) {
            return item == null ? diagramRect : diagramRect.OffsetRect(item.ActualDiagramBounds().Location.InvertPoint());
        }
    }
    public partial class DiagramItemController {
        protected internal virtual IEnumerable<IAdorner> CreateAdorners() { return Enumerable.Empty<IAdorner>(); }
        protected virtual void UpdateLayout() { }
        internal virtual bool CanDeleteCore() { return item.CanDelete; }
        internal virtual bool CanCopyCore() { return item.CanCopy; }
        internal virtual void BeforeDelete(ITransaction transaction) { }
        // What brings the item back after it is deleted: here the item itself.
        internal virtual Func<IDiagramItem> StoreAsSerializable() {
            IDiagramItem stored = item;
            return () => stored;
        }
        protected internal virtual Native.IInputElement CreateInputElement(Native.ItemInputElementKind kind) { return new Native.DiagramItemInputElement(() => item, kind); }
    }
}
namespace DevExpress.Diagram.Core.Native {
    public sealed partial class MultiModelContext<TRoot, TValue> {
        public TValue GetComponent(TRoot root) { return GetValue(root); }
    }
    public static class DiagramItemFinderExtensions {
        public static DiagramItemFinder GetFinder(this IDiagramItem item) { return new DiagramItemFinder(item); }
    }
    // The stand-in diagram registers no command handlers: no command is found or enabled.
    public sealed partial class DiagramCommands {
        public IDelegateCommand FindCommand(DiagramCommandBase command) { return null; }
        public bool CanExecute(DiagramCommandBase command, object parameter = null) { return FindCommand(command)?.CanExecute(parameter) ?? false; }
        public void Execute(DiagramCommandBase command, object parameter = null) {
            if(CanExecute(command, parameter))
                FindCommand(command).Execute(parameter);
        }
        public ICommand Cancel { get { return new KeyCommand(this, DiagramCommandsBase.CancelCommand); } }
        public ICommand MoveSelection { get { return new KeyCommand(this, DiagramCommandsBase.MoveSelectionCommand); } }
        public ICommand MoveSelectionNoSnap { get { return new KeyCommand(this, DiagramCommandsBase.MoveSelectionNoSnapCommand); } }
        sealed class KeyCommand : ICommand {
            readonly DiagramCommands commands;
            readonly DiagramCommandBase key;
            public KeyCommand(DiagramCommands commands, DiagramCommandBase key) {
                this.commands = commands;
                this.key = key;
            }
            public event EventHandler CanExecuteChanged { add { } remove { } }
            public bool CanExecute(object parameter) { return commands.CanExecute(key, parameter); }
            public void Execute(object parameter) { commands.Execute(key, parameter); }
        }
    }
    // Places the layers of a host: scrolled by the location, shifted by the display offset.
    public partial class LayersHostController {
        readonly ILayersHost layersHost;
        public LayersHostController(ILayersHost layersHost) {
            this.layersHost = layersHost;
        }
        public IDiagramControl Diagram { get; set; }
        public Size Viewport { get { return layersHost.ViewportSize; } }
        public Point Location { get; set; }
        public Point Offset { get { return layersHost.DiagramAreaOffset; } }
        public Point Extent { get { return GetExtentCorrection(Viewport); } }
        public Point DisplayOffset { get { return GetDisplayOffset(); } }
        protected virtual Point GetExtentCorrection(Size viewport) { return new Point(); }
        protected virtual Point GetDisplayOffset() { return Offset.OffsetPoint(Location.InvertPoint()); }
        protected virtual ThicknessInfo GetScrollMargin() { return Diagram == null ? new ThicknessInfo(0) : Diagram.ScrollMargin; }
    }
    public static class PointExtensions {
        public static Point ScalePoint(this Point point, double factor) { return new Point(point.X * factor, point.Y * factor); }
        public static Point CoerceMaxPoint(this Point point, Point max) { return new Point(Math.Min(point.X, max.X), Math.Min(point.Y, max.Y)); }
        public static Point RoundPoint(this Point point) { return new Point(Math.Round(point.X), Math.Round(point.Y)); }
    }
    public sealed partial class ProxyPropertyDescriptor {
        public static PropertyDescriptor Create(PropertyDescriptor property, Func<object, object> getObject) { return Create<object>(property, getObject); }
        // The properties of the object getObject gives, filtered and given extra attributes.
        public static IEnumerable<PropertyDescriptor> GetProxyDescriptors<TOwner>(TOwner owner, Func<TOwner, object> getObject, ITypeDescriptorContext context, Attribute[] attributes, Predicate<PropertyDescriptor> filter, Attribute[] extraAttributes) {
            object target = getObject(owner);
            return TypeDescriptor.GetProperties(target, attributes).Cast<PropertyDescriptor>()
                .Where(x => filter == null || filter(x))
                .Select(x => Create(extraAttributes == null ? x : PropertyDescriptorHelper.ConcatAttributes(x, extraAttributes), getObject));
        }
        // A property of the object an owner of type T maps the component to.
        public class ProxyPropertyDescriptorCore<T> : PropertyDescriptor {
            readonly PropertyDescriptor property;
            readonly Func<T, object> getObject;
            public ProxyPropertyDescriptorCore(PropertyDescriptor property, Func<T, object> getObject) : base(property) {
                this.property = property;
                this.getObject = getObject;
            }
            object Target(object component) { return getObject((T)component); }
            public override TypeConverter Converter { get { return property.Converter; } }
            public override Type ComponentType { get { return typeof(T); } }
            public override bool IsReadOnly { get { return property.IsReadOnly; } }
            public override Type PropertyType { get { return property.PropertyType; } }
            public override bool CanResetValue(object component) { return property.CanResetValue(Target(component)); }
            public override object GetValue(object component) { return property.GetValue(Target(component)); }
            public override void ResetValue(object component) { property.ResetValue(Target(component)); }
            public override void SetValue(object component, object value) { property.SetValue(Target(component), value); }
            public override bool ShouldSerializeValue(object component) { return property.ShouldSerializeValue(Target(component)); }
            public override bool Equals(object obj) {
                var other = obj as ProxyPropertyDescriptorCore<T>;
                return other != null && other.property.Equals(property);
            }
            public override int GetHashCode() { return property.GetHashCode(); }
        }
    }
    public static class ProxyPropertyDescriptorExtensions {
        public static IEnumerable<PropertyDescriptor> GetProxyDescriptors<TOwner>(this TOwner owner, Func<TOwner, object> getObject) {
            return ProxyPropertyDescriptor.GetProxyDescriptors(owner, getObject);
        }
    }
    // A property that answers as the wrapped one; subclasses change single answers.
    public class PropertyDescriptorWrapper : PropertyDescriptor {
        readonly PropertyDescriptor baseDescriptor;
        readonly bool? isReadOnly;
        public PropertyDescriptorWrapper(PropertyDescriptor baseDescriptor) : this(baseDescriptor, null, null) { }
        public PropertyDescriptorWrapper(PropertyDescriptor baseDescriptor, Attribute[] attributes) : this(baseDescriptor, attributes, null) { }
        public PropertyDescriptorWrapper(PropertyDescriptor baseDescriptor, bool isReadOnly) : this(baseDescriptor, null, isReadOnly) { }
        PropertyDescriptorWrapper(PropertyDescriptor baseDescriptor, Attribute[] attributes, bool? isReadOnly) : base(baseDescriptor, attributes) {
            this.baseDescriptor = baseDescriptor;
            this.isReadOnly = isReadOnly;
        }
        protected PropertyDescriptor BaseDescriptor { get { return baseDescriptor; } }
        public override TypeConverter Converter { get { return baseDescriptor.Converter; } }
        public override Type ComponentType { get { return baseDescriptor.ComponentType; } }
        public override bool IsReadOnly { get { return isReadOnly ?? baseDescriptor.IsReadOnly; } }
        public override Type PropertyType { get { return baseDescriptor.PropertyType; } }
        public override bool CanResetValue(object component) { return baseDescriptor.CanResetValue(component); }
        public override object GetValue(object component) { return baseDescriptor.GetValue(component); }
        public override void ResetValue(object component) { baseDescriptor.ResetValue(component); }
        public override void SetValue(object component, object value) { baseDescriptor.SetValue(component, value); }
        public override bool ShouldSerializeValue(object component) { return baseDescriptor.ShouldSerializeValue(component); }
        public override bool Equals(object obj) {
            var other = obj as PropertyDescriptorWrapper;
            return other != null && other.GetType() == GetType() && other.baseDescriptor.Equals(baseDescriptor);
        }
        public override int GetHashCode() { return baseDescriptor.GetHashCode(); }
    }
    // A converter that answers as another one, in the context the wrapper gives.
    public abstract class TypeConverterWrapper : TypeConverter {
        protected abstract TypeConverter BaseConverter { get; }
        protected abstract ITypeDescriptorContext GetWrapperContext(ITypeDescriptorContext context);
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) { return BaseConverter.CanConvertFrom(GetWrapperContext(context), sourceType); }
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) { return BaseConverter.CanConvertTo(GetWrapperContext(context), destinationType); }
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) { return BaseConverter.ConvertFrom(GetWrapperContext(context), culture, value); }
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) { return BaseConverter.ConvertTo(GetWrapperContext(context), culture, value, destinationType); }
        public override bool GetPropertiesSupported(ITypeDescriptorContext context) { return BaseConverter.GetPropertiesSupported(GetWrapperContext(context)); }
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) { return BaseConverter.GetProperties(GetWrapperContext(context), value, attributes); }
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return BaseConverter.GetStandardValuesSupported(GetWrapperContext(context)); }
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) { return BaseConverter.GetStandardValuesExclusive(GetWrapperContext(context)); }
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) { return BaseConverter.GetStandardValues(GetWrapperContext(context)); }
    }
    public static partial class PropertyDescriptorHelper {
        // The properties of an object that have the attributes, filtered when a filter is given.
        public static PropertyDescriptorCollection GetPropertyDescriptors(object obj, ITypeDescriptorContext context, Predicate<PropertyDescriptor> filter, Attribute[] attributes) {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(obj, attributes);
            return filter == null ? properties : new PropertyDescriptorCollection(properties.Cast<PropertyDescriptor>().Where(x => filter(x)).ToArray());
        }
        public static PropertyDescriptor GetPropertyDescriptor<T, TProperty>(T owner, Expression<Func<T, TProperty>> property) {
            return TypeDescriptor.GetProperties(owner)[Internal.ExpressionHelper.GetPropertyName(property)];
        }
    }
    public static partial class PropertyActions {
        // Sets each component's value (values pair with components by position) in one transaction step.
        public static void SetMultipleItemsPropertyValues<TRoot, T>(this ITransaction transaction, IEnumerable<TRoot> components, PropertyDescriptor property, IEnumerable<object> values, Func<TRoot, IItemFinder<TRoot>> getFinder, Func<TRoot, T> getComponent) {
            var finders = components.Select(getFinder).ToArray();
            transaction.Execute(values.ToArray(), redo => {
                var old = finders.Select(x => property.GetValue(getComponent(x.FindItem()))).ToArray();
                for(int i = 0; i < finders.Length; i++)
                    property.SetValue(getComponent(finders[i].FindItem()), redo[i]);
                return old;
            }, undo => {
                var current = finders.Select(x => property.GetValue(getComponent(x.FindItem()))).ToArray();
                for(int i = 0; i < finders.Length; i++)
                    property.SetValue(getComponent(finders[i].FindItem()), undo[i]);
                return current;
            });
        }
        public static void ResetMultipleItemsPropertyValues<TRoot, T>(this ITransaction transaction, IEnumerable<TRoot> components, PropertyDescriptor property, Func<TRoot, IItemFinder<TRoot>> getFinder, Func<TRoot, T> getComponent) {
            var finders = components.Select(getFinder).ToArray();
            transaction.Execute(new object[0], redo => {
                var old = finders.Select(x => property.GetValue(getComponent(x.FindItem()))).ToArray();
                foreach(var finder in finders)
                    property.ResetValue(getComponent(finder.FindItem()));
                return old;
            }, undo => {
                for(int i = 0; i < finders.Length; i++)
                    property.SetValue(getComponent(finders[i].FindItem()), undo[i]);
                return new object[0];
            });
        }
        public static void ResetProperty<T>(ITransaction transaction, T component, PropertyDescriptor property, Func<T, IItemFinder<T>> getFinder) {
            transaction.ResetProperty(component, property, getFinder);
        }
        // Puts the item into the owner's nested items at the index; undoing takes it out again.
        public static void AddItem(this ITransaction transaction, IDiagramItem item, IDiagramItem owner, int index) {
            transaction.Execute(new ItemPlace(item, owner.GetFinder(), index), Insert, Remove);
        }
        public static void RemoveItem(this ITransaction transaction, IDiagramItem item) {
            IDiagramItem owner = item.ParentItem();
            transaction.Execute(new ItemPlace(item, owner.GetFinder(), owner.NestedItems.IndexOf(item)), Remove, Insert);
        }
        sealed class ItemPlace {
            public readonly IDiagramItem Item;
            public readonly IItemFinder<IDiagramItem> Owner;
            public readonly int Index;
            public ItemPlace(IDiagramItem item, IItemFinder<IDiagramItem> owner, int index) {
                Item = item;
                Owner = owner;
                Index = index;
            }
        }
        static ItemPlace Insert(ItemPlace place) {
            place.Owner.FindItem().NestedItems.Insert(place.Index, place.Item);
            return place;
        }
        static ItemPlace Remove(ItemPlace place) {
            place.Owner.FindItem().NestedItems.RemoveAt(place.Index);
            return place;
        }
    }
    // The path of indices from an item down to one of its nested items.
    public sealed class DiagramItemFinderPath {
        readonly int[] indices;
        public DiagramItemFinderPath(IEnumerable<int> indices) {
            this.indices = indices.ToArray();
        }
        public override bool Equals(object obj) {
            var other = obj as DiagramItemFinderPath;
            return other != null && other.indices.SequenceEqual(indices);
        }
        public override int GetHashCode() { return indices.Aggregate(17, (hash, index) => hash * 31 + index); }
    }
    // The order of nested items kept across an undo: plain, the stand-in keeps no map and restores nothing.
    public static class DiagramItemIndicesHelper {
        public static IDictionary<DiagramItemFinderPath, IList<int>> Store(this IDiagramItem item) { return new Dictionary<DiagramItemFinderPath, IList<int>>(); }
        public static void Restore(this IDiagramItem item, IDictionary<DiagramItemFinderPath, IList<int>> map) { }
    }
    public static class SetPropertyWithIndicesRestoreHelper {
        public static void SetProperty(ITransaction transaction, IDiagramItem item, PropertyDescriptor property, object value) {
            transaction.SetItemProperty(item, value, property);
        }
    }
    public static class CustomActionMetadataExtensions {
        // The property (or class) is set through the given custom action.
        public static TBuilder CustomAction<TBuilder>(this DevExpress.Mvvm.DataAnnotations.IAttributeBuilderInternal<TBuilder> builder, Type actionType) {
            return builder.AddOrReplaceAttribute(new CustomActionAttribute(actionType));
        }
    }
    public static class TopmostAdornerExtensions {
        public static IAdorner MakeTopmostEx(this IAdorner adorner) {
            adorner.MakeTopmost();
            return adorner;
        }
    }
    public static class SelectionModelExtensions {
        public static TProperty GetPropertyValueEx<T, TProperty>(this SelectionModel<T> model, Expression<Func<T, TProperty>> property) { return (TProperty)model.GetPropertyValueCore(property); }
    }
    // Marks a property (or class) the property grid edits in the collection editor.
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public sealed class UseCollectionEditorAttribute : Attribute {
    }
    public static class StoreValueExtensions {
        // What gives the value back later: here the value itself.
        public static Func<T> StoreValue<T>(this T value) { return () => value; }
    }
    // Font flags of the core's font kinds.
    public static class FontHelper {
        public static bool FontWeightToIsBold(FontWeightKind weight) { return weight == FontWeightKind.Bold || weight == FontWeightKind.DemiBold || weight == FontWeightKind.SemiBold || weight == FontWeightKind.ExtraBold || weight == FontWeightKind.Black || weight == FontWeightKind.ExtraBlack || weight == FontWeightKind.Heavy; }
        public static FontWeightKind IsBoldToFontWeight(bool isBold) { return isBold ? FontWeightKind.Bold : FontWeightKind.Normal; }
        public static bool FontStyleToIsItalic(FontStyleKind style) { return style != FontStyleKind.Normal; }
        public static FontStyleKind IsItalicToFontStyle(bool isItalic) { return isItalic ? FontStyleKind.Italic : FontStyleKind.Normal; }
        public static bool TextDecorationsToIsUnderline(TextDecorationKind decorations) { return (decorations & TextDecorationKind.Underline) != 0; }
        public static TextDecorationKind IsUnderlineToTextDecorations(bool isUnderline, TextDecorationKind decorations) { return isUnderline ? decorations | TextDecorationKind.Underline : decorations & ~TextDecorationKind.Underline; }
        public static bool TextDecorationsToIsStrikethrough(TextDecorationKind decorations) { return (decorations & TextDecorationKind.Strikethrough) != 0; }
        public static TextDecorationKind IsStrikethroughToTextDecorations(bool isStrikethrough, TextDecorationKind decorations) { return isStrikethrough ? decorations | TextDecorationKind.Strikethrough : decorations & ~TextDecorationKind.Strikethrough; }
    }
}
