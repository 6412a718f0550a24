/*
 * Loads one network element's data from the inventory manager on a worker thread, limited by the
 * given Selection and sent with the given cookie. The returned root data and MethodResult are held
 * in fields and raised in a GetNetworkElementEventArgs when the work completes.
 */
using System.ComponentModel;
using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX.GUIModel
{
    public class BWGetNetworkElement : BackgroundWorker
    {
        private MethodResult result;
        private readonly Address networkElementAdress;
        private readonly Selection selection;
        private readonly Cookie cookie;
        private NetworkElementData rootData;

        public event System.EventHandler BwDoneEvent;
        public MethodResult Result { get { return result; } }

        public BWGetNetworkElement(Address networkAddress, Selection selection, Cookie cookie)
        {
            this.networkElementAdress = networkAddress;
            this.selection = selection;
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // Runs on the worker thread; both fields are read only in the completion handler,
            // after the work has finished.
            rootData = Statics.ItsIModel.IWCF_IM.GetNetworkElement(networkElementAdress, selection, cookie, out result);
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            OnBackgroundWorkerDone();
        }

        public void OnBackgroundWorkerDone()
        {
            if (BwDoneEvent != null)
            {
                BwDoneEvent(this, new GetNetworkElementEventArgs(rootData, result));
            }
        }
    }
}
