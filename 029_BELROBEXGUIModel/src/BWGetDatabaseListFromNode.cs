/*
 * Requests the list of backup databases on a node from the database service, on a worker thread.
 * The constructor logs the request and stores the node, a copy of its measured cards and the
 * node's IP address. OnDoWork sends the node address, the card addresses and the IP. Completion
 * logs again and raises BwDoneEvent with the node, the cards, the database list and the result.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    public class BWGetDatabaseListFromNode : BackgroundWorker
    {
        private MethodResult result;
        private readonly MeasuredNode measuredNode;
        private List<MeasuredCard> measuredCsms;

        private readonly string nodeIpAddress;
        private List<BackupDatabaseinfo> databaseList;

        public event System.EventHandler BwDoneEvent;

        public MethodResult Result { get { return result; } }

        public BWGetDatabaseListFromNode(MeasuredNode measuredNode,
                                         IEnumerable<MeasuredCard> csms,
                                         string nodeIpAddress)
        {
            // Reads measuredNode.ElementAddress, so a null node throws here in the constructor,
            // before any work starts.
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "BWGetDatabaseListFromNode node: {0}, ip {1}",
                measuredNode.ElementAddress, nodeIpAddress);
            this.measuredNode = measuredNode;
            // Copied here, on the creating thread, so later changes to the caller's sequence do
            // not reach the worker.
            measuredCsms = new List<MeasuredCard>(csms);
            this.nodeIpAddress = nodeIpAddress;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // Only the cards' addresses are sent, as a list built on the worker thread.
            databaseList = Statics.IWCF_DBS.GetDatabaseListFromNode(measuredNode.ElementAddress,
                measuredCsms.Select(csm => csm.ElementAddress).ToList(),
                nodeIpAddress, Statics.UserCookie, out result);
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "BWGetDatabaseListFromNode Done node: {0}, ip {1}",
                measuredNode.ElementAddress, nodeIpAddress);

            if (BwDoneEvent != null)
            {
                // The card list sent is the copy made in the constructor.
                BwDoneEvent(this, new DatabaseListFromNodeEventArgs(measuredNode, measuredCsms, databaseList, result));
            }
        }
    }
}
