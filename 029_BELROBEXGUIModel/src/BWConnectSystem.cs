/*
 * Connects the given node addresses through every element manager that owns at least one
 * configured node, on a worker thread. OnDoWork collects the distinct manager ids from the model's
 * configured nodes. It then calls ConnectNodes once for each manager that has a client and merges
 * each manager's errors into one MethodResult. OnRunWorkerCompleted raises BwDoneEvent with the
 * action name and that merged result.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    public class BWConnectSystem : BackgroundWorker
    {
        private MethodResult result;
        /// <summary>
        /// The constructor replaces this with the caller's list, so the empty initializer list is
        /// never used and the caller's own list is what gets sent.
        /// </summary>
        private readonly List<Address> la = new List<Address>();

        public event System.EventHandler BwDoneEvent;
        public MethodResult Result { get { return result; } }

        public BWConnectSystem(List<Address> addresses)
        {
            la = addresses;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // Distinct ids are kept in order of first appearance: nodes on managers 3, 5, 3 give
            // [3, 5], so manager 3 is called once.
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
                    // Every manager gets the full address list. The errors of all managers are
                    // gathered in result, so one failure is not hidden by a later success.
                    MethodResult emResult;
                    emWcfInterface.ConnectNodes(la, Statics.UserCookie, out emResult);
                    // The result is created at the first manager call, so if no manager has a
                    // client the event carries null.
                    result = result ?? new MethodResult();
                    result.AddErrorCodes(emResult);
                }
            }
        }

        /// <summary>
        /// Base is not called, so RunWorkerCompleted subscribers are not notified; BwDoneEvent is
        /// the completion signal.
        /// </summary>
        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            if (BwDoneEvent != null)
            {
                BwDoneEvent(this, new BWActionResultEventArgs("Node Connect", result));
            }
        }
    }
}
