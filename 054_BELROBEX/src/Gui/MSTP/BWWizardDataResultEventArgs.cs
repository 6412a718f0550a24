using System;
using BELROBEX.Common;

namespace BELROBEX.Gui.MSTP
{
    /// <summary>
    /// The result a page's background worker hands on to its completion: the wizard data the
    /// step returned and the step's result.
    /// </summary>
    public class BWWizardDataResultEventArgs : EventArgs
    {
        public WCFWizardData OutData { get; private set; }

        public MethodResult Result { get; private set; }

        public BWWizardDataResultEventArgs(WCFWizardData outData, MethodResult result)
        {
            OutData = outData;
            Result = result;
        }
    }
}
