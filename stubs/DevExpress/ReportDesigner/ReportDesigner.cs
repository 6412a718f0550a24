// Stand-in for the public surface of the DevExpress WPF report designer (DevExpress.Xpf.ReportDesigner,
// DevExpress.Xpf.Reports.UserDesigner) that the part's commands and editors use: the designer control with its
// active document, the document, the designer's dialog access, the change service that sets report object
// properties as undo steps, the parameter service of the data source wizards, the data source wizard extensions
// the report wizard's view model and the names the explorer shows for component types. Plain: documents are kept, not loaded, saved or shown.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.DataAccess.Wizard.Services;
using DevExpress.Mvvm;
using DevExpress.Utils;
using DevExpress.Xpf.DataAccess.DataSourceWizard;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.Wizards;

namespace DevExpress.Xpf.Reports.UserDesigner
{
    public static class DefaultNameHelper
    {
        /// <summary>The component's type name as the designer shows it.</summary>
        public static string GetDisplayName(object component)
        {
            return component == null ? string.Empty : component.GetType().Name;
        }
    }

    /// <summary>What the designer's native parts ask of the designer: its dialogs.</summary>
    public interface INativeReportDesignerUI
    {
        void DoWithWizardDialogService(Action<IDialogService> action);
    }

    public class ReportDesigner : Control, INativeReportDesignerUI
    {
        public static readonly DependencyProperty ActiveDocumentProperty = DependencyProperty.Register(nameof(ActiveDocument), typeof(ReportDesignerDocument), typeof(ReportDesigner),
            new PropertyMetadata(null, (d, e) => ((ReportDesigner)d).ActiveDocumentChanged?.Invoke(d, e)));
        public static readonly DependencyProperty DesignerProperty = DependencyProperty.RegisterAttached("Designer", typeof(ReportDesigner), typeof(ReportDesigner),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public ReportDesignerDocument ActiveDocument
        {
            get { return (ReportDesignerDocument)GetValue(ActiveDocumentProperty); }
            set { SetValue(ActiveDocumentProperty, value); }
        }
        public event DependencyPropertyChangedEventHandler ActiveDocumentChanged;
        public bool EnableCustomSql { get; set; }
        public IEnumerable<EntryBase> ServicesRegistry { get; set; } = new EntryBase[0];
        public IReportStorage ReportStorage { get; set; }
        public IDialogService WizardDialogService { get; set; }

        /// <summary>The designer the element (a report's item) is shown in.</summary>
        public static ReportDesigner GetDesigner(DependencyObject d) { return d == null ? null : (ReportDesigner)d.GetValue(DesignerProperty); }
        public static void SetDesigner(DependencyObject d, ReportDesigner value) { d.SetValue(DesignerProperty, value); }

        public void OpenDocument(object source) { }
        public ReportDesignerDocument NewDocument(XtraReport report, object owner)
        {
            var document = new ReportDesignerDocument(this, report);
            ActiveDocument = document;
            return document;
        }
        public void Exit() { ActiveDocument = null; }

        void INativeReportDesignerUI.DoWithWizardDialogService(Action<IDialogService> action)
        {
            if (WizardDialogService != null)
                action(WizardDialogService);
        }
    }

    public class ReportDesignerDocument
    {
        bool canSave;

        public ReportDesignerDocument(ReportDesigner designer, XtraReport report)
        {
            Designer = designer;
            Report = report;
        }

        public ReportDesigner Designer { get; private set; }
        public XtraReport Report { get; private set; }
        public XRDiagramControl Diagram { get; set; } = new XRDiagramControl();
        public event EventHandler CanSaveChanged;
        public bool CanSave
        {
            get { return canSave; }
            set
            {
                if (canSave == value)
                    return;
                canSave = value;
                CanSaveChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public void Save() { CanSave = false; }
        public void SaveAs() { CanSave = false; }
        public void Close(bool force)
        {
            if (Designer != null && Designer.ActiveDocument == this)
                Designer.ActiveDocument = null;
        }
    }

    /// <summary>Sets properties of report objects.</summary>
    public interface IXRChangeService
    {
        void SetProperty(object component, string propertyName, object value);
    }

    /// <summary>Sets report object properties as steps of a transaction, so they are undone with it.</summary>
    public sealed class XRChangeService : IXRChangeService, IDisposable
    {
        readonly XtraReportDiagramItem report;
        readonly ITransaction transaction;

        public XRChangeService(XtraReportDiagramItem report, ITransaction transaction)
        {
            this.report = report;
            this.transaction = transaction;
        }

        public void SetProperty(object component, string propertyName, object value)
        {
            PropertyDescriptor property = TypeDescriptor.GetProperties(component)[propertyName];
            transaction.Execute(new object[] { value }, redo => Swap(component, property, redo), undo => Swap(component, property, undo));
        }

        static object[] Swap(object component, PropertyDescriptor property, object[] state)
        {
            object old = property.GetValue(component);
            property.SetValue(component, state[0]);
            return new object[] { old };
        }

        public void Dispose() { }
    }

    /// <summary>The report's parameters, offered to the data source wizards.</summary>
    public class ReportDesignerParameterService : IParameterService
    {
        public ReportDesignerParameterService(XtraReportDiagramItem report) { Report = report; }
        public XtraReportDiagramItem Report { get; private set; }
    }

    /// <summary>What a report adds to the data source wizards it runs.</summary>
    public interface IDataSourceWizardExtensions
    {
    }

    public class DataSourceWizardExtensions : IDataSourceWizardExtensions
    {
        public DataSourceWizardExtensions(XtraReportDiagramItem report) { Report = report; }
        public XtraReportDiagramItem Report { get; private set; }
    }

    /// <summary>The report wizard run for a new document: its result is the report it made.</summary>
    public class ReportWizardViewModel
    {
        public ReportWizardViewModel(bool enableCustomSql, IEnumerable<EntryBase> servicesRegistry, IReportStorage reportStorage)
        {
            EnableCustomSql = enableCustomSql;
            ServicesRegistry = servicesRegistry;
            ReportStorage = reportStorage;
        }

        public bool EnableCustomSql { get; private set; }
        public IEnumerable<EntryBase> ServicesRegistry { get; private set; }
        public IReportStorage ReportStorage { get; private set; }
        public XtraReport Report { get; set; } = new XtraReport();
    }
}
