// Stand-in for helpers of DevExpress.Diagram.Core that 023/024 use but do not hold: property
// descriptors that read through another object or through callbacks, member lookups on data
// objects, the key/parent data provider, tree and sorted-list helpers of the layouts, anchors, paper
// sizes, resource images, localization, XML conversions of shape templates and themes, and the
// drag input states. Small helpers do their work; the ones that would act on a live diagram do
// nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using DevExpress.Data.Filtering;
using DevExpress.Diagram.Core.Localization;
using DevExpress.Diagram.Core.Native;
using DevExpress.Diagram.Core.Shapes;
using DevExpress.Internal;
using DevExpress.Utils;

namespace DevExpress.Diagram.Core.Native {
    // A property of another object: each call maps the component to that object first.
    public sealed partial class ProxyPropertyDescriptor : PropertyDescriptor {
        readonly PropertyDescriptor property;
        readonly Func<object, object> getObject;

        ProxyPropertyDescriptor(PropertyDescriptor property, Func<object, object> getObject, Attribute[] attributes) : base(property.Name, attributes) {
            this.property = property;
            this.getObject = getObject;
        }
        public static PropertyDescriptor Create<TOwner>(PropertyDescriptor property, Func<TOwner, object> getObject) {
            return new ProxyPropertyDescriptor(property, x => getObject((TOwner)x), property.Attributes.Cast<Attribute>().ToArray());
        }
        public static IEnumerable<PropertyDescriptor> GetProxyDescriptors<TOwner>(TOwner owner, Func<TOwner, object> getObject) {
            object target = getObject(owner);
            return TypeDescriptor.GetProperties(target).Cast<PropertyDescriptor>().Select(x => Create(x, getObject));
        }
        internal PropertyDescriptor WithAttributes(Attribute[] attributes) { return new ProxyPropertyDescriptor(property, getObject, attributes); }
        public override Type ComponentType { get { return typeof(object); } }
        public override bool IsReadOnly { get { return property.IsReadOnly; } }
        public override Type PropertyType { get { return property.PropertyType; } }
        public override bool CanResetValue(object component) { return property.CanResetValue(getObject(component)); }
        public override object GetValue(object component) { return property.GetValue(getObject(component)); }
        public override void ResetValue(object component) { property.ResetValue(getObject(component)); }
        public override void SetValue(object component, object value) { property.SetValue(getObject(component), value); }
        public override bool ShouldSerializeValue(object component) { return property.ShouldSerializeValue(getObject(component)); }
    }
    // A property whose value is read and written through delegates.
    public sealed class CallbacksPropertyDescriptor<TOwner, TProperty> : PropertyDescriptor {
        readonly TypeConverter converter;
        readonly Func<TOwner, TProperty> getter;
        readonly Action<TOwner, TProperty> setter;
        readonly Func<TOwner, bool> shouldSerialize;

        public CallbacksPropertyDescriptor(string name, TypeConverter converter, Func<TOwner, TProperty> getter, Action<TOwner, TProperty> setter, Func<TOwner, bool> shouldSerialize, Attribute[] attributes) : base(name, attributes) {
            this.converter = converter;
            this.getter = getter;
            this.setter = setter;
            this.shouldSerialize = shouldSerialize;
        }
        public override TypeConverter Converter { get { return converter ?? base.Converter; } }
        public override Type ComponentType { get { return typeof(TOwner); } }
        public override bool IsReadOnly { get { return setter == null; } }
        public override Type PropertyType { get { return typeof(TProperty); } }
        public override bool CanResetValue(object component) { return false; }
        public override object GetValue(object component) { return getter((TOwner)component); }
        public override void ResetValue(object component) { }
        public override void SetValue(object component, object value) { setter((TOwner)component, (TProperty)value); }
        public override bool ShouldSerializeValue(object component) { return shouldSerialize((TOwner)component); }
    }
    public static partial class PropertyDescriptorHelper {
        // The value of a named member of an object, if the object has that member.
        public static MemberValue TryGetValue(object obj, string memberName) {
            PropertyDescriptor property = obj == null ? null : TypeDescriptor.GetProperties(obj)[memberName];
            return property == null ? new MemberValue() : new MemberValue(property.GetValue(obj));
        }
        public static PropertyDescriptor ConcatAttributes(PropertyDescriptor property, Attribute[] attributes) {
            return property.SetAttributes(property.Attributes.Cast<Attribute>().Concat(attributes).ToArray());
        }
        public static PropertyDescriptor SetAttributes(this PropertyDescriptor property, Attribute[] attributes) {
            var proxy = property as ProxyPropertyDescriptor;
            return proxy != null ? proxy.WithAttributes(attributes) : TypeDescriptor.CreateProperty(property.ComponentType, property, attributes);
        }
    }
    // A member value that may be missing.
    public struct MemberValue {
        readonly bool hasValue;
        readonly object value;
        public MemberValue(object value) {
            this.hasValue = true;
            this.value = value;
        }
        public object GetValueOrDefault(object defaultValue) { return hasValue ? value : defaultValue; }
        public T Match<T>(Func<object, T> some, T none) { return hasValue ? some(value) : none; }
    }
    // Links each item to the items whose parent member holds its key.
    sealed class KeyParentModeDataProvider : HierarchyDataProviderBase {
        readonly IEnumerable itemsSource;
        readonly string keyMember, parentMember;

