/*
 * Provides the VLAN routing protocol type, registered under VlanRouting.ProtocolTypeName, with its
 * type-specific behavior on top of ProtocolType. Reading a protocol's data runs the VLAN routing
 * wizard's retrieve-configuration step handler instead of querying values directly. Loading an
 * element yields a Scenario for its address. A saved VlanRouting protocol maps onto the existing
 * one when exactly one exists.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.VLANRouting
{
    public class VlanRoutingType : ProtocolType
    {
        public VlanRoutingType(INetworkElementContainer owner) :
            base(owner, VlanRouting.ProtocolTypeName)
        {
        }

        /// <summary>
        /// New elements get no protocol instances by default; the list is empty, not null.
        /// </summary>
        public override List<INCProtocol> GetDefaultProtocol(IElementNc newElement)
        {
            return new List<INCProtocol>();
        }

        /// <summary>
        /// The protocol's configuration as the wizard's retrieve step reads it.
        /// </summary>
        public override WCFWizardData GetProtocolData(NCProtocol protocol, Cookie cookie, ref MethodResult result)
        {
            var wizardDataHandler = new VLANRoutingDataHandler(VLANRoutingWizard.WizardType);
            wizardDataHandler.WizardStep = VLANRoutingDataHandler.VLANRoutingWizardStep.retrieveCurrentConfiguration;
            wizardDataHandler.CreatedProtocol = protocol.Address;
            // The handler receives the prepared wizardDataHandler and result by reference;
            // whatever it leaves in WizardData is returned.
            new RetrieveConfigurationStepHandler(NetworkConfigurator as INetworkConfigurator).HandleThisStep(wizardDataHandler, cookie, ref result);
            return wizardDataHandler.WizardData;
        }

        public override Scenario LoadElement(ILoadableElementNC node)
        {
            return new Scenario(((IAddressable)node).Address, true);
        }

        public override List<string> GetSpecificDDMibPropertyNames()
        {
            return new List<string>();
        }

        public override INCProtocol GetExistingProtocolForSavedProtocol(INCProtocol savedProtocol)
        {
            INCProtocol result = base.GetExistingProtocolForSavedProtocol(savedProtocol);
            List<VlanRouting> protocols = FindProtocols<VlanRouting>(ProtocolTypeName);

            // With zero or several VlanRouting protocols, the base class's match is kept.
            if ((savedProtocol is VlanRouting) && (protocols.Count == 1))
            {
                result = protocols[0];
            }

            return result;
        }
    }
}
