/*
 * Loads an existing IGMP protocol into the wizard for editing. It finds the protocol at the stored
 * address unless one is already held, copies its settings into the data handler, and limits the
 * VLAN choice to the protocol's own service.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Protocol;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.IGMP
{
    public class RetreiveIgmpHandler : IgmpWizardStepHandler
    {
        public RetreiveIgmpHandler(INetworkConfigurator nc) : base(nc)
        {
        }

        public override void HandleThisStep(IIgmpDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            if (Protocol == null)
            {
                Protocol = (IIGMP)FindElement<IGMP>(wizardDataHandler.CreatedProtocol);
            }
            if (Protocol == null)
            {
                // A missing protocol is reported as elementNotFound with the address that was
                // searched.
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.CreatedProtocol));
                return;
            }
            // Replaces any earlier content of result with OK once the protocol is found.
            result = MethodResult.OK;
            SerializeProtocolToDataHandler(wizardDataHandler);
            wizardDataHandler.CreatedProtocol = Protocol.Address;

            List<Address> availableVlans = new List<Address>();
            availableVlans.Add(Protocol.Service.Address);
            wizardDataHandler.LoadAvailableVLANs(availableVlans);
        }
    }
}
