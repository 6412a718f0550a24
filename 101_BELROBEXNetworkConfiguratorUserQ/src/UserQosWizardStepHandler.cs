/*
 * Provides a base for wizard steps that build a User QoS protocol. It creates the protocol and
 * stores it in Protocol, then copies the protocol's ports and name into the wizard data handler.
 * Subclasses supply the step logic.
 */
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;
using System.Linq;

namespace BELROBEX.NetworkConfigurator.UserQos
{
    /* Abstract handler for Wizards to create User QoS Ports */
    public abstract class UserQosWizardStepHandler : WizardStepHandler<IUserQosWizardDataHandler, IUserQosProtocol>
    {
        public UserQosWizardStepHandler(INetworkConfigurator nc) : base(nc) { }

        protected virtual IUserQosProtocol InitializeUserQosProtocol(IUserQosWizardDataHandler dataHandler, ref BELROBEX.Common.MethodResult result)
        {
            result = BELROBEX.Common.MethodResult.OK;

            // The constructor takes result by ref, so its outcome replaces the OK set above;
            // Protocol keeps the instance for later serialization.
            Protocol = new UserQos(NetworkConfigurator, ref result);

            return Protocol;
        }

        protected void SerializeProtocolToDataHandler(IUserQosWizardDataHandler dataHandler)
        {
            // When no protocol has been created yet, the data handler is left unchanged.
            if (Protocol != null)
            {
                // ToDictionary throws if two ports share one Address.
                dataHandler.UserQosPorts = Protocol.UserQosPorts.ToDictionary(p => p.Key.Address, p => p.Value);

                dataHandler.Name = Protocol.Name;
            }
        }

        public abstract override void HandleThisStep(IUserQosWizardDataHandler wizardDataHandler, BELROBEX.Common.Cookie cookie, ref BELROBEX.Common.MethodResult result);
    }
}
