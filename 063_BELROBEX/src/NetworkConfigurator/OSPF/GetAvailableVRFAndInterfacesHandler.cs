/*
 * Wizard step that fills the OSPF data handler with the available VRFs and their connected
 * interfaces from the network configurator; it validates nothing and leaves result untouched.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.OSPF
{
    public class GetAvailableVRFAndInterfacesHandler : WizardStepHandler<IOSPFDataHandler, IOSPF>, IGetAvailableVRFAndInterfacesHandler
    {
        public GetAvailableVRFAndInterfacesHandler(INetworkConfigurator nc) : base(nc) { }

        public override void HandleThisStep(IOSPFDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            OSPFDataHandlerHelper.LoadVRFAndConnectedInterfaceData(wizardDataHandler, NetworkConfigurator);
        }
    }
}
