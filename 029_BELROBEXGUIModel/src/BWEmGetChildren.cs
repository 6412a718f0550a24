/*
 * Fetches, on a worker thread, the child network-element data for the given node addresses from
 * one element manager, selected by its id. The returned list and result are kept in fields and
 * sent with the manager id in a BWEmGetChildrenEventArgs when the work completes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX.GUIModel
{
    public class BWEmGetChildren : BackgroundWorker
    {
        private MethodResult result;
        private readonly int em_id;
        private readonly Cookie cookie;
        private readonly List<Address> nodeAddressList;
        private List<NetworkElementData> nodeDataList;

        public event System.EventHandler BwDoneEvent;
        public MethodResult Result { get { return result; } }

        public BWEmGetChildren(int emId, List<Address> nodeAddressList, Cookie cookie)
        {
            em_id = emId;
            this.cookie = cookie;
            this.nodeAddressList = nodeAddressList;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            IEM_WCF_Client emWcf = Statics.ItsIModel.GetElementManagerWCF(em_id);
            // Both the returned list and result are written on the worker thread and read only in
            // the completion handler.
            nodeDataList = emWcf.GetChildren(nodeAddressList, cookie, out result);
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            if (BwDoneEvent != null)
            {
                // The field this.result is sent, which equals the parameter when called from
                // OnRunWorkerCompleted. The manager id lets a handler tell replies apart when
                // several of these workers run.
                BwDoneEvent(this, new BWEmGetChildrenEventArgs(em_id, nodeDataList, this.result));
            }
        }
    }
}
