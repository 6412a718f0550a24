/*
 * Drives a wizard page that shows IGMP snooping cards and their ports, both in a graph and in two
 * tables of row tags, and writes each edit back into the wizard data. LoadPage asks the model for
 * the wizard data and stores it on the wizard. A fresh sequence requests cards and ports; modify
 * mode retrieves the existing configuration by element address. Once the graph reports its model
 * ready, BaseGraph_InitGraphModelDone builds the graph and the row-tag dictionaries from that data
 * and copies them into the bound collections. Row edits run through SetNodeCommand or
 * SetPortCommand, which update the data, refresh dependent values and visuals, and mark the
 * summary page for reload.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.IGMPSnooping;
using BELROBEX.WizardIgmpSnooping;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.yFiles.UI;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.Gui.WizardIgmpSnooping
{
    public class WizardXNodePortPropertiesPageVM : WizardBasePageViewModel
    {
        #region myProperties

        /// <summary>
        /// Created in the constructor and disposed in OnDispose; supplies the graph control, the
        /// editor input mode and graph lookups for every handler on this page.
        /// </summary>
        public IMyGraphBase MyGraphBase { get; private set; }

        public IGraph ItsGraphVM
        {
            get { return MyGraphBase.ItsGraphVM; }
        }

        /// <summary>
        /// Filled by FillTables from ItsElementInfo.NodeRowTagDict; IsValid scans it to decide
        /// whether the wizard may continue.
        /// </summary>
        public ObservableCollection<IgmpSnoopingNodeRowTag> NodeElements { get; private set; }

        /// <summary>
        /// Selection collections are emptied whenever a follow-me row is set, so the tables keep no
        /// lasting selection.
        /// </summary>
        public ObservableCollection<IgmpSnoopingNodeRowTag> NodeElementsSelection { get; set; }

        public ObservableCollection<IgmpSnoopingPortRowTag> PortElements { get; private set; }

        public ObservableCollection<IgmpSnoopingPortRowTag> PortElementsSelection { get; set; }

        private IgmpSnoopingNodeRowTag nodeRowFollowMe = null;
        /// <summary>
        /// Node row that the graph highlighting currently follows; set from table bindings, from
        /// graph node clicks and from label clicks.
        /// </summary>
        public IgmpSnoopingNodeRowTag NodeRowFollowMe
        {
            get { return nodeRowFollowMe; }
            set
            {
                if (nodeRowFollowMe == value) return;    // do nothing
                // Runs before the field is stored, so ElementFollowMe still sees the previous
                // follow-me rows; as a side effect it clears portRowFollowMe, so choosing a node
                // row drops any followed port. A null value skips ElementFollowMe and only clears
                // the stored row.
                ElementFollowMe(value);
                nodeRowFollowMe = value;
                NodeElementsSelection.Clear();
            }
        }

        private IgmpSnoopingPortRowTag portRowFollowMe = null;
        public IgmpSnoopingPortRowTag PortRowFollowMe
        {
            get { return portRowFollowMe; }
            set
            {
                // A port-table row whose element is a ConfiguredNode is never followed: only the
                // selection is cleared, and the previously followed port stays in place.
                if (value != null && value.ItsElement is ConfiguredNode)
                {
                    PortElementsSelection.Clear();
                    return;
                }
                if (portRowFollowMe == value) return;    // do nothing
                ElementFollowMe(value);
                portRowFollowMe = value;
                PortElementsSelection.Clear();
            }
        }

        /// <summary>
        /// FillTables assigns every port row here in turn, so after filling it holds the last entry
        /// of PortRowTagDict's enumeration; with no port rows it keeps its old value.
        /// </summary>
        private IgmpSnoopingPortRowTag expandedNode = null;
        public IgmpSnoopingPortRowTag ExpandedNode
        {
            get { return expandedNode; }
            set { expandedNode = value; OnPropertyChanged("ExpandedNode"); }
        }

        /// <summary>
        /// Builds the graph from the wizard data, owns the element-to-row dictionaries and updates
        /// card labels and port visuals.
        /// </summary>
        protected GuiIgmpSnoopingInfo ItsElementInfo { get; set; }

        #endregion myProperties

        private string remarkText = null;
        /// <summary>
        /// Each assignment raises a change notification so bound views refresh.
        /// </summary>
        public string TextValue
        {
            get { return remarkText; }
            private set
            {
                remarkText = value;
                OnPropertyChanged("TextValue");
            }
        }

        /// <summary>
        /// The graph events are hooked before ItsElementInfo exists; that is only sound as long as
        /// none of them fires during construction, since each handler uses ItsElementInfo.
        /// </summary>
        public WizardXNodePortPropertiesPageVM(GuiWizard gWiz)
            : base(gWiz)
        {
            MyGraphBase = new GraphDefaultVM(true, false);
            MyGraphBase.InitGraphModelDone += new EventHandler(BaseGraph_InitGraphModelDone);
            MyGraphBase.LayoutEvent += new EventHandler(MyGraphBase_LayoutEvent);
            MyGraphBase.GraphSelectionChanged += new EventHandler(MyGraphBase_GraphSelectionChanged);
            InitTables();
            ConfigureInteraction();
            ItsElementInfo = new GuiIgmpSnoopingInfo();
            ItsElementInfo.EnableDisbleCards = true;
        }

        /// <summary>
        /// Errors during teardown are logged and swallowed so disposal of the page never throws.
        /// Removing a handler created with new EventHandler works because delegates to the same
        /// target and method compare equal.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                MyGraphBase.Dispose();
                MyGraphBase.InitGraphModelDone -= new EventHandler(BaseGraph_InitGraphModelDone);
                MyGraphBase.LayoutEvent -= new EventHandler(MyGraphBase_LayoutEvent);
                MyGraphBase.GraphSelectionChanged -= new EventHandler(MyGraphBase_GraphSelectionChanged);
                MyGraphBase.EditorInputMode.ItemClicked -= EditorInputMode_ItemClicked;
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, e.ToString());
            }
        }

        #region WizardPage overrides

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardXIgmpSnoopingNodePortPropertiesPage", ModuleType.Wizard); }

        }

        /// <summary>
        /// Returns true at the first enabled card row. With no rows, or with every card disabled,
        /// it returns false.
        /// </summary>
        public override bool IsValid()
        {
            // If there is truly block enabled then the next page can be shown
            foreach (IgmpSnoopingNodeRowTag rowTag in NodeElements)
            {
                if (rowTag.NodeEnabled) return true;
            }

            // all card modules are turned off -> igmp snooping wizard will be cancelled, all further pages will be decativated
            return false;
        }

        /// <summary>
        /// In modify mode the configuration already exists, so going back is blocked.
        /// </summary>
        public override bool IsPreviousPageValid()
        {
            // no back button push possible for page that has been already defined
            return !ItsGuiWizard.ModifyAction;
        }

        public override bool IsSuccess()
        {
            return true;
        }

        /// <summary>
        /// A page whose content flag is still set is left untouched, so revisiting does not discard
        /// edits. Filling the tables happens later, in BaseGraph_InitGraphModelDone, once the graph
        /// model is ready.
        /// </summary>
        public override void LoadPage()
        {
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name))) return;
            ClearPage();

            MethodResult mr;

            if (!ItsGuiWizard.ModifyAction)
            {
                // Set before the request, so it stays true even when the request fails.
                ItsGuiWizard.WizardDataFetched = true;

                // regular wizard sequence
                IgmpSnoopingWizardDataHandler dataHandler = new IgmpSnoopingWizardDataHandler((IgmpSnoopingWizardData)ItsGuiWizard.WizardData);
                dataHandler.ModifyMode = false;
                dataHandler.IgmpSnoopingWizardStep = IgmpSnoopingWizardStep.GetCardsAndPortsForSnoopingModeStep;
                WCFWizardData wizardData = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out mr);
                // On failure the page stays cleared and WizardData keeps its previous value; the
                // error is only logged.
                if (!mr.Success)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, mr.ToString() + GuiTranslation.Translate(mr.ToString()));
                    return;
                }

                ItsGuiWizard.WizardData = wizardData;

                return;
            }

            // modify action
            IgmpSnoopingWizardDataHandler dataHandlerx = new IgmpSnoopingWizardDataHandler(typeof(IgmpSnoopingWizard).Name);
            dataHandlerx.ModifyMode = true;
            dataHandlerx.IgmpSnoopingWizardStep = IgmpSnoopingWizardStep.RetreiveIGMPSnooping;
            dataHandlerx.CreatedProtocol = ItsGuiWizard.ElementAddress;

            WCFWizardData wizardDatax = Statics.ItsIModel.WizardStep(dataHandlerx.WizardData, out mr);

            if (!mr.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, mr.ToString() + GuiTranslation.Translate(mr.ToString()));
                return;
            }
            ItsGuiWizard.WizardData = wizardDatax;
        }

        public override void PageLoaded()
        {
            // Resets the wait cursor that NextPage or PrevPage set.
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public override int GetNextPageDiff()
        {
            // Always advances by exactly one page.
            return (1);
        }
        #endregion  WizardPage overrides

        #region functions


        private void InitTables()
        {
            NodeElements = new ObservableCollection<IgmpSnoopingNodeRowTag>();
            NodeElementsSelection = new ObservableCollection<IgmpSnoopingNodeRowTag>();
            PortElements = new ObservableCollection<IgmpSnoopingPortRowTag>();
            PortElementsSelection = new ObservableCollection<IgmpSnoopingPortRowTag>();
        }

        /// <summary>
        /// Empties all four collections and drops the graph model so a reload starts from nothing;
        /// virtual so derived pages can clear more.
        /// </summary>
        protected virtual void ClearPage()
        {
            NodeElements.Clear();
            NodeElementsSelection.Clear();
            PortElements.Clear();
            PortElementsSelection.Clear();
            MyGraphBase.RemoveGraphModel();
        }

        #endregion functions

        #region eventHandler

        /// <summary>
        /// The editor input mode is added on every call, before the loaded check. The loaded flag
        /// is set before layout, so a later LoadPage or a repeated call skips rebuilding. Any
        /// failure is shown in a message box and logged instead of being raised.
        /// </summary>
        private void BaseGraph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                MyGraphBase.ItsGraphControl.InputModes.Add(MyGraphBase.EditorInputMode);
                if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
                {
                    // no need to redo
                    return;
                }
                ItsElementInfo.AddExtraLabels = true;
                ItsElementInfo.RetrieveGraph(MyGraphBase, ItsGuiWizard.WizardData);
                // Must follow RetrieveGraph, because FillTables reads the dictionaries that
                // RetrieveGraph fills.
                FillTables();

                ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);

                ItsElementInfo.LayoutGraph();
            }
            catch (Exception x)
            {
                DXMessageBox.Show("InitGraphModel: " + x.Message);
                Logging.LogException(x, KnownTracer.GUI);
            }
        }

        private void MyGraphBase_LayoutEvent(object sender, EventArgs e)
        {
            ItsElementInfo.LayoutGraph();
        }

        /// <summary>
        /// Clears the graph selection on every change, matching SelectableItems = None; following
        /// is done through highlights instead.
        /// </summary>
        private void MyGraphBase_GraphSelectionChanged(object sender, EventArgs e)
        {
            MyGraphBase.ItsGraphControl.Selection.Clear();
        }

        /// <summary>
        /// Only a node whose tag is a ModelItemTag with an element that has a card row changes the
        /// followed row; clicks on anything else are ignored.
        /// </summary>
        private void EditorInputMode_ItemClicked(object sender, ItemInputEventArgs<IModelItem> e)
        {
            INode node = e.Item as INode;

            if (node == null) return;

            ModelItemTag mit = node.Tag as ModelItemTag;

            if (mit == null || mit.ItsElement == null) return;

            if (ItsElementInfo.NodeRowTagDict.ContainsKey(mit.ItsElement))
            {
                NodeRowFollowMe = ItsElementInfo.NodeRowTagDict[mit.ItsElement];
            }
        }

        #endregion eventHandler

        #region SetCommandIGMPSnooping

        private ICommand setPortCommand;
        public ICommand SetPortCommand
        {
            get
            {
                return setPortCommand ?? (setPortCommand = new RelayCommand<IgmpSnoopingPortRowTag>(param =>
                {
                    SetPort(param);
                }));
            }
        }

        /// <summary>
        /// Accepts only rows whose graph item carries a ProtocolPortTag. The handler wraps the
        /// current wizard data, and WhichPropertyChanged chooses which setting is written.
        /// </summary>
        private void SetPort(IgmpSnoopingPortRowTag rowtag)
        {
            if (rowtag == null) return;
            if (rowtag.ItsElement == null) return;
            IModelItem modelItem = null;
            if (!MyGraphBase.GetElementFromGraph(rowtag.ItsElement, ref modelItem)) return;
            if (!(modelItem.Tag is ProtocolPortTag)) return;

            MethodResult res = MethodResult.OK;
            IgmpSnoopingWizardDataHandler dataHandler = new IgmpSnoopingWizardDataHandler((IgmpSnoopingWizardData)ItsGuiWizard.WizardData);

            switch (rowtag.WhichPropertyChanged)
            {
                case IgmpSnoopingPortRowTag.EnumProperty.eBlockedPort:
                    // Changing one of the three port flags can change the other two in the data,
                    // so those two are read back into the row. For example, after BlockedPort is
                    // set, StaticRouterPort and RouterPortLearningDisabled are copied from the
                    // handler's entry for this port address.
                    dataHandler.SetPortBlockMulticast(rowtag.ItsElement.ElementAddress, rowtag.BlockedPort, ref res);
                    if (dataHandler.IGMPSnoopingPorts.ContainsKey(rowtag.ItsElement.ElementAddress))
                    {
                        rowtag.SetStaticRouterPort(dataHandler.IGMPSnoopingPorts[rowtag.ItsElement.ElementAddress].StaticRouterPort);
                        rowtag.SetRouterPortLearningDisabled(dataHandler.IGMPSnoopingPorts[rowtag.ItsElement.ElementAddress].RouterPortLearningDisabled);
                    }
                    break;
                case IgmpSnoopingPortRowTag.EnumProperty.eStaticRouterPort:
                    dataHandler.SetPortStaticRouterPort(rowtag.ItsElement.ElementAddress, rowtag.StaticRouterPort, ref res);
                    if (dataHandler.IGMPSnoopingPorts.ContainsKey(rowtag.ItsElement.ElementAddress))
                    {
                        rowtag.SetBlockedPort(dataHandler.IGMPSnoopingPorts[rowtag.ItsElement.ElementAddress].BlockMulticast);
                        rowtag.SetRouterPortLearningDisabled(dataHandler.IGMPSnoopingPorts[rowtag.ItsElement.ElementAddress].RouterPortLearningDisabled);
                    }
                    break;
                case IgmpSnoopingPortRowTag.EnumProperty.eRouterPortLearningDisabled:
                    dataHandler.SetPortRouterPortLearningDisabled(rowtag.ItsElement.ElementAddress, rowtag.RouterPortLearningDisabled, ref res);
                    if (dataHandler.IGMPSnoopingPorts.ContainsKey(rowtag.ItsElement.ElementAddress))
                    {
                        rowtag.SetBlockedPort(dataHandler.IGMPSnoopingPorts[rowtag.ItsElement.ElementAddress].BlockMulticast);
                        rowtag.SetStaticRouterPort(dataHandler.IGMPSnoopingPorts[rowtag.ItsElement.ElementAddress].StaticRouterPort);
                    }
                    break;
                // Leave mode has no dependent flags, so nothing is read back.
                case IgmpSnoopingPortRowTag.EnumProperty.eLeaveModes:
                    dataHandler.SetPortLeaveMode(rowtag.ItsElement.ElementAddress, rowtag.SelectedLeaveMode, ref res);
                    break;
                default:
                    break;
            }

            // Runs for every case, including unknown ones: the port visual is redrawn, the graph
            // repainted and the summary page marked stale.
            ItsElementInfo.SetPortVisual(rowtag.ItsElement, rowtag);
            ItsGraphVM.InvalidateDisplays();
            ReloadOtherPages();
        }

        private ICommand setNodeCommand;
        public ICommand SetNodeCommand
        {
            get
            {
                return setNodeCommand ?? (setNodeCommand = new RelayCommand<IgmpSnoopingNodeRowTag>(param =>
                {
                    SetNode(param);
                }));
            }
        }

        /// <summary>
        /// Accepts only rows whose graph item carries a NetworkNodeTag; the rest mirrors SetPort
        /// for card-level settings.
        /// </summary>
        private void SetNode(IgmpSnoopingNodeRowTag rowTag)
        {
            if (rowTag == null) return;
            if (rowTag.ItsElement == null) return;
            IModelItem modelItem = null;
            if (!MyGraphBase.GetElementFromGraph(rowTag.ItsElement, ref modelItem)) return;
            if (!(modelItem.Tag is NetworkNodeTag)) return;

            MethodResult res = MethodResult.OK;

            IgmpSnoopingWizardDataHandler dataHandler = new IgmpSnoopingWizardDataHandler((IgmpSnoopingWizardData)ItsGuiWizard.WizardData);

            switch (rowTag.WhichPropertyChanged)
            {
                case IgmpSnoopingNodeRowTag.EnumProperty.eIgmpEnabled:
                    dataHandler.SetRoutingEnabled(rowTag.ItsElement.ElementAddress, rowTag.NodeEnabled, ref res);
                    // Enabling or disabling a card changes related card and port values in the
                    // data, so those are reloaded into this card's rows before its enabled state
                    // is drawn.
                    RefreshAllRelatedProperties(rowTag.ItsElement);
                    ItsElementInfo.SetCardEnabled(rowTag.ItsElement, rowTag.NodeEnabled);
                    break;
                case IgmpSnoopingNodeRowTag.EnumProperty.eIgmpMode:
                    dataHandler.SetIGMPSnoopingMode(rowTag.ItsElement.ElementAddress, rowTag.SelectedSnoopingModeEnum, ref res);
                    break;
                case IgmpSnoopingNodeRowTag.EnumProperty.eReportProcess:
                    dataHandler.SetIGMPSnoopingReportProcessConfigLevel(rowTag.ItsElement.ElementAddress, rowTag.SelectedReportProcessEnum, ref res);
                    break;
                case IgmpSnoopingNodeRowTag.EnumProperty.eReportFwd:
                    dataHandler.SetIGMPSnoopingReportFwdOnAllPorts(rowTag.ItsElement.ElementAddress, rowTag.SelectedReportFwdEnum, ref res);
                    break;
                case IgmpSnoopingNodeRowTag.EnumProperty.eQueryFwd:
                    dataHandler.SetIGMPSnoopingQueryFwdOnAllPorts(rowTag.ItsElement.ElementAddress, rowTag.SelectedQueryFwdEnum, ref res);
                    break;
                default:
                    break;
            }

            // The card label is refreshed after any case so it shows the row's current values.
            ItsElementInfo.SetCardLabel(rowTag.ItsElement, rowTag);
            ItsGraphVM.InvalidateDisplays();
            ReloadOtherPages();
        }
        #endregion SetCommandIGMPSnooping

        #region labelCommand

        private ICommand iconCommand;
        public ICommand IconCommand
        {
            get
            {
                return iconCommand ?? (iconCommand = new RelayCommand<Object>(param =>
                {
                    SelectCommand(param);
                }));
            }
        }

        /// <summary>
        /// Fired from a graph label; only a label whose tag is a card row changes the followed row.
        /// </summary>
        private void SelectCommand(Object param)
        {
            ILabel label = param as ILabel;
            if (label == null) return;

            IgmpSnoopingNodeRowTag mit = label.Tag as IgmpSnoopingNodeRowTag;
            if (mit == null) return;

            NodeRowFollowMe = mit;

        }

        /// <summary>
        /// Only nodes can be clicked; nothing can be selected or moved. Hover highlights for nodes,
        /// ports and edges use the follow-me installers and brush, and the node selection
        /// decoration is hidden.
        /// </summary>
        private void ConfigureInteraction()
        {
            MyGraphBase.ViewIsChecked = true;
            MyGraphBase.EditorInputMode.ClickableItems = GraphItemTypes.Node;
            MyGraphBase.EditorInputMode.SelectableItems = GraphItemTypes.None;
            MyGraphBase.EditorInputMode.MovableItems = GraphItemTypes.None;

            // setting gesture type->highlighting element or nodes that the mouse passes
            MyGraphBase.ItsGraphVM.GetDecorator().NodeDecorator.HighlightDecorator.SetImplementation(new NodeHighlightFollowMeInstaller());
            MyGraphBase.ItsGraphVM.GetDecorator().NodeDecorator.SelectionDecorator.HideImplementation();
            MyGraphBase.ItsGraphVM.GetDecorator().PortDecorator.HighlightDecorator.SetImplementation(new PortHighlightFollowMeInstaller());
            MyGraphBase.ItsGraphVM.GetDecorator().EdgeDecorator.HighlightDecorator.AddChainLink(new MyEdgeLookupChainLink(MyBrushes.FollowMeBrush()));
            MyGraphBase.EditorInputMode.ItemClicked += EditorInputMode_ItemClicked;
        }

        /// <summary>
        /// Each card row gets SetNodeCommand. In the port table only entries keyed by a Port get
        /// SetPortCommand, so other entries there cannot apply edits.
        /// </summary>
        private void FillTables()
        {
            PortElements.Clear();
            NodeElements.Clear();
            foreach (KeyValuePair<IElement, IgmpSnoopingNodeRowTag> pair in ItsElementInfo.NodeRowTagDict)
            {
                pair.Value.ApplyCommand = SetNodeCommand;
                NodeElements.Add(pair.Value);
            }

            foreach (KeyValuePair<IElement, IgmpSnoopingPortRowTag> pair in ItsElementInfo.PortRowTagDict)
            {
                if (pair.Key is Port)
                    pair.Value.ApplyCommand = SetPortCommand;

                PortElements.Add(pair.Value);

                ExpandedNode = pair.Value;
            }
        }

        /// <summary>
        /// Passes the currently followed port and node rows to the newly chosen row. Then it
        /// removes the highlight of the followed port and clears the port backing field directly,
        /// without running the PortRowFollowMe setter. Only a new element that is a Port gets a
        /// highlight. Without a graph control the method stops after the RowFollowMe calls.
        /// </summary>
        private void ElementFollowMe(ElementRowTag elementRowTag)
        {
            if (elementRowTag == null) return;
            elementRowTag.RowFollowMe(PortRowFollowMe);
            elementRowTag.RowFollowMe(NodeRowFollowMe);

            if (MyGraphBase.ItsGraphControl == null) return;
            GraphControl graphControl = MyGraphBase.ItsGraphControl;

            if (PortRowFollowMe != null)
            {
                Port port = PortRowFollowMe.ItsElement as Port;

                if (port != null)
                {
                    IModelItem modelItem = null;
                    if (MyGraphBase.GetElementFromGraph(port, ref modelItem))
                    {
                        graphControl.HighlightPaintManager.RemoveHighlight(modelItem);
                    }
                }
                portRowFollowMe = null;
            }

            IModelItem elementItem = null;

            if (MyGraphBase.GetElementFromGraph(elementRowTag.ItsElement, ref elementItem))
            {
                Port port = elementRowTag.ItsElement as Port;

                if (port != null)
                {
                    graphControl.HighlightPaintManager.AddHighlight(elementItem);
                }
            }
        }
        #endregion labelCommand

        /// <summary>
        /// Rereads from the wizard data the card values and the port flags that enabling a card can
        /// change. It expects the handler's card and port dictionaries to contain the addresses it
        /// looks up.
        /// </summary>
        private void RefreshAllRelatedProperties(IElement element)
        {
            IgmpSnoopingWizardDataHandler dataHandler = new IgmpSnoopingWizardDataHandler((IgmpSnoopingWizardData)ItsGuiWizard.WizardData);

            if (ItsElementInfo.NodeRowTagDict.ContainsKey(element))
            {
                // The stored enum is cast to int, turned into a list index by
                // TranslateEnumValueToIndex, and the combo text at that index becomes the row's
                // selected string.
                ItsElementInfo.NodeRowTagDict[element].SelectedReportProcessString = IgmpComboItems.ReportProcess[IgmpComboItems.ReportProcessProperty.TranslateEnumValueToIndex((int)dataHandler.IGMPSnoopingCards[element.ElementAddress].IGMPSnoopingReportProcessConfigLevel)];
                ItsElementInfo.NodeRowTagDict[element].SelectedReportFwdString = IgmpComboItems.ReportFwd[IgmpComboItems.ReportFwdProperty.TranslateEnumValueToIndex((int)dataHandler.IGMPSnoopingCards[element.ElementAddress].IGMPSnoopingReportFwdOnAllPorts)];
                ItsElementInfo.SetCardLabel(element, ItsElementInfo.NodeRowTagDict[element]);
            }

            foreach (KeyValuePair<IElement, IgmpSnoopingPortRowTag> pair in ItsElementInfo.PortRowTagDict)
            {
                Port port = pair.Key as Port;
                // Only ports whose Parent equals the changed card are refreshed.
                if (port != null && port.Parent.Equals(element))
                {
                    pair.Value.SetBlockedPort(dataHandler.IGMPSnoopingPorts[pair.Key.ElementAddress].BlockMulticast);
                    pair.Value.SetStaticRouterPort(dataHandler.IGMPSnoopingPorts[pair.Key.ElementAddress].StaticRouterPort);
                    pair.Value.SetRouterPortLearningDisabled(dataHandler.IGMPSnoopingPorts[pair.Key.ElementAddress].RouterPortLearningDisabled);
                    pair.Value.SelectedLeaveModeString = IgmpComboItems.LeaveModes[
                        IgmpComboItems.LeaveModeProperty.TranslateEnumValueToIndex(
                        (int)dataHandler.IGMPSnoopingPorts[pair.Key.ElementAddress].IGMPLeaveMode)];
                    ItsElementInfo.SetPortVisual(pair.Key, pair.Value);
                }
            }

            ItsGraphVM.InvalidateDisplays();
        }

        protected virtual void ReloadOtherPages()
        {
            // Clears the summary page's loaded flag so that page rebuilds its content from the
            // changed wizard data the next time it loads.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardXSummaryPageVM).Name), false);
        }
    }
}
