using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// Keeps an entry point's poll state in step with its nodes: Standby while the entry point is
    /// on standby, Discovering while it has no node, Connecting while a node is not yet up to date
    /// (or a trap said something changed) and UpToDate once every node is. Each method returns
    /// whether the poll state changed.
    /// </summary>
    public class EntryPointStateHelper : IEntryPointStateHelper
    {
        private readonly Func<PollState.Values, bool> setPollState;
        private bool standby;

        public EntryPointStateHelper(IEntryPoint entryPoint, Func<PollState.Values, bool> setPollState)
        {
            EntryPoint = entryPoint;
            this.setPollState = setPollState;
        }

        public IEntryPoint EntryPoint { get; }

        public bool NotifyTrapReceived()
        {
            return !standby && setPollState(PollState.Values.Connecting);
        }

        /// <summary>
        /// The changed nodes are among the entry point's nodes, whose states all count.
        /// </summary>
        public bool NotifyChildrenStateChange(IEnumerable<INodeMeasuredModel> nodes)
        {
            if (standby)
            {
                return setPollState(PollState.Values.Standby);
            }
            MethodResult result = new MethodResult();
            List<INodeMeasuredModel> all = EntryPoint.GetChildren<INodeMeasuredModel>(ref result);
            if (all == null || all.Count == 0)
            {
                return setPollState(PollState.Values.Discovering);
            }
            bool settled = all.All(n => n.ConnectionState == NodeConnectionState.Values.UpToDate ||
                                        n.ConnectionState == NodeConnectionState.Values.Disconnected ||
                                        n.ConnectionState == NodeConnectionState.Values.Unreachable);
            return setPollState(settled ? PollState.Values.UpToDate : PollState.Values.Connecting);
        }

        public void SetStandby(bool setStandby)
        {
            standby = setStandby;
            if (setStandby)
            {
                setPollState(PollState.Values.Standby);
            }
        }
    }
}
