/*
 * Saves the given nodes through the network configurator on a worker thread, sending the feedback
 * data and the current user's cookie, and raises BwDoneEvent with a BWResultEventArgs around the
 * result the call wrote into the result field.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System;
using BELROBEX.Common;
using BELROBEX.UserFeedback;

namespace BELROBEX.GUIModel
{
    public class BWSaveNodes : BackgroundWorker
    {
        private MethodResult result;
        private readonly List<Address> nodeAddresses;
        private readonly FeedbackData feedbackData;

        public event EventHandler BwDoneEvent;

        public MethodResult Result { get { return result; } }

        public BWSaveNodes(List<Address> nodeAddresses, FeedbackData feedback)
        {
            this.nodeAddresses = nodeAddresses;
            this.feedbackData = feedback;
        }


        protected override void OnDoWork(DoWorkEventArgs e)
        {
            IWCFNetworkConfigurator iwcfNC = (IWCFNetworkConfigurator)Statics.IWCF_NC;
            iwcfNC.SaveNodes(nodeAddresses, feedbackData, Statics.UserCookie, out this.result);
        }


        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // e.Error is ignored, so after a thrown SaveNodes the handlers get result as the call
            // left it, null if never assigned.
            OnBackgroundWorkerDone(this.result);
        }


        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;

            if (handler != null)
            {
                handler(this, new BWResultEventArgs(result));
            }
        }
    }
}
