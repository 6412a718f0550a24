/*
 * Keeps a Guid-keyed registry of client callback channels, and per-handler subscription lists that
 * point into it, and sends queued notifications to those clients. A channel is first registered
 * with AddStaticClient. A handler then subscribes it through AddClient or ChangeSubscription,
 * which look up its Guid by the channel object. Notifications are queued per handler with
 * EnqueueFirst or EnqueueSecond, and CommitCallbacks sends them all through DoCallback and then
 * empties both queues. One static recursive reader-writer lock guards the registry, every
 * handler's list and both queues, and all of these are shared by every handler of the same T.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using System.Linq;
using BELROBEX.Common;

namespace BELROBEX
{
    public abstract class NotificationHandler<T>
    {
        /// <summary>
        /// Guids of the clients subscribed to this handler. A Guid only receives callbacks while
        /// staticClients holds a non-null channel for it, because DoCallback looks the channel up
        /// there.
        /// </summary>
        private List<Guid> clients = new List<Guid>();

        /// <summary>
        /// Registry shared by every handler with the same T, since a static field of a generic
        /// class exists once per closed type. A value of default(T) marks a disabled client whose
        /// key is kept.
        /// </summary>
        private static Dictionary<Guid, T> staticClients = new Dictionary<Guid, T>();
        /// <summary>
        /// Recursion is needed because locked methods call each other: CommitCallbacks holds the
        /// write lock while DoCallback takes the read lock in GetClients and the write lock in
        /// DisableClients, and ClearCallbacks and EnqueueSecond take the write lock again under
        /// their callers.
        /// </summary>
        private static ReaderWriterLockSlim lockClients = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        /// <summary>
        /// Items that are sent as they are and then have Clear called on them. The queue is keyed
        /// by handler object, so an item reaches only that handler's clients.
        /// </summary>
        private static Dictionary<NotificationHandler<T>, List<ICallbackData<T>>> callbackQueueFirst = new Dictionary<NotificationHandler<T>, List<ICallbackData<T>>>();
        /// <summary>
        /// Items for which CommitCallbacks sends only a DeepCopy(true), so the queued object itself
        /// is never passed to a client.
        /// </summary>
        private static Dictionary<NotificationHandler<T>, List<ICallbackData<T>>> callbackQueueSecond = new Dictionary<NotificationHandler<T>, List<ICallbackData<T>>>();
        /// <summary>
        /// Exposes the same static dictionary as callbackQueueSecond, so EnqueueSecondOnce checks
        /// exactly the queue that EnqueueSecond fills.
        /// </summary>
        protected Dictionary<NotificationHandler<T>, List<ICallbackData<T>>> CallbackQueueSecond { get { return callbackQueueSecond; } }

        // implemented in all inherited classed to change subscription based on the current channel
        public abstract void ChangeSubscription(NotificationProfile profile, SubscriptionType type);

        /// <summary>
        /// Get the number of clients 
        /// </summary>
        public int ClientsCount
        {
            get
            {
                lockClients.EnterReadLock();
                try
                {
                    return clients.Count;
                }
                finally
                {
                    lockClients.ExitReadLock();
                }
            }
        }

        /// <summary>
        /// Get clients guids
        /// </summary>
        public List<Guid> GetClients()
        {
            lockClients.EnterReadLock();
            try
            {
                // Returns a copy, so a caller such as DoCallback can iterate it after the lock is
                // released while clients are added or removed.
                return new List<Guid>(clients);
            }
            finally
            {
                lockClients.ExitReadLock();
            }
        }

        /// <summary>
        /// Get clients
        /// </summary>
        protected Dictionary<Guid, T> GetStaticClients()
        {
            lockClients.EnterReadLock();
            try
            {
                return new Dictionary<Guid, T>(staticClients);
            }
            finally
            {
                lockClients.ExitReadLock();
            }
        }

        /// <summary>
        /// Searches the registry linearly, comparing each channel with the one given, and returns
        /// Guid.Empty when nothing matches. Callers must hold the lock. Null (disabled) entries
        /// never match.
        /// </summary>
        private static Guid FindClientGuid(T client)
        {
            foreach (var staticclient in staticClients)
            {
                if (staticclient.Value != null)
                {
                    // object.Equals compares references first: under Mono a callback proxy's own Equals
                    // answers false even for itself.
                    if (Equals(staticclient.Value, client))
                        return staticclient.Key;
                }
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Add client to handler
        /// </summary>
        public static void AddStaticClient(T client, Guid clientGuid)
        {
            // Guid.Empty is ignored because FindClientGuid uses it to mean not found.
            if (!clientGuid.Equals(Guid.Empty))
            {
                lockClients.EnterWriteLock();
                try
                {
                    // We need to change our client channel when a client closed a channel and re subscribing
                    if (!staticClients.ContainsKey(clientGuid))
                        staticClients.Add(clientGuid, client);
                    else
                    {
                        // The replaced channel's Closed handler is detached, so closing that old
                        // channel later no longer reaches this registry.
                        if (staticClients[clientGuid] is ICommunicationObject)
                            ((ICommunicationObject)staticClients[clientGuid]).Closed -= NotificationHandler_Closed;
                        staticClients[clientGuid] = client;
                    };

                    // This is attached after any detach above, so re-adding the same channel under
                    // the same Guid leaves exactly one Closed handler on it.
                    if (client is ICommunicationObject)
                        ((ICommunicationObject)client).Closed += NotificationHandler_Closed;
                }
                finally
                {
                    lockClients.ExitWriteLock();
                }
            }
        }

        /// <summary>
        /// Runs when a registered channel closes. It finds the entry by channel object, removes it
        /// and detaches itself, while handlers' client lists keep the Guid. An unknown channel
        /// leads to removing Guid.Empty, which matches no key. Exceptions are swallowed so that the
        /// detach is still attempted and the lock released.
        /// </summary>
        private static void NotificationHandler_Closed(object sender, EventArgs e)
        {
            if (sender is ICommunicationObject)
            {
                lockClients.EnterWriteLock();
                try
                {
                    var clientGuid = FindClientGuid((T)sender);
                    staticClients.Remove(clientGuid);
                }
                catch
                {
                }
                finally
                {
                    try
                    {
                        ((ICommunicationObject)sender).Closed -= NotificationHandler_Closed;
                    }
                    catch
                    { }
                    lockClients.ExitWriteLock();
                }
            }
        }


        /// <summary>
        /// Add client to handler
        /// </summary>
        public void AddClient(T client)
        {
            lockClients.EnterWriteLock();
            try
            {
                // The Guid comes from the channel object, so AddStaticClient must have registered
                // this channel first. Otherwise only a warning is logged. A Guid already listed is
                // not added again.
                var clientGuid = FindClientGuid(client);
                if (!clientGuid.Equals(Guid.Empty))
                {
                    if (!clients.Contains(clientGuid))
                        clients.Add(clientGuid);
                }
                else
                    Logging.Write(Common.KnownTracer.Common, TracingLevel.Warning, "Unknown client subscribing.");
            }
            finally
            {
                lockClients.ExitWriteLock();
            }
        }

        /// <summary>
        /// Add client guid to handler
        /// </summary>
        public void AddClient(Guid clientGuid)
        {
            lockClients.EnterWriteLock();
            try
            {
                // Unlike AddClient(T), this skips the registry check, so a Guid can be listed
                // before its channel exists. DoCallback skips that Guid until a channel is
                // registered for it.
                if (!clients.Contains(clientGuid))
                    clients.Add(clientGuid);
            }
            finally
            {
                lockClients.ExitWriteLock();
            }
        }

        /// <summary>
        /// Remove client from handler
        /// </summary>
        public void RemoveClient(T client)
        {
            lockClients.EnterWriteLock();
            try
            {
                // A channel that is unknown or not subscribed is ignored. The registry entry
                // stays, so other handlers still reach this client.
                var clientGuid = FindClientGuid(client);
                if (!clientGuid.Equals(Guid.Empty) && clients.Contains(clientGuid))
                    clients.Remove(clientGuid);
            }
            finally
            {
                lockClients.ExitWriteLock();
            }
        }

        #region Callbacks

        // Set clients to null
        protected void DisableClients(List<Guid> clientsToDisable)
        {
            // Entries are set to default(T) rather than removed, so DoCallback and FindClientGuid
            // skip them, and AddStaticClient with the same Guid can replace them. The indexer adds
            // the Guid if it is missing. A failure is logged and the remaining Guids are still
            // processed.
            foreach (var clientGuid in clientsToDisable)
            {
                lockClients.EnterWriteLock();
                try
                {
                    staticClients[clientGuid] = default(T);
                }
                catch (Exception ex)
                {
                    Logging.Write(Common.KnownTracer.Common, TracingLevel.Warning, "DisableClients: Unexpected exception : {0}", ex);
                }
                finally
                {
                    lockClients.ExitWriteLock();
                }
            }
        }

        // Invokes the given callback on each of the subscribed clients, and disables clients that fail.
        public void DoCallback(ICallbackData<T> callbackData)
        {
            List<Guid> notRespondingChannels = new List<Guid>();
            // Iterates a snapshot from GetClients, so a callback that changes subscriptions does
            // not break the loop.
            foreach (var clientGuid in GetClients())
            {
                T client;
                if (staticClients.TryGetValue(clientGuid, out client) && client != null) // The list can change during callback
                {
                    try
                    {
                        callbackData.DoCallback(client);
                    }
                    catch (Exception ex)
                    {
                        // Failing clients are disabled only after all clients have been tried.
                        // With clients A, B and C where B throws, A and C still get the item, and
                        // then B's shared registry entry becomes default(T) for every handler.
                        notRespondingChannels.Add(clientGuid);
                        Logging.Write(Common.KnownTracer.Common, TracingLevel.Error, "GetCallbackChannel: Exception : {0}", ex);
                    }
                }
            }

            DisableClients(notRespondingChannels);
        }

        /// <summary>
        /// The write lock is held for the whole send, so no enqueue can change the queues while
        /// they are being iterated. Both queues are then emptied, before the lock is released.
        /// </summary>
        public static void CommitCallbacks()
        {
            lockClients.EnterWriteLock();

            try
            {

                // The whole first queue is sent before the second, so in one commit every
                // first-queue item goes out before any second-queue item.
                foreach (NotificationHandler<T> handler in callbackQueueFirst.Keys)
                {
                    foreach (ICallbackData<T> callbackData in callbackQueueFirst[handler])
                    {
                        handler.DoCallback(callbackData);
                    }
                }
                // Clear runs after every handler in the first queue has been sent its items,
                // which is why the first queue does not need copies.
                foreach (List<ICallbackData<T>> list in callbackQueueFirst.Values)
                {
                    foreach (ICallbackData<T> callbackData in list)
                        callbackData.Clear();
                }
                foreach (NotificationHandler<T> handler in callbackQueueSecond.Keys)
                {
                    foreach (ICallbackData<T> callbackData in callbackQueueSecond[handler])
                    {
                        // An item queued for several handlers is copied once for each of them.
                        ICallbackData<T> callbackDataClone = callbackData.DeepCopy(true);
                        handler.DoCallback(callbackDataClone);
                    }
                }
            }
            finally
            {
                // Runs in finally, so both queues are emptied even if sending throws.
                // ClearCallbacks takes the write lock again, which the recursive lock allows.
                ClearCallbacks();
                lockClients.ExitWriteLock();
            }
        }
        /// <summary>
        /// Clear queues to allow re-registration of avail values etc.
        /// </summary>
        public static void ClearCallbacks()
        {
            // Can be called alone to drop queued items without sending them. Afterwards
            // EnqueueSecondOnce accepts items it refused before.
            lockClients.EnterWriteLock();
            try
            {
                callbackQueueFirst.Clear();
                callbackQueueSecond.Clear();
            }
            finally
            {
                lockClients.ExitWriteLock();
            }

        }

        /// <summary>
        /// Returns the callback channel of the service call in progress through
        /// OperationContextWrapper. ChangeSubscription(SubscriptionType) relies on it.
        /// </summary>
        public static T GetCallbackChannel()
        {
            return OperationContextWrapper.GetCurrentCallbackChannel<T>();
        }
        
        /// <summary>
        /// Appends without a duplicate check, so an item queued twice is sent twice. This handler's
        /// list is created on first use.
        /// </summary>
        public void EnqueueFirst(ICallbackData<T> callbackData)
        {
            lockClients.EnterWriteLock();
            try
            {
                if (callbackQueueFirst.ContainsKey(this))
                {
                    callbackQueueFirst[this].Add(callbackData);
                }
                else
                {
                    List<ICallbackData<T>> list = new List<ICallbackData<T>>();
                    list.Add(callbackData);
                    callbackQueueFirst.Add(this, list);
                }
            }
            finally
            {
                lockClients.ExitWriteLock();
            }
        }

        public void EnqueueSecondOnce(ICallbackData<T> callbackData)
        {
            lockClients.EnterWriteLock();
            try
            {
                // Contains uses the item's own Equals. A match queues nothing, but only until the
                // queues are next cleared.
                if (CallbackQueueSecond.ContainsKey(this) && CallbackQueueSecond[this].Contains(callbackData))
                {
                    return;
                }
                else
                {
                    // EnqueueSecond takes the write lock again, so the check and the add happen in
                    // one locked step.
                    EnqueueSecond(callbackData);
                }
            }
            finally
            {
                lockClients.ExitWriteLock();
            }
        }
        public void EnqueueSecond(ICallbackData<T> callbackData)
        {
            lockClients.EnterWriteLock();
            try
            {
                if (callbackQueueSecond.ContainsKey(this))
                {
                    callbackQueueSecond[this].Add(callbackData);
                }
                else
                {
                    List<ICallbackData<T>> list = new List<ICallbackData<T>>();
                    list.Add(callbackData);
                    callbackQueueSecond.Add(this, list);
                }
            }
            finally
            {
                lockClients.ExitWriteLock();
            }
        }

        #endregion

        /// <summary>
        /// Subscribes or unsubscribes the channel of the current call, and other SubscriptionType
        /// values do nothing. Subscribing only works if AddStaticClient has registered that
        /// channel.
        /// </summary>
        protected void ChangeSubscription(SubscriptionType type) 
        {
            switch (type)
            {
                case SubscriptionType.Subscribe: AddClient(GetCallbackChannel()); break;
                case SubscriptionType.Unsubscribe: RemoveClient(GetCallbackChannel()); break;
                default:
                    break;
            }
        }

        protected void ChangeSubscription(SubscriptionType type, T client)
        {
            switch (type)
            {
                case SubscriptionType.Subscribe: AddClient(client); break;
                case SubscriptionType.Unsubscribe: RemoveClient(client); break;
                default:
                    break;
            }
        }
    }

    #region Callback data

    /// <summary>
    /// Defines a queued notification. DoCallback delivers it to one client, and an exception thrown
    /// there marks that client as failing. DeepCopy produces the per-send copy for the second
    /// queue, and Clear runs after first-queue sends.
    /// </summary>
    public interface ICallbackData<T>
    {
        void DoCallback(T callback);
        ICallbackData<T> DeepCopy(bool clear);
        void Clear();
    }
    #endregion
}
