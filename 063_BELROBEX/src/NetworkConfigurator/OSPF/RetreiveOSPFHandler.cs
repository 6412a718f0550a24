/*
 * Loads an existing OSPF protocol into the wizard's data handler. It uses Protocol if already set,
 * otherwise looks it up by CreatedProtocol. It then copies the settings, autonomous system names
 * and VRF and interface data into the handler, and records the nodes the protocol involved before
 * any change.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.OSPF
{
    public class RetreiveOSPFHandler : OSPFWizardStepHandler
    {
        public RetreiveOSPFHandler(INetworkConfigurator nc) : base(nc) { }
        
        public override void HandleThisStep(IOSPFDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            if (Protocol == null)
            {
                Protocol = FindElement<OSPF>(wizardDataHandler.CreatedProtocol);
            }
            if (Protocol == null)
            {
                // A missing protocol adds an elementNotFound error and leaves the data handler
                // unchanged.
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.CreatedProtocol));
                return;
            }

            // Overwrites result with OK, dropping any errors it held when it was passed in.
            result = MethodResult.OK;
            SerializeProtocolToDataHandler(wizardDataHandler);
            OSPFDataHandlerHelper.LoadAutonomousSystemNames(wizardDataHandler, NetworkConfigurator);
            OSPFDataHandlerHelper.LoadVRFAndConnectedInterfaceData(wizardDataHandler, NetworkConfigurator);
            wizardDataHandler.CreatedProtocol = Protocol.Address;
            // This snapshot is taken before the wizard changes anything, so it lists the nodes the
            // protocol involved at that point.
            wizardDataHandler.LoadableElementsBeforeChanges = Protocol.GetAllInvolvedNodes().ToStringList();
        }
    }
}
