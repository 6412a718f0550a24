/*
 * Defines the UserQos protocol type for the protocol factory. It offers no default protocol for
 * new elements, loads elements as empty scenarios, and declares no specific DDMib property names.
 * Protocol data is produced by running the retrieve step against a fresh wizard data handler.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.UserQos;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.UserQos
{
    public class UserQosType : ProtocolType
    {
        public UserQosType(INetworkElementContainer owner) : base(owner, UserQos.ProtocolTypeName)
        {
        }

        public override List<INCProtocol> GetDefaultProtocol(IElementNc newElement)
        {
            // Null, not an empty list, signals that new elements get no user QoS protocol.
            return null;
        }

        public override WCFWizardData GetProtocolData(NCProtocol protocol, Cookie cookie, ref MethodResult result)
        {
            var handler = new RetreiveUserQosHandler(NetworkConfigurator as INetworkConfigurator);
            var wizardDataHandler = new UserQosWizardDataHandler(UserQosWizard.WizardType);
            // The retrieve step overwrites this with the address of the protocol it finds or
            // creates.
            wizardDataHandler.CreatedProtocol = protocol.Address;
            handler.HandleThisStep(wizardDataHandler, cookie, ref result);
            // Wizard data is returned even when the step failed; the failure is reported only
            // through result.
            return wizardDataHandler.WizardData;
        }

        public override Scenario LoadElement(ILoadableElementNC node)
        {
            return new Scenario(node.Address, true);
        }

        public override List<string> GetSpecificDDMibPropertyNames()
        {
            return new List<string>();
        }
    }

}
