/*
 * Serves the SyncE report by running the wizard's retrieve-properties step on the network
 * configurator and by reading single measured properties through the context's first element
 * manager. Each call carries the scripting context's cookie.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.SyncE;
using PythonTxCare = TXCare_Script.PythonTXCare;

namespace BELROBEX.ReportServer
{
    internal class SyncEReportDataSource : ISyncEReportDataSource
    {
        public SyncEWizardDataHandler RetrieveSyncEWizard(out MethodResult result)
        {
            // This handler only builds the request; its WizardData is sent, and the reply is
            // wrapped in a new handler that is returned.
            SyncEWizardDataHandler wizard = new SyncEWizardDataHandler(SyncEWizard.WizardType) { WizardStep = SyncEWizardDataHandler.SyncEWizardStep.RetrieveProperties };
            var context = PythonTxCare.Context;
            wizard = new SyncEWizardDataHandler(context.WcfNetworkConfiguratorClient.TakeWizardStep(wizard.WizardData, context.Cookie, out result));
            return wizard;
        }

        public string GetElementPropertyString(Address address, PropertyName propertyName, out MethodResult result)
        {
            var context = PythonTxCare.Context;
            // The property enum's name becomes the identifier, and the measured value comes back
            // as text.
            return context.FirstElementManager.GetPropertyValueAsString(address, new PropertyIdentifier(propertyName.ToString()), Selection.Measured, context.Cookie, out result);
        }
    }
}
