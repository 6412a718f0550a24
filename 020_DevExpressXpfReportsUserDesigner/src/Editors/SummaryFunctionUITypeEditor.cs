/*
 * Provides a WPF control that holds the state for editing a chart's summary function, all of it
 * stored as dependency properties: EditValue, AnyDataSet, XRChart, SelectedSummaryFunction and a
 * read-only Items list. The static constructor registers these properties and a dialog-service
 * template property, and it gets back an accessor delegate for that property. Instances expose a
 * SaveCommand that pairs Save with CanSave. DoWithChangeChartTypeControlDialogService reaches the
 * dialog service only through the accessor delegate that the static constructor stored.
 */
namespace DevExpress.Xpf.Reports.UserDesigner.Editors {
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.Native;
    using DevExpress.Mvvm.UI;
    using DevExpress.Mvvm.UI.Interactivity;
    using DevExpress.Mvvm.UI.Native;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Diagram;
    using DevExpress.Xpf.Editors;
    using DevExpress.Xpf.Editors.Settings;
    using DevExpress.Xpf.Reports.UserDesigner.Editors.Native;
    using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
    using DevExpress.XtraCharts;
    using DevExpress.XtraCharts.Native;
    using DevExpress.XtraReports;
    using DevExpress.XtraReports.UI;
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public class SummaryFunctionUITypeEditor : Control {
        /// <summary>
        /// Reg assigns this through RegisterServiceTemplateProperty's out parameter.
        /// DoWithChangeChartTypeControlDialogService then calls it with the current instance and
        /// the action to run against the IDialogService.
        /// </summary>
        private static readonly Action<SummaryFunctionUITypeEditor, Action<IDialogService>> changeChartTypeControlDialogServiceAccessor;
        public static readonly DependencyProperty ChangeChartTypeControlDialogServiceTemplateProperty;
        readonly ICommand saveCommand;

        public static readonly DependencyProperty EditValueProperty;
        public static readonly DependencyProperty AnyDataSetProperty;
        public static readonly DependencyProperty XRChartProperty;
        public static readonly DependencyProperty SelectedSummaryFunctionProperty;
        public static readonly DependencyProperty ItemsProperty;
        static readonly DependencyPropertyKey ItemsPropertyKey;
        static SummaryFunctionUITypeEditor() {
            // EditValue binds two-way by default, so a plain binding writes edits back to the
            // source. AnyDataSet defaults to true and the other properties default to null. Items
            // is registered read-only, so only a writer that holds ItemsPropertyKey can change it.
            // OverrideDefaultStyleKey makes the control resolve its own default style instead of
            // Control's.
            DependencyPropertyRegistrator<SummaryFunctionUITypeEditor>.New()
                .Register(d => d.EditValue, out EditValueProperty, null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault)
                .Register(d => d.AnyDataSet, out AnyDataSetProperty, true)
                .Register(d => d.XRChart, out XRChartProperty, null)
                .Register(d => d.SelectedSummaryFunction, out SelectedSummaryFunctionProperty, null)
                .RegisterReadOnly(d => d.Items, out ItemsPropertyKey, out ItemsProperty, null)
                .OverrideDefaultStyleKey();
            // This runs inside the static constructor, so the template property and the accessor
            // are assigned before any instance or property access can use them.
            Reg(out ChangeChartTypeControlDialogServiceTemplateProperty, out changeChartTypeControlDialogServiceAccessor);
        }

        /// <summary>
        /// This can assign the static readonly fields only because the static constructor passes
        /// them as out arguments. A readonly static field can be assigned only in its initializer
        /// or in the static constructor.
        /// </summary>
        static void Reg(out DependencyProperty dialogServiceTemplateProperty, out Action<SummaryFunctionUITypeEditor, Action<IDialogService>> dialogServiceAccessor) {
            ServiceTemplatePropertyRegistrator.RegisterServiceTemplateProperty<SummaryFunctionUITypeEditor, IDialogService>(
                DependencyPropertyRegistrator<SummaryFunctionUITypeEditor>.New(),
                d => d.ChangeChartTypeControlDialogServiceTemplate,
                out dialogServiceTemplateProperty, out dialogServiceAccessor);
        }
        void DoWithChangeChartTypeControlDialogService(Action<IDialogService> action) { changeChartTypeControlDialogServiceAccessor(this, action); }
        public DataTemplate ChangeChartTypeControlDialogServiceTemplate {
            get { return (DataTemplate)GetValue(ChangeChartTypeControlDialogServiceTemplateProperty); }
            set { SetValue(ChangeChartTypeControlDialogServiceTemplateProperty, value); }
        }
        public SummaryFunctionUITypeEditor() {
            // The command is built per instance. CanSave returns true unconditionally, so the
            // command is always enabled.
            saveCommand = DelegateCommandFactory.Create(Save, CanSave);
        }
        public ICommand SaveCommand {
            get { return saveCommand; }
        }
        void Save() {
        }
        bool CanSave() {
            return true;
        }

        public string EditValue {
            get { return (string)GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }
        public bool AnyDataSet {
            get { return (bool)GetValue(AnyDataSetProperty); }
            set { SetValue(AnyDataSetProperty, value); }
        }
        public XRChart XRChart {
            get { return (XRChart)GetValue(XRChartProperty); }
            set { SetValue(XRChartProperty, value); }
        }
        public SummaryFunctionDescription SelectedSummaryFunction {
            get { return (SummaryFunctionDescription)GetValue(SelectedSummaryFunctionProperty); }
            set { SetValue(SelectedSummaryFunctionProperty, value); }
        }
        public IEnumerable<ChartElementItem> Items {
            get { return (IEnumerable<ChartElementItem>)GetValue(ItemsProperty); }
            // The private setter writes through ItemsPropertyKey, because setting a read-only
            // dependency property through ItemsProperty throws an InvalidOperationException.
            private set { SetValue(ItemsPropertyKey, value); }
        }
    }
}
