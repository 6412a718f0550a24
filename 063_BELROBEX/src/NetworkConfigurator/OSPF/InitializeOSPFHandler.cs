/*
 * Wizard step that only loads the autonomous system names from the network configurator into the
 * OSPF data handler, leaving result untouched and using neither the cookie nor Protocol.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.OSPF
{
    public class InitializeOSPFHandler : WizardStepHandler<IOSPFDataHandler, IOSPF>, IInitializeOSPFHandler
    {
        public InitializeOSPFHandler(INetworkConfigurator nc) : base(nc) { }

        public override void HandleThisStep(IOSPFDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            OSPFDataHandlerHelper.LoadAutonomousSystemNames(wizardDataHandler, NetworkConfigurator);
        }
    }
}
