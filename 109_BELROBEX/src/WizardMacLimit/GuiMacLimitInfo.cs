using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.XtranMacTable.NetworkConfigurator.Wizard;
using BELROBEX.Gui.WizardMacLimit;

namespace BELROBEX.WizardMacLimit
{
	/// <summary>
	/// Specific intro-information for showing graphicly the mac table
	/// </summary>
	public class GuiMacLimitInfo : IMacToMiniAppInfo, IWizardInfo
	{
		private BaseControl macMonitor; // here is the wizard specific output area
        private WCFWizardData itsWizardData;

        public GuiMacLimitInfo(WCFWizardData wizardData)
		{
            itsWizardData = wizardData;
		}

        /// <summary>
        /// This specific gui-information provides only one wizard-specific area
        /// The specific area for this wizard is the mac table.
        /// </summary>
        /// <see cref="IMacToMiniAppInfo"/>
        public BaseControl GetMacMonitorBaseControl
        {
            get
            {
                // Created on first access with the wizard data given to the constructor, then
                // reused.
                if (macMonitor == null)
                {
                    macMonitor = new MacMonitorViewModel(itsWizardData);
                }
                return macMonitor;
            }
        }

        /// <summary>
        /// Retrieves the sticky mac state for the service of the provided element using the sticky mac wizard.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>True if sticky mac is enabled for the service; otherwise, false.</returns>
        public bool RetrieveStickyMacForService(IElement element)
        {
            var result = new MethodResult(MethodResult.OK);

            // get configuration for service of index
            var stickyMacTableHandler = new XtranStickyMacWizardDataHandler();
            var stickyMacWizardData = stickyMacTableHandler.CreateWizardDataForType(typeof(XtranStickyMacWizard).Name);
            stickyMacTableHandler.LoadWizardData(stickyMacWizardData);
            // Address and step are set through the handler after LoadWizardData and before the
            // data is sent.
            stickyMacTableHandler.ServiceAddress = element.ElementAddress;
            stickyMacTableHandler.WizardData.WizardStep = (int) XtranStickyMacWizardStep.GetStickyMacStateForService;
            var retwizardData = Statics.ItsIModel.WizardStep(stickyMacWizardData, out result);

            // On failure the first error is logged and the state is reported as false, the same as
            // disabled.
            if (!result.Success)
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error,
                           "Service Wizard GetStickyMacStateForService step failure: {0}.",
                           result.Errors[0].ErrorText);
                return false;
            }
            // read outputs from step2
            stickyMacTableHandler.LoadWizardData(retwizardData);

            return stickyMacTableHandler.ServiceStickyMacState;
        }
	}
}
