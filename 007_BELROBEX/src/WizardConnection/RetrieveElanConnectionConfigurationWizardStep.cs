/*
 * Reads an existing ELAN connection back into the wizard data. The handler's ELAN address must
 * resolve to an ExternalLan, and that connection then fills wizardDataHandler.WizardData.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.WizardConnection
{
    class RetrieveElanConnectionConfigurationWizardStep : ConnectionWizardStep
    {
        public RetrieveElanConnectionConfigurationWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        protected ExternalLan CreatedElanConnection { get; set; }

        protected void SerializeElanToDatahandler(IConnectionWizardDataHandler wizardDataHandler)
        {
            // Writes into the handler's WizardData; nothing else in the handler is set here.
            this.CreatedElanConnection.RetrieveConnection(wizardDataHandler.WizardData);
        }

        public override void HandleThisStep(IConnectionWizardDataHandler wizardDataHandler, Common.Cookie cookie, ref Common.MethodResult result)
        {
            IConnection connection = this.FindElement<IConnection>(wizardDataHandler.ELANConnection);
            // A connection found at the address that is not an ExternalLan is treated like a
            // missing one and gives connectionNotFound.
            this.CreatedElanConnection = connection as ExternalLan;
            if (this.CreatedElanConnection == null)
            {
                result.AddErrorCode(new Common.NCMethodResult(NCErrorCode.connectionNotFound, wizardDataHandler.ELANConnection));
                return;
            }
            SerializeElanToDatahandler(wizardDataHandler);

        }
    }
}
