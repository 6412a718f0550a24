/*
 * Handles the changeConfiguration step: finds the VLAN routing protocol at the handler's
 * CreatedProtocol address, applies the handler's configuration table to it, then records it as
 * changed and logs a modify event. Each stage runs only while result is still successful, so a
 * missing protocol adds elementNotFound and stops there.
 */
namespace BELROBEX.NetworkConfigurator.Wizard
{
    using BELROBEX.Common;
    using BELROBEX.NetworkConfigurator.Interface;
    using BELROBEX.NetworkConfigurator.Protocol;
    using BELROBEX.NetworkConfigurator.VLANRouting;

    internal class ChangeConfigurationWizardStep : WizardStepHandler<IVLANRoutingDataHandler, VlanRouting>
    {

        public ChangeConfigurationWizardStep(INetworkConfigurator nc) : base(nc) { }

        public override void HandleThisStep(IVLANRoutingDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            Protocol = FindElement<VlanRouting>(wizardDataHandler.CreatedProtocol);
            if (Protocol == null)
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.CreatedProtocol));

            if (result.Success)
            {
                Protocol.SetConfigurationData(wizardDataHandler.ConfigurationData,ref result);
            }
            if (result.Success)
            {
                AddChangedElement(Protocol);

                AddLogEvent(cookie, LogEventCode.NCModifyProtocol, wizardDataHandler.CreatedProtocol);
            }
        }
    }
}