        public KeyParentModeDataProvider(Func<object, object, object> createDataObject, IEnumerable itemsSource, string keyMember, string parentMember) : base(createDataObject) {
            this.itemsSource = itemsSource;
            this.keyMember = keyMember;
            this.parentMember = parentMember;
        }
        protected override IEnumerable<object> AllItems { get { return itemsSource == null ? Enumerable.Empty<object>() : itemsSource.Cast<object>(); } }
        protected override IEnumerable<object> GetChildren(object node) {
            object key = PropertyDescriptorHelper.TryGetValue(node, keyMember).GetValueOrDefault(node);
            return AllItems.Where(x => Equals(PropertyDescriptorHelper.TryGetValue(x, parentMember).GetValueOrDefault(null), key));
        }
    }
    // A node of a tree made from another: the source item, a computed value and the children.
    public sealed class TreeWrapper<TItem, TValue> {
        public TreeWrapper(TItem item, TValue value, TreeWrapper<TItem, TValue>[] children) {
            Item = item;
            Value = value;
            Children = children;
        }
        public TItem Item { get; }
        public TValue Value { get; }
        public TreeWrapper<TItem, TValue>[] Children { get; }
    }
    public static class TreeExtensions {
        // Builds a wrapper tree: the first child gets the state made from its parent's, each next
        // child the state made from its previous sibling's; a node's value comes from its wrapped
        // children, the node and its state.
        public static TreeWrapper<TItem, TState> TransformTree<TNode, TItem, TState>(this TNode root, TState state, Func<TNode, IEnumerable<TNode>> getChildren,
            Func<TreeWrapper<TItem, TState>[], TNode, TState, TState> getValue, Func<TNode, TItem> getItem, Func<TState, TNode, TState> getFirstChildState, Func<TState, TNode, TState> getNextSiblingState) {
            var children = new List<TreeWrapper<TItem, TState>>();
            TState childState = getFirstChildState(state, root);
            foreach(TNode child in getChildren(root) ?? Enumerable.Empty<TNode>()) {
                children.Add(child.TransformTree(childState, getChildren, getValue, getItem, getFirstChildState, getNextSiblingState));
                childState = getNextSiblingState(childState, child);
            }
            var childArray = children.ToArray();
            return new TreeWrapper<TItem, TState>(getItem(root), getValue(childArray, root, state), childArray);
        }
        public static IEnumerable<T> InsertDelimiter<T>(this IEnumerable<T> source, T delimiter) {
            bool first = true;
            foreach(T item in source) {
                if(!first)
                    yield return delimiter;
                first = false;
                yield return item;
            }
        }
        // Depth first from the items' subtrees towards their owners' later siblings (tab order).
        public static IEnumerable<T> FlattenFromWithinForward<T>(IEnumerable<T> parentsIncludingSelf, Func<T, IList<T>> getChildren, Func<IList<T>, T, int> indexOf) {
            return FlattenFromWithin(parentsIncludingSelf, getChildren, indexOf, false);
        }
        public static IEnumerable<T> FlattenFromWithinBackward<T>(IEnumerable<T> parentsIncludingSelf, Func<T, IList<T>> getChildren, Func<IList<T>, T, int> indexOf) {
            return FlattenFromWithin(parentsIncludingSelf, getChildren, indexOf, true);
        }
        static IEnumerable<T> FlattenFromWithin<T>(IEnumerable<T> parentsIncludingSelf, Func<T, IList<T>> getChildren, Func<IList<T>, T, int> indexOf, bool backward) {
            Func<T, IEnumerable<T>> subtree = null;
            subtree = node => {
                var children = getChildren(node) ?? new List<T>();
                var ordered = backward ? children.Reverse() : children;
                var below = ordered.SelectMany(subtree);
                return backward ? below.Concat(new[] { node }) : new[] { node }.Concat(below);
            };
            var chain = parentsIncludingSelf.ToList();
            IEnumerable<T> result = subtree(chain[0]);
            for(int i = 1; i < chain.Count; i++) {
                var siblings = getChildren(chain[i]) ?? new List<T>();
                int index = indexOf(siblings, chain[i - 1]);
                var rest = backward ? siblings.Take(index).Reverse() : siblings.Skip(index + 1);
                result = backward ? result.Concat(rest.SelectMany(subtree)).Concat(new[] { chain[i] }) : result.Concat(rest.SelectMany(subtree));
            }
            return result;
        }
    }
    // Values kept ordered by a key taken from each value; equal keys keep insertion order.
    public sealed class SortedDictionaryOfList<TKey, TValue> : IEnumerable<TValue> {
        readonly SortedDictionary<TKey, List<TValue>> lists = new SortedDictionary<TKey, List<TValue>>();
        readonly Func<TValue, TKey> getKey;

