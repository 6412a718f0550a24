/*
 * Builds the MSTP instance configuration page: a read-only graph view plus two tables, one of
 * ports and one of bridge priorities, filled from the result of a wizard step on the model.
 * LoadPage does nothing if the wizard already marks this page as loaded. Otherwise it clears the
 * page, fills both tables and caches validity. FillTables replaces ItsGuiWizard.WizardData, and
 * the DataHandler getter rebuilds its handler whenever that reference changes. When the graph
 * model is ready, the page takes the graph from the wizard data and marks itself loaded. NextPage
 * writes each card row's bridge priority and each port row's properties into a fresh data handler.
 */
using System.Collections.ObjectModel;
using DevExpress.Xpf.Core;


// ReSharper disable ExplicitCallerInfoArgument

using BELROBEX.Common;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.MSTP.Wizard;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Wizard;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using yWorks.Canvas;
using yWorks.yFiles.UI.Input;
using yWorks.yFiles.UI.Model;


namespace BELROBEX.Gui.MSTP
{
    /// <summary>
    ///     ViewModel for MST Instance Configuration Wizard Page
    /// </summary>
    public class WizardConfigMstpPageVM : WizardBasePageViewModel
    {
        #region private fields

        /// <summary>
        /// Maps each element to its port-table row, so AddElementToTableX adds a node or port only
        /// once even when several ports share the same grandparent.
        /// </summary>
        private readonly Dictionary<IElement, ElementRowTag> portPropRowTag = new Dictionary<IElement, ElementRowTag>();
        /// <summary>
        /// Maps each MST instance or card to its row in the instance table, so each instance header
        /// row is added only once.
        /// </summary>
        private readonly Dictionary<IElement, ElementRowTag> instancePropRowTag = new Dictionary<IElement, ElementRowTag>();
        /// <summary>
        ///     The PortRow that got the FollowMe request
        /// </summary>
        private ElementRowTag portRowFollowMe;

        /// <summary>
        ///     DataHandler
        /// </summary>
        private MstpDataHandler dataHandler;

        /// <summary>
        /// Both are written only by CheckValid; pageMessage is filled through a ref argument, and
        /// PageMessage returns it only while isValid is false.
        /// </summary>
        private bool isValid;
        private string pageMessage;

        #endregion private fields

        #region observable properties

        public MstpDataHandler DataHandler
        {
            get
            {
                // The handler is rebuilt when the wizard's data object has been replaced, for
                // example after FillTables, so it never wraps stale data. The 'as' cast gives a
                // null argument if the data is not MstpWizardData.
                if (this.dataHandler == null || this.dataHandler.WizardData != this.ItsGuiWizard.WizardData)
                {
                    this.dataHandler = new MstpDataHandler((this.ItsGuiWizard.WizardData as MstpWizardData));
                }

                return this.dataHandler;
            }
        }

        public IMyGraphBase MyGraphBase
        {
            get; private set;
        }

        /// <summary>
        /// Port-table rows in display order: a header row for each node without properties,
        /// followed by its port rows.
        /// </summary>
        public ObservableCollection<MstpPortRowTag> PortElements
        {
            get; set;
        }

        public ObservableCollection<MstpPortRowTag> PortElementsSelection
        {
            get;
            set;
        }

        public ObservableCollection<MstpInstanceRowTag> MstpInstanceProps
        {
            get;
            set;
        }

        public ObservableCollection<MstpInstanceRowTag> MstpInstancePropsSelection
        {
            get;
            set;
        }

        public ElementRowTag PortRowFollowMe
        {
            get
            {
                return this.portRowFollowMe;
            }

            // Picking the row that is already followed only clears the selection;
            // SetElementFollowMe is not called again. A new non-null row is stored and passed to
            // SetElementFollowMe. A null value just clears the stored row.
            set
            {
                if (this.portRowFollowMe != null)
                {
                    if (this.portRowFollowMe == value)
                    {
                        this.PortElementsSelection.Clear();
                        return;
                    }
                }

                this.portRowFollowMe = value;
                if (this.portRowFollowMe != null)
                {
                    this.SetElementFollowMe(this.portRowFollowMe.ItsElement);
                }

                this.PortElementsSelection.Clear();
            }
        }

