/*
 * Field list controls for the report designer. The base control exposes border, selection and
 * node-list dependency properties and calls a virtual hook when the selected node changes. The
 * interactive subclass syncs selection with the diagram in both directions. Picking a parameter or
 * calculated-field node selects its diagram item. Selecting a diagram item that is neither a
 * parameter nor a calculated field clears the field list selection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI.Native;
using DevExpress.XtraReports.Native.Parameters;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using DevExpress.Xpf.Diagram;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;

namespace DevExpress.Xpf.Reports.UserDesigner.FieldList {
    public class ReportDesignerFieldListControl : Control {
        public static readonly DependencyProperty ShowBorderProperty;
        public static readonly DependencyProperty SelectedItemProperty;
        public static readonly DependencyProperty NodesProperty;

        static ReportDesignerFieldListControl() {
            // Defaults are false, null and null. Only SelectedItem gets a change callback, which
            // routes to the virtual OnSelectedItemChanged.
            DependencyPropertyRegistrator<ReportDesignerFieldListControl>.New()
                .Register(d => d.ShowBorder, out ShowBorderProperty, false)
                .Register(d => d.SelectedItem, out SelectedItemProperty, (FieldListNodeBase)null, d => d.OnSelectedItemChanged())
                .Register(d => d.Nodes, out NodesProperty, (IEnumerable<FieldListNodeBase>)null)
                .OverrideDefaultStyleKey();
        }

        public bool ShowBorder {
            get { return (bool)GetValue(ShowBorderProperty); }
            set { SetValue(ShowBorderProperty, value); }
        }

        public FieldListNodeBase SelectedItem {
            get { return (FieldListNodeBase)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public IEnumerable<FieldListNodeBase> Nodes {
            get { return (IEnumerable<FieldListNodeBase>)GetValue(NodesProperty); }
            set { SetValue(NodesProperty, value); }
        }

        /// <summary>
        /// Empty hook that derived controls override. It also runs when SelectedItem changes to
        /// null.
        /// </summary>
        protected virtual void OnSelectedItemChanged() {
        }
    }

    public class InteractiveReportDesignerFieldListControl : ReportDesignerFieldListControl {
        public static readonly DependencyProperty ReportProperty;
        public static readonly DependencyProperty SelectedDiagramItemProperty;

        static InteractiveReportDesignerFieldListControl() {
            DependencyPropertyRegistrator<InteractiveReportDesignerFieldListControl>.New()
                .Register(d => d.Report, out ReportProperty, (XtraReport)null)
                .Register(d => d.SelectedDiagramItem, out SelectedDiagramItemProperty, (DiagramItem)null, d => d.OnSelectedDiagramItemChanged())
                .OverrideDefaultStyleKey();
        }

        /// <summary>
        /// Clearing the field list selection leaves the diagram's selection as it is.
        /// </summary>
        protected override void OnSelectedItemChanged() {
            if (SelectedItem == null)
                return;
            // Assumes the selected node's Owner is the XRDiagramControl.
            XRDiagramControl diagram = (XRDiagramControl)SelectedItem.Owner;
            DiagramItem diagramItem = null;
            var bindingData = SelectedItem.BindingData;
            var dataSource = bindingData != null ? bindingData.Source as ParametersDataSource : null;
            // A node bound to a ParametersDataSource with a non-empty member is a parameter,
            // looked up by that member name. Otherwise a calculated-field node matches by the last
            // dot-separated segment of its DataMember, so "Orders.Total" becomes "Total". That
            // name must exist in Report.CalculatedFields, which means Report has to be set.
            if (dataSource != null && !string.IsNullOrEmpty(bindingData.Member))
                diagramItem = diagram.ItemFactory(ParameterHelper.GetByName(dataSource.Parameters, bindingData.Member));
            else if (Native.FieldListHelper.IsCalculatedFieldNode(SelectedItem))
                diagramItem = diagram.ItemFactory(Report.CalculatedFields[Report.CalculatedFields.FindIndex(x => x.Name == SelectedItem.DataMember.Split('.').Last())]);
            // Other nodes leave diagramItem null, so the diagram selection is not changed.
            if (diagramItem != null)
                diagram.SelectItem(diagramItem);
        }

        void OnSelectedDiagramItemChanged() {
            if (SelectedDiagramItem == null)
                return;
            // A parameter or calculated-field item keeps the current field list selection; any
            // other item clears it.
            if (!IsFieldListItem(SelectedDiagramItem))
                SelectedItem = null;
        }

        bool IsFieldListItem(DiagramItem item) {
            // Assumes every DiagramItem passed here implements IXRDiagramItem.
            var xrObj = ((IXRDiagramItem)item).XRObject;
            return (xrObj is Parameter) || (xrObj is CalculatedField);
        }

        public XtraReport Report {
            get { return (XtraReport)GetValue(ReportProperty); }
            set { SetValue(ReportProperty, value); }
        }

        public DiagramItem SelectedDiagramItem {
            get { return (DiagramItem)GetValue(SelectedDiagramItemProperty); }
            set { SetValue(SelectedDiagramItemProperty, value); }
        }
    }
}
