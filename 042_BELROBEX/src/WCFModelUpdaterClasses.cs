/*
 * Applies model-synchronisation changes to a local element tree reached from root. WCFModelUpdater
 * queues a deep copy of each change, and a background thread started in its constructor dequeues
 * and applies the copies one at a time, sleeping between items. WCFModelUpdaterSynchronous applies
 * each change at once on the caller's thread. Both resolve elements by address, create added
 * elements through the factory under their parent, remove deleted ones from their parent, and set
 * names and numbers, logging failures instead of throwing. Only the queued updater also forwards
 * link additions and deletions to root.ModelNotifier.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX
{
    public class WCFModelUpdater : IWCFModelUpdater
    {
        private INetworkElement root;
        private NetworkElementFactory factory;
        private Thread modelUpdaterThread;
        /// <summary>
        /// Loop flag read by Run on the updater thread. Run sets it true when it starts, and
        /// Dispose clears it.
        /// </summary>
        private bool threadRunning;

        /// <summary>
        /// ConcurrentQueue lets any thread call EnqueueProtected while the single updater thread
        /// dequeues, with no extra lock. Items come out in the order they were queued.
        /// </summary>
        private readonly ConcurrentQueue<CallbackDataModelSynchronisation> asynchronisationQueue =
            new ConcurrentQueue<CallbackDataModelSynchronisation>();

        public WCFModelUpdater(INetworkElement root, NetworkElementFactory factory)
        {
            this.root = root;
            this.factory = factory;
            // The thread starts before the constructor returns, so Run may already be polling the
            // queue while the caller is still using the new object.
            modelUpdaterThread = new Thread(Run);
            modelUpdaterThread.Name = "Model updater thread";
            modelUpdaterThread.Start();
        }

        /// <summary>
        /// Runs its body once, because later calls find IsDisposed set and do nothing. With
        /// disposing true it clears the loop flag and aborts the thread, which ends Run even while
        /// it sleeps. With disposing false only IsDisposed is set and the thread keeps running.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    threadRunning = false;
                    if (modelUpdaterThread != null)
                    {
                        modelUpdaterThread.Abort();
                    }
                }

                IsDisposed = true;
            }
        }

        /// <summary>
        /// Set only by Dispose(bool).
        /// </summary>
        public bool IsDisposed { get; protected set; }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Each pass dequeues at most one item, applies it by type, then sleeps whether or not
        /// anything was found, so the queue drains at no more than one item per interval. One
        /// MethodResult is reused across items and cleared before each lookup, so an earlier
        /// failure does not mark a later item as failed.
        /// </summary>
        private void Run()
        {
            threadRunning = true;
            MethodResult result = new MethodResult();
            while (threadRunning)
            {
                try
                {
                    CallbackDataModelSynchronisation data = null;
                    // Items whose type matches none of the branches below, such as the
                    // address-only added-elements set, are dequeued and dropped.
                    if (asynchronisationQueue.TryDequeue(out data))
                    {
                        if (data is DataModelSynchronisationElementsAdded)
                        {
                            DataModelSynchronisationElementsAdded dataAdded =
                                data as DataModelSynchronisationElementsAdded;
                            // Elements are created in list order, each under the parent found from
                            // its parent address. If that lookup fails the element is skipped
                            // without a log entry; only a failed creation is logged.
                            foreach (NetworkElementData elementData in dataAdded.AddedElements)
                            {
                                result.Clear();
                                INetworkElement parent = root.GetElement<INetworkElement>(elementData.ElementAddress.ParentAddress, ref result);
                                // Should be safe to allow the parent to be chaning while we are ingoing the loop.
                                if (result.Success)
                                {
                                    factory.CreateNetworkElement(elementData, parent, ref result);
                                    if (!result.Success)
                                    {
                                        Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Model add element {0} failed with result : {1}", elementData, result);
                                    }
                                }
                            }
                        }
                        else if (data is DataModelSynchronisationElementsDeleted)
                        {
                            DataModelSynchronisationElementsDeleted dataDeleted =
                                data as DataModelSynchronisationElementsDeleted;
                            // An element whose lookup fails goes to the failure log. One found
                            // with no parent is logged as a root deletion and left in place, and
                            // since result stays successful it is not logged a second time.
                            foreach (Address deletedElementAddress in dataDeleted.DeletedElementAddresses)
                            {
                                result.Clear();
                                INetworkElement element = root.GetElement<INetworkElement>(deletedElementAddress, ref result);
                                 // Should be safe to allow the element to be chaning while we are ingoing the loop.
                                if (result.Success)
                                {
                                    INetworkElement parent = element.Parent;
                                    if (parent != null)
                                    {
                                        parent.RemoveFromChildren(element, ref result);
                                    }
                                    else
                                    {
                                        Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Root is being deleted : {0}", deletedElementAddress);
                                    }
                                }

                                if (!result.Success)
                                {
                                    Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Model deleted element {0} failed with result : {1}",
                                        deletedElementAddress, result);
                                }
                            }
                        }
                        else if (data is DataModelSynchronisationLinksAddedAddresses)
                        {
                            // Link changes do not alter the tree here. They are only logged and
                            // passed on as events when root has a ModelNotifier, and dropped
                            // without notice when it has none.
                            DataModelSynchronisationLinksAddedAddresses dataAdded =
                                data as DataModelSynchronisationLinksAddedAddresses;
                            Logging.Write(KnownTracer.WCF, TracingLevel.Debug,
                                "LinksAdded: " + dataAdded.AddedLinkAddresses.ToCommaSeparatedString());

                            if (root.ModelNotifier != null)
                            {
                                root.ModelNotifier.RaiseLinksAdded(dataAdded.AddedLinkAddresses);
                            }
                        }
                        else if (data is DataModelSynchronisationLinksDeletedAddresses)
                        {
                            DataModelSynchronisationLinksDeletedAddresses dataDeleted =
                                data as DataModelSynchronisationLinksDeletedAddresses;
                            Logging.Write(KnownTracer.WCF, TracingLevel.Debug,
                                "LinksDeleted: " + dataDeleted.DeletedLinkAddresses.ToCommaSeparatedString());

                            if (root.ModelNotifier != null)
                            {
                                root.ModelNotifier.RaiseLinksDeleted(dataDeleted.DeletedLinkAddresses);
                            }
                        }
                        else if (data is DataModelSynchronisationElementNameChanged)
                        {
                            DataModelSynchronisationElementNameChanged dataChanged =
                                data as DataModelSynchronisationElementNameChanged;
                            // The name is changed through SetName, which can fail and report
                            // through result. A failed lookup and a failed rename end in the same
                            // log line.
                            result.Clear();
                            INetworkElement element = root.GetElement<INetworkElement>(dataChanged.Address, ref result);
                            if (result.Success)
                            {
                                element.SetName(dataChanged.NewName, ref result);
                            }

                            if (!result.Success)
                            {
                                Logging.Write(KnownTracer.WCF, TracingLevel.Error,
                                    "Model change element name {0} failed with result : {1}", dataChanged.Address, result);
                            }
                        }
                        else if (data is DataModelSynchronisationElementNumberChanged)
                        {
                            DataModelSynchronisationElementNumberChanged dataChanged =
                                data as DataModelSynchronisationElementNumberChanged;
                            result.Clear();
                            INetworkElement element = root.GetElement<INetworkElement>(dataChanged.Address, ref result);
                            if (result.Success)
                            {
                                // Number is set as a plain property, so only a failed lookup can
                                // be logged.
                                element.Number = dataChanged.NewNumber;
                            }
                            else
                            {
                                Logging.Write(KnownTracer.WCF, TracingLevel.Error,
                                    "Model change element number {0} failed with result : {1}", dataChanged.Address, result);
                            }
                        }
                    }

                    // Also sleeps after an empty dequeue, which keeps the loop from spinning on an
                    // empty queue.
                    Thread.Sleep(DEFINES.MODEL_UPDATER_INTERVAL);
                }
                // An abort (Dispose) is raised again at the end of its catch, so it still ends the
                // thread. Any other exception drops only the item being applied.
                catch (ThreadAbortException)
                {
                    Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Model updater thread stopped.");
                }
                catch (Exception e)
                {
                    // The loop continues with the next item, and changes already applied from a
                    // partly processed item stay in the tree.
                    Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Model update failed with exception: {0}", e.ToString());
                }
            }
        }
        
        /// <summary>
        /// The queue gets DeepCopy() with clearData false, so the caller's object is left intact
        /// and can keep changing or be cleared without affecting what the thread applies. Passing
        /// null throws here, on the caller's thread.
        /// </summary>
        public void EnqueueProtected(CallbackDataModelSynchronisation data)
        {
            asynchronisationQueue.Enqueue(data.DeepCopy() as CallbackDataModelSynchronisation);
        }
    }

    /// <summary>
    /// Same element handling as the queued updater, done at once on the calling thread with no
    /// queue, copy or thread, so Dispose has nothing to release. It has no link branches, so link
    /// change objects pass through with no effect.
    /// </summary>
    public class WCFModelUpdaterSynchronous : IWCFModelUpdater
    {
        private INetworkElement root;
        private NetworkElementFactory factory;

        public WCFModelUpdaterSynchronous(INetworkElement root, NetworkElementFactory factory)
        {
            this.root = root;
            this.factory = factory;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// When this returns, the change has already been applied or logged as failed. Null data is
        /// ignored, and any exception is logged rather than passed to the caller, leaving changes
        /// made before it in place.
        /// </summary>
        public void EnqueueProtected(CallbackDataModelSynchronisation data)
        {
            MethodResult result = new MethodResult();
            try
            {
                if (data != null)
                {
                    if (data is DataModelSynchronisationElementsAdded)
                    {
                        DataModelSynchronisationElementsAdded dataAdded =
                            data as DataModelSynchronisationElementsAdded;
                        foreach (NetworkElementData elementData in dataAdded.AddedElements)
                        {
                            result.Clear();
                            // As in the queued updater, a missing parent skips the element without
                            // logging.
                            INetworkElement parent = root.GetElement<INetworkElement>(elementData.ElementAddress.ParentAddress, ref result);
                            // Should be safe to allow the parent to be chaning while we are ingoing the loop.
                            if (result.Success)
                            {
                                factory.CreateNetworkElement(elementData, parent, ref result);
                                if (!result.Success)
                                {
                                    Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Model add element {0} failed with result : {1}", elementData, result);
                                }
                            }
                        }
                    }
                    else if (data is DataModelSynchronisationElementsDeleted)
                    {
                        DataModelSynchronisationElementsDeleted dataDeleted =
                            data as DataModelSynchronisationElementsDeleted;
                        foreach (Address deletedElementAddress in dataDeleted.DeletedElementAddresses)
                        {
                            result.Clear();
                            INetworkElement element = root.GetElement<INetworkElement>(deletedElementAddress, ref result);
                                // Should be safe to allow the element to be chaning while we are ingoing the loop.
                            if (result.Success)
                            {
                                INetworkElement parent = element.Parent;
                                if (parent != null)
                                {
                                    parent.RemoveFromChildren(element, ref result);
                                }
                                else
                                {
                                    Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Root is being deleted : {0}", deletedElementAddress);
                                }
                            }

                            if (!result.Success)
                            {
                                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Model deleted element {0} failed with result : {1}",
                                    deletedElementAddress, result);
                            }
                        }
                    }
                    else if (data is DataModelSynchronisationElementNameChanged)
                    {
                        DataModelSynchronisationElementNameChanged dataChanged =
                            data as DataModelSynchronisationElementNameChanged;
                        result.Clear();
                        INetworkElement element = root.GetElement<INetworkElement>(dataChanged.Address, ref result);
                        if (result.Success)
                        {
                            element.SetName(dataChanged.NewName, ref result);
                        }

                        if (!result.Success)
                        {
                            Logging.Write(KnownTracer.WCF, TracingLevel.Error,
                                "Model change element name {0} failed with result : {1}", dataChanged.Address, result);
                        }
                    }
                    else if (data is DataModelSynchronisationElementNumberChanged)
                    {
                        DataModelSynchronisationElementNumberChanged dataChanged =
                            data as DataModelSynchronisationElementNumberChanged;
                        result.Clear();
                        INetworkElement element = root.GetElement<INetworkElement>(dataChanged.Address, ref result);
                        if (result.Success)
                        {
                            element.Number = dataChanged.NewNumber;
                        }
                        else
                        {
                            Logging.Write(KnownTracer.WCF, TracingLevel.Error,
                                "Model change element number {0} failed with result : {1}", dataChanged.Address, result);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Model updater failed with exception: {0}", e.ToString());
            }
        }

    }

}
