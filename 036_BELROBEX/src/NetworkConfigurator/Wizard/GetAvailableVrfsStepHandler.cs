using System.Collections.Generic;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.IGMP;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VRFWizard;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    /// <summary>
    /// Wizard step that fills the available routing instances from the default VRF addresses of the
    /// selected VLAN.
    /// </summary>
    public class GetAvailableVrfsStepHandler : WizardStepHandler<IIgmpDataHandler, IIGMP>
    {
        public GetAvailableVrfsStepHandler(INetworkConfigurator nc) : base(nc)
        {
        }

        /// <summary>
        /// The available list and the result stay unchanged when no VLAN is selected or its address
        /// no longer resolves to a VRF-enabled interface.
        /// </summary>
        public override void HandleThisStep(IIgmpDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // exit if we dont know the selected VLAN
            if (wizardDataHandler.SelectedVLAN == null)
                return;

            // find and check the selected VLAN
            var selectedVlan = NetworkConfigurator.FindElement<IVrfEnabledInterface>(wizardDataHandler.SelectedVLAN);
            if (selectedVlan == null)
                return;

            // list of all default vrfs
            List<Address> availableVrfs = selectedVlan.GetDefaultVRFAdresses();

            // get all available vrfs
            wizardDataHandler.LoadAvailableVRFs(availableVrfs);
        }

    }   // EO: GetAvailableVrfsStepHandler

} // End namespace
