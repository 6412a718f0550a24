/*
 * Picks a context-menu template for a field list node by looking up theme resources. It first
 * tries a key built from the node's type specifics and whether the node is a parameter. If that
 * fails, it falls back to a default template for calculated fields, then for parameters, then for
 * any other field. A node counts as a parameter when its data source is the same object as the
 * parameters data source of the report its owning diagram shows. A markup extension exposes the
 * converter to XAML.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace DevExpress.Xpf.Reports.UserDesigner.FieldList.Native {
    public static class FieldListNodeExtension {
        /// <summary>
        /// True only for the ListOfParameters, List and ListSource type specifics; every other
        /// value counts as a non-list node.
        /// </summary>
        public static bool IsListNode(this FieldListNodeBase fieldListNode) {
            return fieldListNode.TypeSpecifics == DevExpress.Data.Browsing.Design.TypeSpecifics.ListOfParameters ||
                fieldListNode.TypeSpecifics == DevExpress.Data.Browsing.Design.TypeSpecifics.List ||
                fieldListNode.TypeSpecifics == DevExpress.Data.Browsing.Design.TypeSpecifics.ListSource;
        }
    }
    public class FieldListNodeToContextMenuTemplateConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            FieldListNodeBase node = (FieldListNodeBase)value;
            // Casting null to FieldListNodeBase is valid, so a null value reaches this check and
            // yields null.
            if (node == null) return null;
            return GetDataTemplate(node);
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }
        object GetDataTemplate(FieldListNodeBase node) {
            // The FrameworkElement is created only for the lookup and sits in no visual tree, so
            // TryFindResource can only reach application and theme resources.
            var element = new FrameworkElement();
            object found = element.TryFindResource(new Themes.ReportDesignerFieldListThemeKeyExtension() { ResourceKey = node.TypeSpecifics, IsParameter = IsParameterNode(node) });
            // A template keyed by type and parameter flag wins outright. The ordered fallbacks
            // apply only when none is defined, so a calculated-field node gets the
            // calculated-field default before the parameter check is tried.
            if (found != null)
                return found;
            if (FieldListHelper.IsCalculatedFieldNode(node))
                return element.TryFindResource(new Themes.ReportDesignerThemeKeyExtension() { ResourceKey = Themes.ReportDesignerThemeKeys.DefaultCalculatedFieldContextMenuTemplate });
            if (IsParameterNode(node))
                return element.TryFindResource(new Themes.ReportDesignerThemeKeyExtension() { ResourceKey = Themes.ReportDesignerThemeKeys.DefaultParameterFieldContextMenuTemplate });
            return element.TryFindResource(new Themes.ReportDesignerThemeKeyExtension() { ResourceKey = Themes.ReportDesignerThemeKeys.DefaultFieldContextMenuTemplate });
        }
        bool IsParameterNode(FieldListNodeBase node) {
            DevExpress.Utils.Guard.ArgumentNotNull(node, "node");
            // ListSource nodes are never treated as parameters, and this returns before the owner
            // is read.
            if (node.TypeSpecifics == DevExpress.Data.Browsing.Design.TypeSpecifics.ListSource)
                return false;
            // Assumes the node's Owner is an XRDiagramControl, since the cast throws otherwise.
            // Both operands below are typed object, so == compares references.
            var diagram = (XRDiagram.XRDiagramControl)node.Owner;
            var report = diagram.RootItem.XRObject;
            object parametersDataSource = report.ParametersDataSource;
            return node.DataSource == parametersDataSource;
        }
    }
    public class FieldListNodeToContextMenuTemplateConverterExtension : MarkupExtension {
        public override object ProvideValue(IServiceProvider serviceProvider) {
            return new FieldListNodeToContextMenuTemplateConverter();
        }
    }
}
