/*
 * Loads an existing VRRP group into the wizard's data handler for editing. It resolves the group
 * from CreatedProtocol and reports elementNotFound if it is missing. It then refreshes the
 * VRF/interface data and the available ids, and copies the group's settings into the data handler.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.VRRP
{
    public class RetrieveVRRPHandler : VRRPWizardStepHandler
    {
        public RetrieveVRRPHandler(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(
            IVRRPDataHandler wizardDataHandler,
            Cookie cookie,
            ref MethodResult result)
        {
            // A protocol already held by this handler is reused; the lookup runs only when none is
            // set.
            if (Protocol == null)
            {
                Protocol = FindElement<VRRP>(wizardDataHandler.CreatedProtocol);
            }

            if (Protocol == null)
            {
                result.AddErrorCode(new NCMethodResult(
                    NCErrorCode.elementNotFound,
                    wizardDataHandler.CreatedProtocol));

                return;
            }

            VRRPDataHandlerHelper.LoadVRFAndConnectedInterfaceData(
                wizardDataHandler,
                NetworkConfigurator,
                wizardDataHandler.CreatedProtocol);

            VRRPDataHandlerHelper.LoadAvailableVRRPIds(wizardDataHandler, NetworkConfigurator);
            SerializeProtocolToDataHandler(wizardDataHandler);
            wizardDataHandler.CreatedProtocol = Protocol.Address;
            // Records which nodes the group touches before any edits are made, taken from the
            // protocol's GetAllInvolvedNodes.
            wizardDataHandler.NodesBeforeChanges = ((INCProtocol)Protocol).GetAllInvolvedNodes().ToAddressList();
        }
    }
}
