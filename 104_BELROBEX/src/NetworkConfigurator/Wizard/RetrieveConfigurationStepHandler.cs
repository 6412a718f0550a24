/*
 * Handles the retrieveCurrentConfiguration step: looks up the VLAN routing protocol at
 * CreatedProtocol and copies its configuration table into the wizard data. A missing protocol adds
 * elementNotFound and leaves the data untouched.
 */
namespace BELROBEX.NetworkConfigurator.Wizard
{
    using BELROBEX.Common;
    using BELROBEX.NetworkConfigurator.Interface;
    using BELROBEX.NetworkConfigurator.Protocol;
    using BELROBEX.NetworkConfigurator.VLANRouting;
    internal class RetrieveConfigurationStepHandler : WizardStepHandler<IVLANRoutingDataHandler, VlanRouting>
    {
        public RetrieveConfigurationStepHandler(INetworkConfigurator nc) : base(nc) { }

        public override void HandleThisStep(IVLANRoutingDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            VlanRouting routing = FindElement<VlanRouting>(wizardDataHandler.CreatedProtocol);

            if (routing == null)
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.CreatedProtocol));

            if (result.Success)
                wizardDataHandler.ConfigurationData = routing.ConfigurationData;          
        }
    }
}
