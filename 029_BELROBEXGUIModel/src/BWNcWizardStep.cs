/*
 * Sends the current network-configurator wizard data to take one wizard step on a worker thread.
 * On completion it raises the returned wizard data and the MethodResult in a WizardDataEventArgs.
 */
using System.ComponentModel;
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    public class BWNcWizardStep : BackgroundWorker
    {
        private MethodResult result;
        private readonly WCFWizardData wizData;
        private WCFWizardData outWizData;
        private readonly Cookie cookie;

        public event System.EventHandler BwDoneEvent;
        public MethodResult Result { get { return result;} }

        public BWNcWizardStep(WCFWizardData wizData, Cookie cookie)
        {
            this.wizData = wizData;
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            MethodResult res;
            // The out value goes to a local and is copied to the field only after the call
            // returns, so if the call throws, result keeps its earlier value.
            outWizData =
                Statics.IWCF_NC.TakeWizardStep(wizData, cookie, out res);
            this.result = res;
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            if (BwDoneEvent != null)
            {
                // outWizData is null if the step threw.
                BwDoneEvent(this, new WizardDataEventArgs(outWizData, this.result));
            }
        }
    }
}
