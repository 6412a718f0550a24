/*
 * Drives a wizard page where the user turns MAC table limits on or off per configured node and
 * edits per-service limits on the node being followed. LoadPage asks the model for every node's
 * enabled state and fills the node table, and the graph is drawn once its model reports it is
 * ready. Clicks on graph nodes or node rows toggle a node and fetch that node's service limits
 * into the MAC table. Per-node, per-service values are kept in a local cache, together with a list
 * of touched nodes. IsValid checks the totals against a ceiling, and NextPage sends one apply step
 * per touched node.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using GalaSoft.MvvmLight.Command;
using BELROBEX.XtranMacTable.NetworkConfigurator.Wizard;
using BELROBEX.XtranMacTable.NetworkConfigurator.Service;


namespace BELROBEX.Gui.WizardMacLimit
{
    public class WizardMacLimitConfigViewModel : WizardBasePageViewModel
    {

        #region Dispose
        /// <summary>
        /// Stops the graph from raising InitGraphModelDone into this page. Any exception is only
        /// logged, so disposal never throws out of the page.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                MyGraphMac.Dispose();
                MyGraphMac.InitGraphModelDone -= MacGraph_InitGraphModelDone;
            }
            catch (System.Exception ex)
            {
                Logging.Write(
                    KnownTracer.GUI,
                    TracingLevel.Error,
                    "OnDispose {0}: {1}", this.GetType().Name, ex.ToString());
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// The graph is created and its ready event hooked before ConfigureInteraction runs,
        /// because ConfigureInteraction reads ItsMacGraphVM and EditorInputMode from MyGraphMac.
        /// InitTables must run before any property setter or LoadPage touches the collections.
        /// </summary>
        public WizardMacLimitConfigViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            MyGraphMac = new EvveLia.GraphDefaultLayerVM(false);
            MyGraphMac.InitGraphModelDone += MacGraph_InitGraphModelDone;
            //Mac graph interactions
            ConfigureInteraction();
            InitTables();
        }

        #endregion

        #region WPF Binding

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardMacLimit", ModuleType.Wizard); } //Mac Limit configuration viewmodel  
        }
        /// <summary>
        /// Returns the same object as MyGraphMac, so the view and AddLink can reach the graph
        /// through the base interface.
        /// </summary>
        public EvveLia.IMyGraphBase MyGraphBase { get { return MyGraphMac; } }
        public EvveLia.IMyGraphBase MyGraphMac { get; private set; }

        public yWorks.yFiles.UI.Model.IGraph ItsMacGraphVM { get { return MyGraphMac.ItsGraphVM; } }
        /// <summary>
        /// NodeSelectionElements holds one row per configured node, filled by FillNodeTable.
        /// MacSelectionElements holds one row per service of the followed node, filled by
        /// FillMacTable.
        /// </summary>
        public ObservableCollection<EvveLia.ElementRowTag> NodeSelectionElements { get; private set; }
        public ObservableCollection<EvveLia.ElementRowTag> NodeSelectionElementsSelection { get; set; }
        public ObservableCollection<MacRowTag> MacSelectionElements { get; private set; }
        public ObservableCollection<MacRowTag> MacSelectionElementsSelection { get; set; }


        EvveLia.ElementRowTag nodeRowFollowMe = null;
        /// <summary>
        /// Setting a node row makes it the followed node, then shows its service limits only if
        /// that node is enabled, and empties the MAC table if no node is followed. The service
        /// overlay and the node grid's selection are reset on every set, including when the row is
        /// null.
        /// </summary>
        public EvveLia.ElementRowTag NodeRowFollowMe
        {
            get { return nodeRowFollowMe; }
            set
            {
                nodeRowFollowMe = value;
                if(nodeRowFollowMe != null)
                {
                    ElementFollowMe(nodeRowFollowMe.ItsElement);                    
                }

                // Uses the field as ElementFollowMe left it, not the row just assigned. A null row
                // therefore leaves the previous followed node in effect.
                if (elementFollowMe == null)
                {
                    ClearMacTable();
                }
                else if (elementRowTag.ContainsKey(elementFollowMe))
                {
                    // ElementSelected is compared with true because a null value must count as not
                    // enabled.
                    if (((EvveLia.RowTag) elementRowTag[elementFollowMe]).ElementSelected == true)
                    {
                        // Called without getDefault, so a node already in the cache is shown from
                        // the cache with no model call.
                        FillMacTable();                    
                    }
                    else
                    {
                        ClearMacTable();
                    }
                }

                ClearServiceInGraph();
                NodeSelectionElementsSelection.Clear();
            }
        }

        MacRowTag macServiceRowFollowMe = null;
        /// <summary>
        /// Following a service row first removes the old service overlay, then lets ElementFollowMe
        /// update macServiceFollowMe, and draws service info for the row's element only if a
        /// service ends up followed.
        /// </summary>
        public MacRowTag MacServiceRowFollowMe
        {
            get { return macServiceRowFollowMe; }
            set
            {
                macServiceRowFollowMe = value;
                if(macServiceRowFollowMe != null)
                {
                    ClearServiceInGraph();
                    ElementFollowMe(macServiceRowFollowMe.ItsElement);
                    if (macServiceFollowMe != null)
                    {
                        MyGraphMac.AddServiceInfo(macServiceRowFollowMe.ItsElement, null);
                    }
                }
                // The grid selection is cleared on every set, so the same row can be picked again.
                MacSelectionElementsSelection.Clear();
            }
        }

        /// <summary>
        /// Holds the sum of the visible MAC rows. It is recomputed only by CheckNodeMacLimit and is
        /// not raised by its own setter.
        /// </summary>
        public int TotalMacLimit { get; set; }

        public string TotalMacLimitString
        {
            // Formats the total with N0 group separators; for example, 12345 shows as "12,345"
            // under an English culture.
            get { return GuiTranslation.Translate("TotalMacLimit", ModuleType.Wizard) + ": " + string.Format("{0:N0}", TotalMacLimit); }
        }

        public string TotalMacLimitTooltip
        {
            // The translated text is used as a format string with the per-node ceiling as argument
            // {0}.
            get { return string.Format(GuiTranslation.Translate("TotalMacLimitTooltip", ModuleType.Wizard), MaxMacTableEntries.MaxMacTableEntriesForVfi); }
        }

        bool totalMacLimitVisible = false;
        public bool TotalMacLimitVisible
        {
            get
            {
                return totalMacLimitVisible;
            }
            set
            {
                // Equal values return early, so the view gets no PropertyChanged for a set that
                // changes nothing.
                if (object.Equals(value, totalMacLimitVisible))
                    return;
                totalMacLimitVisible = value;
                OnPropertyChanged("TotalMacLimitVisible");
            }
        }

        #endregion

        #region Fields
        GuiRD.IElement elementFollowMe = null;
        /// <summary>
        /// Maps each configured node to its row in the node table. FillNodeTable rebuilds it, and
        /// most checks test membership here before casting a row to RowTag.
        /// </summary>
        Dictionary<IElement, EvveLia.ElementRowTag> elementRowTag = new Dictionary<IElement, EvveLia.ElementRowTag>();

        GuiRD.IElement macServiceFollowMe = null;
        /// <summary>
        /// Maps each service shown in the MAC table to its MacRowTag. The values are stored as
        /// ElementRowTag and cast back in CheckNodeMacLimit.
        /// </summary>
        Dictionary<IElement, EvveLia.ElementRowTag> macServiceRowTag = new Dictionary<IElement, EvveLia.ElementRowTag>();


        /// <summary>
        /// Records the enabled state each node had when the page loaded.
        /// </summary>
        Dictionary<IElement, bool> initEnabledNodeList = new Dictionary<IElement, bool>();
        /// <summary>
        /// Lists, without repeats, every node the user toggled or edited; NextPage sends an apply
        /// step only for these nodes.
        /// </summary>
        List<IElement> changedNodeList = new List<IElement>();
        /// <summary>
        /// Maps node to service to limit. ClearPage does not touch it, so edits survive a reload
        /// until FillMacTable(true) drops a node's entry.
        /// </summary>
        Dictionary<IElement, Dictionary<IElement, int>> cachedMacLimit = new Dictionary<IElement, Dictionary<IElement, int>>();
        List<IElement> selectedNodes = new List<IElement>();

        string pageMessage = string.Empty;

        /// <summary>
        /// Replaced with a new handler before each model call, each time loaded from the wizard's
        /// current data.
        /// </summary>
        private XtranMacTableWizardDataHandler pageDataHandler;
        #endregion

        #region Command
        bool isSuccess = false;
        private bool isValid = false;
        #endregion
        /// <summary>
        /// The page is valid only when three conditions hold: the visible total is within the
        /// ceiling, every touched and enabled node's cached sum is within it, and the last load or
        /// refresh found no errors.
        /// </summary>
        public override bool IsValid()
        {
            return TotalMacLimit <= MaxMacTableEntries.MaxMacTableEntriesForVfi && CachedMacLimitsWithinCeiling() && isValid;
        }

        /// <summary>
        /// Checks each node on changedNodeList that has a cache entry and is enabled; disabled or
        /// uncached nodes are skipped. The sum is kept in a long so that many large int limits
        /// cannot overflow. For example, cached limits of 3000 and 2500 give 5500, and the check
        /// fails only if 5500 exceeds MaxMacTableEntriesForVfi.
        /// </summary>
        private bool CachedMacLimitsWithinCeiling()
        {
            foreach (IElement node in changedNodeList)
            {
                if (!cachedMacLimit.ContainsKey(node) || !elementRowTag.ContainsKey(node)
                    || ((EvveLia.RowTag)elementRowTag[node]).ElementSelected != true)
                {
                    continue;
                }
                long total = 0;
                foreach (int limit in cachedMacLimit[node].Values)
                {
                    total += limit;
                }
                if (total > MaxMacTableEntries.MaxMacTableEntriesForVfi)
                {
                    return false;
                }
            }
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }
        public override bool IsSuccess()
        {
            return isSuccess;
        }
        /// <summary>
        /// Returns at once if the wizard already marks this page's content as loaded. That flag is
        /// set only at the end of MacGraph_InitGraphModelDone.
        /// </summary>
        public override void LoadPage()
        {
            if (((GuiWizardBase)ItsGuiWizard).IsPageContentLoaded(((GuiWizardBase)ItsGuiWizard).GetWizardPageNumber(GetType().Name)))
            {
                return;
            }

            // Empties the node table, its row map, the graph and the initial states. The MAC cache
            // and changedNodeList are kept.
            ClearPage();

            MethodResult mr = new MethodResult(MethodResult.OK);
            pageDataHandler = new XtranMacTableWizardDataHandler();
            pageDataHandler.LoadWizardData(ItsGuiWizard.WizardData);
 
            // Step 0 asks the model for every node's limit enabled state; the log text below calls
            // it RetrieveMacTableLimitsForAllNodes.
            pageDataHandler.WizardData.WizardStep = 0;
            WCFWizardData newWizardInfo = Statics.ItsIModel.WizardStep(pageDataHandler.WizardData, out mr);
            // On failure only the first error is kept as the page message and logged. The page
            // stays empty, and this run does not set isValid.
            if (!mr.Success)
            {
                pageMessage = mr.Errors[0].ErrorText;
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Service Wizard RetrieveMacTableLimitsForAllNodes step failure: {0}.", mr.Errors[0].ErrorText);
                return;
            }
            // The returned data replaces the wizard's data, so every later handler starts from
            // this result.
            ItsGuiWizard.WizardData = newWizardInfo;
            pageDataHandler.LoadWizardData(newWizardInfo);

            // Rows must exist before the loop below, which only marks nodes that already have a
            // row.
            FillNodeTable();

            // Nodes that the model does not know, or that have no row, are skipped. The reported
            // state becomes the row's checkbox and is recorded in initEnabledNodeList.
            foreach (KeyValuePair<Address, bool> eP in pageDataHandler.AllNodeMacLimitsEnabled)
            {
                ConfiguredNode node = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(eP.Key);
                if (node != null && elementRowTag.ContainsKey(node))
                {
                    ((EvveLia.RowTag)elementRowTag[node]).ElementSelected = eP.Value;
                    initEnabledNodeList.Add(node, eP.Value);
                }
            }

            isValid = true;
        }

        public override void PageLoaded()
        {
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Sends step 3, named ApplyMacTableLimits in the log, once per touched node, loading each
        /// handler from the current wizard data. The steps run in list order, and a failure does
        /// not stop the later nodes.
        /// </summary>
        public override void NextPage()
        {
            isSuccess = true;
            string errorText = string.Empty;
            foreach (IElement eP in changedNodeList)
            {
                MethodResult mr = new MethodResult(MethodResult.OK);
                pageDataHandler = new XtranMacTableWizardDataHandler();
                pageDataHandler.LoadWizardData(ItsGuiWizard.WizardData);

                pageDataHandler.WizardData.WizardStep = 3;
                pageDataHandler.NodeAddress = eP.ElementAddress;
                // Indexes elementRowTag without a check, so every touched node must still have a
                // row.
                pageDataHandler.MacLimitsEnabledForThisNode = (((EvveLia.RowTag)elementRowTag[eP]).ElementSelected == true);

                pageDataHandler.ClearMacLimitConfiguration();
                if(cachedMacLimit.ContainsKey(eP))
                {
                    foreach (KeyValuePair<IElement, int> mAL in cachedMacLimit[eP])
                    {
                        // A disabled node still sends every cached service, each with limit 0. For
                        // example, a disabled node cached as {A:100, B:50} sends A=0 and B=0.
                        int limit = pageDataHandler.MacLimitsEnabledForThisNode ? mAL.Value : 0;
                        pageDataHandler.SetMacLimitConfigurationForService(mAL.Key.ElementAddress, limit);
                    }
                }

                Statics.ItsIModel.WizardStep(pageDataHandler.WizardData, out mr);
                if (!mr.Success)
                {
                    isSuccess = false;

                    // Joins all translated error codes with CRLF, and adds one more CRLF after
                    // each failing node so that nodes appear as separate blocks.
                    foreach (ErrorCode errorCode in mr.ErrorCodes)
                    {
                        if (errorText.Length > 0)
                        {
                            errorText += "\r\n";
                        }
                        errorText += GuiTranslation.Translate(errorCode.ErrorText);
                    }
                    errorText += "\r\n";
                }
            }

            // On any failure the error box is shown and the summary image is not saved. isSuccess
            // stays false, so IsSuccess reports the failure to the wizard.
            if (!isSuccess)
            {

                string cap = GuiTranslation.Translate("TitleActionResultFailed");
                DevExpress.Xpf.Core.DXMessageBox.Show(errorText, cap, MessageBoxButton.OK, MessageBoxImage.Error);
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Mac Wizard ApplyMacTableLimits step failure: {0}.", errorText);
                return;
            }

            // Saves the summary image under "MACLIMIT" in a "Views" folder beside the local
            // database file, only after every node step succeeded.
            ImageHelpMethods.SaveJpgImage(SummaryImageArray, "MACLIMIT", EvveLia.DashBoardVM.GetLocalConnectionSettings().DatabaseFile,"Views");
  
        }

        public override string PageMessage()
        {
            return pageMessage;
        }

        #region Initializers
        private void InitTables()
        {

            NodeSelectionElements = new ObservableCollection<EvveLia.ElementRowTag>();
            NodeSelectionElementsSelection = new ObservableCollection<EvveLia.ElementRowTag>();

            MacSelectionElements = new ObservableCollection<MacRowTag>();
            MacSelectionElementsSelection = new ObservableCollection<MacRowTag>();
        }

        #endregion

        #region Page Methods

        /// <summary>
        /// Does not clear changedNodeList, cachedMacLimit or the MAC table. It is virtual so that
        /// derived pages can reset more.
        /// </summary>
        protected virtual void ClearPage()
        {

            NodeSelectionElements.Clear();
            elementRowTag.Clear();
            selectedNodes.Clear();
            NodeSelectionElementsSelection.Clear();
            MyGraphMac.RemoveGraphModel();
            initEnabledNodeList.Clear();
        }
        #endregion


        /// <summary>
        /// Runs when the graph model is ready. It adds a graph node for each row in elementRowTag,
        /// so LoadPage must have filled the table first, and adds links only after all nodes exist.
        /// Marking the page content as loaded here is what makes later LoadPage calls return early.
        /// </summary>
        void MacGraph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                // ...add the default interaction mode to the CanvasControl's input mode collection...
                MyGraphMac.ItsGraphControl.InputModes.Add(MyGraphMac.EditorInputMode);
                
                foreach (KeyValuePair<IElement, EvveLia.ElementRowTag> eP in elementRowTag)
                {
                    AddNodeInGraph(eP.Key);
                }

                MethodResult mr = MethodResult.OK;
                // A link is drawn only if AddLink finds both of its endpoint nodes already in the
                // graph.
                foreach (IElement element in Statics.ItsIModel.GetConfiguredLinks(ref mr))
                {
                    AddLink(element);

                }

                MyGraphMac.DrawDefaultView(true);
                ((GuiWizardBase)ItsGuiWizard).PageContentLoaded(((GuiWizardBase)ItsGuiWizard).GetWizardPageNumber(GetType().Name), true);
            }
            catch (Exception ex)
            {
                // Any failure is shown to the user and logged. The page is then not marked as
                // loaded, so the next LoadPage rebuilds it.
                DevExpress.Xpf.Core.DXMessageBox.Show("InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.GUI);
            }
        }

        /// <summary>
        /// Acts only on clicks on a graph node whose tag refers to a ConfiguredNode that has a row.
        /// The node becomes followed, its enabled flag flips (null counts as false, so it becomes
        /// true), and NodeMacLimit then refreshes the MAC table and highlight exactly as a row
        /// toggle would.
        /// </summary>
        void GraphView_ItemClicked(object sender, yWorks.Support.ItemInputEventArgs<yWorks.Canvas.Model.IModelItem> e)
        {
            yWorks.yFiles.UI.Model.INode node = e.Item as yWorks.yFiles.UI.Model.INode;
            if (node == null)
            {
                return;
            }

            EvveLia.ModelItemTag mit = node.Tag as EvveLia.ModelItemTag;
            if (mit == null)
            {
                return;
            }

            ConfiguredNode configuredNode = mit.ItsElement as ConfiguredNode;
            if (configuredNode == null)
            {
                return;
            }
            if (!elementRowTag.ContainsKey(configuredNode))
            {
                return;
            }

            NodeRowFollowMe = elementRowTag[configuredNode];
            ((EvveLia.RowTag)elementRowTag[configuredNode]).ElementSelected = !(((EvveLia.RowTag)elementRowTag[configuredNode]).ElementSelected == true);
            NodeMacLimit(elementRowTag[configuredNode]);

            // Clears the graph's own selection so that the click does not leave a selection box on
            // the node.
            if (MyGraphMac.ItsGraphControl != null)
            {
                MyGraphMac.ItsGraphControl.Selection.Clear();
            }
        }


        #region Commands

        private ICommand nodeMacLimitEnabledCommand;


        public ICommand NodeMacLimitEnabledCommand
        {
            get
            {
                //Lazy Initialization 
                if (nodeMacLimitEnabledCommand == null)
                {
                    // Created once on first read. FillNodeTable attaches it to every node row, so
                    // toggling a row calls NodeMacLimit with that row.
                    nodeMacLimitEnabledCommand = new RelayCommand<object>((param) => this.NodeMacLimit(param));
                }

                return nodeMacLimitEnabledCommand;

            }
        }


        /// <summary>
        /// The row's ElementSelected is read after the toggle. An enabled node gets
        /// FillMacTable(true), which drops its cached values and asks the model for defaults; a
        /// disabled node empties the MAC table. Either way the node is added once to
        /// changedNodeList, so NextPage will apply it.
        /// </summary>
        private void NodeMacLimit(object tag)
        {
            EvveLia.ElementRowTag elementRowTag = tag as EvveLia.ElementRowTag;

            if (elementRowTag == null || elementRowTag.ItsElement == null)
            {
                return;
            }

            // If no node is followed yet, the toggled row becomes the followed node; otherwise the
            // existing followed node is kept.
            if (elementFollowMe == null)
            {
                NodeRowFollowMe = elementRowTag;
            }

            if (elementRowTag.ElementSelected == true)
            {
                FillMacTable(true);
            }
            else
            {
                ClearMacTable();
            }


            //Highlight in graph
            yWorks.Canvas.Model.IModelItem n = null;
            if (MyGraphMac.GetElementFromGraph(elementRowTag.ItsElement, ref n))
            {
                EvveLia.NetworkNodeTag nodeTag = (n as yWorks.Support.ITagOwner).Tag as EvveLia.NetworkNodeTag;
                if (nodeTag != null)
                {
                    // Mirrors the enabled flag onto the graph node's tag, and the redraw below
                    // makes the change visible.
                    nodeTag.ElementSelectedStatus = (elementRowTag.ElementSelected == true);
                }
            }

            if (!changedNodeList.Contains(elementRowTag.ItsElement))
            {
                changedNodeList.Add(elementRowTag.ItsElement);
            }

            MyGraphMac.ItsGraphVM.InvalidateDisplays();

        }

        private ICommand nodeMacLimitCommand;
        public ICommand NodeMacLimitCommand
        {
            get
            {
                //Lazy Initialization 
                if (nodeMacLimitCommand == null)
                {
                    // Attached to each MAC row by FillMacTable, so editing a row's value calls
                    // SetNodeMacLimit with that row.
                    nodeMacLimitCommand = new RelayCommand<MacRowTag>((param) => this.SetNodeMacLimit(param));
                }

                return nodeMacLimitCommand;

            }
        }

        /// <summary>
        /// Stores the row's value in the cache under the followed node and service, creating
        /// entries as needed, so NextPage and the ceiling check see the edit. With no followed node
        /// the edit is ignored. The total is then recomputed from the visible rows, which belong to
        /// the same node.
        /// </summary>
        private void SetNodeMacLimit(MacRowTag rowTag)
        {

            if (elementFollowMe == null)
            {
                return;
            }

            if (!cachedMacLimit.ContainsKey(elementFollowMe))
            {
                cachedMacLimit.Add(elementFollowMe, new Dictionary<IElement, int>());
            }
            if (!cachedMacLimit[elementFollowMe].ContainsKey(rowTag.ItsElement))
            {
                cachedMacLimit[elementFollowMe].Add(rowTag.ItsElement, 0);
            }

            cachedMacLimit[elementFollowMe][rowTag.ItsElement] = rowTag.MacConfig;

            if (!changedNodeList.Contains(elementFollowMe))
            {
                changedNodeList.Add(elementFollowMe);
            }

            //Refresh TotalMacLimit
            CheckNodeMacLimit();
        }
        #endregion

        /// <summary>
        /// Sums MacConfig over every row in macServiceRowTag; for example, rows of 200, 300 and 0
        /// give a total of 500. The total is always shown afterwards, so a caller that wants it
        /// hidden must set TotalMacLimitVisible after this call, as ClearMacTable does.
        /// </summary>
        void CheckNodeMacLimit()
        {
            TotalMacLimit = 0;

            foreach (KeyValuePair<IElement, EvveLia.ElementRowTag> serTag in macServiceRowTag)
            {
                MacRowTag rowService = serTag.Value as MacRowTag;
                if (rowService != null)
                {
                    TotalMacLimit += rowService.MacConfig;
                }
            }

            TotalMacLimitVisible = true;

            // Both names are raised because TotalMacLimit has a plain auto setter and the string
            // depends on it.
            OnPropertyChanged("TotalMacLimit");
            OnPropertyChanged("TotalMacLimitString");
        }

        /// <summary>
        /// Only nodes are clickable, and the clicks go to GraphView_ItemClicked. The follow-me
        /// highlight is installed on the graph's node decorator.
        /// </summary>
        private void ConfigureInteraction()
        {
            //Mac graph Interactions

            //Follow Me Highlight
            yWorks.yFiles.UI.Model.GraphDecoratorExtensions.GetDecorator(ItsMacGraphVM).NodeDecorator.HighlightDecorator.SetImplementation(new EvveLia.NodeHighlightFollowMeInstaller());
            MyGraphMac.EditorInputMode.ClickableItems = yWorks.yFiles.UI.Model.GraphItemTypes.Node;
            MyGraphMac.EditorInputMode.Enabled = true;

            MyGraphMac.EditorInputMode.ItemClicked += GraphView_ItemClicked;

        }

        /// <summary>
        /// Adds the node to the graph and looks up its tag. The tag is marked enabled and
        /// selectable, and ElementSelectedStatus is taken from the row's checkbox if the node has a
        /// row. If no tag is found, the node stays in the graph with its default state.
        /// </summary>
        private void AddNodeInGraph(IElement node)
        {

            if (node == null)
            {
                return;
            }
            MyGraphMac.GraphAddElement(node);

            //Start states for nodes
            EvveLia.NetworkNodeTag nt;

            yWorks.Canvas.Model.IModelItem n = null;
            if (!MyGraphMac.GetElementFromGraph(node, ref n))
            {
                return;
            }
            nt = (n as yWorks.Support.ITagOwner).Tag as EvveLia.NetworkNodeTag;
            if (nt == null)
            {
                return;
            }
            nt.NodeEnabledStatus = true;
            nt.CanSelectThisNode = true;

            if (elementRowTag.ContainsKey(node))
            {
                // A null ElementSelected must map to false, which the comparison with true does.
                nt.ElementSelectedStatus = (((EvveLia.RowTag)elementRowTag[node]).ElementSelected == true); // == true is needed here 
            }
        }

        /// <summary>
        /// Ignores any element whose address is not a LinkAddress. Each endpoint port is added
        /// under its own node before the link itself, so the link has both ends to attach to.
        /// </summary>
        private void AddLink(IElement link)
        {
            LinkAddress linkAddress = link.ElementAddress as LinkAddress;
            if (linkAddress == null)
            {
                return;
            }

            Port fEP = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.FirstEndPoint);
            Port sEP = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.SecondEndPoint);

            if (fEP != null && MyGraphMac.ElementInGraph(((IElement)fEP).GetNode())
                        && sEP != null && MyGraphMac.ElementInGraph(((IElement)sEP).GetNode()))
            {
                MyGraphBase.GraphAddElements(((IElement)fEP).GetNode(), new List<IElement>() { fEP });
                MyGraphBase.GraphAddElements(((IElement)sEP).GetNode(), new List<IElement>() { sEP });
                MyGraphBase.GraphAddElement(link);
            }
        }

        /// <summary>
        /// Builds one unselected row per configured node. The row map is cleared but
        /// NodeSelectionElements is not, so ClearPage must run first to avoid duplicate rows.
        /// </summary>
        private void FillNodeTable()
        {
            elementRowTag.Clear();

            foreach (IElement node in Statics.ItsIModel.GetConfiguredNodes())
            {
                EvveLia.ElementRowTag rowTag = new EvveLia.ElementRowTag(node, null, false, false, "", "");
                ((EvveLia.RowTag)rowTag).SelectCommand = NodeMacLimitEnabledCommand;

                NodeSelectionElements.Add(rowTag);
                elementRowTag.Add(node, rowTag);
            }
        }

        /// <summary>
        /// Removes the followed service's overlay, then resets every graph node that has a row:
        /// enabled, selectable, and highlighted according to its checkbox. Graph nodes without a
        /// row are left as they are.
        /// </summary>
        private void ClearServiceInGraph()
        {
            if (macServiceFollowMe != null)
            {
                MyGraphMac.RemoveServiceInfo(macServiceFollowMe);
            }

            foreach (yWorks.yFiles.UI.Model.INode node in MyGraphMac.ItsGraphVM.Nodes)
            {
                EvveLia.NetworkNodeTag nt = node.Tag as EvveLia.NetworkNodeTag;
                if (nt != null && elementRowTag.ContainsKey(nt.ItsElement))
                {
                    nt.CanSelectThisNode = true;
                    nt.NodeEnabledStatus = true;
                    nt.ElementSelectedStatus = (((EvveLia.RowTag)elementRowTag[nt.ItsElement]).ElementSelected == true);
                }
            }

            MyGraphMac.ItsGraphVM.InvalidateDisplays();
        }

        /// <summary>
        /// Empties the MAC table and recomputes the total, which becomes 0. It then re-checks every
        /// enabled node with the model through RefreshPageMessage and hides the total.
        /// </summary>
        private void ClearMacTable()
        {
            MacSelectionElements.Clear();
            macServiceRowTag.Clear();

            ClearServiceInGraph();
            CheckNodeMacLimit();
            RefreshPageMessage();
            TotalMacLimitVisible = false;
        }

        /// <summary>
        /// With getDefault, the followed node's cache is dropped and step 2 is requested; otherwise
        /// cached values are shown without a model call, and step 1 is used only on a cache miss.
        /// Results from the model replace the node's cache. Services the model cannot resolve are
        /// skipped. An early return leaves the total hidden.
        /// </summary>
        private void FillMacTable(bool getDefault = false)
        {
            MacSelectionElements.Clear();
            macServiceRowTag.Clear();
            TotalMacLimitVisible = false;

            if (elementFollowMe == null)
            {
                ClearServiceInGraph();
                return;
            }

            if (getDefault && cachedMacLimit.ContainsKey(elementFollowMe))
            {
                cachedMacLimit.Remove(elementFollowMe);
            }

            if (cachedMacLimit.ContainsKey(elementFollowMe))
            {
                foreach (KeyValuePair<IElement, int> mAL in cachedMacLimit[elementFollowMe])
                {
                    MacRowTag rowService = new MacRowTag(mAL.Key, mAL.Value, NodeMacLimitCommand);
                    MacSelectionElements.Add(rowService);
                    macServiceRowTag.Add(mAL.Key, rowService);
                }
            }
            else
            {
                MethodResult mr = new MethodResult(MethodResult.OK);
                pageDataHandler = new XtranMacTableWizardDataHandler();
                pageDataHandler.LoadWizardData(ItsGuiWizard.WizardData);

                pageDataHandler.NodeAddress = elementFollowMe.ElementAddress;

                pageDataHandler.WizardData.WizardStep = getDefault ? 2 : 1;
                WCFWizardData newWizardInfo = Statics.ItsIModel.WizardStep(pageDataHandler.WizardData, out mr);
                if (!mr.Success)
                {
                    // A failed fetch leaves the table empty and the total hidden, and re-runs
                    // validation so that the page message and isValid reflect the model's current
                    // view.
                    RefreshPageMessage();
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Service Wizard RetrieveMacTableLimits step failure: {0}.", mr.Errors[0].ErrorText);
                    return;
                }
                ItsGuiWizard.WizardData = newWizardInfo;
                pageDataHandler.LoadWizardData(newWizardInfo);

                if (!cachedMacLimit.ContainsKey(elementFollowMe))
                {
                    cachedMacLimit.Add(elementFollowMe, new Dictionary<IElement, int>());
                }
                // Cleared because the entry may already exist; the fetched list fully replaces it.
                cachedMacLimit[elementFollowMe].Clear();

                foreach (KeyValuePair<Address, int> mAL in pageDataHandler.ServiceMacAddressLimits)
                {
                    GUIModel.Service service = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(mAL.Key);
                    if (service != null)
                    {
                        MacRowTag rowService = new MacRowTag(service, mAL.Value, NodeMacLimitCommand);
                        MacSelectionElements.Add(rowService);
                        macServiceRowTag.Add(service, rowService);
                        cachedMacLimit[elementFollowMe].Add(service, mAL.Value);
                    }
                }
            }

            CheckNodeMacLimit();
        }

        /// <summary>
        /// Resets validity, then runs step 2 for every enabled node. Any failure sets isValid to
        /// false and appends only that node's first translated error code, CRLF-separated. Disabled
        /// nodes are never checked.
        /// </summary>
        void RefreshPageMessage()
        {
            pageMessage = string.Empty;
            isValid = true;

            foreach (KeyValuePair<IElement, EvveLia.ElementRowTag> nLT in elementRowTag)
            {
                if (((EvveLia.RowTag)nLT.Value).ElementSelected == true)
                {
                    MethodResult mr = new MethodResult(MethodResult.OK);
                    pageDataHandler = new XtranMacTableWizardDataHandler();
                    pageDataHandler.LoadWizardData(ItsGuiWizard.WizardData);
                    pageDataHandler.WizardData.WizardStep = 2;
                    pageDataHandler.NodeAddress = nLT.Key.ElementAddress;
                    pageDataHandler.MacLimitsEnabledForThisNode = (((EvveLia.RowTag)nLT.Value).ElementSelected == true);
                    Statics.ItsIModel.WizardStep(pageDataHandler.WizardData, out mr);
                    if (!mr.Success)
                    {
                        isValid = false;
                        foreach (ErrorCode errorCode in mr.ErrorCodes)
                        {
                            if (pageMessage.Length > 0)
                            {
                                pageMessage += "\r\n";
                            }
                            pageMessage += GuiTranslation.Translate(errorCode.ErrorText);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses which followed field to update from the element's address type. Service
        /// addresses update macServiceFollowMe against the MAC rows, and every other type updates
        /// elementFollowMe against the node rows and the graph. A null element changes neither
        /// field.
        /// </summary>
        void ElementFollowMe(IElement element)
        {
            if (element == null)
            {
                return;
            }

            switch (element.ElementAddress.AddressType)
            {
                case AddressType.ServiceAddress:
                    macServiceFollowMe = EvveLia.ViewModel.HelperClasses.CustomExtensions.ElementFollowMe(macServiceRowFollowMe.ItsElement, macServiceFollowMe, macServiceRowTag, true);
                    break;

                default:
                    elementFollowMe = EvveLia.ViewModel.HelperClasses.CustomExtensions.ElementFollowMe(element, elementFollowMe, elementRowTag, MyGraphMac, false, true);
                    break;
            }
        }

    }
}
