/*
 * Tailors a chart diagram item for the chart designer by changing the properties it exposes. It
 * drops the name descriptor and appends proxy descriptors for the chart's border, its print
 * options, and the border's visibility, color and thickness. Each proxy reads its value from an
 * object picked by a getter, is hidden when the diagram's PropertyGridKey flags hold its key, and
 * may carry a category. An optional callback lets the designer react when logic items change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Native;
using DevExpress.XtraReports.Localization;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using System.Linq.Expressions;
using System.Linq;

namespace DevExpress.Xpf.Reports.UserDesigner.ChartDesigner.Native {
    public class DesignerXRChartDiagramItem : XRChartDiagramItem {
        /// <summary>
        /// UpdateLogicItems hands the item to this callback through Do.
        /// </summary>
        internal Action<XRObjectDiagramItem> UpdateLogicItemsCallback;

        /// <summary>
        /// Later entries are built against the current diagram's flags, so the result depends on
        /// which designer tab the diagram serves.
        /// </summary>
        protected override IEnumerable<PropertyDescriptor> GetEditableProperties() {
            // Border and OptionsPrint use the options-tab hide key, while the three Border members
            // use the properties-tab key and the "Border" category, so each setting is shown on
            // one tab only.
            return base.GetEditableProperties()
                .Where(x => !(x is NamePropertyDescriptor))
                .Concat(GetChartProperty(x => x.Border, PropertyGridKey.HideInChartDesignerOptionsTab, new DevExpress.XtraReports.SRCategoryAttribute(ReportStringId.CatAppearance)).Yield())
                .Concat(GetChartProperty(x => x.OptionsPrint, PropertyGridKey.HideInChartDesignerOptionsTab).Yield())
                .Concat(GetChartElementProperty<RectangularBorder>(x => x.Visibility, x => x.XRObject.Chart.Border, PropertyGridKey.HideInChartDesignerPropertiesTab, new CategoryAttribute("Border")).Yield())
                .Concat(GetChartElementProperty<RectangularBorder>(x => x.Color, x => x.XRObject.Chart.Border, PropertyGridKey.HideInChartDesignerPropertiesTab, new CategoryAttribute("Border")).Yield())
                .Concat(GetChartElementProperty<RectangularBorder>(x => x.Thickness, x => x.XRObject.Chart.Border, PropertyGridKey.HideInChartDesignerPropertiesTab, new CategoryAttribute("Border")).Yield());
        }

        static DesignerXRChartDiagramItem() {
            DependencyPropertyRegistrator<DesignerXRChartDiagramItem>.New().OverrideMetadata(XRChartDiagramItem.ChartDesignerDialogServiceTemplateProperty, (Action<DesignerXRChartDiagramItem>)null);
        }
        /// <summary>
        /// Shortcut for properties owned directly by the chart of this item's XRObject.
        /// </summary>
        PropertyDescriptor GetChartProperty(System.Linq.Expressions.Expression<Func<Chart, object>> property, PropertyGridKey key, CategoryAttribute categoryAttribute = null) {
            return GetChartElementProperty(property, x => x.XRObject.Chart, key, categoryAttribute);
        }
        PropertyDescriptor GetChartElementProperty<TOwner>(System.Linq.Expressions.Expression<Func<TOwner, object>> property, Func<DesignerXRChartDiagramItem, object> getRealComponent, PropertyGridKey key, CategoryAttribute categoryAttribute = null) {
            // The item must already be attached to a diagram, since the flags are read straight
            // from it.
            PropertyGridKey diagramPropertyGridKey = XRDiagramItemBase.GetDiagram(this).PropertyGridKey;
            // The lambda supplies only the property; getRealComponent chooses the instance it is
            // read from, such as Chart or Chart.Border.
            var descriptor = XRProxyPropertyDescriptor.Create(ExpressionHelper.GetProperty(property), getRealComponent);
            // Hides only when every bit of key is set: key OptionsTab hides under flags
            // OptionsTab|PropertiesTab but not under PropertiesTab alone.
            if ((diagramPropertyGridKey & key) == key)
                descriptor = descriptor.HideInPropertyGrid();
            if (categoryAttribute != null)
                descriptor = descriptor.ConcatAttributes(categoryAttribute);
            return descriptor;
        }
        internal void UpdateLogicItems(XRObjectDiagramItem item) {
            UpdateLogicItemsCallback.Do(x => x(item));
        }
    }
}
