namespace BELROBEX.NetworkConfigurator.VRFWizard
{
    using BELROBEX.Common;
    using BELROBEX.NetworkConfigurator.Interface;
    using BELROBEX.NetworkConfigurator.Layer2;
    using BELROBEX.NetworkConfigurator.Service;
    using BELROBEX.NetworkConfigurator.VRF;

    /// <summary>
    /// Implements a step in the wizard
    /// Retrieves the VRF instance and fills the table indexes of its router ports and VLANs.
    /// </summary>
    internal class RetrieveVrfWithTableIndexesWizardStep : VrfInstanceStepHandler
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RetrieveVrfWithTableIndexesWizardStep"/> class.
        /// </summary>
        /// <param name="nc">Network configurator.</param>
        public RetrieveVrfWithTableIndexesWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// Handle the wizard step.
        /// </summary>
        /// <param name="wizardDataHandler">Handles all data relevant to an VRF instance</param>
        /// <param name="cookie">Use the cookie for events.</param>
        /// <param name="result">Contains information about the check.</param>
        public override void HandleThisStep(IVrfDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Retrieve the instance
            this.Protocol = (IVirtualRouter)this.FindElement<VirtualRouter>(wizardDataHandler.CreatedVRFInstance);

            // The cast returns null when the address holds no VirtualRouter, so both cases end
            // here.
            if (Protocol == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.CreatedVRFInstance));
                return;
            }

            var routerPorts = Protocol.GetDependentNetworkElements<IVrfPort>(AddressType.PortAddress);
            var vlans = Protocol.GetDependentNetworkElements<IVrfEnabledInterface>(AddressType.ServiceAddress);

            foreach (var port in routerPorts)
            {
                // AddIfNotExists keeps any index already present for that address; a port's index
                // is its hardware port number.
                wizardDataHandler.TableIndexes.AddIfNotExists(port.Address.ToString(), port.HardwarePortNumber.ToString());
            }

            foreach (var vlan in vlans)
            {
                // Built as the used interface id plus the card's VLAN-0 offset; e.g. id 5 and
                // offset 100 give "105", and with default VLAN 10 the entry reads "105.10".
                var netVlan = (Protocol.GetUsedInterfaceID(vlan, ref result) + Protocol.LoadOwner.Vlan0Offset).ToString();

                // The cast assumes every dependent VLAN is a VlanService; any other type gives
                // null and throws here.
                var index = (vlan as VlanService).DefaultVlan.ToString();
                wizardDataHandler.TableIndexes.AddIfNotExists(vlan.Address.ToString(), string.Format("{0}.{1}", netVlan, index));
            }

            // Serialize to wizard datahandler
            this.SerializeToDatahandler(wizardDataHandler);
        }
    }
}
