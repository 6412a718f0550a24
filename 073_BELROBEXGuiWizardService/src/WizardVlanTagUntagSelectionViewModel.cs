/*
 * Backs a service wizard page where each port's VLAN tag and untag settings are shown in a grid
 * and edited. The settings cover ingress conversion of untagged, priority-tagged and double-tagged
 * frames, plus the egress conversion mode and VLAN; they can be edited row by row or through one
 * multiple-selection row applied to many ports at once. The shared state is the wizard's
 * WizardData: each method wraps it in a fresh DatahandlerServiceWizardEthernet, and model calls
 * through ItsIModel.WizardStep run named steps, some of which replace WizardData with the returned
 * data. LoadPage builds settings, egress choices, the multiple-selection row and the grid, in that
 * order, then validates. The outcome is kept in pageMessage and isSuccess, which IsValid,
 * PageMessage and IsSuccess hand to the wizard.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using static BELROBEX.NetworkConfigurator.Service.EthernetDefines;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using BELROBEX.NetworkConfigurator;
using BELROBEX.WizardService;
using DevExpress.Xpf.Core;

namespace BELROBEX.Gui.WizardService
{
    /// <summary>
    /// Holds little state of its own beyond the grid collections, the egress mode lists and the
    /// last check result; everything else is read from WizardData on demand.
    /// </summary>
    public class WizardVlanTagUntagSelectionViewModel : WizardBasePageViewModel
    {
        #region VM Properties for Binding

        /// <summary>
        /// Holds at most the single row built by VMFillMultiplSelection; the whole collection is
        /// replaced rather than edited.
        /// </summary>
        private ObservableCollection<MultipleSelectionTag> multipleSelection =
            new ObservableCollection<MultipleSelectionTag>();

        /// <summary>
        /// The setter raises a change notification so the view rebinds when a new collection is
        /// assigned.
        /// </summary>
        public ObservableCollection<MultipleSelectionTag> MultipleSelection
        {
            get { return multipleSelection; }
            set
            {
                multipleSelection = value;
                OnPropertyChanged("MultipleSelection");
            }
        }

        public ObservableCollection<MultipleSelectionTag> MultipleSelectionRowSelection { get; set; }

        private ObservableCollection<VlanTagUntagInfo> vlanTagUntagPerPort = new ObservableCollection<VlanTagUntagInfo>();

        /// <summary>
        /// Grid rows, one per displayed port; VMFillVlanTagUntag assigns a rebuilt collection here.
        /// </summary>
        public ObservableCollection<VlanTagUntagInfo> VlanTagUntagPerPort
        {
            get { return vlanTagUntagPerPort; }
            set
            {
                vlanTagUntagPerPort = value;
                OnPropertyChanged("VlanTagUntagPerPort");
            }
        }

        public ObservableCollection<VlanTagUntagInfo> VlanTagUntagPerPortRowSelection { get; set; }

        #endregion VM Properties for Binding

        /// <summary>
        /// A new data handler is built on each get, so the text follows the current default VLAN in
        /// WizardData.
        /// </summary>
        public string ServiceVlanIdText
        {
            get
            {
                var dataHandler = new DatahandlerServiceWizardEthernet(((WizardBasePageViewModel) this).ItsGuiWizard.WizardData);
                return string.Format(GuiTranslation.Translate("ServiceVLAN", ModuleType.Wizard), dataHandler.DefaultVlan);
            }
        }

        /// <summary>
        /// Empty means the last check passed. IsValid refuses the page while it holds any text, and
        /// the update and check methods overwrite it on each call.
        /// </summary>
        private string pageMessage;

        public bool IsModify => ItsGuiWizard.ModifyAction;

        public bool IsDoubleTaggingSupported { get; set; }

        public bool IsVlanTypeEthernetService { get; set; }

        /// <summary>
        /// Pure negation, so a service counts either as VLAN-based or as port-based, never both.
        /// </summary>
        public bool IsPortBasedTypeEthernetService => !this.IsVlanTypeEthernetService;

        public bool IsVlanTypeEhternetAndDoubleTaggingSupported => this.IsDoubleTaggingSupported && this.IsVlanTypeEthernetService;

        /// <summary>
        /// The number of config entries when VMInitSettings last ran, not the number of grid rows
        /// (the grid skips some ports). LoadPage compares it with InsertedPorts to decide whether a
        /// rebuild is needed.
        /// </summary>
        private int TableRowsCount { get; set; }

        /// <summary>
        /// An egress mode with this value is shown as Keep by EgressModeToSelection.
        /// </summary>
        private readonly int egressControlledByOtherService = -1;

        /// <summary>
        /// Fixed lower bound of 2 for VLAN id entry; being virtual, a derived page can return
        /// another bound.
        /// </summary>
        virtual public decimal? MinVlanId
        {
            get
            {
                var MinVlanId = 2;
                decimal? ret = MinVlanId;
                return ret;
            }
        }

        virtual public string VlanIdOutOfRangeErrorToolTip
        {
            get
            {
                string ret;
                ret = GuiTranslation.Translate("ServiceWizardVlanOutOfRangeErrorTooltip", ModuleType.Wizard);
                return ret;
            }
        }

        /// <summary>
        /// Page title, translated on each access.
        /// </summary>
        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleServiceWizardVlanTagUntagSelection", ModuleType.Wizard); }
        }

        /// <summary>
        /// The multiple-selection row. Every multiple-setting check and update reads its selected
        /// port addresses and values. It stays null until LoadPage runs VMFillMultiplSelection,
        /// which CheckAndApplyMultipleSetting guards against.
        /// </summary>
        private MultipleSelectionTag multipleSelectionRowTag;

        /// <summary>
        /// Only creates empty collections; all content is filled in LoadPage, because WizardData
        /// may change between construction and display.
        /// </summary>
        public WizardVlanTagUntagSelectionViewModel(GuiWizard gWiz) : base(gWiz)
        {
            var dataHandler = new DatahandlerServiceWizardEthernet(((WizardBasePageViewModel)this).ItsGuiWizard.WizardData);

            VlanTagUntagPerPortRowSelection = new ObservableCollection<VlanTagUntagInfo>();
            MultipleSelectionRowSelection = new ObservableCollection<MultipleSelectionTag>();

            MultipleSelection = new ObservableCollection<MultipleSelectionTag>();
            VlanTagUntagPerPort = new ObservableCollection<VlanTagUntagInfo>();

            pageMessage = "";
        }

        /// <summary>
        /// Chooses the step by setting SpecificWizardStep on the handler, then runs it on
        /// WizardData. On success WizardData is replaced by the returned data. On failure only the
        /// first error text is logged, WizardData is left as it was and pageMessage is not touched.
        /// </summary>
        private void CheckAndUpdateDisabledOptions(DatahandlerServiceWizardEthernet dataHandler)
        {
            dataHandler.SpecificWizardStep = ServiceEthernetWizardStep.checkAndUpdateDisabledVlanTagUntagConfig;
            MethodResult result;
            WCFWizardData resultWizData = GUIModel.Statics.ItsIModel.WizardStep(((WizardBasePageViewModel) this).ItsGuiWizard.WizardData, out result);

            if (result.Success == false)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Service Wizard checkAndUpdateDisabledVlanTagUntagConfig step failure: {0}.", result.Errors[0].ErrorText);
            }
            else
            {
                ((WizardBasePageViewModel) this).ItsGuiWizard.WizardData = resultWizData;
            }
        }

        /// <summary>
        /// Must run before VMFillMultiplSelection and before anything that reads
        /// EgressSelectionToMode, since those depend on the flags and the egress lists set here. A
        /// port-based service is passed as the negated VlanBased flag.
        /// </summary>
        private void VMInitSettings()
        {
            DatahandlerServiceWizardEthernet dataHandlerEthernet = new DatahandlerServiceWizardEthernet(((WizardBasePageViewModel) this).ItsGuiWizard.WizardData);
            IsDoubleTaggingSupported = dataHandlerEthernet.DoubleTaggingSupported;
            IsVlanTypeEthernetService = dataHandlerEthernet.VlanBased;
            TableRowsCount = dataHandlerEthernet.VlanTagUntagConfigPerPort.Count;

            BuildEgressConversionModeItems(IsDoubleTaggingSupported, !IsVlanTypeEthernetService);
        }

        /// <summary>
        /// Builds a one-row collection and assigns it through the property, so the view is
        /// notified. The row is kept in multipleSelectionRowTag for the multiple-setting methods.
        /// </summary>
        private void VMFillMultiplSelection()
        {
            DatahandlerServiceWizardEthernet dataHandlerEthernet = new DatahandlerServiceWizardEthernet(((WizardBasePageViewModel)this).ItsGuiWizard.WizardData);
            ObservableCollection<MultipleSelectionTag> multipleRowSelection = new ObservableCollection<MultipleSelectionTag>();

            multipleSelectionRowTag = new MultipleSelectionTag(this, IsDoubleTaggingSupported, !dataHandlerEthernet.VlanBased, dataHandlerEthernet.DefaultVlan);

            multipleRowSelection.Add(multipleSelectionRowTag);

            MultipleSelection = multipleRowSelection;
        }

        /// <summary>
        /// Runs the disabled-options step first; it may replace WizardData, so the handler reloads
        /// from ItsGuiWizard.WizardData before reading configs. A port gets a row only if the model
        /// knows it, it is neither virtual nor back-end, and either the service is VLAN-based or
        /// the port is not in AllSwitchPortsInTheNetwork. Ingress and egress enum values are passed
        /// to the row as ints.
        /// </summary>
        private void VMFillVlanTagUntag()
        {
            DatahandlerServiceWizardEthernet dataHandlerEthernet = new DatahandlerServiceWizardEthernet(((WizardBasePageViewModel)this).ItsGuiWizard.WizardData);
            ObservableCollection<VlanTagUntagInfo> vlanTagUntag = new ObservableCollection<VlanTagUntagInfo>();
            CheckAndUpdateDisabledOptions(dataHandlerEthernet);
            dataHandlerEthernet.LoadWizardData(((WizardBasePageViewModel) this).ItsGuiWizard.WizardData);

            foreach (var portConfigPair in dataHandlerEthernet.VlanTagUntagConfigPerPort)
            {
                var port1 = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<Port>(portConfigPair.Key);
                if (port1 == null)
                    continue;

                if ((!dataHandlerEthernet.AllSwitchPortsInTheNetwork.Contains(portConfigPair.Key)) ||
                    (dataHandlerEthernet.VlanBased))
                {
                    if (!port1.IsVirtualPort() && !port1.IsBackEndPort())
                    {
                        var vlanTagUntagInfo = new VlanTagUntagInfo(this, port1,
                            (int)portConfigPair.Value.IngressConvertUntagged,
                            portConfigPair.Value.IngressConvertUntaggedServiceAddress,
                            (int)portConfigPair.Value.IngressConvertPriotagged,
                            portConfigPair.Value.IngressConvertPriorityTaggedServiceAddress,
                            (int)portConfigPair.Value.IngressConvertDoubletagged,
                            portConfigPair.Value.IngressConvertDoubleTaggedServiceAddress,
                            (int)portConfigPair.Value.EgressConvertMode,
                            portConfigPair.Value.EgressConvertVlan,
                            !dataHandlerEthernet.VlanBased);
                        vlanTagUntag.Add(vlanTagUntagInfo);
                        // The same new collection is assigned after each add. If no port
                        // qualifies, nothing is assigned and the previous rows stay in the grid.
                        VlanTagUntagPerPort = vlanTagUntag;
                    }
                }
            }
        }


        /// <summary>
        /// Writes one port's config through the handler. pageMessage then takes the handler's
        /// errors, or is cleared on success, so a later check must set it again after this call.
        /// </summary>
        public void UpdatePortVlanTagUntagConfig(Common.Address portAddress,
            EthernetPortVlanTagUntagConfig vlanConfig)
        {
            MethodResult result = MethodResult.OK;
            DatahandlerServiceWizardEthernet dataHandlerEthernet = new DatahandlerServiceWizardEthernet(((WizardBasePageViewModel)this).ItsGuiWizard.WizardData);
            dataHandlerEthernet.SetVlanTagUntagConfig(portAddress, vlanConfig, ref result);
            if (!result.Success)
            {
                pageMessage = result.ToMultiLineString();
            }
            else
            {
                pageMessage = string.Empty;
            }
        }

        /// <summary>
        /// Acts only on ports whose parent element is an ISwitchCard. The grid row is found by
        /// comparing PortAddress with the address string, and First throws if no row matches. When
        /// untagged is true the untagged selection is changed, otherwise the priority-tagged one; a
        /// value equal to the current one changes nothing.
        /// </summary>
        public void VMSyncIngressTaggedOptions(bool untagged, Common.Address portAddress, int value)
        {
            var card = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<IElement>(portAddress.ParentAddress);
            if (card is ISwitchCard)
            {
                DatahandlerServiceWizardEthernet dataHandlerEthernet = new DatahandlerServiceWizardEthernet(((WizardBasePageViewModel)this).ItsGuiWizard.WizardData);

                if (untagged)
                {
                    if (vlanTagUntagPerPort.First(vlancfg => vlancfg.PortAddress == portAddress.ToString()).IngressUntaggedSelection !=
                        value)
                        vlanTagUntagPerPort.First(vlancfg => vlancfg.PortAddress == portAddress.ToString()).IngressUntaggedSelection =
                            value;
                    else
                        return;
                }
                else
                {
                    if (vlanTagUntagPerPort.First(vlancfg => vlancfg.PortAddress == portAddress.ToString()).IngressPriorityTaggedSelection !=
                        value)
                        vlanTagUntagPerPort.First(vlancfg => vlancfg.PortAddress == portAddress.ToString()).IngressPriorityTaggedSelection =
                            value;
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// The VLAN is stored per node (GetNodeVlan and SetNodeVlan), so every other displayed port
        /// on the same node gets vlanId pushed into its row. For example, if ports A1 and A2 share
        /// node A and A1 is set to 10, A2's row receives 10. Virtual and back-end ports are
        /// skipped, as they have no grid row.
        /// </summary>
        public void VMUpdateVlanTagUntagConfigRowAndDependentPorts(Common.Address portAddress, int vlanId)
        {
            DatahandlerServiceWizardEthernet dataHandlerEthernet = new DatahandlerServiceWizardEthernet(((WizardBasePageViewModel)this).ItsGuiWizard.WizardData);

            foreach (var address in dataHandlerEthernet.VlanTagUntagConfigPerPort.Keys)
            {
                if (!address.Equals(portAddress) && address.NodeAddress.Equals(portAddress.NodeAddress))
                {
                    var port = GUIModel.Statics.ItsIModel
                        .ModelGetConfiguredElement<Port>(address);
                    if (port != null && !port.IsVirtualPort() && !port.IsBackEndPort())
                    {
                        VlanTagUntagPerPort.First(vlancfg => vlancfg.PortAddress.Equals(address.ToString()))
                        .PortVlanUpdate = vlanId;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the node's current VLAN in prevVlan, writes the new one and runs
        /// checkValidVlanSelection; result comes from that step. The new VLAN stays written even on
        /// failure and the returned WizardData is not adopted, so callers restore prevVlan
        /// themselves when they only want a trial.
        /// </summary>
        private void CheckAndUpdateVlanConfig(Common.Address nodeAddress, int vlan, ref int prevVlan, ref MethodResult result)
        {
            result = MethodResult.OK;
            DatahandlerServiceWizardEthernet dataHandlerEthernet = new DatahandlerServiceWizardEthernet(((WizardBasePageViewModel)this).ItsGuiWizard.WizardData);
            prevVlan = dataHandlerEthernet.GetNodeVlan(nodeAddress);

            dataHandlerEthernet.SetNodeVlan(nodeAddress, vlan);
            dataHandlerEthernet.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.checkValidVlanSelection;
            GUIModel.Statics.ItsIModel.WizardStep(((WizardBasePageViewModel)this).ItsGuiWizard.WizardData, out result);
        }

        /// <summary>
        /// Writes the new VLAN for the port's node and validates it. On failure the passed config
        /// is written back, and only then is pageMessage set. The order matters:
        /// UpdatePortVlanTagUntagConfig resets pageMessage itself, which would otherwise erase the
        /// step error.
        /// </summary>
        public void CheckUpdatePortVlan(Common.Address portAddress, int newVlanId,
        EthernetPortVlanTagUntagConfig vlanConfig)
    {
            MethodResult result = MethodResult.OK;
            DatahandlerServiceWizardEthernet dataHandlerEthernet = new DatahandlerServiceWizardEthernet(((WizardBasePageViewModel)this).ItsGuiWizard.WizardData);
            dataHandlerEthernet.SetNodeVlan(portAddress.NodeAddress, newVlanId);
            dataHandlerEthernet.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.checkValidVlanSelection;
            GUIModel.Statics.ItsIModel.WizardStep(((WizardBasePageViewModel)this).ItsGuiWizard.WizardData, out result);

            if (!result.Success)
            {
                // load previous config values into grid on failure
                UpdatePortVlanTagUntagConfig(portAddress, vlanConfig);
                pageMessage = result.ToMultiLineString();
            }
            else
            {
                pageMessage = "";
            }
        }

        /// <summary>
        /// The result from SetVlanTagUntagConfig is overwritten by the out parameter of WizardStep,
        /// so only the step's outcome counts. The later UpdatePortVlanTagUntagConfig call sets
        /// pageMessage from its own write, and a failed step then replaces that message.
        /// </summary>
        public void CheckUpdatePortEgressVlan(Common.Address portAddress,
            EthernetPortVlanTagUntagConfig vlanConfig)
        {
            MethodResult result = MethodResult.OK;
            DatahandlerServiceWizardEthernet dataHandlerEthernet = new DatahandlerServiceWizardEthernet(((WizardBasePageViewModel)this).ItsGuiWizard.WizardData);
            dataHandlerEthernet.SetVlanTagUntagConfig(portAddress, vlanConfig, ref result);

            dataHandlerEthernet.WizardData.WizardStep = (int) ServiceWizardDataHandler.ServiceWizardStep.checkValidVlanSelection;
            GUIModel.Statics.ItsIModel.WizardStep(((WizardBasePageViewModel)this).ItsGuiWizard.WizardData, out result);

            // Always load config values into grid on success or failure
            UpdatePortVlanTagUntagConfig(portAddress, vlanConfig);
            if (!result.Success)
            {
                pageMessage = result.ToMultiLineString();
            }
        }

        /// <summary>
        /// Outcome of the last DoCheckValidVlanSelection, or of the MSTP check in NextPage when
        /// that ran afterwards; reported through IsSuccess.
        /// </summary>
        private bool isSuccess = true;
        /// <summary>
        /// Runs checkValidVlanSelection under a wait cursor. On success it adopts the returned
        /// WizardData and clears the message; on failure it keeps the old data and stores the
        /// errors. The cursor is reset afterwards.
        /// </summary>
        private void DoCheckValidVlanSelection()
        {
            MethodResult result = MethodResult.OK;
            Mouse.OverrideCursor = Cursors.Wait;

            DatahandlerServiceWizardEthernet dataHandlerEthernet = new DatahandlerServiceWizardEthernet(((WizardBasePageViewModel)this).ItsGuiWizard.WizardData);
            dataHandlerEthernet.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.checkValidVlanSelection;
            WCFWizardData resultWizData = GUIModel.Statics.ItsIModel.WizardStep(((WizardBasePageViewModel)this).ItsGuiWizard.WizardData, out result);

            if (!result.Success)
            {
                isSuccess = false;
                pageMessage = result.ToMultiLineString();
            }
            else
            {
                ((WizardBasePageViewModel) this).ItsGuiWizard.WizardData = resultWizData;
                isSuccess = true;
                pageMessage = "";
            }
            Mouse.OverrideCursor = null;
         }

        /// <summary>
        /// The page passes only when the bound view is a WizardVlanTagUntagSelectionPage, that view
        /// reports no table errors and the last check left pageMessage empty.
        /// </summary>
        public override bool IsValid()
        {
            var myUserControl = MyUserControl as WizardVlanTagUntagSelectionPage;
            if (myUserControl == null)
                return false;

            if (myUserControl.CheckForTableErrors())
                return false;

            if (pageMessage != "")
                return false;

            return true;
        }

        public override string PageMessage()
        {
            return pageMessage;
        }

        /// <summary>
        /// Taken together, the two branches return 6 or 7 when the wizard has one node and one
        /// card, or when the service is local; otherwise the base offset applies. The result is 6
        /// when MstpModifications has entries and 7 when it is empty. For example, one node, two
        /// cards and a non-local service falls through to base.GetNextPageDiff.
        /// </summary>
        public override int GetNextPageDiff()
        {
            var dataHandlerEthernet = new DatahandlerServiceWizardEthernet(((WizardBasePageViewModel)this).ItsGuiWizard.WizardData);
            var serviceWizard = ItsGuiWizard as GuiServiceWizard;
            if (serviceWizard == null)
                return base.GetNextPageDiff();

            if (serviceWizard.OnlyOneNode)
            {
                if (serviceWizard.OnlyOneCard || dataHandlerEthernet.IsLocalService)
                {
                    if (dataHandlerEthernet.MstpModifications.Any())
                    {
                        return 6;
                    }

                    return 7;
                }
            }

            // Local service ?  no BackEnd
            if (dataHandlerEthernet.IsLocalService)
            {
                if (dataHandlerEthernet.MstpModifications.Any())
                {
                    return 6;
                }
                else
                {
                    return 7;
                }
            }
            else // Go to Backend Selection page
            {
                return base.GetNextPageDiff();
            }

        }

        /// <summary>
        /// Going back is always allowed, whatever the state of the grid.
        /// </summary>
        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return isSuccess;
        }

        /// <summary>
        /// On a revisit, with content already loaded and the inserted port count equal to
        /// TableRowsCount, the grid is kept and only validation reruns, provided every inserted
        /// port has a config entry. Despite its name, complete becomes true when an entry is
        /// missing, and that forces the full rebuild. The rebuild order matters: settings and
        /// egress lists, then the multiple-selection row, then the grid.
        /// </summary>
        public override void LoadPage()
        {
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
            {
                DatahandlerServiceWizardEthernet dh = new DatahandlerServiceWizardEthernet(((WizardBasePageViewModel)this).ItsGuiWizard.WizardData);
                if (dh.InsertedPorts.Count == TableRowsCount)
                {
                    var complete = false;
                    foreach (var address in dh.InsertedPorts)
                    {
                        if (!dh.VlanTagUntagConfigPerPort.ContainsKey(address))
                        {
                            complete = true;
                            break;
                        }
                    }
                    if (!complete)
                    {
                        DoCheckValidVlanSelection();
                        return;
                    }
                }
            }

            VMInitSettings();
            VMFillMultiplSelection();
            VMFillVlanTagUntag();

            DoCheckValidVlanSelection();
        }
        /// <summary>
        /// Marks this page's content as loaded, which lets the next LoadPage take the short path;
        /// it also clears any wait cursor.
        /// </summary>
        public override void PageLoaded()
        {
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Validates again before leaving the page. In modify mode, if that check passed and the
        /// wizard has one node and one card, or the service is local, the MSTP modification step
        /// runs and its outcome replaces isSuccess.
        /// </summary>
        public override void NextPage()
        {
            DoCheckValidVlanSelection();

            var dataHandler = new ServiceWizardDataHandler(((WizardBasePageViewModel)this).ItsGuiWizard.WizardData);
            var serviceWizard = ItsGuiWizard as GuiServiceWizard;
            if (isSuccess && IsModify && serviceWizard != null)
            {
                if ((serviceWizard.OnlyOneNode && serviceWizard.OnlyOneCard) || dataHandler.IsLocalService)
                {
                    // check if something else has been modified
                    Mouse.OverrideCursor = Cursors.Wait;
                    var commonErrorString = String.Empty;
                    isSuccess = (ItsGuiWizard as GuiServiceWizard)
                        .DoValidStep(ServiceWizardDataHandler.ServiceWizardStep.checkForMstpModifications, ref commonErrorString, true);
                }
            }
        }

        public override int GetPrevPageDiff()
        {
            // Without a GuiServiceWizard the page always steps back by one.
            var serviceWizard = ItsGuiWizard as GuiServiceWizard;
            if (serviceWizard != null)
            {
                if (serviceWizard.IsVlanBasedIcoEthernet || !serviceWizard.NeedsBackEndPorts)
                    return 2;        // Go back over VLAN selection page (if OnlyOneNode) to Service Type
            }
            return 1;          // Go back to Service Type
        }

        /// <summary>
        /// Null until VMInitSettings has run.
        /// </summary>
        public List<string> EgressConversionModeItems
        {
            get { return egressConversionModeItems; }
        }

        /// <summary>
        /// Maps a combo-box index to a VlanTagConversionMode value; null until VMInitSettings has
        /// run.
        /// </summary>
        public Dictionary<int, int> EgressSelectionToMode
        {
            get { return egressSelectionToMode; }

        }

        private List<string> egressConversionModeItems;
        private Dictionary<int, int> egressSelectionToMode;

        /// <summary>
        /// Item position i in the list matches key i in the dictionary. With double tagging and a
        /// port-based service the order is Keep 0, Untag 1, PrioTag 2, DoubleTag 3, OtherTag 4,
        /// AddTag 5. Without double tagging, OtherTag moves to index 3. Indexes therefore depend on
        /// the flags, so they must always be translated through EgressSelectionToMode.
        /// </summary>
        private void BuildEgressConversionModeItems(bool doubleTaggingSupported, bool portBased)
        {
            egressConversionModeItems = new List<string>();
            egressSelectionToMode = new Dictionary<int, int>();
            int counter = 0;

            egressConversionModeItems.Add(GuiTranslation.Translate("VlanTagUntagModeKeep", ModuleType.MainApp));
            egressSelectionToMode.Add(counter++, (int)VlanTagConversionMode.Keep);

            egressConversionModeItems.Add(GuiTranslation.Translate("VlanTagUntagModeUntag", ModuleType.MainApp));
            egressSelectionToMode.Add(counter++, (int)VlanTagConversionMode.Untag);

            egressConversionModeItems.Add(GuiTranslation.Translate("VlanTagUntagModePrioTag", ModuleType.MainApp));
            egressSelectionToMode.Add(counter++, (int)VlanTagConversionMode.PriorityTag);

            if (doubleTaggingSupported)
            {
                egressConversionModeItems.Add(GuiTranslation.Translate("VlanTagUntagModeDoubleTag", ModuleType.MainApp));
                egressSelectionToMode.Add(counter++, (int)VlanTagConversionMode.DoubleTag);
            }

            if (portBased)
            {
                egressConversionModeItems.Add(GuiTranslation.Translate("VlanTagUntagModeOtherTag", ModuleType.MainApp));
                egressSelectionToMode.Add(counter++, (int)VlanTagConversionMode.OtherTag);

                egressConversionModeItems.Add(GuiTranslation.Translate("VlanTagUntagModeAddTag", ModuleType.MainApp));
                egressSelectionToMode.Add(counter++, (int)VlanTagConversionMode.AddTag);
            }
        }

        /// <summary>
        /// Reverse lookup from mode to list index. A mode missing from the map, such as DoubleTag
        /// when double tagging is off, gives 0, the first item. The -1 value instead returns the
        /// numeric value of Keep.
        /// </summary>
        public int EgressModeToSelection(int egressMode)
        {
            var retVal = 0;
            if (egressMode == egressControlledByOtherService)
                return (int)VlanTagConversionMode.Keep;

            foreach (KeyValuePair<int, int> mapItem in EgressSelectionToMode)
            {
                if (mapItem.Value == egressMode)
                {
                    retVal = mapItem.Key;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// True when the mapped mode lies numerically between Keep and PriorityTag, so it depends
        /// on the enum's order. An index missing from the map throws KeyNotFoundException.
        /// </summary>
        public bool EgressModeSelectionWithRestoreVlanTag(int egressModeSelection)
        {
            bool ret = EgressSelectionToMode[egressModeSelection] >= (int)VlanTagConversionMode.Keep &&
                       EgressSelectionToMode[egressModeSelection] <= (int)VlanTagConversionMode.PriorityTag;
            return ret;
        }

        /// <summary>
        /// Rebuilds the grid, which also reruns the disabled-options model step.
        /// </summary>
        private void NotifyVlanTagUntagPerPortTable(bool enabled)
        {
            VMFillVlanTagUntag();
        }

        private bool multipleSettingMode;

        /// <summary>
        /// Every assignment, even of the same value, rebuilds the grid before the change is
        /// announced.
        /// </summary>
        public bool MultipleSettingMode
        {
            get { return multipleSettingMode; }
            set
            {
                multipleSettingMode = value;
                NotifyVlanTagUntagPerPortTable(value);
                OnPropertyChanged("MultipleSettingMode");
            }
        }

        /// <summary>
        /// Built fresh on each get from every config key, including virtual and back-end ports the
        /// grid does not show.
        /// </summary>
        public List<Common.Address> ListOfSelectablePorts
        {
            get
            {
                List<Common.Address> currentSelectablePortAddrs = new List<Common.Address>();
                DatahandlerServiceWizardEthernet dataHandlerEthernet = new DatahandlerServiceWizardEthernet(((WizardBasePageViewModel)this).ItsGuiWizard.WizardData);

                foreach (var data in dataHandlerEthernet.VlanTagUntagConfigPerPort)
                {
                    currentSelectablePortAddrs.Add(data.Key);
                }

                return currentSelectablePortAddrs;
            }
        }

        private ICommand applyMultipleSettingCommand = null;

        /// <summary>
        /// Created on first access and then cached; the command parameter is ignored.
        /// </summary>
        public ICommand ApplyMultipleSettingCommand
        {
            get
            {
                return applyMultipleSettingCommand ?? (applyMultipleSettingCommand = new RelayCommand<object>(param =>
                {
                    CheckAndApplyMultipleSetting();
                }));
            }
        }

        /// <summary>
        /// Returns true when the VLAN may be applied. Since the VLAN is per node, a node can change
        /// only if all its configured ports are selected. For example, node A with ports A1, A2 and
        /// A3 configured, but only A1 and A2 selected, gives 3 against 2, which is invalid. Each
        /// affected node is then set to the VLAN as a trial and restored to prevVlan, and only the
        /// trial's result counts. The trial still runs when the count rule has already failed.
        /// </summary>
        private bool CheckVlanSettings(int vlan)
        {
            bool validVlan = true;
            List<Common.Address> diffNodes = new List<Common.Address>();

            DatahandlerServiceWizardEthernet dataHandlerEthernet = new DatahandlerServiceWizardEthernet(((WizardBasePageViewModel)this).ItsGuiWizard.WizardData);
            foreach (var portAddress in multipleSelectionRowTag.MultipleSelectionPortAddresses)
            {
                if (vlan != dataHandlerEthernet.GetNodeVlan(portAddress.NodeAddress))
                {
                    diffNodes.Add(portAddress);
                }
            }

            if (diffNodes.Count > 0)
            {
                // At a minimum, we must change this in all switches, or none
                foreach (var selectedPort in diffNodes)
                {
                    if (dataHandlerEthernet.VlanTagUntagConfigPerPort.Count(k => k.Key.NodeAddress.Equals(selectedPort.NodeAddress)) !=
                        diffNodes.Count(pA => pA.NodeAddress.Equals(selectedPort.NodeAddress)))
                    {
                        validVlan = false;
                        break;
                    }
                }

                foreach (var selectedPort in diffNodes.Select(p => p.NodeAddress).Distinct())
                {
                    var prevVlan = 0;
                    var prevVlan2 = 0;
                    MethodResult res = MethodResult.OK;
                    MethodResult res2 = MethodResult.OK;
                    CheckAndUpdateVlanConfig(selectedPort, vlan, ref prevVlan, ref res);
                    CheckAndUpdateVlanConfig(selectedPort, prevVlan, ref prevVlan2, ref res2);

                    if (!res.Success)
                    {
                        validVlan = false;
                        break;
                    }
                }
            }

            return validVlan;
        }

        /// <summary>
        /// Applies the VLAN once per distinct node whose VLAN differs. The step results are
        /// ignored, because CheckVlanSettings has already validated the same change.
        /// </summary>
        private void UpdateVlanSetting(int vlan)
        {
            List<Common.Address> diffNodes = new List<Common.Address>();
            DatahandlerServiceWizardEthernet dataHandlerEthernet = new DatahandlerServiceWizardEthernet(((WizardBasePageViewModel) this).ItsGuiWizard.WizardData);

            int prevVlanIrrelevant = 0;
            MethodResult result = MethodResult.OK;

            foreach (var portAddress in multipleSelectionRowTag.MultipleSelectionPortAddresses)
            {
                if (vlan != dataHandlerEthernet.GetNodeVlan(portAddress.NodeAddress))
                {
                    diffNodes.Add(portAddress);
                }
            }

            if (diffNodes.Count > 0)
            {
                foreach (var portNode in diffNodes.Select(p => p.NodeAddress).Distinct())
                {
                    CheckAndUpdateVlanConfig(portNode, vlan, ref prevVlanIrrelevant, ref result);
                }
            }
        }

        /// <summary>
        /// Only a request to tag is checked: any selected port whose untagged ingress mode has the
        /// value -1 rejects it. A request to drop always passes. The dictionary indexer throws for
        /// a selected port without a config.
        /// </summary>
        private bool CheckIngressUntagged(bool tag)
        {
            DatahandlerServiceWizardEthernet dataHandlerEthernet = new DatahandlerServiceWizardEthernet(((WizardBasePageViewModel)this).ItsGuiWizard.WizardData);
            bool valid = true;
            if (tag)
            {
                foreach (var portAddress in multipleSelectionRowTag.MultipleSelectionPortAddresses)
                {
                    if ((int)dataHandlerEthernet.VlanTagUntagConfigPerPort[portAddress].IngressConvertUntagged == -1)
                    {
                        valid = false;
                        break;
                    }
                }
            }
            return valid;
        }

        /// <summary>
        /// Sets untagged ingress to Tag or Drop on each selected port and writes the config back
        /// through SetVlanTagUntagConfig. Errors collected in res are not reported. The grid is not
        /// rebuilt here; the later UpdateEgressMode call does that.
        /// </summary>
        private void UpdateIngressUntagged(bool tag)
        {
            DatahandlerServiceWizardEthernet dataHandlerEthernet = new DatahandlerServiceWizardEthernet(((WizardBasePageViewModel)this).ItsGuiWizard.WizardData);
            EthernetPortVlanTagUntagConfig tmpVlanTagConfig;
            MethodResult res = MethodResult.OK;

            foreach (var portAddress in multipleSelectionRowTag.MultipleSelectionPortAddresses)
            {
                tmpVlanTagConfig = dataHandlerEthernet.VlanTagUntagConfigPerPort[portAddress];
                tmpVlanTagConfig.IngressConvertUntagged = tag ? IngressConvertMode.Tag : IngressConvertMode.Drop;
                dataHandlerEthernet.SetVlanTagUntagConfig(portAddress, tmpVlanTagConfig, ref res);
            }
        }

        /// <summary>
        /// Same rule as CheckIngressUntagged, applied to the priority-tagged ingress mode.
        /// </summary>
        private bool CheckIngressPriorityTagged(bool tag)
        {
            DatahandlerServiceWizardEthernet dataHandlerEthernet = new DatahandlerServiceWizardEthernet(((WizardBasePageViewModel)this).ItsGuiWizard.WizardData);
            bool valid = true;
            if (tag)
            {
                foreach (var portAddress in multipleSelectionRowTag.MultipleSelectionPortAddresses)
                {
                    if ((int)dataHandlerEthernet.VlanTagUntagConfigPerPort[portAddress].IngressConvertPriotagged == -1)
                    {
                        valid = false;
                        break;
                    }
                }
            }
            return valid;
        }

        /// <summary>
        /// Same as UpdateIngressUntagged, for priority-tagged ingress.
        /// </summary>
        private void UpdateIngressPriorityTagged(bool tag)
        {
            DatahandlerServiceWizardEthernet dataHandlerEthernet = new DatahandlerServiceWizardEthernet(((WizardBasePageViewModel)this).ItsGuiWizard.WizardData);
            EthernetPortVlanTagUntagConfig tmpVlanTagConfig;
            MethodResult res = MethodResult.OK;

            foreach (var portAddress in multipleSelectionRowTag.MultipleSelectionPortAddresses)
            {
                tmpVlanTagConfig = dataHandlerEthernet.VlanTagUntagConfigPerPort[portAddress];
                tmpVlanTagConfig.IngressConvertPriotagged = tag ? IngressConvertMode.Tag : IngressConvertMode.Drop;
                dataHandlerEthernet.SetVlanTagUntagConfig(portAddress, tmpVlanTagConfig, ref res);
            }
        }

        /// <summary>
        /// Always returns true; any mode offered in the list is accepted.
        /// </summary>
        private bool CheckEgressMode(VlanTagConversionMode mode)
        {
            bool valid = true;
            return valid;
        }

        /// <summary>
        /// Writes the egress mode to every selected port, then rebuilds the grid so the rows show
        /// the new values.
        /// </summary>
        private void UpdateEgressMode(VlanTagConversionMode mode)
        {
            DatahandlerServiceWizardEthernet dataHandlerEthernet = new DatahandlerServiceWizardEthernet(((WizardBasePageViewModel)this).ItsGuiWizard.WizardData);
            EthernetPortVlanTagUntagConfig tmpVlanTagConfig;
            MethodResult res = MethodResult.OK;

            foreach (var portAddress in multipleSelectionRowTag.MultipleSelectionPortAddresses)
            {
                tmpVlanTagConfig = dataHandlerEthernet.VlanTagUntagConfigPerPort[portAddress];
                tmpVlanTagConfig.EgressConvertMode = mode;
                dataHandlerEthernet.SetVlanTagUntagConfig(portAddress, tmpVlanTagConfig, ref res);
            }

            VMFillVlanTagUntag();
        }

        /// <summary>
        /// Asks the network configurator service, through IWCF_NC and the current user cookie,
        /// whether the VLAN id is valid for egress; the detailed result is discarded.
        /// </summary>
        private bool CheckEgressVlan(int vlan)
        {
            bool valid = true;
            MethodResult result;
            valid = ((IWCFNetworkConfigurator)GUIModel.Statics.ItsIModel.IWCF_NC).
                IsValidEgressVlanId(vlan, GUIModel.Statics.UserCookie, out result);
            return valid;
        }

        /// <summary>
        /// Writes the egress VLAN to every selected port and rebuilds the grid.
        /// </summary>
        private void UpdateEgressVlan(int vlan)
        {
            DatahandlerServiceWizardEthernet dataHandlerEthernet = new DatahandlerServiceWizardEthernet(((WizardBasePageViewModel)this).ItsGuiWizard.WizardData);
            EthernetPortVlanTagUntagConfig tmpVlanTagConfig;
            MethodResult res = MethodResult.OK;

            foreach (var portAddress in multipleSelectionRowTag.MultipleSelectionPortAddresses)
            {
                tmpVlanTagConfig = dataHandlerEthernet.VlanTagUntagConfigPerPort[portAddress];
                tmpVlanTagConfig.EgressConvertVlan = vlan;
                dataHandlerEthernet.SetVlanTagUntagConfig(portAddress, tmpVlanTagConfig, ref res);
            }
            VMFillVlanTagUntag();
        }

        /// <summary>
        /// Every check runs before any change, and the first failing check shows a warning and
        /// returns, so a rejected selection changes nothing. VLAN and ingress settings apply only
        /// to VLAN-based services. The egress VLAN applies only to port-based services using
        /// OtherTag or AddTag, the two modes listed only for port-based services. Each check
        /// returns true for valid input, despite being stored in hasError.
        /// </summary>
        private void CheckAndApplyMultipleSetting()
        {
            bool hasError = true;

            if (multipleSelectionRowTag == null)
                return;

            if (multipleSelectionRowTag.MultipleSelectionPortAddresses.Count == 0)
            {
                DXMessageBox.Show(GuiTranslation.Translate("VlanTagUntagMultipleSelectionNoElementsSelected", ModuleType.Wizard), GuiTranslation.Translate("Warning"),
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            int tagVlan = multipleSelectionRowTag.MsPortVlan;
            // A selection value of 1 means tag; any other value means drop.
            bool tagIngressUntaggedSelection = multipleSelectionRowTag.MsIngressUntaggedSelection == 1;
            bool tagIngressPriorityTaggedSelection = multipleSelectionRowTag.MsIngressPriorityTaggedSelection == 1;
            // The stored selection is a list index, so it is translated to a mode through the map;
            // an index missing from the map throws.
            VlanTagConversionMode tagEgressMode =
                (VlanTagConversionMode) (EgressSelectionToMode[multipleSelectionRowTag.MsEgressModeSelection]);
            int egressVlan = multipleSelectionRowTag.MsEgressVlan;
            if (IsVlanTypeEthernetService)
            {
                hasError = CheckVlanSettings(tagVlan);
                if (!hasError)
                {
                    DXMessageBox.Show(GuiTranslation.Translate("VlanTagUntagMultipleSelectionInvalidVlanSelected", ModuleType.Wizard),
                        GuiTranslation.Translate("Warning"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                hasError = CheckIngressUntagged(tagIngressUntaggedSelection);
                if (!hasError)
                {
                    DXMessageBox.Show(GuiTranslation.Translate("VlanTagUntagMultipleSelectionInvalidIngressUntaggedSelected", ModuleType.Wizard),
                        GuiTranslation.Translate("Warning"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                hasError = CheckIngressPriorityTagged(tagIngressPriorityTaggedSelection);
                if (!hasError)
                {
                    DXMessageBox.Show(GuiTranslation.Translate("VlanTagUntagMultipleSelectionInvalidIngressPriorityTaggedSelected", ModuleType.Wizard),
                        GuiTranslation.Translate("Warning"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }

            hasError = CheckEgressMode(tagEgressMode);
            if (!hasError)
            {
                DXMessageBox.Show(GuiTranslation.Translate("VlanTagUntagMultipleSelectionInvalidEgressModeSelected", ModuleType.Wizard),
                    GuiTranslation.Translate("Warning"), MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            if (IsPortBasedTypeEthernetService &&
                (tagEgressMode == VlanTagConversionMode.OtherTag || tagEgressMode == VlanTagConversionMode.AddTag))
            {
                hasError = CheckEgressVlan(egressVlan);
                if (!hasError)
                {
                    DXMessageBox.Show(GuiTranslation.Translate("VlanTagUntagMultipleSelectionInvalidEgressVlanSelected", ModuleType.Wizard),
                        GuiTranslation.Translate("Warning"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }

            // Done with checks.  Everything is fine
            if (IsVlanTypeEthernetService)
            {
                UpdateVlanSetting(tagVlan);
                UpdateIngressUntagged(tagIngressUntaggedSelection);
                UpdateIngressPriorityTagged(tagIngressPriorityTaggedSelection);
            }
            UpdateEgressMode(tagEgressMode);

            if (IsPortBasedTypeEthernetService &&
                (tagEgressMode == VlanTagConversionMode.OtherTag || tagEgressMode == VlanTagConversionMode.AddTag))
            {
                UpdateEgressVlan(egressVlan);
            }

            // Always true here, since every failed check has already returned. Leaving
            // multiple-setting mode rebuilds the grid once more.
            if (hasError)
                MultipleSettingMode = false;
        }
    }
}
