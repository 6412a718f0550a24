/*
 * Builds and drives a counter-monitoring view model that lists every monitoring type the model
 * reports as a two-level tree of category headings and counter rows. Init asks the model for its
 * monitoring infos and turns each one into a row holding its counter properties. It also merges
 * each info's XAML resources into the application, and can export all counter names to a CSV file.
 * The tree grid's selection decides which config and monitor panels are shown, and which counter
 * set the Refresh and Clear commands act on. Model change notifications arrive through
 * IViewModelUpdate, move to the UI thread, and are passed on to every row's counter properties.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using Application = System.Windows.Application;

#endregion

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Exposes the counter tree, the two panels of the selected row, and the commands the view
    /// binds to; implements IViewModelUpdate so the model can push element changes into it.
    /// </summary>
    public class CounterControlVM : BaseControl, IViewModelUpdate
    {

        #region private data members

        /// <summary>
        /// Backing fields for the commands; each is built lazily on first read of its property and
        /// then reused.
        /// </summary>
        private ICommand refreshCommand;
        private ICommand clearCommand;
        /// <summary>
        /// Backing fields of the two panel properties; OamTreeGridSelectionChanged sets them and
        /// Dispose disposes them.
        /// </summary>
        private BaseControl itsConfigControlVM;
        private BaseControl itsMonitorControlVM;

        #endregion

        #region public methods

        /// <summary>
        /// Passed to CreateConfigAndMonitorControl each time a row is selected, so it must be set
        /// before the user selects a row for it to take effect.
        /// </summary>
        public CounterControlMode Mode { get; set; }
        /// <summary>
        /// Config panel of the selected counter row, or null when no single row with monitor parts
        /// is selected; the setter raises PropertyChanged so the bound view swaps its content.
        /// </summary>
        public BaseControl ItsConfigControlVM
        {
            get { return itsConfigControlVM; }
            set
            {
                itsConfigControlVM = value;
                OnPropertyChanged("ItsConfigControlVM");
            }
        }

        /// <summary>
        /// Monitor panel of the selected counter row, taken from the first entry of its MonitorPart
        /// list; null under the same conditions as the config panel.
        /// </summary>
        public BaseControl ItsMonitorControlVM
        {
            get { return itsMonitorControlVM; }
            set
            {
                itsMonitorControlVM = value;
                OnPropertyChanged("ItsMonitorControlVM");
            }
        }
        #endregion

        #region Data objects
        /// <summary>
        /// Flat tree source: counter rows point at their category heading through ParentId, and a
        /// heading is added only if at least one row points at it.
        /// </summary>
        public ObservableCollection<OamRowTag> AllOams { get; private set; }
        /// <summary>
        /// Filled by the view from the grid selection; only its first item is read, and
        /// OamTreeGridSelectionChanged also requires exactly one item.
        /// </summary>
        public ObservableCollection<OamRowTag> AllOamsSelection { get; set; }

        /// <summary>
        /// One field per monitoring type, written only in Init; if the model reported the same type
        /// twice, the later info overwrites the field, though both rows stay in AllOams.
        /// </summary>
        private ICounterProperties portCounterProps;
        private ICounterProperties e1ServiceCounterProps;
        private ICounterProperties e1PortCounterProps;
        private ICounterProperties c3794PortCounterProps;
        private ICounterProperties serialPortCounterProps;
        private ICounterProperties c2W4WPortCounterProps;
        private ICounterProperties codirCardCounterProps;
        private ICounterProperties codirPortCounterProps;
        private ICounterProperties syncECounterProps;
        private ICounterProperties qosPolicerCounterProps;
        private ICounterProperties qosQueueCounterProps;
        private ICounterProperties cpuQosQueueCounterProps;
        private ICounterProperties hqosQueueCounterProps;
        private ICounterProperties serialEthernetServiceCounterProps;
        private ICounterProperties olSCounterProps;
        private ICounterProperties ieee1588CounterProps;
        private ICounterProperties healthMonitorMemoryStatusCounterProps;
        private ICounterProperties healthMonitorCPUStatusCounterProps;
        private ICounterProperties healthMonitorDiskStatusCounterProps;

        #endregion

        #region Constructor
        /// <summary>
        /// Init runs before Subscribe so that AllOams is complete before any model notification
        /// fans out over it.
        /// </summary>
        public CounterControlVM()
        {
            Init();
            Subscribe();
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Disposes the two current panels only on an explicit Dispose; IsDisposed makes a second
        /// call do nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (ItsConfigControlVM != null) ItsConfigControlVM.Dispose();
                    if (ItsMonitorControlVM != null) ItsMonitorControlVM.Dispose();
                }
                IsDisposed = true;
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Invokes each registered monitoring-info factory with no arguments and keeps the results
        /// that are MonitoringInfo. Each result becomes a row under its category heading; the
        /// headings and the optional export follow once every info has been seen.
        /// </summary>
        private void Init()
        {
            // Maps each monitoring description to its counter definition names for the CSV export;
            // it is filled only when AppExportEnabled is true.
            var dictTypeCntr = new Dictionary<string, List<string>>();
            AllOams = new ObservableCollection<OamRowTag>();
            AllOamsSelection = new ObservableCollection<OamRowTag>();
            // Category headings are built first so that each counter row can refer to its
            // heading's Id, but they are added to AllOams only after the loop.
            var portCounters = new OamRowTag(GuiTranslation.Translate("PORTCOUNTERS"), null);
            var debugCounters = new OamRowTag(GuiTranslation.Translate("TESTLOOPBACKCOUNTERS"), null);
            var serviceCounters = new OamRowTag(GuiTranslation.Translate("SERVICECOUNTERS"), null);
            var syncECounters = new OamRowTag(GuiTranslation.Translate("SYNCECOUNTERS"), null);
            var qosCounters = new OamRowTag(GuiTranslation.Translate("QOSCOUNTERS"), null);
            var ieee1588Counters = new OamRowTag(GuiTranslation.Translate("IEEE1588COUNTERS"), null);
            var healthMonitorCounters = new OamRowTag(GuiTranslation.Translate("HEALTHMONITOR"), null);

            // Each factory in GetMonitoringInfos is invoked with an empty argument array, and
            // results that are not MonitoringInfo are dropped by OfType.
            foreach (var monInfo in (from info in Statics.ItsIModel.GetMonitoringInfos() select info.Value.Invoke(new object[0])).OfType<MonitoringInfo>())
            {
                // Each case stores the info's counter properties in its field, adds a row under
                // the matching heading, and records the counter names for export. A type with no
                // case adds no row, but its resource dictionary is still merged below.
                switch (monInfo.MonitoringType)
                {
                    case MonitoringInfo.EnumMonitoringType.eMonitorPortCounters:
                        portCounterProps = monInfo.CounterProperties;
                        AllOams.Add(new OamRowTag(monInfo.MonitoringInfoDescription, portCounters.Id, portCounterProps));
                        if (Statics.ItsIModel.AppExportEnabled)
                        {
                            // Dictionary.Add throws if two infos share the same description, so
                            // descriptions must be unique whenever export is enabled.
                            dictTypeCntr.Add(monInfo.MonitoringInfoDescription, portCounterProps.GetCounterDefs());
                        }
                        break;
                    case MonitoringInfo.EnumMonitoringType.eMonitorE1Counters:
                        e1ServiceCounterProps = monInfo.CounterProperties;
                        AllOams.Add(new OamRowTag(monInfo.MonitoringInfoDescription, serviceCounters.Id, e1ServiceCounterProps));
                        if (Statics.ItsIModel.AppExportEnabled)
                        {
                            dictTypeCntr.Add(monInfo.MonitoringInfoDescription, e1ServiceCounterProps.GetCounterDefs());
                        }
                        break;
                    case MonitoringInfo.EnumMonitoringType.eMonitorSerialEthernetCounters:
                        serialEthernetServiceCounterProps = monInfo.CounterProperties;
                        AllOams.Add(new OamRowTag(monInfo.MonitoringInfoDescription, serviceCounters.Id, serialEthernetServiceCounterProps));
                        if (Statics.ItsIModel.AppExportEnabled)
                        {
                            dictTypeCntr.Add(monInfo.MonitoringInfoDescription, serialEthernetServiceCounterProps.GetCounterDefs());
                        }
                        break;
                    case MonitoringInfo.EnumMonitoringType.eMonitorE1T1DebugCounters:
                        e1PortCounterProps = monInfo.CounterProperties;
                        AllOams.Add(new OamRowTag(monInfo.MonitoringInfoDescription, debugCounters.Id, e1PortCounterProps));
                        if (Statics.ItsIModel.AppExportEnabled)
                        {
                            dictTypeCntr.Add(monInfo.MonitoringInfoDescription, e1PortCounterProps.GetCounterDefs());
                        }
                        break;
                    case MonitoringInfo.EnumMonitoringType.eMonitorC3794DebugCounters:
                        c3794PortCounterProps = monInfo.CounterProperties;
                        AllOams.Add(new OamRowTag(monInfo.MonitoringInfoDescription, debugCounters.Id, c3794PortCounterProps));
                        if (Statics.ItsIModel.AppExportEnabled)
                        {
                            dictTypeCntr.Add(monInfo.MonitoringInfoDescription, c3794PortCounterProps.GetCounterDefs());
                        }
                        break;
                    case MonitoringInfo.EnumMonitoringType.eMonitorOLSPortDebugCounters:
                        serialPortCounterProps = monInfo.CounterProperties;
                        AllOams.Add(new OamRowTag(monInfo.MonitoringInfoDescription, debugCounters.Id, serialPortCounterProps));
                        if (Statics.ItsIModel.AppExportEnabled)
                        {
                            dictTypeCntr.Add(monInfo.MonitoringInfoDescription, serialPortCounterProps.GetCounterDefs());
                        }
                        break;
                    case MonitoringInfo.EnumMonitoringType.eMonitor2W4WDebugCounters:
                        c2W4WPortCounterProps = monInfo.CounterProperties;
                        AllOams.Add(new OamRowTag(monInfo.MonitoringInfoDescription, debugCounters.Id, c2W4WPortCounterProps));
                        if (Statics.ItsIModel.AppExportEnabled)
                        {
                            dictTypeCntr.Add(monInfo.MonitoringInfoDescription, c2W4WPortCounterProps.GetCounterDefs());
                        }
                        break;
                    case MonitoringInfo.EnumMonitoringType.eMonitorCodirDebugCounters:
                        codirCardCounterProps = monInfo.CounterProperties;
                        AllOams.Add(new OamRowTag(monInfo.MonitoringInfoDescription, debugCounters.Id, codirCardCounterProps));
                        if (Statics.ItsIModel.AppExportEnabled)
                        {
                            dictTypeCntr.Add(monInfo.MonitoringInfoDescription, codirCardCounterProps.GetCounterDefs());
                        }
                        break;
                    case MonitoringInfo.EnumMonitoringType.eMonitorCodirPortDebugCounters:
                        codirPortCounterProps = monInfo.CounterProperties;
                        // Codir port debug counters are placed under the port counters heading
                        // rather than the debug heading.
                        AllOams.Add(new OamRowTag(monInfo.MonitoringInfoDescription, portCounters.Id, codirPortCounterProps));
                        if (Statics.ItsIModel.AppExportEnabled)
                        {
                            dictTypeCntr.Add(monInfo.MonitoringInfoDescription, codirPortCounterProps.GetCounterDefs());
                        }
                        break;
                    // This type is shown in the tree but adds nothing to the export dictionary.
                    case MonitoringInfo.EnumMonitoringType.eMonitorOLSDebugCounters:
                        olSCounterProps = monInfo.CounterProperties;
                        AllOams.Add(new OamRowTag(monInfo.MonitoringInfoDescription, debugCounters.Id, olSCounterProps));
                        break;

                    case MonitoringInfo.EnumMonitoringType.eMonitorSyncECounters:
                        syncECounterProps = monInfo.CounterProperties;
                        AllOams.Add(new OamRowTag(monInfo.MonitoringInfoDescription, syncECounters.Id, syncECounterProps));
                        if (Statics.ItsIModel.AppExportEnabled)
                        {
                            dictTypeCntr.Add(monInfo.MonitoringInfoDescription, syncECounterProps.GetCounterDefs());
                        }
                        break;

                    case MonitoringInfo.EnumMonitoringType.eMonitorQosPolicerCounters:
                        qosPolicerCounterProps = monInfo.CounterProperties;
                        AllOams.Add(new OamRowTag(monInfo.MonitoringInfoDescription, qosCounters.Id, qosPolicerCounterProps));
                        if (Statics.ItsIModel.AppExportEnabled)
                        {
                            dictTypeCntr.Add(monInfo.MonitoringInfoDescription, qosPolicerCounterProps.GetCounterDefs());
                        }
                        break;
                    case MonitoringInfo.EnumMonitoringType.eMonitorQosQueueCounters:
                        qosQueueCounterProps = monInfo.CounterProperties;
                        AllOams.Add(new OamRowTag(monInfo.MonitoringInfoDescription, qosCounters.Id, qosQueueCounterProps));
                        if (Statics.ItsIModel.AppExportEnabled)
                        {
                            dictTypeCntr.Add(monInfo.MonitoringInfoDescription, qosQueueCounterProps.GetCounterDefs());
                        }
                        break;
                    case MonitoringInfo.EnumMonitoringType.eMonitorCpuQosQueueCounters:
                        cpuQosQueueCounterProps = monInfo.CounterProperties;
                        AllOams.Add(new OamRowTag(monInfo.MonitoringInfoDescription, qosCounters.Id, cpuQosQueueCounterProps));
                        if (Statics.ItsIModel.AppExportEnabled)
                        {
                            dictTypeCntr.Add(monInfo.MonitoringInfoDescription, cpuQosQueueCounterProps.GetCounterDefs());
                        }
                        break;

                    case MonitoringInfo.EnumMonitoringType.eMonitorHQosQueueCounters:
                        hqosQueueCounterProps = monInfo.CounterProperties;
                        AllOams.Add(new OamRowTag(monInfo.MonitoringInfoDescription, qosCounters.Id, hqosQueueCounterProps));
                        if (Statics.ItsIModel.AppExportEnabled)
                        {
                            dictTypeCntr.Add(monInfo.MonitoringInfoDescription, hqosQueueCounterProps.GetCounterDefs());
                        }
                        break;
                    case MonitoringInfo.EnumMonitoringType.eMonitorIEEE1588Counters:
                        ieee1588CounterProps = monInfo.CounterProperties;
                        AllOams.Add(new OamRowTag(monInfo.MonitoringInfoDescription, ieee1588Counters.Id, ieee1588CounterProps));
                        if (Statics.ItsIModel.AppExportEnabled)
                        {
                            dictTypeCntr.Add(monInfo.MonitoringInfoDescription, ieee1588CounterProps.GetCounterDefs());
                        }
                        break;
                    case MonitoringInfo.EnumMonitoringType.eMonitorHealthMonitorMemoryStatusCounters:
                        healthMonitorMemoryStatusCounterProps = monInfo.CounterProperties;
                        AllOams.Add(new OamRowTag(monInfo.MonitoringInfoDescription, healthMonitorCounters.Id, healthMonitorMemoryStatusCounterProps));
                        if (Statics.ItsIModel.AppExportEnabled)
                        {
                            dictTypeCntr.Add(monInfo.MonitoringInfoDescription, healthMonitorMemoryStatusCounterProps.GetCounterDefs());
                        }
                        break;
                    case MonitoringInfo.EnumMonitoringType.eMonitorHealthMonitorCPUStatusCounters:
                        healthMonitorCPUStatusCounterProps = monInfo.CounterProperties;
                        AllOams.Add(new OamRowTag(monInfo.MonitoringInfoDescription, healthMonitorCounters.Id, healthMonitorCPUStatusCounterProps));
                        if (Statics.ItsIModel.AppExportEnabled)
                        {
                            dictTypeCntr.Add(monInfo.MonitoringInfoDescription, healthMonitorCPUStatusCounterProps.GetCounterDefs());
                        }
                        break;
                    case MonitoringInfo.EnumMonitoringType.eMonitorHealthMonitorDiskStatusCounters:
                        healthMonitorDiskStatusCounterProps = monInfo.CounterProperties;
                        AllOams.Add(new OamRowTag(monInfo.MonitoringInfoDescription, healthMonitorCounters.Id, healthMonitorDiskStatusCounterProps));
                        if (Statics.ItsIModel.AppExportEnabled)
                        {
                            dictTypeCntr.Add(monInfo.MonitoringInfoDescription, healthMonitorDiskStatusCounterProps.GetCounterDefs());
                        }
                        break;
                }
                // Merges every info's wizard resource dictionary into the application resources,
                // whatever its type, and skips dictionaries already merged so that repeated infos
                // do not add one twice.
                ResourceDictionary dict = Application.Current.Resources;
                if (!dict.MergedDictionaries.Contains(monInfo.WizardXamlResourceDict))
                {
                    dict.MergedDictionaries.Add(monInfo.WizardXamlResourceDict);
                }
            }
            // A heading is added only when some row has its Id as ParentId, so empty categories
            // never appear; headings end up after their children in the collection.
            if(AllOams.Any(oam => oam.ParentId == portCounters.Id)) AllOams.Add(portCounters);
            if (AllOams.Any(oam => oam.ParentId == debugCounters.Id)) AllOams.Add(debugCounters);
            if (AllOams.Any(oam => oam.ParentId == serviceCounters.Id)) AllOams.Add(serviceCounters);
            if (AllOams.Any(oam => oam.ParentId == syncECounters.Id)) AllOams.Add(syncECounters);
            if (AllOams.Any(oam => oam.ParentId == qosCounters.Id)) AllOams.Add(qosCounters);
            if (AllOams.Any(oam => oam.ParentId == ieee1588Counters.Id)) AllOams.Add(ieee1588Counters);
            if (AllOams.Any(oam => oam.ParentId == healthMonitorCounters.Id)) AllOams.Add(healthMonitorCounters);

            // With export enabled but no exportable types found, no file is written and no message
            // is shown.
            if (Statics.ItsIModel.AppExportEnabled && dictTypeCntr.Count != 0)
            {
                Export(dictTypeCntr);
            }
        }

        /// <summary>
        /// Writes the CSV next to the install folder and reports the outcome in a message box over
        /// the main window, either the error or the full path written.
        /// </summary>
        private void Export(Dictionary<string, List<string>> entries)
        {
            var path = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            // Drops the last folder of the executable's directory. For example, C:\App\bin becomes
            // C:\App, and the file goes to C:\App\Logging\System Logging\Performance_Counters.csv.
            // With no backslash the path is left unchanged.
            int bin = path.LastIndexOf("\\", StringComparison.Ordinal);
            if (bin != -1)
            {
                path = path.Remove(bin);
            }

            var fileName = path + @"\Logging\System Logging\" + "Performance_Counters" + ".csv";
            // Returns early on failure so only one message box is shown; SaveVersionTreeAsCsv has
            // already logged the exception.
            if (!SaveVersionTreeAsCsv(fileName, entries))
            {
                DXMessageBox.Show(Application.Current.MainWindow, "Failed to save the CSV file",
                    GuiTranslation.Translate("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            DXMessageBox.Show(Application.Current.MainWindow, string.Format("Performance counters exported to {0}", fileName),
                GuiTranslation.Translate("Success"), MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Builds every line in memory and then writes them all, returning true on success and
        /// false after logging any exception thrown while opening or writing the file.
        /// </summary>
        private bool SaveVersionTreeAsCsv(string fileName, Dictionary<string, List<string>> entries)
        {
            var list = new List<string>();
            var uniqueHeaders = new HashSet<string>();

            // The header row has two columns; the trailing spaces are part of the header text.
            var text = "Counter Type ";
            list.Add(text);
            uniqueHeaders.Add(text);

            text = "Counter ";
            list.Add(text);
            uniqueHeaders.Add(text);

            var fileContents = new List<string>();
            var line = CsvHandling.BuildCsvLine(list);
            fileContents.Add(line);

            // Each type produces one row with its name in the first column, then one row per
            // counter with the name in the second column. For example, a type Port with counters
            // Rx and Tx gives three rows after the header: Port, then Rx, then Tx.
            foreach (var typeVals in entries)
            {
                var columns = new List<string> { typeVals.Key, " " };
                line = CsvHandling.BuildCsvLine(columns);
                fileContents.Add(line);
                foreach (var val in typeVals.Value)
                {
                    // The same list is reused for every counter row; this is safe because each
                    // line is built before the list is cleared.
                    columns.Clear();
                    columns.Add(" ");
                    columns.Add(val);
                    line = CsvHandling.BuildCsvLine(columns);
                    fileContents.Add(line);
                }
            }

            try
            {
                // FileMode.Create overwrites any earlier export, and FileShare.None keeps other
                // processes from opening the file while it is written.
                using (var fstream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    using (var streamWriter = new StreamWriter(fstream))
                    {
                        foreach (var contents in fileContents)
                        {
                            streamWriter.WriteLine(contents);
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                // Any failure, such as a missing Logging folder or a file locked by another
                // program, ends here and makes the method return false.
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "DownLoadVM :: SaveVersionTreeAsCsv - Exception: " + e);
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Bound by the view; refreshes the counters of the first selected row.
        /// </summary>
        public ICommand RefreshCommand
        {
            get { return refreshCommand ?? (refreshCommand = new RelayCommand(Refresh)); }
        }

        /// <summary>
        /// Does nothing when nothing is selected or the first selected row has no counter
        /// properties.
        /// </summary>
        void Refresh()
        {
            if (GetSelectedOamRowTag != null)
            {
                if (GetSelectedOamRowTag.CounterProperties != null) GetSelectedOamRowTag.CounterProperties.RefreshCounters();
            }
        }

        /// <summary>
        /// The command's availability comes from CanClear, so the bound control is disabled unless
        /// the selected row allows clearing.
        /// </summary>
        public ICommand ClearCommand
        {
            get { return clearCommand ?? (clearCommand = new RelayCommand(Clear, CanClear)); }
        }

        /// <summary>
        /// Returns the selected row's CanClearCounters flag, or false when nothing is selected or
        /// the row has no counter properties.
        /// </summary>
        bool CanClear()
        {
            if (GetSelectedOamRowTag != null)
            {
                if (GetSelectedOamRowTag.CounterProperties != null)
                    return GetSelectedOamRowTag.CounterProperties.CanClearCounters;
            }
            return false;
        }

        /// <summary>
        /// Checks only that a row is selected; the null-properties case is screened out by
        /// CanClear, which reports false for such rows.
        /// </summary>
        void Clear()
        {
            if (GetSelectedOamRowTag != null)
                GetSelectedOamRowTag.CounterProperties.ClearCounters();
        }

        /// <summary>
        /// Returns the first selected row, or null for an empty selection; other selected rows are
        /// ignored by Refresh and Clear.
        /// </summary>
        private OamRowTag GetSelectedOamRowTag
        {
            get
            {
                if (AllOamsSelection.Count <= 0)
                    return null;
                var selOam = AllOamsSelection[0];
                return selOam;
            }
        }

        private ICommand oamTreeGridSelectionChangedCommand;
        /// <summary>
        /// Bound to the tree grid's selection change and rebuilds the shown panels from
        /// AllOamsSelection.
        /// </summary>
        public ICommand OamTreeGridSelectionChangedCommand
        {
            get
            {
                return oamTreeGridSelectionChangedCommand ?? (oamTreeGridSelectionChangedCommand = new RelayCommand(OamTreeGridSelectionChanged));
            }
        }

        /// <summary>
        /// Shows panels only when exactly one row is selected, it has counter properties, and its
        /// MonitorPart list is non-empty; otherwise both panels are set to null.
        /// </summary>
        private void OamTreeGridSelectionChanged()
        {
            if (AllOamsSelection.Count != 1 || AllOamsSelection[0].CounterProperties == null || AllOamsSelection[0].CounterProperties.MonitorPart.Count == 0)
            {
                ItsConfigControlVM = null;
                ItsMonitorControlVM = null;
                return;
            }
            var uiCntr = 0;
            // The controls are created with the current Mode before ConfigPart and MonitorPart are
            // read, so the properties pick up the freshly built panels.
            AllOamsSelection[0].CounterProperties.CreateConfigAndMonitorControl(Mode);
            ItsConfigControlVM = AllOamsSelection[0].CounterProperties.ConfigPart;
            // uiCntr is always 0 here, so only the first monitor part is shown.
            ItsMonitorControlVM = AllOamsSelection[0].CounterProperties.MonitorPart[uiCntr];
        }

        /// <summary>
        /// Tells every row's counter properties that the mini app closed, then disposes this view
        /// model, which disposes the current panels.
        /// </summary>
        public void MiniAppClosed()
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "MiniAppClosed");
            foreach (var oam in AllOams)
                if (oam.CounterProperties != null)
                    oam.CounterProperties.MiniAppClosed();
            Dispose();
        }

        /// <summary>
        /// Model notifications can arrive on any thread. Off the UI thread the work is queued
        /// asynchronously on the dispatcher with the element's parent and the element, and the
        /// method returns at once. On the UI thread it runs directly.
        /// </summary>
        public void ElementUpdated(IElement element)
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateElementDelegate(UpdateElement), element.Parent, new object[] { element });
                return;
            }
            UpdateElement(element.Parent, element);
        }

        /// <summary>
        /// The queued delegate binds to the two-argument ElementNameChanged overload, since that is
        /// the one matching its signature, so the work is not queued again.
        /// </summary>
        public void ElementNameChanged(IElement element)
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ElementNameChangedDelegate(ElementNameChanged), element.Parent, new object[] { element });
                return;
            }
            ElementNameChanged(element.Parent, element);
        }

        /// <summary>
        /// Same thread handling as ElementUpdated; the child list is passed as the second
        /// dispatcher argument.
        /// </summary>
        public void ElementsAdded(IElement parentElement, IList<IElement> childElements)
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new AddElementsDelegate(AddElements), parentElement, new object[] { childElements });
                return;
            }
            AddElements(parentElement, childElements);
        }

        public void ElementsDeleted(IElement parentElement, IList<IElement> childElements)
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DeleteElementsDelegate(DeleteElements), parentElement, new object[] { childElements });
                return;
            }
            DeleteElements(parentElement, childElements);
        }

        /// <summary>
        /// Registers for the configured model, the nm and nc element profiles, and state changes;
        /// UnSubscribe removes the same four registrations.
        /// </summary>
        public void Subscribe()
        {
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.ConfiguredModel, this);
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.nmElements, this);
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.ncElements, this);
            Statics.ItsIModel.SubscribeStateChanges(this);
        }

        /// <summary>
        /// Mirrors Subscribe registration for registration.
        /// </summary>
        public void UnSubscribe()
        {
            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.ConfiguredModel, this);
            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.nmElements, this);
            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.ncElements, this);
            Statics.ItsIModel.UnsubscribeStateChanges(this);
        }

        /// <summary>
        /// Part of IViewModelUpdate; log lines have no use in this view model and are ignored.
        /// </summary>
        public void AddLogLine(string time, string user, string address, string text)
        {
        }

        /// <summary>
        /// Runs on the UI thread; forwards the change to every row that has counter properties,
        /// each of which decides whether it concerns it.
        /// </summary>
        public void UpdateElement(IElement parentElement, IElement childElement)
        {
            foreach (var oam in AllOams)
                if (oam.CounterProperties != null)
                    oam.CounterProperties.UpdateElement(parentElement, childElement);
        }

        public void ElementNameChanged(IElement parentElement, IElement childElement)
        {
            foreach (var oam in AllOams)
                if (oam.CounterProperties != null)
                    oam.CounterProperties.ElementNameChanged(parentElement, childElement);
        }

        /// <summary>
        /// Forwards each added child separately, so every row sees one AddElement call per child in
        /// list order.
        /// </summary>
        private void AddElements(IElement parentElement, IList<IElement> childElements)
        {
            foreach (var childElement in childElements)
                foreach (var oam in AllOams)
                    if (oam.CounterProperties != null)
                        oam.CounterProperties.AddElement(parentElement, childElement);
        }

        /// <summary>
        /// Forwards each removed child separately to every row with counter properties, in list
        /// order.
        /// </summary>
        private void DeleteElements(IElement parentElement, IList<IElement> childElements)
        {
            foreach (var childElement in childElements)
                foreach (var oam in AllOams)
                    if (oam.CounterProperties != null)
                        oam.CounterProperties.DeleteElement(parentElement, childElement);
        }

        /// <summary>
        /// Typed signatures that Dispatcher.BeginInvoke needs in order to marshal the model
        /// callbacks onto the UI thread.
        /// </summary>
        private delegate void AddElementsDelegate(IElement parent, IList<IElement> childs);
        private delegate void DeleteElementsDelegate(IElement parent, IList<IElement> childs);
        private delegate void ElementNameChangedDelegate(IElement parent, IElement child);
        private delegate void UpdateElementDelegate(IElement parent, IElement child);
    }
}
