using System;
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// The wizard data the network configurator returned for a wizard step.
    /// </summary>
    public class WizardDataEventArgs : EventArgs
    {
        public WizardDataEventArgs(WCFWizardData wizardData, MethodResult result)
        {
            WizardData = wizardData;
            Result = result;
        }

        public WCFWizardData WizardData { get; private set; }
        public MethodResult Result { get; private set; }
    }
}