        protected GuiMstpInfo ItsMstpInfo
        {
            get;
            set;
        }

        /// <summary>
        /// Bounds for entering path cost, bound by the view: MinPathCost to MaxPathCost, inclusive
        /// of 1 and 200000000.
        /// </summary>
        public int MinPathCost
        {
            get
            {
                return 1;
            }
        }

        public int MaxPathCost
        {
            get
            {
                return 200000000;
            }
        }

        /// <summary>
        /// Bounds for entering the port hello time: 1 to 2.
        /// </summary>
        public int MaxHelloTime
        {
            get
            {
                return 2;
            }
        }

        public int MinHelloTime
        {
            get
            {
                return 1;
            }
        }

        #endregion observable properties

        #region ctor
        /// <summary>
        ///     Constructor
        /// </summary>
        public WizardConfigMstpPageVM(GuiWizard gWiz)
            : base(gWiz)
        {
            this.MyGraphBase = new GraphDefaultVM(true, false);
            // Both handlers use ItsMstpInfo, which is only assigned at the end of this
            // constructor.
            this.MyGraphBase.InitGraphModelDone += this.ServiceGraph_InitGraphModelDone;
            this.MyGraphBase.LayoutEvent += this.MyGraphBase_LayoutEvent;
            
            // The collections must exist before ClearPage, FillTables or any binding touches them.
            this.InitTables();

            this.ConfigureInteraction();
            // Fills the shared MstpComboBoxItems lists; NextPage later indexes
            // BridgePriorityIntList with each row's selected index.
            this.InitComboList();

            this.ItsMstpInfo = new GuiMstpInfo();
        }

        /// <summary>
        /// Disposes the graph and then unsubscribes its two events. Any exception is logged and not
        /// rethrown, so disposing the wizard carries on.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                base.OnDispose();

