using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.MACACL;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.WizardAcl;
using yWorks.Canvas.Input;
using yWorks.yFiles.UI.Input;
using yWorks.yFiles.UI.Model;


namespace BELROBEX.Gui.WizardAcl
{
    /// <summary>
    /// Shows the selected VLAN's nodes and ports as a graph and a table. The user enables ACL per
    /// port and enters MACs, and Next is allowed only when every enabled CSM port has a MAC.
    /// </summary>
    public class WizardXSelectNodePageVM : WizardBasePageViewModel
    {
        #region properties

        /// <summary>
        /// Main ProviderGraphBase combining Graph, GraphUsage, Overview (ViewHandlers) all provided efficiently by ProviderGraphVM
        /// </summary>
        public IMyGraphBase MyGraphBase { get; private set; }

        private MacPortRowTag portRowFollowMe;

        /// <summary>
        /// holding Acl service
        /// </summary>
        protected GuiACLInfo ItsACLInfo { get; set; }

        /// <summary>
        /// Port element that has been selected to show its L2PathTrace
        /// </summary>
        public MacPortRowTag PortRowFollowMe
        {
            get { return portRowFollowMe; }
            set
            {
                // Choosing the current row again only clears the selection table; the follow-me
                // highlight and label stay.
                if (portRowFollowMe != null && portRowFollowMe == value)
                {// deselect
                    PortElementsSelection.Clear();
                    return;
                }
                portRowFollowMe = value;
                // A null value clears the row but leaves the highlight on the previously followed
                // element.
                if (portRowFollowMe != null)
                {
                    SetElementFollowMe(portRowFollowMe.ItsElement);
                }
                PortElementsSelection.Clear();
            }
        }

        /// <summary>
        /// List of ports
        /// </summary>
        public ObservableCollection<MacPortRowTag> PortElements { get; set; }

        /// <summary>
        /// Collection of elements displayed in parent list view (actually the table displayed above Graph)
        /// </summary>
        public ObservableCollection<MacPortRowTag> PortElementsSelection { get; set; }

        ///<summary>
        /// True for graph view, false for list view.
        /// </summary>
        private bool displayMode = false;

        /// <summary>
        /// Set graph display mode
        /// 
        /// displayMode = true ... port rows in grid are displayed by one row per port
        ///     (even if on the same node)
        /// displayMode = false ... port rows in grid are displayed by two rows per node
        ///     (expander in upper row should collapse lower row)
        /// </summary>
        public bool DisplayMode
        {
            get { return displayMode; }
            set
            {
                // Only rows already in PortElements are updated.
                displayMode = value;
                foreach (var rowTag in PortElements)
                {
                    rowTag.UpdateDisplayAll(displayMode);
                }
            }
        }

        private IElement elementFollowMe;
        private bool isValid = false;

        #endregion

        #region members

        /// <summary>
        /// WizardSelectPortsPage Port rows
        /// 
        /// Element base tags stored in mElementRowTag combine data of one row displayed by several columns
        ///     in table with each element in PortRows.
        /// </summary>
        private readonly Dictionary<IElement, ElementRowTag> elementRowTag = new Dictionary<IElement, ElementRowTag>();

        #endregion

        public WizardXSelectNodePageVM(GuiWizard gWiz)
            : base(gWiz)
        {
            MyGraphBase = new GraphDefaultVM(true, false);

            MyGraphBase.InitGraphModelDone += ServiceGraph_InitGraphModelDone;
            MyGraphBase.LayoutEvent += MyGraphBase_LayoutEvent;

            InitTables();

            ConfigureInteraction();
            ItsACLInfo = new GuiACLInfo();
        }

        protected override void OnDispose()
        {
            // Failures are logged and swallowed so the rest of the wizard can still close.
            try
            {
                base.OnDispose();
                MyGraphBase.Dispose();
                MyGraphBase.InitGraphModelDone -= ServiceGraph_InitGraphModelDone;
                MyGraphBase.LayoutEvent -= MyGraphBase_LayoutEvent;

                if (ItsACLInfo != null)
                {
                    ItsACLInfo.RemoveGraphEvents();
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning,
                    "OnDispose {0}: {1}", GetType().Name, ex.ToString());
            }
        }

        private void InitTables()
        {
            PortElements = new ObservableCollection<MacPortRowTag>();
            PortElementsSelection = new ObservableCollection<MacPortRowTag>();
        }

