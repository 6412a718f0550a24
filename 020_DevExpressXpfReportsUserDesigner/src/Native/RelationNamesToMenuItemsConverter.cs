/*
 * Builds the detail-report insertion menu for a report control. It resolves the control's report
 * and lists the list-typed properties of the effective data source under the report's data member.
 * It keeps those whose list items expose at least one property. The result starts with a default
 * item, then adds a separator and one quoted item per relation. Every item binds to the diagram's
 * InsertDetailReport command, with the relation's full name as the parameter, or null for the
 * default item.
 */
using DevExpress.Data.Browsing;
using DevExpress.XtraReports.Localization;
using DevExpress.XtraReports.Native;
using DevExpress.XtraReports.Native.Data;
using DevExpress.XtraReports.UI;
using DevExpress.Xpf.Bars;
using System;
using System.ComponentModel;
using System.Windows.Data;

namespace DevExpress.Xpf.Reports.UserDesigner.Native {
    public class RelationNamesToMenuItemsConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            var relationNames = GetRelationNames(value as XRControl);
            BarItemCollection list = new BarItemCollection();
            // The default entry is added before any check, so even a null or non-control value
            // yields a one-item menu.
            list.Add(CreateMenuItem(ReportLocalizer.GetString(ReportStringId.Designer_RelationDefault)));
            if (relationNames == null || relationNames.Count == 0) return list;
            // The separator is added only when at least one relation exists.
            list.Add(new BarItemSeparator());
            foreach (ObjectName name in relationNames) {
                // The display name is shown in quotes while the full name is passed as the command
                // parameter.
                list.Add(CreateMenuItem(string.Format("\"{0}\"", name.DisplayName), name.FullName));
            }
            return list;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }

        BarButtonItem CreateMenuItem(string content, string commandParameter = null) {
            BarButtonItem item = new BarButtonItem();
            item.Content = content;
            // The binding path resolves against the item's DataContext, which must expose
            // Diagram.XRCommands.InsertDetailReport.
            item.SetBinding(BarItem.CommandProperty, new System.Windows.Data.Binding("Diagram.XRCommands.InsertDetailReport"));
            item.CommandParameter = commandParameter;
            item.Glyph = ReportDesignerImageLoader.GetImageSource("BandIcons/DetailReport");
            return item;
        }
        ObjectNameCollection GetRelationNames(XRControl control) {
            if (control == null) return null;
            // A report is its own report, and any other control uses its containing Report. A
            // control with no report yields null.
            XtraReportBase report = control as XtraReportBase ?? control.Report;
            if (report == null) return null;
            object currentDataSource = ReportHelper.GetEffectiveDataSource(report);
            string currentDataMember = report.DataMember;
            // The names collection is returned from inside the using block, so the DataContext is
            // disposed once enumeration finishes.
            using (DataContext d = new DataContext(true)) {
                PropertyDescriptorCollection properties = d.GetItemProperties(currentDataSource, currentDataMember, t => ListTypeHelper.IsListType(t));
                ObjectNameCollection names = new ObjectNameCollection();
                foreach (PropertyDescriptor property in properties) {
                    ObjectName fieldName = XRDataContext.CreateObjectName(currentDataSource, currentDataMember, property.Name);
                    // Properties for which CreateObjectName returns null are skipped.
                    if (fieldName != null) {
                        PropertyDescriptorCollection childProperties = d.GetListItemProperties(currentDataSource, fieldName.FullName);
                        // A list whose items expose no properties is left out of the menu.
                        if (childProperties.Count > 0) {
                            names.Add(fieldName);
                        }
                    }
                }
                return names;
            }
        }
    }
    public class RelationNamesToMenuItemsConverterExtension : System.Windows.Markup.MarkupExtension {
        public override object ProvideValue(System.IServiceProvider serviceProvider) {
            return new RelationNamesToMenuItemsConverter();
        }
    }
}
