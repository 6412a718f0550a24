/*
 * Contracts for polling network elements. A poller tracks added elements, connects or disconnects
 * them in batches and, as a bin owner, can move them. The manager pairs a main and a retry poller
 * registered in one call, and receives each poll result together with the thread that produced it.
 */
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    public interface IElementPoller : IBinOwner
    {
        IElementPollerManager ElementPollerManager { get; }
        string NamePrefix { get; set; }
        int? SnmpRetries { get; }
        int? SnmpTimeout { get; }

        bool IsUpdateFaultyEnabled { get; }

        void AddElement(IPolledElement element);
        void RemoveElement(IPolledElement element);

        bool IsPollingEnabled(IPolledElement element);
        void ConnectElements(IEnumerable<IPolledElement> elements);
        void DisconnectElements(IEnumerable<IPolledElement> elements);
    }

    public interface IElementPollerManager
    {
        IElementPoller MainPoller { get; }
        IElementPoller RetryPoller { get; }

        void RegisterElementPollers(IElementPoller mainPoller, IElementPoller retryPoller);

        void ReportResult(IPollerThread pollerThread, IPolledElement element, MethodResult result);
    }
}
