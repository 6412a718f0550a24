// Stand-in for the property-grid helpers of the DevExpress WPF report designer (DevExpress.Xpf.ReportDesigner,
// DevExpress.Xpf.Reports.UserDesigner.Native): putting an item's own property in place of the report object's one
// of the same name, proxies of report object properties, the Name, effective-value and converted descriptors, the
// font and colour conversions between WPF and System.Drawing, and the tracker that tells which property of a
// report object was set. Small working replacements.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using WinColor = System.Drawing.Color;
using WinFont = System.Drawing.Font;
using WinFontStyle = System.Drawing.FontStyle;

namespace DevExpress.Xpf.Reports.UserDesigner.Native
{
    public static class PropertyDescriptorExtensions
    {
        public static PropertyDescriptor HideInPropertyGrid(this PropertyDescriptor property) { return property.ConcatAttributes(new BrowsableAttribute(false)); }
        public static PropertyDescriptor ConcatAttributes(this PropertyDescriptor property, params Attribute[] attributes) { return PropertyDescriptorHelper.ConcatAttributes(property, attributes); }
    }

    /// <summary>Properties of a report object shown for the item that holds it.</summary>
    public static class XRProxyPropertyDescriptor
    {
        public static PropertyDescriptor Create<T>(PropertyDescriptor property, Func<T, object> getRealComponent) { return ProxyPropertyDescriptor.Create(property, getRealComponent); }

        public static PropertyDescriptor Create<T>(PropertyInfo property, Func<T, object> getRealComponent)
        {
            return Create(TypeDescriptor.GetProperties(property.DeclaringType)[property.Name], getRealComponent);
        }

        /// <summary>The browsable properties of the owner's report object, with the given converter's properties when it has its own.</summary>
        public static IEnumerable<PropertyDescriptor> GetXRProxyDescriptors<T>(T owner, object item, Func<T, object> getRealComponent, ITypeDescriptorContext context, TypeConverter converter)
        {
            object target = getRealComponent(owner);
            PropertyDescriptorCollection properties = converter != null && converter.GetPropertiesSupported(context)
                ? converter.GetProperties(context, target, new Attribute[] { BrowsableAttribute.Yes })
                : TypeDescriptor.GetProperties(target, new Attribute[] { BrowsableAttribute.Yes });
            return properties.Cast<PropertyDescriptor>().Select(x => Create(x, getRealComponent)).ToList();
        }
    }

    /// <summary>The component's name, shown as Name.</summary>
    public class NamePropertyDescriptor : PropertyDescriptorWrapper
    {
        public NamePropertyDescriptor(PropertyDescriptor baseDescriptor) : base(baseDescriptor) { }
        public override string Name { get { return "Name"; } }
    }

    /// <summary>A report object's property whose shown value is the effective one (what the object really uses).</summary>
    public static class EffectiveValuePropertyDescriptor<T> where T : class
    {
        public static PropertyDescriptor Create<TProperty>(Expression<Func<T, TProperty>> property, Func<T, TProperty> getEffectiveValue)
        {
            PropertyDescriptor real = TypeDescriptor.GetProperties(typeof(T))[DevExpress.Mvvm.Native.ExpressionHelper.GetPropertyName(property)];
            Func<object, T> target = x => (x as IXRDiagramItem)?.XRObject as T ?? x as T;
            return new CallbacksPropertyDescriptor<object, TProperty>(real.Name, real.Converter, x => getEffectiveValue(target(x)), (x, value) => real.SetValue(target(x), value),
                x => real.ShouldSerializeValue(target(x)), real.Attributes.Cast<Attribute>().ToArray());
        }
    }

    /// <summary>A dependency property of an item shown through the given converter.</summary>
    public static class ConvertablePropertyDescriptor
    {
        public static PropertyDescriptor Create(DependencyProperty property, TypeConverter converter)
        {
            return new ConvertedPropertyDescriptor(DependencyPropertyDescriptor.FromProperty(property, property.OwnerType), converter);
        }

        sealed class ConvertedPropertyDescriptor : PropertyDescriptorWrapper
        {
            readonly TypeConverter converter;
            public ConvertedPropertyDescriptor(PropertyDescriptor baseDescriptor, TypeConverter converter) : base(baseDescriptor) { this.converter = converter; }
            public override TypeConverter Converter { get { return converter; } }
        }
    }

    /// <summary>The queries of a SQL data source, edited in the collection editor.</summary>
    public class EditableQueriesPropertyDescriptor : EditableCollectionPropertyDescriptor
    {
        public EditableQueriesPropertyDescriptor(PropertyDescriptor baseDescriptor) : base(baseDescriptor) { }
    }

    public static class WinFontHelper
    {
        const double PixelsPerPoint = 96.0 / 72.0;

        public static float FontSizeInPixelsToPoints(double pixels) { return (float)(pixels / PixelsPerPoint); }
        public static double FontSizeInPointsToPixels(float points) { return points * PixelsPerPoint; }
        public static System.Windows.Media.Color ColorToColor(WinColor color) { return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B); }
        public static System.Windows.Media.FontFamily FontToFontFamily(WinFont font) { return new System.Windows.Media.FontFamily(font.FontFamily.Name); }

