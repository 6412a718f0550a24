/*
 * Declares a disposable polling thread that acts as a bin of IPolledElement items. Elements can be
 * added and removed, and StartPolling takes a priorityPolledElements sequence.
 */
using System;
using System.Collections.Generic;

namespace BELROBEX.ElementManager
{
    public interface IPollerThread : IBin, IDisposable
    {
        IElementPoller Owner { get; }
        int MyNameInt { get; }
        int TotalNumberOfElements { get; }
        List<IPolledElement> AllElements { get; }
        void StartPolling(IEnumerable<IPolledElement> priorityPolledElements);
        void AddElement(IPolledElement element);
        void RemoveElement(IPolledElement element);
    }
}