        /// <summary>
        /// Content of all tables (with Port rows) is cleared.
        /// Use when view is discarded or right baefore it is refilled with data.
        /// </summary>
        private void ClearPage()
        {
            // Also removes the graph model, so both table and graph are empty until refilled.
            PortElements.Clear();
            PortElementsSelection.Clear();
            elementRowTag.Clear();
            MyGraphBase.RemoveGraphModel();
        }

        /// <summary>
        /// Adds the editor input mode to the graph control and, once per page load,
        /// retrieves the ACL graph, enables its ports and lays it out.
        /// </summary>
        private void ServiceGraph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                MyGraphBase.ItsGraphControl.InputModes.Add(MyGraphBase.EditorInputMode);
                // This loaded flag is shared with LoadPage. Once it is set here, LoadPage skips
                // refilling until ReloadOtherPages on the service page clears it.
                if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
                {
                    // do not prepare graph once again - it causes nodes from        PathTrace and Readiness tabs to be random among all nodes
                    return;
                }

                // Old graph handlers are removed before the new graph is retrieved so events from
                // the previous graph do not reach it.
                ItsACLInfo.RemoveGraphEvents();
                ItsACLInfo.RetrieveGraph(MyGraphBase, ItsGuiWizard.WizardData);
                // The flag is set before EnablePorts and layout, so a failure in those still
                // counts the page as loaded.
                ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
                // EnablePorts needs GuiServiceInfo, so it must run after RetrieveGraph.
                EnablePorts();
                ItsACLInfo.LayoutGraph();
            }
            catch (Exception ex)
            {
                // Errors are shown and logged rather than rethrown, so the wizard stays open.
                DXMessageBox.Show(Application.Current.MainWindow, "InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.GUI);
            }
        }