        public SortedDictionaryOfList(Func<TValue, TKey> getKey) {
            this.getKey = getKey;
        }
        public void Add(TValue value) {
            TKey key = getKey(value);
            List<TValue> list;
            if(!lists.TryGetValue(key, out list))
                lists.Add(key, list = new List<TValue>());
            list.Add(value);
        }
        public void RemoveWhere(Func<TValue, bool> predicate) {
            foreach(var key in lists.Keys.ToList()) {
                lists[key].RemoveAll(x => predicate(x));
                if(lists[key].Count == 0)
                    lists.Remove(key);
            }
        }
        public TValue GetFirstMin() { return lists.First().Value[0]; }
        public IEnumerator<TValue> GetEnumerator() { return lists.Values.SelectMany(x => x).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public void RemoveFirstMin() {
            var first = lists.First();
            first.Value.RemoveAt(0);
            if(first.Value.Count == 0)
                lists.Remove(first.Key);
        }
    }
    public sealed class ComparerHelper<T> : IComparer<T> {
        readonly Func<T, T, int> compare;
        public ComparerHelper(Func<T, T, int> compare) { this.compare = compare; }
        public int Compare(T x, T y) { return compare(x, y); }
    }
    // Moves the anchored sides of a nested item with its container's content area.
    public static class AnchorsHelper {
        public static Rect AnchorBounds(Sides anchors, Rect bounds, Point topLeftOffset, Point bottomRightOffset) {
            double left = bounds.Left, top = bounds.Top, right = bounds.Right, bottom = bounds.Bottom;
            if((anchors & Sides.Right) != 0) { right += bottomRightOffset.X - topLeftOffset.X; if((anchors & Sides.Left) == 0) left += bottomRightOffset.X - topLeftOffset.X; }
            if((anchors & Sides.Bottom) != 0) { bottom += bottomRightOffset.Y - topLeftOffset.Y; if((anchors & Sides.Top) == 0) top += bottomRightOffset.Y - topLeftOffset.Y; }
            return new Rect(left, top, Math.Max(0, right - left), Math.Max(0, bottom - top));
        }
        public static Rect AdjustBounds(Sides anchors, Rect bounds, Point topLeftOffset, Point bottomRightOffset) { return AnchorBounds(anchors, bounds, topLeftOffset, bottomRightOffset); }
        // No nested item limits how small its container can be made.
        public static Size? GetMinResizingSize(IDiagramItem item, Func<IDiagramItem, IEnumerable<IDiagramItem>> getNestedItems, Func<IDiagramItem, Rect> getBounds, Func<IDiagramItem, Rect?> getDesiredBounds,
            Func<IDiagramItem, Sides> getChangedSides, Func<IDiagramItem, Size> getMinSize, Func<IDiagramItem, Sides> getAnchors, Func<IDiagramItem, Side, bool> canAdjust,
            Func<IDiagramItem, Sides, Size> getLayoutMinSize, bool containerMoved, Sides sides, ThicknessInfo actualPadding, ThicknessInfo desiredPadding) {
            return null;
        }
    }
    public sealed class PaperSizeInfo {
        public PaperSizeInfo(double widthInches, double heightInches, string sizeString) {
            WidthInches = widthInches;
            HeightInches = heightInches;
            SizeString = sizeString;
        }
        public double WidthInches { get; }
        public double HeightInches { get; }
        public string SizeString { get; }
        internal Size PixelSize { get { return new Size(WidthInches * 96, HeightInches * 96); } }
    }
    // The common paper kinds and their sizes (portrait, 96 pixels an inch).
    public static class PaperSizeCalculator {
        public static readonly Dictionary<PaperKind, PaperSizeInfo> PaperSizeTable = new Dictionary<PaperKind, PaperSizeInfo> {
            { PaperKind.Letter, new PaperSizeInfo(8.5, 11, "8.5\" x 11\"") },
            { PaperKind.Legal, new PaperSizeInfo(8.5, 14, "8.5\" x 14\"") },
            { PaperKind.Executive, new PaperSizeInfo(7.25, 10.5, "7.25\" x 10.5\"") },
            { PaperKind.Tabloid, new PaperSizeInfo(11, 17, "11\" x 17\"") },
            { PaperKind.A3, new PaperSizeInfo(297 / 25.4, 420 / 25.4, "297 mm x 420 mm") },
            { PaperKind.A4, new PaperSizeInfo(210 / 25.4, 297 / 25.4, "210 mm x 297 mm") },
            { PaperKind.A5, new PaperSizeInfo(148 / 25.4, 210 / 25.4, "148 mm x 210 mm") },
            { PaperKind.B5, new PaperSizeInfo(182 / 25.4, 257 / 25.4, "182 mm x 257 mm") },
        };
        public static Dictionary<PaperKind, PaperSizeInfo> SelectedPaperSizeTable { get { return PaperSizeTable; } }
        public static Dictionary<PaperKind, PaperSizeInfo> RotateExcludedPaperSizeTable { get { return PaperSizeTable; } }
        public static string GetForcedKindsPrefix(PaperKind paperKind, string format) { return string.Empty; }
        public static Size GetPixelSize(PaperKind paperKind) {
            PaperSizeInfo info;
            return PaperSizeTable.TryGetValue(paperKind, out info) ? info.PixelSize : Size.Empty;
        }
        // The kind whose size (either way round) is within the tolerance of the given pixel size.
        public static PaperKind? GetPaperKindVerticalFirst(Size size, PaperKind? preferred, double tolerance, Dictionary<PaperKind, PaperSizeInfo> table) {
            foreach(var pair in table) {
                Size kindSize = pair.Value.PixelSize;
                if(Math.Abs(kindSize.Width - size.Width) <= tolerance && Math.Abs(kindSize.Height - size.Height) <= tolerance
                    || Math.Abs(kindSize.Height - size.Width) <= tolerance && Math.Abs(kindSize.Width - size.Height) <= tolerance)
                    return pair.Key;
            }
            return null;
        }
    }
    public static class ResourceImageHelper {
        public static System.Drawing.Image CreateImageFromResources(string name, Type type) {
            using(Stream stream = type.Assembly.GetManifestResourceStream(name))
                return stream == null ? null : System.Drawing.Image.FromStream(stream);
        }
    }
    public static class DebugAssertHelper {
        [System.Diagnostics.Conditional("DEBUG")]
        public static void MustBeTrue(bool condition) { System.Diagnostics.Debug.Assert(condition); }
        [System.Diagnostics.Conditional("DEBUG")]
        public static void MustBeFalse(bool condition) { System.Diagnostics.Debug.Assert(!condition); }
    }
    public static class StopwatchHelper {
        [System.Diagnostics.Conditional("DEBUG")]
        public static void Start() { }
        [System.Diagnostics.Conditional("DEBUG")]
        public static void Stop(string name) { }
    }
}
namespace DevExpress.Diagram.Core {
    // Reads and writes the XML attribute text of shape templates and themes.
    public static class XmlConversions {
        public static string CriteriaOperatorToString(CriteriaOperator value) { return ReferenceEquals(value, null) ? string.Empty : value.ToString(); }
        public static CriteriaOperator CriteriaOperatorFromString(string value) {
            if(string.IsNullOrEmpty(value))
                return null;
            throw new NotSupportedException("Shape template expressions are not parsed by the stand-in.");
        }
        public static string DiagramItemStyleIdToString(DiagramItemStyleId value) { return value == null ? string.Empty : value.Id; }
        public static DiagramItemStyleId DiagramItemStyleIdFromString(string value) { return string.IsNullOrEmpty(value) ? null : new DiagramItemStyleId(value); }
        public static string UnitCollectionToString(UnitCollection value) { return value.Count == 0 ? "*" : string.Join(" ", value.Select(x => x.ToString(CultureInfo.InvariantCulture))); }
        public static UnitCollection UnitCollectionFromString(string value) {
            var result = new UnitCollection();
            if(value != "*")
                result.AddRange(value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => double.Parse(x, CultureInfo.InvariantCulture)));
            return result;
        }
        public static string SizeToString(Size value) { return value.Width.ToString(CultureInfo.InvariantCulture) + "," + value.Height.ToString(CultureInfo.InvariantCulture); }
        public static Size SizeFromString(string value) { return Size.Parse(value); }
        public static string FontFamilyInfoToString(FontFamilyInfo value) { return value == null ? string.Empty : value.Name; }
        public static FontFamilyInfo FontFamilyInfoFromString(string value) { return string.IsNullOrEmpty(value) ? null : new FontFamilyInfo(value); }
        public static string ColorToString(System.Drawing.Color value) { return System.Drawing.ColorTranslator.ToHtml(value); }
        public static System.Drawing.Color ColorFromString(string value) { return System.Drawing.ColorTranslator.FromHtml(value); }
    }
}
namespace DevExpress.Diagram.Core.Localization {
    // The diagram's interface texts. The translations are not shipped, so a text is its id's name.
    public class DiagramControlLocalizer : DevExpress.Utils.Localization.XtraLocalizer<DiagramControlStringId> {
        public static new DiagramControlLocalizer Active { get; set; } = new DiagramControlLocalizer();
        public static string GetString(DiagramControlStringId id) { return Active.GetLocalizedString(id); }
    }
}
namespace DevExpress.Diagram.Core.Native {
    public static class PropertyDescriptorExtensions {
        public static T Attribute<T>(this PropertyDescriptor property) where T : Attribute { return property.Attributes.OfType<T>().FirstOrDefault(); }
    }
    public static class ActionExtensions {
        public static Action<T> CombineActions<T>(this Action<T>[] actions) { return x => { foreach(var action in actions) action(x); }; }
        public static Action CombineActions(this Action[] actions) { return () => { foreach(var action in actions) action(); }; }
    }
    public static class AdornerExtensions {
        // The drag preview with the diagram's shadow under it: moving or destroying one does both.
        public static IAdorner AddShadow(this IAdorner adorner, IDiagramControl diagram) {
            IAdorner shadow = diagram.CreateShadow();
            return shadow == null || adorner == null ? adorner : new AdornerWithShadow(adorner, shadow);
        }
        sealed class AdornerWithShadow : IAdorner {
            readonly IAdorner adorner, shadow;
            public AdornerWithShadow(IAdorner adorner, IAdorner shadow) {
                this.adorner = adorner;
                this.shadow = shadow;
            }
            public Rect Bounds { get { return adorner.Bounds; } set { adorner.Bounds = shadow.Bounds = value; } }
            public double Angle { get { return adorner.Angle; } set { adorner.Angle = shadow.Angle = value; } }
            public void Destroy() { adorner.Destroy(); shadow.Destroy(); }
            public void MakeTopmost() { shadow.MakeTopmost(); adorner.MakeTopmost(); }
        }
    }
}
namespace DevExpress.Diagram.Core.TypeConverters {
    public class ThicknessInfoConverter : TypeConverter {
    }
}
namespace DevExpress.Diagram.Core.CustomActions {
    // Sets each component's value of the property inside the root transaction.
    public abstract class PropertyCustomActionBase : ICustomAction {
        public void SetPropertyValues<TRoot, T>(IDiagramControl diagram, ITransaction rootTransaction, bool allowMerge, IEnumerable<TRoot> components, PropertyDescriptor property, IEnumerable<object> values, Func<TRoot, IItemFinder<TRoot>> getFinder, Func<TRoot, T> getComponent) {
            foreach(var pair in components.Zip(values, (c, v) => new { c, v }))
                property.SetValue(getComponent(pair.c), pair.v);
        }
        public void ResetPropertyValues<TRoot, T>(IDiagramControl diagram, ITransaction rootTransaction, bool allowMerge, IEnumerable<TRoot> components, PropertyDescriptor property, Func<TRoot, IItemFinder<TRoot>> getFinder, Func<TRoot, T> getComponent) {
            foreach(var component in components)
                property.ResetValue(getComponent(component));
        }
    }
    public class AffectsActualPaddingAction : PropertyCustomActionBase { }
    public class ActionAffectsConnectorsRouting : PropertyCustomActionBase { }
    public class ChangeConnectorTypeAffectsClearMiddlePointsAction : PropertyCustomActionBase { }
    public class PositionPropertyAction : PropertyCustomActionBase { }
    public class SizePropertyAction : PropertyCustomActionBase { }
}
namespace DevExpress.Diagram.Core.Native.Generation {
    // Type names and conversions that the event generator writes for a platform: the platform
    // side names diagram items by their platform classes.
    public static class EventsGeneratorExtensions {
        static readonly Dictionary<Type, string> platformItemTypes = new Dictionary<Type, string> {
            { typeof(IDiagramItem), "DiagramItem" }, { typeof(IDiagramConnector), "DiagramConnector" }, { typeof(IEnumerable<IDiagramItem>), "ReadOnlyCollection<DiagramItem>" }, { typeof(IList<IDiagramItem>), "IList<DiagramItem>" },
        };
        static readonly Dictionary<Type, string> toPlatform = new Dictionary<Type, string> {
            { typeof(IDiagramItem), ".ToPlatformItem()" }, { typeof(IDiagramConnector), ".ToPlatformConnector()" }, { typeof(IEnumerable<IDiagramItem>), ".ToPlatformItems()" }, { typeof(IList<IDiagramItem>), ".ToPlatformItemsList()" },
        };
        static readonly Dictionary<Type, string> toCore = new Dictionary<Type, string> {
            { typeof(IDiagramItem), ".ToCoreItem()" }, { typeof(IDiagramConnector), ".ToCoreConnector()" }, { typeof(IEnumerable<IDiagramItem>), ".ToCoreItems()" },
        };
        static Type ElementType(Type type) { return type.IsByRef ? type.GetElementType() : type; }
        static string TypeName(Type type) {
            if(!type.IsGenericType)
                return type.Name;
            return type.Name.Substring(0, type.Name.IndexOf('`')) + "<" + string.Join(",", type.GetGenericArguments().Select(TypeName)) + ">";
        }
        public static string CoreParameterTypeName(this ParameterInfo parameter) { return TypeName(ElementType(parameter.ParameterType)); }
        public static string ParameterTypeName(this ParameterInfo parameter, Platform? platform) {
            Type type = ElementType(parameter.ParameterType);
            string name;
            return platform != Platform.Win && platformItemTypes.TryGetValue(type, out name) ? name : TypeName(type);
        }
        public static string ToPlatformConversion(this Type type, Platform? platform) {
            string conversion;
            return platform != Platform.Win && toPlatform.TryGetValue(ElementType(type), out conversion) ? conversion : string.Empty;
        }
        public static string ToCoreConversion(this ParameterInfo parameter, Platform? platform) {
            string conversion;
            return platform != Platform.Win && toCore.TryGetValue(ElementType(parameter.ParameterType), out conversion) ? conversion : string.Empty;
        }
    }
}
