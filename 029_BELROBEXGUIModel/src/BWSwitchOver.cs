/*
 * Switches over one node through an element manager's client on a worker thread, then raises
 * BwDoneEvent with an ObjectEventArgs holding a success flag and an empty text.
 */
using System;
using System.ComponentModel;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    // ReSharper disable once InconsistentNaming
    public class BWSwitchOver : BackgroundWorker
    {
        private MethodResult result;
        private readonly Address nodeAddress;
        private readonly Cookie cookie;
        private readonly int elementManagerid;

        public event EventHandler BwDoneEvent;

        public MethodResult Result { get { return result; } }

        public BWSwitchOver(Address nodAddress, int elementManagerId, Cookie cookie)
        {
            this.nodeAddress = nodAddress;
            this.cookie = cookie;
            elementManagerid = elementManagerId;
        }


        protected override void OnDoWork(DoWorkEventArgs e)
        {
            Statics.ItsIModel.GetElementManagerWCF(elementManagerid).Client.SwitchOver(nodeAddress, cookie, out this.result);
        }


        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // A thrown exception discards whatever the call wrote, so a success already stored in
            // result is still reported as failure; with no error, the stored result decides the
            // flag.
            OnBackgroundWorkerDone(e.Error == null ? this.result : null);
        }


        public void OnBackgroundWorkerDone(MethodResult result)
        {
            string emText = string.Empty;
            EventHandler handler = BwDoneEvent;
            // A null result is passed on as a failure, so handlers are always notified.
            if (handler != null)
            {
                // Only the boolean reaches handlers; the error codes in result are not passed on.
                handler(this, new ObjectEventArgs(result != null && result.Success, emText));
            }
        }
    }
}