        private void MyGraphBase_LayoutEvent(object sender, EventArgs e)
        {
            ItsACLInfo.LayoutGraph();
        }

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardXACLPortSelectionPage", ModuleType.Wizard);
            }
        }

        public override bool IsValid()
        {
            // Cached result of CheckValid. It starts false, so Next is disabled until LoadPage has
            // run CheckValid.
            return isValid;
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
            // If the page content already was loaded, no need to do it once again
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
            {
                return;
            }

            WCFWizardData localWizardData = ItsGuiWizard.WizardData;
            MACACLDataHandler wizDataHandlerGetMacAclWizardData = new MACACLDataHandler(localWizardData as NetworkConfigurator.Wizard.MacAclWizardData);
            // ModifyMode is copied into the handler before any data is read through it.
            wizDataHandlerGetMacAclWizardData.ModifyMode = ItsGuiWizard.ModifyAction;
            // Without a VLAN the page returns before clearing, so any previous tables stay.
            if (wizDataHandlerGetMacAclWizardData.SelectedVLAN == null)
            {
                return;
            }

            ClearPage();
            GUIModel.Service currentService =
                Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(wizDataHandlerGetMacAclWizardData.SelectedVLAN);
            // CheckValid must follow FillTables so isValid reflects the MACs already stored for
            // the new VLAN.
            FillTables(currentService);
            CheckValid();
        }

        public override void PageLoaded()
        {
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            // The wait cursor is cleared by the target page's PageLoaded.
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        /// <summary>
        /// Get next page diff for Wizard PreviousPage and NextPage commands.
        /// Acl wizard can have several types of next pages.
        /// It is necessary to calculate these pages.
        /// </summary>
        /// <returns></returns>
        public override int GetNextPageDiff()
        {
            // Get next page number considering the next page is equal to 
            // 0 (query returns 2) or 1(switch - query returns 1) or 2(csm - otherwise 1)
            // Determine next page
            WCFWizardData localWizardData = ItsGuiWizard.WizardData;
            MACACLDataHandler wizDataHandlerGetMacAclWizardData = new MACACLDataHandler(localWizardData as NetworkConfigurator.Wizard.MacAclWizardData);
            if (wizDataHandlerGetMacAclWizardData.SwitchPorts.Any())
            {
                return 1;
            }

            return 2;
        }

        /// <summary>
        /// Generally RD rule is do not comsume Event, but in this case it is only one way (we need to consume event)
        /// </summary>
        private RelayCommand<object> setMacCommand;
        public ICommand SetMacCommand
        {
            get
            {
                return setMacCommand ?? (setMacCommand = new RelayCommand<object>(
                                                  param => SetMac(param)));
            }
        }

        /// <summary>
        /// Port MAC modification.
        /// SAP is always changed. (SAP is always in service.)
        /// </summary>
        /// <param name="mac"></param>
        private void SetMac(object mac)
        {
            MacPortRowTag row = mac as MacPortRowTag;
            if (row == null || PortRowFollowMe == null)
            {
                // no service or bad parameter
                return;
            }

            // try update server port configuration
            Port sapPort = PortRowFollowMe.ItsElement as Port;
            if (sapPort == null)
            {
                return;
            }

            MethodResult result = new MethodResult(MethodResult.OK);
            MACACLDataHandler wizDataHandlerMacAclDataHandler = new MACACLDataHandler(ItsGuiWizard.WizardData as NetworkConfigurator.Wizard.MacAclWizardData);
            wizDataHandlerMacAclDataHandler.SetMacAddressesForElement(sapPort.ElementAddress, row.MacData, ref result);
            // The handler's data is written back so later handlers and pages read the new MAC.
            ItsGuiWizard.WizardData = wizDataHandlerMacAclDataHandler.WizardData;
            ItsACLInfo.SetPortMac(sapPort, true, row.MacData, true, true);

            CheckValid();

        }

        /// <summary>
        /// Generally RD rule is do not comsume Event, but in this case it is only one way (we need to consume event)
        /// </summary>
        private RelayCommand<object> setPortCommand;
        public ICommand SetPortCommand
        {
            get
            {
                return setPortCommand ?? (setPortCommand = new RelayCommand<object>(
                                                  param => SetPort(param)));
            }
        }

        /// <summary>
        /// Port mode modified.
        /// </summary>
        /// <param name="param"></param>
        private void SetPort(object param)
        {
            MacPortRowTag row = param as MacPortRowTag;
            if (row != null && row.ItsElement != null)
            {
                Port currentPort = row.ItsElement as Port;
                if (currentPort != null)
                {
                    MethodResult result = new MethodResult(MethodResult.OK);
                    // Check CurrentState first to avoid unnecessary calls
                    MACACLDataHandler wizDataHandlerMacAclDataHandler = new MACACLDataHandler(
                        ItsGuiWizard.WizardData as NetworkConfigurator.Wizard.MacAclWizardData);
                    // Writes only when the stored state differs from the checkbox.
                    if (wizDataHandlerMacAclDataHandler.GetPortAclEnabled(currentPort.ElementAddress, ref result) != row.PortChecked)
                    {
                        wizDataHandlerMacAclDataHandler.SetPortAclEnabled(currentPort.ElementAddress, row.PortChecked, ref result);
                    }

                    // The graph label is refreshed even when the stored state was unchanged.
                    ItsACLInfo.SetPortMac(currentPort, row.PortChecked, row.MacData, true, true);
                    CheckValid();
                }
            }
        }


        #region view initializations

        /// <summary>
        /// Makes the graph view-only: nothing can be clicked, selected or moved, and port
        /// highlighting is replaced by the follow-me installer.
        /// </summary>
        private void ConfigureInteraction()
        {
            MyGraphBase.ViewIsChecked = true;
            MyGraphBase.EditorInputMode.ClickableItems = GraphItemTypes.None;
            MyGraphBase.EditorInputMode.SelectableItems = GraphItemTypes.None;
            MyGraphBase.EditorInputMode.MovableItems = GraphItemTypes.None;
            MyGraphBase.EditorInputMode.NavigationInputMode.AutoGroupNodeAlignmentPolicy =
                NodeAlignmentPolicy.TopCenter;

            // Follow Me
            MyGraphBase.ItsGraphVM.GetDecorator().PortDecorator.HighlightDecorator.SetImplementation(
                new PortHighlightFollowMeInstaller());
        }

        #endregion

        /// <summary>
        /// Each node row is added before its port rows, so ports follow their node in the table.
        /// Nodes with no configured node are skipped together with their ports.
        /// </summary>
        private void FillTables(GUIModel.Service service)
        {
            // Buildup a service tree
            if (service == null)
            {
                return;
            }

            PortElements.Clear();
            elementRowTag.Clear();

            // Buildup a service tree
            MethodResult errMsg = MethodResult.OK;
            WCFWizardData localWizardData = ItsGuiWizard.WizardData;
            MACACLDataHandler wizDataHandlerGetMacAclWizardData = new MACACLDataHandler(localWizardData as NetworkConfigurator.Wizard.MacAclWizardData);
            foreach (var node in wizDataHandlerGetMacAclWizardData.MACACLNodes)
            {
                var cNode =
                    Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(node.Address);
                if (cNode != null)
                {
                    AddElementToTableX(cNode);

                    foreach (KeyValuePair<Address, MACACLPortDetailedProperty> pair in wizDataHandlerGetMacAclWizardData.GetAclPortsForNode(
                        cNode.ElementAddress))
                    {
                        GUIModel.Port port = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Port>(pair.Key);
                        if (port != null)
                        {
                            // Switch ports get no row here.
                            if (!(port is ISwitchPort))
                            {
                                // Get port MAC address for service to enter to item tag
                                string macData = wizDataHandlerGetMacAclWizardData.GetMacAddressesForElement(
                                    pair.Key, ref errMsg);
                                AddElementToTableX(port, cNode, pair.Value.MACACLEnabled, pair.Value.MACACLAvailable, macData);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only Node and Port addresses produce rows; other types and repeated elements are
        /// ignored. Only port rows get the set-port and set-MAC commands.
        /// </summary>
        private void AddElementToTableX(IElement element, IElement parentElement = null, bool portChecked = false, bool portCanBeChecked = false, string macData = null)
        {
            if (element == null)
            {
                return;
            }

            switch (element.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                    if (!elementRowTag.ContainsKey(element))
                    {
                        var nodeRowTag = new MacPortRowTag(element)
                        {
                        };
                        PortElements.Add(nodeRowTag);
                        elementRowTag.Add(element, nodeRowTag);
                    }
                    break;
                case AddressType.PortAddress:
                    if (!elementRowTag.ContainsKey(element))
                    {
                        var portRowTag = new MacPortRowTag(element, parentElement, portChecked, SetPortCommand, macData, SetMacCommand, true, false, null)
                        {
                            PortCanBeChecked = portCanBeChecked,
                        };
                        PortElements.Add(portRowTag);
                        elementRowTag.Add(element, portRowTag);
                    }
                    break;
            }
        }

        private void SetElementFollowMe(IElement element)
        {
            if (element == null)
            {
                return;
            }
            // The old label is turned off before PortFollowMe picks the new element, so at most
            // one follow-me label shows.
            if (elementFollowMe != null)
            {
                ItsACLInfo.SetFollowMacLabel(elementFollowMe, false);
            }
            elementFollowMe = element.PortFollowMe(elementFollowMe, elementRowTag, MyGraphBase);
            if (elementFollowMe != null)
            {
                ItsACLInfo.SetFollowMacLabel(elementFollowMe, true);
            }
        }

        /// <summary>
        /// On every change in the data the only thing that should be checked to enable/disable the Next/Finish
        /// button on bottom of the GUI is whether a valid MAC address for every checkbox is defined.
        /// MAC Address value which is already stored in data.
        /// </summary>
        private void CheckValid()
        {
            // check only csm ports, switch ports are already controlled in PortRowTag
            MethodResult errMsg = new MethodResult(MethodResult.OK);
            WCFWizardData localWizardData = ItsGuiWizard.WizardData;
            MACACLDataHandler wizDataHandlerGetMacAclWizardData = new MACACLDataHandler(localWizardData as NetworkConfigurator.Wizard.MacAclWizardData);
            foreach (var node in wizDataHandlerGetMacAclWizardData.MACACLNodes)
            {
                Dictionary<Address, MACACLPortDetailedProperty> ports = wizDataHandlerGetMacAclWizardData.GetAclPortsForNode(node.Address);
                foreach (var pair in ports.Where(p => wizDataHandlerGetMacAclWizardData.CSMPorts.Contains(p.Key)))
                {
                    string macData = wizDataHandlerGetMacAclWizardData.GetMacAddressesForElement(pair.Key, ref errMsg);
                    if (pair.Value.MACACLEnabled == true && string.IsNullOrEmpty(macData))
                    {
                        isValid = false;
                        return;
                    }
                }
            }
            isValid = true;
        }

        /// <summary>
        /// Update service port enablement.
        /// </summary>
        private void EnablePorts()
        {
            if (ItsACLInfo.GuiServiceInfo == null)
            {
                return;
            }

            foreach (var item in elementRowTag)
            {
                Port port = item.Key as Port;
                MacPortRowTag tag = item.Value as MacPortRowTag;

                if (port != null && tag != null)
                {
                    // Now apply the enabled flag
                    ItsACLInfo.GuiServiceInfo.EnableElementInProtocolGraph(port, tag.PortCanBeChecked);
                }
            }
        }
    }
}
