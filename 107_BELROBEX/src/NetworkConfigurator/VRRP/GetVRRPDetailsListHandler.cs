namespace BELROBEX.NetworkConfigurator.VRRP
{
    using BELROBEX.Common;
    using BELROBEX.NetworkConfigurator.Interface;
    using BELROBEX.NetworkConfigurator.Wizard;
    using System.Collections.Generic;

    /// <summary>
    /// Get the VRRP details list
    /// </summary>
    public class GetVRRPDetailsListHandler : VRRPWizardStepHandler
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetVRRPDetailsListHandler"/> class.
        /// </summary>
        /// <param name="nc">Network Configurator</param>
        public GetVRRPDetailsListHandler(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// Implement this method to define which processing has to be done in this network configurator step handler.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The "global" result of the Method.</param>
        public override void HandleThisStep(IVRRPDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Rebuilds the detail list so it has exactly one entry per selected interface, in the
            // same order. Details for interfaces that are no longer selected are dropped.
            List<VRRPDetail> detailsBeforeEditing = wizardDataHandler.VRRPDetails;
            List<VRRPDetail> detailsAfterEditing = new List<VRRPDetail>();

            foreach (var insertedInterface in wizardDataHandler.SelectedInterfaces)
            {
                string vrfIp = wizardDataHandler.GetVRFIpForInterface(insertedInterface);
                // Defaults for a new interface are an interval of 1000, priority 100, the flag set
                // to true and empty text values; these pass the range checks in
                // CheckValidSetUpHandler.
                VRRPDetail vrrpDetail = new VRRPDetail(insertedInterface.ProtocolAddress, insertedInterface.InterfaceAddress, string.Empty, 1000, 100, true, string.Empty, vrfIp, insertedInterface.GroupId);
                foreach (VRRPDetail before in detailsBeforeEditing)
                {
                    // Existing details are matched on both interface address and router address as
                    // strings, so user edits made before survive a reselection.
                    if (before.Address.ToString().Equals(vrrpDetail.Address.ToString()) && before.ProtocolAddress.ToString().Equals(vrrpDetail.ProtocolAddress.ToString()))
                    {
                        vrrpDetail = before;
                        // The reused detail is the same object, so the refreshed router address is
                        // written into the previous list's entry as well.
                        vrrpDetail.VrfIp = vrfIp;
                        break;
                    }
                }

                detailsAfterEditing.Add(vrrpDetail);
            }

            wizardDataHandler.VRRPDetails = detailsAfterEditing;
        }
    }
}
