/*
 * Reads from the inventory manager which node addresses belong to which element manager, keyed by
 * an int id, on a worker thread. The dictionary and MethodResult are raised together in a
 * GetElementManagerNodeAssignmentEventArgs when the work completes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    public class BWGetElementManagerNodeAssignment : BackgroundWorker
    {
        private MethodResult result;
        private Cookie cookie;

        public event System.EventHandler BwDoneEvent;
        public MethodResult Result { get { return result; } }

        private Dictionary<int, List<Address>> nodesPerEm;

        public BWGetElementManagerNodeAssignment(Cookie cookie)
        {
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // Both fields are set on the worker thread and read only after completion.
            nodesPerEm = Statics.ItsIModel.IWCF_IM.GetElementManagerNodeAssignment(new Cookie(), out result);
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // The parameterless done method reads the result and dictionary straight from the
            // fields.
            OnBackgroundWorkerDone();
        }

        public void OnBackgroundWorkerDone()
        {
            if (BwDoneEvent != null)
            {
                BwDoneEvent(this, new GetElementManagerNodeAssignmentEventArgs(nodesPerEm, result));
            }
        }
    }
}
