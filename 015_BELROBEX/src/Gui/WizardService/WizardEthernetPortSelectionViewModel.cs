/*
 * Drives the Ethernet port-selection page of a service wizard. IsValid resolves the selected ports
 * from the model, drops back-end ports, rejects an empty selection or a lone port that is not a
 * network switch port, and then checks the wizard's restriction flags. ActionOnPortSelection
 * derives those flags from the inserted front-end ports. GetNextPageDiff combines the flags with
 * the VLAN-based setting to choose how far to jump forward. ReloadOtherPages marks later pages as
 * not loaded so they rebuild after a change.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.WizardService;

namespace BELROBEX.Gui.WizardService
{
    public class WizardEthernetPortSelectionViewModel : WizardPortSelectionViewModel
    {
        public WizardEthernetPortSelectionViewModel(GuiWizard gWiz) : base(gWiz)
        {
            
        }

        protected override void OnDispose()
        {
        }

        public override void LoadPage()
        {
            base.LoadPage();
            // In modify mode the flags are derived from the already inserted ports as soon as the
            // page loads, so IsValid and GetNextPageDiff can use them without a new selection.
            if(ItsGuiWizard.ModifyAction)
                ActionOnPortSelection();
        }
        public override bool IsValid()
        {
            var handler = new DatahandlerServiceWizardEthernet(ItsGuiWizard.WizardData);
            var selectedPorts = new List<Port>();

            // Remove backend-ports from the selection
            foreach (var port in handler.SelectedPorts)
            {
                // A port address that is not configured in the model resolves to null and is
                // dropped together with back-end ports.
                var guiPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(port);
                if (guiPort != null && !guiPort.IsBackEndPort())
                    selectedPorts.Add(guiPort as Port);
            }

            // Example: a single front-end port whose address is missing from
            // AllSwitchPortsInTheNetwork fails, while two front-end ports pass this check whatever
            // their addresses.
            if (selectedPorts.Count == 0 || (selectedPorts.Count == 1 && !handler.AllSwitchPortsInTheNetwork.Contains(selectedPorts.First().ElementAddress)))
                return false;

            // Check additional restrictions if we have a "GuiServiceWizard"
            GuiServiceWizard gWiz = ItsGuiWizard as GuiServiceWizard;
            // A wizard that is not a service wizard has no restriction flags, so the base page
            // decides.
            if (gWiz == null)
                return base.IsValid();

            // if the service can contain more then one node OR we have selected a local l3 service
            if (gWiz.OnlyOneNode == false || handler.VlanBased && gWiz.OnlyL3Ports)
                return true;

            // Reached only when the service is limited to one node and is not both VLAN-based and
            // L3-only; in the test above && binds tighter than ||.
            return false;
        }
        public override int GetNextPageDiff()
        {
            // The getAllSwitchPorts validation step runs before the handler is built; its message
            // is discarded, and the step is skipped for a wizard that is not a service wizard.
            string noMsg = string.Empty;
            (ItsGuiWizard as GuiServiceWizard)?.DoValidStep(ServiceWizardDataHandler.ServiceWizardStep.getAllSwitchPorts, ref noMsg, false);
            var handler = new DatahandlerServiceWizardEthernet(this.ItsGuiWizard.WizardData);
            if (handler == null)
                return 1;

            var gWiz = ItsGuiWizard as GuiServiceWizard;
            if (gWiz == null)
                return 1;

            // The value returned is the number of pages to advance; the inline notes name the
            // pages each path leads through.
            if (handler.VlanBased)
            {
                if (gWiz.OnlyVrfPorts == false)
                    return 2; //Back-end -> L3 Vlan
                else
                    return 3; //Back-end -> VRF -> L3 Vlan
            }
            else
            {
                // A service that is not VLAN-based moves one page on only when it needs back-end
                // ports; otherwise 2 skips the back-end page.
                if (gWiz.NeedsBackEndPorts) //End node
                    return 1;
                else
                    return 2; // Skip backend
            }
        }

        /// <summary>
        /// Gives the base class the Ethernet-specific handler over the shared wizard data.
        /// </summary>
        protected override IServiceWizardDataHandler GetDataHandler()
        {
            return new DatahandlerServiceWizardEthernet(ItsGuiWizard.WizardData);
        }
        public override bool DisplayCardsInTree { get { return true; } }

        protected override void ReloadOtherPages()
        {
            //We need to reload pages below in case of changes.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardEthernetPortSelectionViewModel).Name), false);
            // Each call clears the loaded flag of one page, found by its view model type name, so
            // that page builds its content again when it is shown next.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardL3BackEndPortSelectionViewModel).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardL3VlanSelectionViewModel).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardVlanTagUntagSelectionViewModel).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardQosParamsPageViewModel).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardXtranSelectionViewModel).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSummaryPageViewModel).Name), false);
        }

        protected override void ActionOnPortSelection()
        {
            // The base handling runs first; the flags are then taken from the handler's
            // InsertedPorts, not from the SelectedPorts checked in IsValid.
            base.ActionOnPortSelection();
            GuiServiceWizard gWiz = ItsGuiWizard as GuiServiceWizard;
            if (gWiz == null)
                return;
            var dataHandler = new DatahandlerServiceWizardEthernet(ItsGuiWizard.WizardData);
            List<Port> newSelectionOnlyFrontend = new List<Port>();
            foreach (var port in dataHandler.InsertedPorts)
            {
                var ctrPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(port);
                if(ctrPort != null && !ctrPort.IsBackEndPort())
                    newSelectionOnlyFrontend.Add(ctrPort);
            }
            // With no front-end ports every restriction is lifted and the scan below is skipped.
            if (newSelectionOnlyFrontend.Count == 0)
            {
                gWiz.OnlyL3Ports = false;
                gWiz.OnlyOneNode = false;
                gWiz.OnlyOneCard = false;
                gWiz.OnlyVrfPorts = false;
                gWiz.SkipTagUntagPage = false;
                return;
            }
            // Each flag starts true and is cleared by any port that breaks it, so a flag stays
            // true only if every front-end port meets it.
            gWiz.OnlyL3Ports = true;
            gWiz.OnlyOneNode = true;
            gWiz.OnlyOneCard = true;
            gWiz.OnlyVrfPorts = true;
            gWiz.SkipTagUntagPage = true;
            // The first front-end port sets the reference node and card.
            Address nodeNr = newSelectionOnlyFrontend[0].ElementAddress.NodeAddress;
            // A card found in ExtensionCardParents is replaced by its mapped parent. Example:
            // ports on card A and on an extension card mapped to A keep OnlyOneCard true.
            Address cardNr = dataHandler.ExtensionCardParents.GetOrDefault(newSelectionOnlyFrontend[0].ElementAddress.ParentAddress, newSelectionOnlyFrontend[0].ElementAddress.ParentAddress);
            foreach (var port in newSelectionOnlyFrontend)
            {
                if (!port.GetNode().ElementAddress.Equals(nodeNr))
                    gWiz.OnlyOneNode = false;
                if (!dataHandler.ExtensionCardParents.GetOrDefault(port.Parent.ElementAddress, port.Parent.ElementAddress).Equals(cardNr))
                    gWiz.OnlyOneCard = false;
                var card = port.Parent as ConfiguredCard;
                if (card != null)
                {
                    // Only a port on a ConfiguredCard that is not a switch card clears
                    // OnlyL3Ports; a port whose parent is not a ConfiguredCard leaves the flag as
                    // it is.
                    if(card is ISwitchCard == false)
                        gWiz.OnlyL3Ports = false;
                }
                if (port.IsVirtualPort() == false)
                    gWiz.OnlyVrfPorts = false;

                // A physical port on a switch card in a service that is not VLAN-based keeps the
                // tag/untag page skipped; any other physical port needs that page.
                if (port.IsVirtualPort() == false)
                {
                    if (card is ISwitchCard && dataHandler.VlanBased == false)
                    {
                        // We dont do nothing on back-end ports. Back-end ports appear to THIS GUI as regular ports. (GBLTAG010x model is not exposed)
                    }
                    else
                        gWiz.SkipTagUntagPage = false;
                }
            }
        }
    }
}
