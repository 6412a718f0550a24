/*
 * Central publish point for model change notifications: code that changes the network model calls
 * a Raise method, and every handler subscribed to the matching event runs synchronously on the
 * caller's thread, in subscription order. Each Raise method does nothing when its event has no
 * subscribers. Element events carry the element or its Address, and link events carry one
 * LinkAddress or a sequence of them. DeepCopy gives a new notifier the current subscriber lists.
 */
using BELROBEX.Common.Property;
using System.Collections.Generic;

namespace BELROBEX.Common.Model
{
    public class ModelNotifier : IModelNotifier
    {
        #region Nested Types

        /// <summary>
        /// Each delegate type fixes the payload of one kind of notification;
        /// ElementPostDeletedEvent reuses the ElementDeletedDelegate signature.
        /// </summary>
        public delegate void ElementAddedDelegate(INetworkElement addedNetworkElement);

        public delegate void ElementDeletedDelegate(INetworkElement deletedNetworkElement);

        public delegate void ElementNameChangedDelegate(Address address, string newName);

        public delegate void ElementNumberChangedDelegate(Address address, int newNumber);

        public delegate void LinkAddedDelegate(LinkAddress address);

        public delegate void LinkDeletedDelegate(LinkAddress address);

        public delegate void LinksAddedDelegate(IEnumerable<LinkAddress> address);

        public delegate void LinksDeletedDelegate(IEnumerable<LinkAddress> address);

        #endregion Nested Types

        #region Events

        public event ElementAddedDelegate ElementAddedEvent;

        public event ElementDeletedDelegate ElementDeletedEvent;

        /// <summary>
        /// This is a separate invocation list from ElementDeletedEvent with the same payload.
        /// RaiseElementPostDeleted fires only this list, so a handler subscribed to one of the two
        /// events is never called by the other's Raise method.
        /// </summary>
        public event ElementDeletedDelegate ElementPostDeletedEvent;

        public event ElementNameChangedDelegate ElementNameChangedEvent;

        public event ElementNumberChangedDelegate ElementNumberChangedEvent;

        public event LinkAddedDelegate LinkAddedEvent;

        public event LinksAddedDelegate LinksAddedEvent;

        public event LinkDeletedDelegate LinkDeletedEvent;

        public event LinksDeletedDelegate LinksDeletedEvent;

        #endregion Events

        #region Methods

        public void RaiseElementAdded(INetworkElement addedNetworkElement)
        {
            // The null check skips invocation when nobody has subscribed, since invoking a null
            // delegate throws NullReferenceException. If a handler throws, the remaining handlers
            // are not called and the exception reaches the caller.
            if (ElementAddedEvent != null)
            {
                ElementAddedEvent(addedNetworkElement);
            }
        }

        public void RaiseElementDeleted(INetworkElement deletedNetworkElement)
        {
            if (ElementDeletedEvent != null)
            {
                ElementDeletedEvent(deletedNetworkElement);
            }
        }

        public void RaiseElementPostDeleted(INetworkElement deletedNetworkElement)
        {
            if (ElementPostDeletedEvent != null)
            {
                ElementPostDeletedEvent(deletedNetworkElement);
            }
        }

        public void RaiseElementNameChanged(Address address, string newName)
        {
            if (ElementNameChangedEvent != null)
            {
                ElementNameChangedEvent(address, newName);
            }
        }

        public void RaiseElementNumberChanged(Address address, int newNumber)
        {
            if (ElementNumberChangedEvent != null)
            {
                ElementNumberChangedEvent(address, newNumber);
            }
        }

        public void RaiseLinkAdded(LinkAddress address)
        {
            if (LinkAddedEvent != null)
            {
                LinkAddedEvent(address);
            }
        }

        /// <summary>
        /// The sequence is handed to handlers as it is and is not enumerated here, so each handler
        /// that iterates it enumerates it again.
        /// </summary>
        public void RaiseLinksAdded(IEnumerable<LinkAddress> addresses)
        {
            if (LinksAddedEvent != null)
            {
                LinksAddedEvent(addresses);
            }
        }

        public void RaiseLinkDeleted(LinkAddress address)
        {
            if (LinkDeletedEvent != null)
            {
                LinkDeletedEvent(address);
            }
        }

        public void RaiseLinksDeleted(IEnumerable<LinkAddress> addresses)
        {
            if (LinksDeletedEvent != null)
            {
                LinksDeletedEvent(addresses);
            }
        }

        /// <summary>
        /// This does nothing here; it is virtual so a derived notifier can override it.
        /// </summary>
        public virtual void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
        }

        /// <summary>
        /// Delegates are immutable, so the copy starts with the same subscribers, but a later += or
        /// -= on either notifier leaves the other unchanged. The subscriber objects themselves are
        /// shared, not cloned.
        /// </summary>
        public virtual ModelNotifier DeepCopy()
        {
            return new ModelNotifier
            {
                ElementAddedEvent = ElementAddedEvent,
                ElementDeletedEvent = ElementDeletedEvent,
                ElementPostDeletedEvent = ElementPostDeletedEvent,
                ElementNameChangedEvent = ElementNameChangedEvent,
                ElementNumberChangedEvent = ElementNumberChangedEvent,
                LinkAddedEvent = LinkAddedEvent,
                LinksAddedEvent = LinksAddedEvent,
                LinkDeletedEvent = LinkDeletedEvent,
                LinksDeletedEvent = LinksDeletedEvent
            };
        }

        #endregion Methods
    }
}
