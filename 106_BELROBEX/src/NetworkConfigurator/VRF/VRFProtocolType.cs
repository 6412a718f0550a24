/*
 * Protocol type for VRF instances, registered under VirtualRouter.ProtocolTypeName. To read an
 * instance's data it reuses the VRF wizard's retrieve step rather than separate code. A handler is
 * primed with that step and the instance address, the step fills it, and its wizard data is
 * returned.
 */
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.VRFWizard;
using BELROBEX.Common;
namespace BELROBEX.NetworkConfigurator.VRF
{
    public class VrfProtocolType : BELROBEX.NetworkConfigurator.Protocol.ProtocolType
    {
        public VrfProtocolType(INetworkElementContainer owner)
        : base(owner, VirtualRouter.ProtocolTypeName)
        {
        }
        public override List<INCProtocol> GetDefaultProtocol(IElementNc newElement)
        {
            // Returns null, not an empty list, so callers get no default protocols and have to
            // allow for null.
            return null;
        }
        /// <summary>
        /// The instance's configuration as the wizard's retrieve step reads it.
        /// </summary>
        public override WCFWizardData GetProtocolData(NCProtocol protocol, Cookie cookie, ref MethodResult result)
        {
            var wizardDataHandler = new VrfDataHandler(VRFWizard.VRFWizard.WizardType);
            wizardDataHandler.WizardStep = VrfDataHandler.VrfWizardStep.retrieveCurrentConfiguration;
            wizardDataHandler.CreatedVRFInstance = protocol.Address;
            // Any error from the step reaches the caller through the ref result; the wizard data
            // is returned either way.
            new RetrieveVRFStep(NetworkConfigurator as INetworkConfigurator).HandleThisStep(wizardDataHandler, cookie, ref result);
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
