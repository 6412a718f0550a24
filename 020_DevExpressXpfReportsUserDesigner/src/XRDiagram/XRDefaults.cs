/*
 * Supplies default diagram sizes and property-model factories for report controls. XRDefaults<T>
 * creates a throwaway T once per control type to turn its default width and height into a WPF
 * Size. It also derives a band size that spans the page width minus the right padding. The
 * XRPropertyModel overloads reduce a property expression or name to a single Create call. That
 * call builds an XRPropertyModel whose property descriptor and diagram are resolved lazily through
 * delegates.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using DevExpress.Diagram.Core;
using DevExpress.Xpf.Diagram;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
    public static class XRDefaults<T> where T : XRControl, new() {
        static XRDefaults() {
            // The static constructor runs once per closed type T; the temporary control is
            // disposed as soon as its defaults are read.
            using (T control = new T()) {
                Size = BoundsConverter.ToSize(new System.Drawing.SizeF((float)control.DefaultWidth, (float)control.DefaultHeight), MeasureUnits.Inches.Dpi);
            }
        }
        public static Size Size { get; private set; }

        public static Size GetBandWidthSize(XRDiagramControl diagramControl) {
            Size pageSize = diagramControl.PageSize;
            // Width follows the page and height is T's default. For example, a page width of 850
            // with right padding 50 and a default height of 100 gives 800 by 100.
            return new Size(pageSize.Width - diagramControl.RightPadding, Size.Height);
        }
    }

    public static class XRPropertyModel {
        /// <summary>
        /// The property name is taken from the expression, so () =&gt; obj.Text yields "Text";
        /// xrObject is forwarded as the target.
        /// </summary>
        public static XRPropertyModel<TProperty> Create<TProperty, TXRProperty>(object xrObject, Func<DiagramItem> item, System.Linq.Expressions.Expression<Func<TXRProperty>> xrObjectProperty, Func<TProperty> getValue, Action<TProperty> setValue, TypeConverter typeConverter = null)
            => Create<TProperty>(item, DevExpress.Mvvm.BindableBase.GetPropertyName(xrObjectProperty), getValue, setValue, xrObject, typeConverter: typeConverter);

        public static XRPropertyModel<TProperty> Create<TXRObject, TProperty, TXRProperty>(Func<DiagramItem> item, System.Linq.Expressions.Expression<Func<TXRObject, TXRProperty>> xrObjectProperty, Func<TProperty> getValue, Action<TProperty> setValue, TXRObject xrObject, System.ComponentModel.PropertyDescriptor sourceProperty = null, TypeConverter typeConverter = null)
            where TXRObject : class
            => Create<TProperty>(item, DevExpress.Mvvm.Native.ExpressionHelper.GetPropertyName(xrObjectProperty), getValue, setValue, xrObject, sourceProperty, typeConverter);

        public static XRPropertyModel<TProperty> Create<TProperty>(Func<DiagramItem> item, string xrObjectPropertyName, Func<TProperty> getValue, Action<TProperty> setValue, object xrObject, System.ComponentModel.PropertyDescriptor sourceProperty = null, TypeConverter typeConverter = null) {
            // A supplied sourceProperty is reused as is. Otherwise the descriptor is looked up by
            // name on xrObject each time the delegate runs, not once here.
            Func<System.ComponentModel.PropertyDescriptor> getProperty = sourceProperty != null
                ? (() => sourceProperty)
                : (Func<System.ComponentModel.PropertyDescriptor>)(() => DevExpress.Diagram.Core.Native.PropertyDescriptorHelper.GetPropertyDescriptors(xrObject, null, null, null)[xrObjectPropertyName]);
            // The diagram is found only on demand by calling the item factory, so the item may be
            // created after this model.
            return new XRPropertyModel<TProperty>(xrObject, getProperty, xrObjectPropertyName, getValue, setValue, () => XRDiagramItemBase.GetDiagram(item()), typeConverter);
        }
    }
}
