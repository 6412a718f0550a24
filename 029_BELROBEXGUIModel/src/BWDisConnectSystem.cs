/*
 * Disconnects the given node addresses through every element manager that has configured nodes, on
 * a worker thread. As in the connect worker, the distinct manager ids come from the model's
 * configured nodes, and DisconnectNodes is called once for each manager with a client. Errors
 * accumulate in result. On completion, an exception from the work replaces result with a single
 * general error before BwDoneEvent is raised with the action name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    public class BWDisConnectSystem : BackgroundWorker
    {
        private MethodResult result;
        private readonly List<Address> la = new List<Address>();

        public event System.EventHandler BwDoneEvent;
        public MethodResult Result { get { return result; } }

        public BWDisConnectSystem(List<Address> addresses)
        {
            la = addresses;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // Each id is kept once, in first-seen order, so a manager with many nodes is called
            // only once.
            List<int> elementManagersToCallWcf = new List<int>();
            foreach (var elment in Statics.ItsIModel.GetConfiguredNodes().ToList())
            {
                if (!elementManagersToCallWcf.Contains((elment as ConfiguredNode).ElementManagerId))
                {
                    elementManagersToCallWcf.Add((elment as ConfiguredNode).ElementManagerId);
                }
            }
            foreach (int emId in elementManagersToCallWcf)
            {
                IEM_WCF_Client emWcfInterface = Statics.ItsIModel.GetElementManagerWCF(emId);
                if (emWcfInterface != null)
                {
                    // The same address list goes to every manager, and result gathers the
                    // errors of all calls made; with no managers it stays unset.
                    MethodResult emResult;
                    emWcfInterface.DisconnectNodes(la, Statics.UserCookie, out emResult);
                    result = result ?? new MethodResult();
                    result.AddErrorCodes(emResult);
                }
            }
        }

        /// <summary>
        /// Base is not called, so RunWorkerCompleted subscribers are not notified; BwDoneEvent is
        /// the only signal.
        /// </summary>
        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // A failed disconnect or node cast is reported as a failed result.
            if (e.Error != null)
            {
                // Errors already gathered from managers called before the throw are dropped; the
                // event carries only the exception message.
                result = new MethodResult();
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.Error.Message));
            }
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            if (BwDoneEvent != null)
            {
                BwDoneEvent(this, new BWActionResultEventArgs("Node Disconnect", result));
            }
        }
    }
}
