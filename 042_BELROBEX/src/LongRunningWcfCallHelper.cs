/*
 * Blocks the caller until a long-running server call, identified by a Guid, reaches a final state.
 * It polls the server's state every 100 milliseconds through ILongRunningWcf and returns the
 * results from the last poll.
 */
namespace BELROBEX
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    public class LongRunningWcfCallHelper
    {
        private ILongRunningWcf client;
        public LongRunningWcfCallHelper(Guid communicationId, ILongRunningWcf client)
        {
            this.CommunicationId = communicationId;
            this.client = client;
        }

        public Guid CommunicationId { get; private set; }

        public LongRunningWcfState GetRunningState(out List<BELROBEX.Common.MethodResult> results)
        {
            return this.client.GetRunningState(this.CommunicationId, out results);
        }

        public List<BELROBEX.Common.MethodResult> WaitForCommunicationTocomplete()
        {
            List<BELROBEX.Common.MethodResult> results = new List<BELROBEX.Common.MethodResult>();
            // The polling runs on a task, but Wait blocks the calling thread until it ends, so the
            // method is synchronous.
            Task t = new Task(new Action(() =>
            {
                List<BELROBEX.Common.MethodResult> r;
                BELROBEX.LongRunningWcfState state;
                do
                {
                    Thread.Sleep(100);
                    state = this.GetRunningState(out r);
                }
                while (state != BELROBEX.LongRunningWcfState.finished && state != BELROBEX.LongRunningWcfState.error);
                // Results come from the final GetRunningState call; results from earlier polls are
                // discarded.
                results = r;
            }));
            t.Start();
            t.Wait();
            return results;
        }
    }
}
