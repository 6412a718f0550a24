/*
 * Lists XTran-family equipment from the loaded model as rows, lets the user download log files for
 * the selected rows, and then fetches each row's log download status from the server. Rows live in
 * AllElements, and equipmentRowTag maps each element to its row. FillTables builds the rows at
 * construction and again on ModelLoaded, and model callbacks add, remove or rename rows on the WPF
 * dispatcher thread. ServersStopped empties every collection. The download command runs a
 * background worker, and on success RefreshDownLoadResult writes a status and a time onto the
 * matching rows, with NodesInTableView deciding which selection collection counts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using GalaSoft.MvvmLight.Command;

using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;

using ErrorCode = BELROBEX.Common.ErrorCode;

namespace BELROBEX.EvveLia
{
    public class ModuleLogInfoToolViewModel : AdvancedToolViewModel, IViewModelUpdate
    {
        public override string Name
        {
            get
            {
                return GuiTranslation.Translate("AVModuleLogInfoToolName", ModuleType.MainApp);
            }
        }

        public override string Description
        {
            get
            {
                return GuiTranslation.Translate("AVModuleLogInfoDescription", ModuleType.MainApp);
            }
        }

        /// <summary>
        /// Rows bound to the view. Apart from the clear on server stop, only TableAddElement and
        /// TableRemoveElement change it, and each does so together with equipmentRowTag.
        /// </summary>
        public ObservableCollection<OverviewNodeAdvancedRowTag> AllElements { get; private set; }

        /// <summary>
        /// Selection in the list presentation. GetSelectedElements reads it when NodesInTableView
        /// is false, and CanRefreshDownLoadResult reads it in either presentation.
        /// </summary>
        public ObservableCollection<OverviewNodeAdvancedRowTag> AllElementsSelection { get; set; }

        /// <summary>
        /// Selection in the table presentation, read by GetSelectedElements when NodesInTableView
        /// is true.
        /// </summary>
        public ObservableCollection<OverviewNodeAdvancedRowTag> AllElementsInTableViewSelection { get; set; }

        private bool nodesInTableView;

        public bool NodesInTableView
        {
            get
            {
                return this.nodesInTableView;
            }

            set
            {
                this.nodesInTableView = value;
                OnPropertyChanged("NodesInTableView");
            }
        }

        /// <summary>
        /// One row per element, keyed by the element object itself. It keeps out duplicates when
        /// FillTables or AddElements meets an element already shown, and lets updates and removals
        /// find a row without scanning AllElements.
        /// </summary>
        private readonly Dictionary<IElement, OverviewNodeAdvancedRowTag> equipmentRowTag = new Dictionary<IElement, OverviewNodeAdvancedRowTag>();

        public ModuleLogInfoToolViewModel()
        {
            this.AllElements = new ObservableCollection<OverviewNodeAdvancedRowTag>();
            this.AllElementsSelection = new ObservableCollection<OverviewNodeAdvancedRowTag>();
            this.AllElementsInTableViewSelection = new ObservableCollection<OverviewNodeAdvancedRowTag>();
            // The collections must exist before FillTables adds to AllElements. FillTables and
            // Subscribe both return at once when no model is loaded yet, and OnModelLoaded then
            // does the same work later.
            FillTables();
            Subscribe();
            Statics.ModelLoaded += OnModelLoaded;
            Statics.ServersStopped += OnServersStopped;
        }

        protected override void OnDispose()
        {
            Statics.ModelLoaded -= OnModelLoaded;
            Statics.ServersStopped -= OnServersStopped;
            base.OnDispose();
        }

        private void OnModelLoaded(object sender, EventArgs e)
        {
            FillTables();
            Subscribe();
        }

        private void OnServersStopped(object sender, EventArgs e)
        {
            // The dictionary must be cleared along with the rows, or the ContainsKey check in
            // TableAddElement would skip these elements when the next model load refills the
            // table.
            this.AllElementsSelection.Clear();
            this.AllElementsInTableViewSelection.Clear();
            this.AllElements.Clear();
            this.equipmentRowTag.Clear();
        }

        private ICommand downLoadLogPageCommand;
        public ICommand DownLoadLogPageCommand
        {
            // Created once on first read and cached. Its can-execute test reads the selection
            // again each time it is evaluated.
            get { return this.downLoadLogPageCommand ?? (this.downLoadLogPageCommand = new RelayCommand(DownloadLogFiles, () => { return CanDownLoadLogFile; })); }               
        }

        private bool CanDownLoadLogFile
        {
            get
            {
                var selectedEl = GetSelectedElements();
                // True only when at least one element is selected and every selected element
                // reports a log file. An empty selection gives false rather than the true that All
                // returns for an empty sequence.
                if (selectedEl.Count > 0)
                    return selectedEl.All(el => el.HasLogFileToDownload);
                return false;
            }
        }

        private void DownloadLogFiles()
        {
            // Filtered again because Execute can be invoked without the can-execute test being
            // checked. When nothing is left, no worker is started.
            var selectedEl = GetSelectedElements().Where(e => e.HasLogFileToDownload).ToList();
            if (selectedEl.Count > 0)
            {
                BWDownloadLogFiles bwDownloadLogFiles = new BWDownloadLogFiles(selectedEl);
                // The handler is attached before the worker starts, so its completion cannot be
                // missed.
                bwDownloadLogFiles.BwDoneEvent += BwDownloadLogFiles_BwDoneEvent;
                bwDownloadLogFiles.RunWorkerAsync();
            }
        }

        private void BwDownloadLogFiles_BwDoneEvent(object sender, EventArgs e)
        {
            var result = e as BWResultEventArgs;
            // Event args of any other type are ignored, and nothing is reported.
            if (result != null)
            {
                if (!result.Result.Success)
                {
                    // The translated error texts are appended back to back with no separator,
                    // giving one output message for all error codes.
                    StringBuilder errorStr = new StringBuilder();
                    foreach(ErrorCode errorCode in result.Result.ErrorCodes)
                    {
                        errorStr.Append(GuiTranslation.Translate(errorCode.ErrorText));
                    }

                    AddOutputMessage(errorStr.ToString());
                    return;
                }

                AddOutputMessage(GuiTranslation.Translate("Success. ") + string.Format(GuiTranslation.Translate("AVDownloadSuccessText", ModuleType.MainApp), "Logs"));                
                // The status refresh uses the selection as it stands when the worker finishes, not
                // the list that was handed to the worker.
                RefreshDownLoadResult();
            }
        }

        private ICommand refreshDownLoadResultPageCommand;
        public ICommand RefreshDownLoadResultPageCommand
        {
            get { return this.refreshDownLoadResultPageCommand ?? 
                (this.refreshDownLoadResultPageCommand = new RelayCommand(RefreshDownLoadResult, () => { return CanRefreshDownLoadResult; })); }
        }

        private bool CanRefreshDownLoadResult
        {
            get
            {
                // Unlike GetSelectedElements, this reads the list selection whatever
                // NodesInTableView says. An empty selection gives false.
                if (AllElementsSelection.Count <= 0)
                    return false;

                foreach (var otRowTag in AllElementsSelection)
                {
                    if (!otRowTag.ItsElement.HasLogFileToDownload)
                        return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Only selected elements of the active view that have a log file are sent to the server. If none
        /// qualify, the server is not called.
        /// </summary>
        public void RefreshDownLoadResult()
        {
            List<Address> addressList = new List<Address>();

            foreach (var selectedElement in GetSelectedElements())
            {
                if (selectedElement.HasLogFileToDownload)
                    addressList.Add(selectedElement.ElementAddress);
            }

            // With no qualifying selection the server is never queried and no row changes.
            if (addressList.Count > 0)
            {
                MethodResult methodResult;
                // The results are keyed by address, so each entry is mapped back to its row
                // through FindRowTag. Entries with no matching row are skipped, and when
                // methodResult fails no row changes.
                Dictionary<Address, string> downloadResults = Statics.ItsIModel.IWCF_IM.GetLogfileResults(addressList, Statics.UserCookie, out methodResult);

                if (methodResult.Success)
                {
                    foreach (var elDownloadResItem in downloadResults)
                    {
                        var otRowTag = FindRowTag(elDownloadResItem.Key);
                        if (otRowTag != null)
                        {
                            // Each row gets the local time of this call, formatted with the
                            // invariant culture so the text does not vary with the user's regional
                            // settings.
                            otRowTag.LogResultDownloadTimeStamp = DateTime.Now.ToString(CultureInfo.InvariantCulture);
                            otRowTag.LogResultDownloadStatus = elDownloadResItem.Value;
                        }
                    }
                }
            }
        }

        private OverviewNodeAdvancedRowTag FindRowTag(Address elAddress)
        {
            // The dictionary is keyed by element, not by address, so this is a linear scan that
            // compares addresses with Equals. It returns the first match, or null when no row has
            // that address.
            foreach (KeyValuePair<IElement, OverviewNodeAdvancedRowTag> pair in equipmentRowTag)
            {
                if ((pair.Key.ElementAddress).Equals(elAddress))
                {
                    return pair.Value;
                }
            }

            return null;
        }

        private ICommand groupingCommand;
        public ICommand GroupingCommand
        {
            get { return this.groupingCommand ?? (this.groupingCommand = new RelayCommand(GroupNode)); }
        }

        private void GroupNode()
        {
            // Going through the property setter raises PropertyChanged so the view switches
            // presentation, and GetSelectedElements switches source at the same time.
            this.NodesInTableView = !this.NodesInTableView;
        }

        /// <summary>
        /// Return selected elements from table, depend on table view or list
        /// </summary>
        public List<IElement> GetSelectedElements()
        {
            // A new list on each call, so callers cannot change the selections through it. It is
            // empty when nothing is selected.
            List<IElement> selection = new List<IElement>();

            if (NodesInTableView)
            {
                foreach (OverviewNodeAdvancedRowTag rowItem in AllElementsInTableViewSelection)
                {
                    selection.Add(rowItem.ItsElement);
                }
            }
            else
            {
                foreach (OverviewNodeAdvancedRowTag rowItem in AllElementsSelection)
                {
                    selection.Add(rowItem.ItsElement);
                }
            }

            return selection;
        }

        private void FillTables()
        {
            if (Statics.ItsIModelIsNull)
                return;

            MethodResult result = MethodResult.OK;
            foreach (var xtranNode in Statics.ItsIModel.GetConfiguredXtranNodes())
            {
                // Each configured node is added under its own parent, and its children under the
                // node. TableAddElement drops anything that is not XTran family, so a child shows
                // only if it is XTran family as well.
                TableAddElement(xtranNode, xtranNode.Parent);

                foreach (var device in xtranNode.GetListChildren(ref result))
                {
                    TableAddElement(device, xtranNode);
                }
            }
        }

        private void TableAddElement(IElement element, IElement parent)
        {
            //Check if element already there
            if (equipmentRowTag.ContainsKey(element))
                return;

            //Add only Devices to device info list.
            if (element.ElementFamilyType != ElementFamilyType.XTran)
                return;

            var otRowTag = new OverviewNodeAdvancedRowTag(element, parent);
            // The row is added to the bound collection and to the map together, so both always
            // hold the same rows.
            AllElements.Add(otRowTag);
            this.equipmentRowTag.Add(element, otRowTag);
        }

        private void TableRemoveElement(IElement element)
        {
            // Removing an element that has no row does nothing. The row is taken from the bound
            // collection before its key is dropped, because that lookup needs the key.
            if (!this.equipmentRowTag.ContainsKey(element))
                return;

            AllElements.Remove(this.equipmentRowTag[element]);
            this.equipmentRowTag.Remove(element);
        }

        public void ElementUpdated(IElement element)
        {
            // Model callbacks can arrive on any thread, but the rows are bound WPF collections.
            // Off the UI thread the work is queued with BeginInvoke and this method returns before
            // it runs, and on the dispatcher thread it runs at once. BeginInvoke passes its third
            // argument first, so element.Parent and element arrive as parent and child.
            if (System.Windows.Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                    new UpdateElementDelegate(UpdateElement), element.Parent, new object[] { element });
            }
            else
            {
                UpdateElement(element.Parent, element);
            }
        }

        public void ElementNameChanged(IElement element)
        {
            if (System.Windows.Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                // The delegate type has two parameters, so it binds to the two-argument
                // ElementNameChanged overload below and not back to this method.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                    new ElementNameChangedDelegate(ElementNameChanged), element.Parent, new object[] { element });
            }
            else
            {
                ElementNameChanged(element.Parent, element);
            }
        }

        public void ElementsAdded(IElement parentElement, IList<IElement> childElements)
        {
            if (System.Windows.Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                // The same list object is handed to the queued call, which reads it only when the
                // dispatcher runs it.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                    new AddElementsDelegate(AddElements), parentElement, new object[] { childElements });
            }
            else
            {
                AddElements(parentElement, childElements);
            }
        }

        public void ElementsDeleted(IElement parentElement, IList<IElement> childElements)
        {
            if (System.Windows.Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                    new DeleteElementsDelegate(DeleteElements), parentElement, new object[] { childElements });
            }
            else
            {
                DeleteElements(parentElement, childElements);
            }
        }

        public void Subscribe()
        {
            if (Statics.ItsIModelIsNull)
                return;

            // Registers for the ConfiguredModel and Logging profiles and for state changes.
            // UnSubscribe reverses the same three calls.
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.ConfiguredModel, this);
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.Logging, this);

            Statics.ItsIModel.SubscribeStateChanges(this);
        }

        public void UnSubscribe()
        {
            if (Statics.ItsIModelIsNull)
                return;

            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.ConfiguredModel, this);
            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.Logging, this);
            Statics.ItsIModel.UnsubscribeStateChanges(this);
        }

        public void AddLogLine(string time, string user, string address, string text)
        {
            
        }

        public void UpdateElement(IElement parentElement, IElement childElement)
        {
            // Only node-address elements that already have a row get their display name refreshed,
            // and any other element is ignored.
            if (childElement.ElementAddress.AddressType == AddressType.NodeAddress)
            {
                if (this.equipmentRowTag.ContainsKey(childElement))
                {
                    this.equipmentRowTag[childElement].UpdateElementDisplayName();
                }
            }
        }

        public void ElementNameChanged(IElement parentElement, IElement childElement)
        {
            if (childElement.ElementAddress.AddressType == AddressType.NodeAddress)
            {
                if (this.equipmentRowTag.ContainsKey(childElement))
                {
                    this.equipmentRowTag[childElement].UpdateElementDisplayName();
                }
            }
        }

        private delegate void AddElementsDelegate(IElement parent, IList<IElement> childs);
        private void AddElements(IElement parentElement, IList<IElement> childElements)
        {
            //Add elements that are a child that should be shown in the list of equipments.            
            foreach (var element in childElements)
            {
                // Only node-address children reach TableAddElement, which further requires XTran
                // family and no existing row.
                switch (element.ElementAddress.AddressType)
                {
                    case AddressType.NodeAddress:
                        TableAddElement(element, parentElement);
                        break;
                        TableAddElement(element, parentElement);
                        break;
                }
            }
        }

        private delegate void DeleteElementsDelegate(IElement parent, IList<IElement> childs);
        private void DeleteElements(IElement parentElement, IList<IElement> childElements)
        {
            //Delete elements that are a child that should be shown in the list of equipments.            
            foreach (var element in childElements)
            {
                // Only node-address children are passed on, and any of them without a row is left
                // alone by TableRemoveElement.
                switch (element.ElementAddress.AddressType)
                {
                    case AddressType.NodeAddress:
                        TableRemoveElement(element);
                        break;
                        TableRemoveElement(element);
                        break;
                }
            }
        }

        private delegate void ElementNameChangedDelegate(IElement parent, IElement child);

        private delegate void UpdateElementDelegate(IElement parent, IElement child);
    }
}