                this.MyGraphBase.Dispose();
                this.MyGraphBase.InitGraphModelDone -= this.ServiceGraph_InitGraphModelDone;
                this.MyGraphBase.LayoutEvent -= this.MyGraphBase_LayoutEvent;
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name, e.ToString());
            }
        }
        #endregion ctor

        #region private methods

        private void InitTables()
        {
            this.PortElements = new ObservableCollection<MstpPortRowTag>();
            this.PortElementsSelection = new ObservableCollection<MstpPortRowTag>();
            this.MstpInstanceProps = new ObservableCollection<MstpInstanceRowTag>();
            this.MstpInstancePropsSelection = new ObservableCollection<MstpInstanceRowTag>();
        }
        /// <summary>
        /// The two lookup maps must be cleared together with the tables. Otherwise their
        /// ContainsKey checks would skip elements on a refill and leave the tables empty.
        /// </summary>
        private void ClearPage()
        {
            this.PortElements.Clear();
            this.PortElementsSelection.Clear();
            this.MstpInstanceProps.Clear();
            this.MstpInstancePropsSelection.Clear();
            this.portPropRowTag.Clear();
            this.instancePropRowTag.Clear();
            this.MyGraphBase.RemoveGraphModel();
        }
        /// <summary>
        /// Runs when the graph model is ready. It adds the editor input mode to the canvas, builds
        /// the graph from the current wizard data, marks the page loaded and lays out the graph. A
        /// failure is shown in a message box and logged.
        /// </summary>
        private void ServiceGraph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                ((CanvasControl) this.MyGraphBase.ItsGraphControl).InputModes.Add(this.MyGraphBase.EditorInputMode);
                this.ItsMstpInfo.RetrieveGraph(this.MyGraphBase, this.ItsGuiWizard.WizardData);

                // After this flag is set, LoadPage returns early until something clears it, so the
                // tables are not rebuilt on every visit.
                this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
                this.ItsMstpInfo.LayoutGraph();
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(Application.Current.MainWindow, "InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.GUI);
            }
        }

        private void MyGraphBase_LayoutEvent(object sender, EventArgs e)
        {
            this.ItsMstpInfo.LayoutGraph();
        }

        #endregion private methods

        #region overrides

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardMstpConfigPage", ModuleType.Wizard);
            }
        }

        /// <summary>
        /// Returns the value cached by the last CheckValid; it is false (the bool default) until
        /// LoadPage has run CheckValid.
        /// </summary>
        public override bool IsValid()
        {
            return this.isValid;
        }

        public override string PageMessage()
        {
            if (this.isValid == true)
            {
                return String.Empty;
            }
            else
            {
                return this.pageMessage;
            }
        }
        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return true;
        }

        public override void LoadPage()
        {
           // Skips the refill while the page is flagged as loaded, which keeps the user's edits in
           // the rows.
           if (this.ItsGuiWizard.IsPageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
            {
                return;
            }

            this.ClearPage();
            this.FillTables();
            this.CheckValid();
        }

        /// <summary>
        /// Resets the wait cursor that NextPage and PrevPage set.
        /// </summary>
        public override void PageLoaded()
        {
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // The hard cast throws if the wizard data is not MstpWizardData, unlike the 'as' cast
            // in DataHandler.
            MstpDataHandler handler = new MstpDataHandler((MstpWizardData)this.ItsGuiWizard.WizardData);
            foreach (MstpInstanceRowTag instanceRow in this.MstpInstanceProps)
            {
                // Instance header rows are skipped because only card addresses carry a bridge
                // priority.
                if (instanceRow.ItsElement.ElementAddress.AddressType == AddressType.CardAddress)
                {
                    // Converts the selected combo index to the priority value; for example, a
                    // selected index of 2 writes BridgePriorityIntList[2].
                    handler.SetBridgePriority(instanceRow.ItsElement.ElementAddress, MstpComboBoxItems.BridgePriorityIntList[instanceRow.SelectedBridgePriorityIndex]);
                }
            }

            foreach (MstpPortRowTag portRow in this.PortElements)
            {
                // Node header rows are skipped; only port rows carry MstpProperties.
                if (portRow.ItsElement.ElementAddress.AddressType == AddressType.PortAddress)
                {
                    handler.SetPathCost(portRow.ItsElement.ElementAddress, portRow.MstpProperties.PathCost);
                    handler.SetPortPriority(portRow.ItsElement.ElementAddress, portRow.MstpProperties.PortPriority);
                    handler.SetLinkType(portRow.ItsElement.ElementAddress, portRow.MstpProperties.LinkType);
                    handler.SetPortFast(portRow.ItsElement.ElementAddress, portRow.MstpProperties.PortFast);
                    handler.SetRootGuard(portRow.ItsElement.ElementAddress, portRow.MstpProperties.RootGuard);
                    handler.SetBpduGuard(portRow.ItsElement.ElementAddress, portRow.MstpProperties.BpduGuard);
                    handler.SetBpduTransmit(portRow.ItsElement.ElementAddress, portRow.MstpProperties.BpduTransmit);
                    handler.SetBpduReceive(portRow.ItsElement.ElementAddress, portRow.MstpProperties.BpduReceive);
                    handler.SetPortHelloTime(portRow.ItsElement.ElementAddress, portRow.MstpProperties.HelloTime);
                }
            }
        }
        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }
        #endregion overrides

        #region private methods
        private void ConfigureInteraction()
        {
            //Graph
            this.MyGraphBase.ViewIsChecked = true;
            // With nothing clickable, selectable or movable, the graph stays a view; the only
            // added behaviour is port highlighting through the follow-me installer.
            this.MyGraphBase.EditorInputMode.ClickableItems = GraphItemTypes.None;
            this.MyGraphBase.EditorInputMode.SelectableItems = GraphItemTypes.None;
            this.MyGraphBase.EditorInputMode.MovableItems = GraphItemTypes.None;
            this.MyGraphBase.EditorInputMode.NavigationInputMode.AutoGroupNodeAlignmentPolicy = NodeAlignmentPolicy.TopCenter;
            this.MyGraphBase.ItsGraphVM.GetDecorator().PortDecorator.HighlightDecorator.SetImplementation(new PortHighlightFollowMeInstaller());

        }

        /// <summary>
        ///     FillTables
        /// </summary>
        private void FillTables()
        {
            MethodResult methodResult = MethodResult.OK;

            MstpDataHandler mstpSEP = this.DataHandler;
            // The step must be set before calling WizardStep, because it tells the model which
            // data to return.
            mstpSEP.WizardStep = MstpDataHandler.WizardSteps.RetrievePropertiesForMstpInstanceStep;

            WCFWizardData newData = Statics.ItsIModel.WizardStep(mstpSEP.WizardData, out methodResult);

            // On failure the tables stay empty, since ClearPage has already run. Only the first
            // error text is logged.
            if (!methodResult.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Mstp Wizard RetrievePropertiesForMstpInstanceStep step failure: {0}.", methodResult.Errors[0].ErrorText);
                return;
            }

            this.ItsGuiWizard.WizardData = newData;
            mstpSEP.LoadWizardData(this.ItsGuiWizard.WizardData);

            // Unresolved port addresses are skipped. The port's grandparent is added first so that
            // its header row comes before the port rows. For example, two ports on one node give
            // the node row, port 1 and port 2. The second call for the node returns null because
            // the node is already in portPropRowTag.
            foreach (KeyValuePair<Address, MstpPortProperties> ppkv in mstpSEP.PortPropertiesDictionary)
            {
                Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(ppkv.Key);
                if (port != null)
                {
                    IElement nCard = port.Parent.Parent;
                    this.AddElementToTableX(nCard);
                    this.AddElementToTableX(port, nCard, ppkv.Value);
                }
            }

            // For each card that resolves, its parent instance gets one header row without
            // properties, and then the card gets a row whose combo starts at the stored priority
            // value.
            foreach (KeyValuePair<Address, int> bpkv in mstpSEP.BridgePrioritiesDictionary)
            {
                ConfiguredCard card = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(bpkv.Key);
                if (card != null)
                {
                    IElement nMstInstance = card.Parent;
                    if (!this.instancePropRowTag.ContainsKey(nMstInstance))
                    {
                        MstpInstanceRowTag e = new MstpInstanceRowTag(nMstInstance, null);
                        e.PropertiesVisible = false;
                        this.MstpInstanceProps.Add(e);
                        this.instancePropRowTag.Add(nMstInstance, e);
                    }
                    MstpInstanceRowTag row = new MstpInstanceRowTag(card, nMstInstance);
                    row.InitBridgePriorityCombo(bpkv.Value);

                    row.PropertiesVisible = true;
                    this.MstpInstanceProps.Add(row);
                    this.instancePropRowTag.Add(card, row);
                }
            }
        }

        /// <summary>
        /// Returns the new row, or null when the element is null, is already in the table, or has
        /// an address type other than node or port.
        /// </summary>
        private MstpPortRowTag AddElementToTableX(IElement element, IElement parentElement = null, MstpPortProperties mstpPortProperties = null)
        {
            MstpPortRowTag row = null;

            if (element == null)
                return row;

            switch (element.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                    if (!this.portPropRowTag.ContainsKey(element))
                    {
                        row = new MstpPortRowTag(element, parentElement, null);
                        row.PropertiesVisible = false;
                        this.PortElements.Add(row);
                        this.portPropRowTag.Add(element, row);
                    }
                    break;

                case AddressType.PortAddress:
                    if (!this.portPropRowTag.ContainsKey(element))
                    {
                        row = new MstpPortRowTag(element, parentElement, mstpPortProperties);
                        // Port rows show the card and port name instead of the element's default
                        // name.
                        row.ElementDisplayName = element.GetCardPortName();
                        row.PropertiesVisible = true;
                        this.PortElements.Add(row);
                        this.portPropRowTag.Add(element, row);
                    }
                    break;
            }
            return row;
        }

        /// <summary>
        /// Fill the link type and priority lists of the combo boxes
        /// </summary>
        private void InitComboList()
        {
            MstpComboBoxItems.SetLinkTypes();
            MstpComboBoxItems.SetPriorityLists();
        }

        /// <summary>
        ///     SetElementFollowMe
        /// </summary>
        /// <param name="element"></param>
        private void SetElementFollowMe(IElement element)
        {
        }

        private void CheckValid()
        {
            // Delegates to the wizard's verify step; the 'as' cast assumes the wizard is a
            // GuiMstpWizard, and pageMessage receives its message.
            this.isValid = (this.ItsGuiWizard as GuiMstpWizard).DoValidStep(MstpDataHandler.WizardSteps.VerifyMstpInstanceStep, ref this.pageMessage, false);
        }
        #endregion private methods
    }
}
