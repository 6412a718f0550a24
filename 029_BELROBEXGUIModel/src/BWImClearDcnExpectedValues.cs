/*
 * Clears the expected DCN values for one end point through the inventory service on a background
 * thread. It then raises BwDoneEvent with a BWResultEventArgs carrying the call's result.
 */
using System;
using System.ComponentModel;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    public class BWImClearDcnExpectedValues : BackgroundWorker
    {

        private MethodResult result;
        public MethodResult Result { get { return this.result; } }

        private Cookie cookie;
      
        readonly Address endPointAddress;
        

        public BWImClearDcnExpectedValues(Address endPointAddress, Cookie cookie)
        {
            this.cookie = cookie;
            this.endPointAddress = endPointAddress;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            if (Statics.ItsIModel.IWCF_IM != null)
            {
                // Runs only when an inventory client exists, and uses Statics.UserCookie for the
                // call.
                Statics.ItsIModel.IWCF_IM.ClearDcnExpectedValues(endPointAddress, Statics.UserCookie, out this.result);
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // The event fires whatever happened. Its result is null when there was no client or
            // the call threw, because e.Error is not consulted.
            this.OnBackgroundWorkerDone(this.result);
        }

        public event EventHandler BwDoneEvent;

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = this.BwDoneEvent;
            if (handler != null)
            {
                handler(this, new BWResultEventArgs(this.result));
            }
        }
    }
}
