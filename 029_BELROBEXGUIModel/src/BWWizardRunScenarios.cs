/*
 * Runs scenarios on a set of nodes, each given with a Guid, through the network configurator on a
 * worker thread. The returned pairs of node address and MethodResult are collected into a list. On
 * completion, BwDoneEvent carries that list with the overall result, which is replaced by a
 * general error if the work threw.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.ExtensionMethods;
using BELROBEX.UserFeedback;

namespace BELROBEX.GUIModel
{
    public class BWWizardRunScenarios : BackgroundWorker
    {
        private MethodResult result;

        private readonly List<KeyValuePair<Address, MethodResult>> addrList = new List<KeyValuePair<Address, MethodResult>>();

        private readonly IDictionary<Address, Guid> nodes;
        private readonly FeedbackData feedbackData;

        public event System.EventHandler BwDoneEvent;
        public MethodResult Result { get { return result; } }

        public BWWizardRunScenarios(IDictionary<Address, Guid> nodes, FeedbackData feedback)
        {
            this.nodes = nodes;
            this.feedbackData = feedback;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // Pairs are copied one by one as the returned sequence is enumerated, so a throw part
            // way through keeps those already added.
            foreach (KeyValuePair<Address, MethodResult> item in Statics.IWCF_NC.RunScenarios(nodes, feedbackData, Statics.UserCookie, out result))
            {
                addrList.Add(item);
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // A scenario run that threw is reported as a failed result.
            if (e.Error != null)
            {
                result = new MethodResult();
                // addrList is not cleared, so the event can still carry pairs gathered before the
                // exception.
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.Error.Message));
            }
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            if (BwDoneEvent != null)
            {
                BwDoneEvent(this, new ScenarioEventArgs(addrList, result));
            }
        }
    }
}
