/*
 * Backs a MAC monitor view that lists the configured XTran nodes and, when one is picked, shows
 * the MAC table currently measured on that node. Picking a node goes through NodeRowFollowMe,
 * which sets elementFollowMe and starts a BackgroundWorker. The worker sends wizard step 4 for
 * that node and keeps the returned wizard data. When the worker completes, that data is turned
 * into MacRowDAO rows. While a fetch runs, BusyIndicatorIsBusy blocks new selections. Every change
 * to the MAC list raises NumberOfMacAddress so the count label refreshes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Collections.ObjectModel;
using System.Windows;

using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia;
using BELROBEX.GUIModel;
using BELROBEX.XtranMacTable.NetworkConfigurator.Wizard;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using System.ComponentModel;


namespace BELROBEX.Gui.WizardMacLimit
{
    /// <summary>
    /// One display row of the MAC table, filled from the first four columns of a measured DataRow.
    /// </summary>
    public class MacRowDAO
    {
        public string ServiceAddress
        {
            get;
            set;
        }
        public string Mac
        {
            get;
            set;
        }
        public string SourceAddress
        {
            get;
            set;
        }
        public string SourceNode
        {
            get;
            set;
        }
    }

    public class MacMonitorViewModel : BaseControl
    {
        // Collections used by the MVVM UI of the MacMonitorMvvmView
        public ObservableCollection<ElementRowTag> NodeSelectionElements { get; private set; }
        public ObservableCollection<ElementRowTag> NodeSelectionElementsSelection { get; set; }

        /// <summary>
        /// Cleared before each fetch and refilled only when the fetch succeeds.
        /// </summary>
        public ObservableCollection<MacRowDAO> MacSelectionElements { get; private set; }
        public ObservableCollection<MacRowDAO> MacSelectionElementsSelection { get; set; }

        // Following UI elements
        private IElement elementFollowMe = null;
        private ElementRowTag nodeRowFollowMe = null;
        /// <summary>
        /// Maps each listed node to its row. It is rebuilt by FillNodeTable, and a node's MAC table
        /// is fetched only if that node is a key here.
        /// </summary>
        private readonly Dictionary<IElement, ElementRowTag> elementRowTag = new Dictionary<IElement, ElementRowTag>();
        private WCFWizardData wizardData;

        public ElementRowTag NodeRowFollowMe 
        {
            get
            {
                return nodeRowFollowMe;
            }
            set
            {
                // A selection made during a fetch is dropped so that two workers never run at
                // once.
                if(busyIndicatorIsBusy)
                {
                    // current wizard step isn't finished - will be ignored
                    NodeSelectionElementsSelection.Clear();
                    return;
                }
                nodeRowFollowMe = value;
                // A null value leaves elementFollowMe unchanged. If a node was followed before,
                // its table is fetched again below.
                if (nodeRowFollowMe != null)
                {
                    ElementFollowMe(nodeRowFollowMe.ItsElement);
                }
                if (elementFollowMe == null)
                {
                    // empty after node selection => prev selection is besides the elementRowTag
                    ClearMacTable();
                }
                else
                {
                    if (elementRowTag.ContainsKey(elementFollowMe))
                    {
                        FillMacTable();
                    }
                }
                // The selection collection is emptied after every handled pick, so the same node
                // can be picked again to refresh.
                NodeSelectionElementsSelection.Clear();
            }
        }

        public MacMonitorViewModel(WCFWizardData wizardData)
        {
            this.wizardData = wizardData;
            // The collections must exist before FillNodeTable adds rows to them.
            InitTables();
            FillNodeTable();
        }
        protected override void OnDispose() 
        {}

        private void InitTables()
        {
            this.NodeSelectionElements = new ObservableCollection<ElementRowTag>();
            this.NodeSelectionElementsSelection = new ObservableCollection<ElementRowTag>();
            this.MacSelectionElements = new ObservableCollection<MacRowDAO>();
            this.MacSelectionElementsSelection = new ObservableCollection<MacRowDAO>();
        }

        private void FillNodeTable()
        {
            // Only nodes whose family is XTran are listed.
            var nodes = Statics.ItsIModel.GetConfiguredNodes().Where(n => n.ElementFamilyType == ElementFamilyType.XTran);
            this.elementRowTag.Clear();
            foreach (IElement node in nodes)
            {
                ElementRowTag ert = new ElementRowTag(node, null, false, false, "", "");
                NodeSelectionElements.Add(ert);
                // Dictionary.Add throws if GetConfiguredNodes yields the same element twice.
                this.elementRowTag.Add(node, ert);
            }
        }

        private void ClearMacTable()
        {
            MacSelectionElements.Clear();
            OnPropertyChanged("NumberOfMacAddress");
        }

        private void FillMacTable()
        {
            // The old rows are removed first, so on failure the count reads 0.
            ClearMacTable();

            if(elementFollowMe == null)
            {
                return;
            }

            // start call and busy indicating
            BusyIndicatorIsBusy = true;
            // The translated text is padded with six spaces on each side for display.
            BusyIndicatorBusyContent = "      " + GuiTranslation.Translate("DownloadMiniAppStartWait", ModuleType.MainApp) + "      ";

            BackgroundWorker bgWorker = new BackgroundWorker();
            bgWorker.WorkerSupportsCancellation = true;
            bgWorker.DoWork += BWRetrieveCurrentMacTable;
            bgWorker.RunWorkerCompleted += this.BgWorkerStartRedundancy_RunWorkerCompleted;
            bgWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the worker thread. It starts from the current wizardData, points it at the
        /// followed node and requests step 4.
        /// </summary>
        private void BWRetrieveCurrentMacTable(object sender, DoWorkEventArgs e)
        {
            MethodResult result;
            XtranMacTableWizardDataHandler dataHandler = new XtranMacTableWizardDataHandler();
            dataHandler.LoadWizardData(this.wizardData);

            dataHandler.NodeAddress = this.elementFollowMe.ElementAddress;
            dataHandler.WizardData.WizardStep = 4;
            WCFWizardData wizardData = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out result);
            // The MethodResult is passed to the completion handler, which decides between the
            // error branch and the fill branch.
            e.Result = result;
            if (!result.Success)
            {
                return;
            }
            // Only a successful step replaces the shared wizardData. The completion handler reads
            // its table from here.
            this.wizardData = wizardData;
            // load new data in service page after reload
            dataHandler.LoadWizardData(wizardData);
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that called RunWorkerAsync, which here is the
        /// UI thread, so the collections can be changed directly.
        /// </summary>
        private void BgWorkerStartRedundancy_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BusyIndicatorBusyContent = string.Empty;
            // The busy flag is cleared first, so node selection works again after success, an
            // exception or a failed result.
            BusyIndicatorIsBusy = false;

            // e.Error holds an exception thrown inside BWRetrieveCurrentMacTable. The table stays
            // empty and only a warning is logged.
            if (e.Error != null)
            {
                OnPropertyChanged("NumberOfMacAddress");
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "Service Wizard RetrieveCurrentMacTable step failure: {0}.", e.Error.Message);
                return;
            }

            MethodResult result = e.Result as MethodResult;
            // A null result (not a MethodResult) falls through to the fill branch.
            if (result != null && !result.Success)
            {
                OnPropertyChanged("NumberOfMacAddress");
                // show error message
                ShowError error = new ShowError(result, "");
                error.Show(true);

                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "Service Wizard RetrieveCurrentMacTable step failure: {0}.", result.Errors[0].ErrorText);
            }
            else
            {
                XtranMacTableWizardDataHandler dataHandler = new XtranMacTableWizardDataHandler();
                dataHandler.LoadWizardData(this.wizardData);

                // Columns map by position: 0 to ServiceAddress, 1 to Mac, 2 to SourceAddress, 3 to
                // SourceNode.
                foreach (DataRow row in dataHandler.CurrentMeasuredMacTable.Rows)
                {
                    MacRowDAO dao = new MacRowDAO
                    {
                        ServiceAddress = row[0].ToString(),
                        Mac = row[1].ToString(),
                        SourceAddress = row[2].ToString(),
                        SourceNode = row[3].ToString(),
                    };
                    this.MacSelectionElements.Add(dao);
                }
                OnPropertyChanged("NumberOfMacAddress");
            }
        }

        // Auto selection following selections in automation
        private void ElementFollowMe(IElement element)
        {
            if (element == null)
            {
                return;
            }
            // The followed element becomes whatever the element's own ElementFollowMe returns,
            // given the previous element and the row map.
            elementFollowMe = element.ElementFollowMe(elementFollowMe, elementRowTag, true);
        }

        private void ClearElementFollowMe() 
        {
            if (this.elementFollowMe == null)
            {
                return;
            }
            this.elementFollowMe.ClearElementFollowMe(this.elementRowTag);
            this.elementFollowMe = null;
        }

        public string NumberOfMacAddress
        {
            get
            {
                // Formats as "translated label: count". For example, 12 rows give "label: 12".
                return string.Format("{0}: {1}",GuiTranslation.Translate("MacMonitorNrMacContent", ModuleType.Wizard), this.MacSelectionElements.Count);
            }
        }

        private bool busyIndicatorIsBusy = false;
        public bool BusyIndicatorIsBusy
        {
            get
            {
                return this.busyIndicatorIsBusy;
            }
            set
            {
                // Notification is raised on every set, even when the value does not change.
                this.busyIndicatorIsBusy = value;
                OnPropertyChanged("BusyIndicatorIsBusy");
            }
        }

        private string busyIndicatorBusyContent = string.Empty;

        public string BusyIndicatorBusyContent
        {
            get
            {
                return this.busyIndicatorBusyContent;
            }
            set
            {
                this.busyIndicatorBusyContent = value;
                OnPropertyChanged("BusyIndicatorBusyContent");
            }
        }
    }
}