        public static WinFontStyle GetFontStyle(FontTraits traits)
        {
            WinFontStyle style = WinFontStyle.Regular;
            if (traits.IsBold) style |= WinFontStyle.Bold;
            if (traits.IsItalic) style |= WinFontStyle.Italic;
            if ((traits.TextDecorations & TextDecorationKind.Underline) != 0) style |= WinFontStyle.Underline;
            if ((traits.TextDecorations & TextDecorationKind.Strikethrough) != 0) style |= WinFontStyle.Strikeout;
            return style;
        }

        public static void SetFontStyle(FontTraits traits, WinFontStyle style)
        {
            traits.IsBold = (style & WinFontStyle.Bold) != 0;
            traits.IsItalic = (style & WinFontStyle.Italic) != 0;
            traits.TextDecorations = ((style & WinFontStyle.Underline) != 0 ? TextDecorationKind.Underline : TextDecorationKind.None)
                | ((style & WinFontStyle.Strikeout) != 0 ? TextDecorationKind.Strikethrough : TextDecorationKind.None);
        }

        /// <summary>The report alignment that puts text where the WPF horizontal and vertical alignments do.</summary>
        public static DevExpress.XtraPrinting.TextAlignment ConvertToXtraTextAlignment(TextAlignment horizontal, VerticalAlignment vertical)
        {
            string row = vertical == VerticalAlignment.Top ? "Top" : vertical == VerticalAlignment.Bottom ? "Bottom" : "Middle";
            string column = horizontal == TextAlignment.Left ? "Left" : horizontal == TextAlignment.Right ? "Right" : horizontal == TextAlignment.Justify ? "Justify" : "Center";
            return (DevExpress.XtraPrinting.TextAlignment)Enum.Parse(typeof(DevExpress.XtraPrinting.TextAlignment), row + column);
        }

        public static TextAlignment ConvertToTextAlignment(DevExpress.XtraPrinting.TextAlignment alignment)
        {
            string name = alignment.ToString();
            return name.EndsWith("Left") ? TextAlignment.Left : name.EndsWith("Right") ? TextAlignment.Right : name.EndsWith("Justify") ? TextAlignment.Justify : TextAlignment.Center;
        }

        public static VerticalAlignment ConvertToVerticalAlignment(DevExpress.XtraPrinting.TextAlignment alignment)
        {
            string name = alignment.ToString();
            return name.StartsWith("Top") ? VerticalAlignment.Top : name.StartsWith("Bottom") ? VerticalAlignment.Bottom : VerticalAlignment.Center;
        }
    }

    /// <summary>Sets report object properties and tells the object's tracker which one was set.</summary>
    public static class Tracker
    {
        static readonly ConditionalWeakTable<object, ObjectTracker> trackers = new ConditionalWeakTable<object, ObjectTracker>();

        public static void GetTracker(object obj, out IObjectTracker tracker) { tracker = trackers.GetValue(obj, x => new ObjectTracker(x)); }

        public static void Set<T, TProperty>(T obj, Expression<Func<T, TProperty>> property, TProperty value)
        {
            string name = DevExpress.Mvvm.Native.ExpressionHelper.GetPropertyName(property);
            TypeDescriptor.GetProperties(obj)[name].SetValue(obj, value);
            ObjectTracker tracker;
            if (trackers.TryGetValue(obj, out tracker))
                tracker.Raise(name);
        }

        sealed class ObjectTracker : IObjectTracker
        {
            public ObjectTracker(object obj) { Object = obj; }
            public object Object { get; private set; }
            public event PropertyChangedEventHandler ObjectPropertyChanged;
            public void Raise(string name) { ObjectPropertyChanged?.Invoke(Object, new PropertyChangedEventArgs(name)); }
        }
    }
}

namespace DevExpress.Xpf.Reports.UserDesigner.Native.PropertyConverters
{
    /// <summary>The data member of a report: a name, edited as text.</summary>
    public class DataMemberPropertyConverter : StringConverter
    {
    }
}

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram
{
    public static class PropertyInjectionExtensions
    {
        /// <summary>The properties with the given one in place of the one named replacedName (by default its own name).</summary>
        public static IEnumerable<PropertyDescriptor> InjectProperty(this IEnumerable<PropertyDescriptor> properties, PropertyDescriptor property, string replacedName = null)
        {
            string name = replacedName ?? property.Name;
            return properties.Where(x => x.Name != name && x.Name != property.Name).Concat(new[] { property });
        }

        /// <summary>The owner's own property in place of the report object's one of the same name.</summary>
        public static IEnumerable<PropertyDescriptor> InjectProperty<T, TProperty>(this IEnumerable<PropertyDescriptor> properties, T owner, Expression<Func<T, TProperty>> property)
        {
            return properties.InjectProperty(TypeDescriptor.GetProperties(owner)[DevExpress.Mvvm.Native.ExpressionHelper.GetPropertyName(property)]);
        }

        /// <summary>The value of the owner's property model, under the name of the report object's property it edits.</summary>
        public static IEnumerable<PropertyDescriptor> InjectPropertyModel<T, TProperty>(this IEnumerable<PropertyDescriptor> properties, T owner, Expression<Func<T, XRPropertyModel<TProperty>>> model)
        {
            Func<T, XRPropertyModel<TProperty>> getModel = model.Compile();
            XRPropertyModel<TProperty> current = getModel(owner);
            if (current == null)
                return properties;
            return properties.InjectProperty(new CallbacksPropertyDescriptor<T, TProperty>(current.Name, null, x => getModel(x).Value, (x, value) => getModel(x).Value = value, x => false, new Attribute[0]));
        }
    }
}
