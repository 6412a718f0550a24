/*
 * Loads the user QoS protocol for the wizard, or creates one when none exists, and records whether
 * the wizard is modifying or creating. It then copies the protocol's state into the wizard data
 * and stores the protocol's address there.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.Common.Util;

namespace BELROBEX.NetworkConfigurator.UserQos
{
    public class RetreiveUserQosHandler : UserQosWizardStepHandler
    {
        public RetreiveUserQosHandler(INetworkConfigurator nc) : base(nc)
        {
        }

        public override void HandleThisStep(IUserQosWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Protocol may already be set on this handler, in which case no lookup is done.
            if (Protocol == null)
            {
                Protocol = (IUserQosProtocol)FindElement<UserQos>(UserQos.ProtocolAddress);
            }
            if (Protocol == null)
            {
                Protocol = InitializeUserQosProtocol(wizardDataHandler, ref result);
                if (!result.Success || Protocol == null)
                {
                    return;
                }
                // A newly initialized protocol puts the wizard into create mode; a found one puts
                // it into modify mode.
                wizardDataHandler.ModifyMode = false;
                wizardDataHandler.IsModifying = false;
            }
            else
            {
                wizardDataHandler.ModifyMode = true;
                wizardDataHandler.IsModifying = true;
            }
            // Replaces whatever the result held, so a successful retrieval always reports OK.
            result = MethodResult.OK;

            SerializeProtocolToDataHandler(wizardDataHandler);
            wizardDataHandler.CreatedProtocol = Protocol.Address;
        }
    }
}
