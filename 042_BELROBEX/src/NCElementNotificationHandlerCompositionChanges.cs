namespace BELROBEX
{
    using BELROBEX.Common;
    using BELROBEX.Common.Model;
    using BELROBEX.Links;

    /// <summary>
    /// Notification handler that queues composition changes of network elements and links for the subscribed clients.
    /// </summary>
    public class NCElementNotificationHandlerCompositionChanges : NotificationHandler<IWCFNetworkConfiguratorCallback>, INCElementNotificationHandlerCompositionChanges
    {
        /// <summary>
        /// Changes the subscription of a client in this server.  It just checks whether or not the profile matches the handler's notification type.
        /// </summary>
        /// <param name="profile"> The profile the client is subscribing to. </param>
        /// <param name="type"> Specifies if this is an addition or removal of a subscription. </param>
        public override void ChangeSubscription(BELROBEX.Common.NotificationProfile profile, BELROBEX.Common.SubscriptionType type)
        {
            // Only the HighLevelModel and All profiles touch this handler; any other profile is
            // ignored here so that handlers for other profiles can react to the same call.
            if (profile == BELROBEX.Common.NotificationProfile.CompositionChanges ||
                profile == BELROBEX.Common.NotificationProfile.AllChanges)
            {
                // Delegates to the base overload, which adds or removes the calling client
                // depending on the subscription type.
                this.ChangeSubscription(type);
            }
        }

        /// <summary>
        /// Enqueues the data first.  This only works if the data is of the same type as this handler.
        /// </summary>
        /// <param name="callbackData"> The callback data. </param>
        public void EnqueueFirst(System.Collections.Generic.List<CallbackDataNC> callbackData)
        {
            // Items are enqueued one at a time in list order; an empty list enqueues nothing.
            foreach (CallbackDataNC data in callbackData)
            {
                // The base call is used explicitly, so this method never recurses into itself even
                // though it shares the name.
                base.EnqueueFirst(data);
            }
        }

        /// <summary>
        /// Triggers this callback.  One should only add the callback if it will actually be relevant to clients.
        /// </summary>
        /// <param name="address"> The address of the element added. </param>
        public virtual void ElementAdded(Address address)
        {
            // All element, link and scenario events in this handler go to the second queue, so
            // they are delivered after anything placed with EnqueueFirst.
            this.EnqueueSecond(new DataNCElementAdded(address));
        }

        /// <summary>
        /// Triggers this callback.  One should only add the callback if it will actually be relevant to clients.
        /// </summary>
        /// <param name="address"> The address of the element whose address changed. </param>
        public virtual void ElementAddressChanged(Address address)
        {
            this.EnqueueSecond(new DataNCElementAddressChanged(address));
        }

        /// <summary>
        /// Triggers this callback.  One should only add the callback if it will actually be relevant to clients.
        /// </summary>
        /// <param name="address"> The address of the element deleted. </param>
        public virtual void ElementDeleted(Address address)
        {
            this.EnqueueSecond(new DataNCElementDeleted(address));
        }

        /// <summary>
        /// Triggers this callback.  One should only add the callback if it will actually be relevant to clients.
        /// </summary>
        /// <param name="elementAddress"> The address of the element with a changed composition </param>
        /// <param name="newComposition"> The new composition of that element </param>
        public virtual void ElementCompositionChanged(Address elementAddress, System.Collections.Generic.List<Address> newComposition)
        {
            // The list reference is stored as given, so changing it after this call changes what
            // the clients receive.
            this.EnqueueSecond(new DataNCElementCompositionChanged(elementAddress, newComposition));
        }

        /// <summary>
        /// Triggers this callback.  One should only add the callback if it will actually be relevant to clients.
        /// </summary>
        /// <param name="parentAddress"> The address of element that had his composition changed. </param>
        /// <param name="addedChild"> The added child. </param>
        public virtual void ElementChildAdded(Address parentAddress, Address addedChild)
        {
            this.EnqueueSecond(new DataNCElementChildAdded(parentAddress, addedChild));
        }

        /// <summary>
        /// Triggers this callback.  One should only add the callback if it will actually be relevant to clients.
        /// </summary>
        /// <param name="parentAddress"> The address of element that had his composition changed. </param>
        /// <param name="removedChild"> The removed child. </param>
        public virtual void ElementChildRemoved(Address parentAddress, Address removedChild)
        {
            this.EnqueueSecond(new DataNCElementChildRemoved(parentAddress, removedChild));
        }

        /// <summary>
        /// Triggers this callback.  One should only add the callback if it will actually be relevant to clients.
        /// </summary>
        /// <param name="linkData">The link data.</param>
        public virtual void LinkAdded(LinkData linkData)
        {
            this.EnqueueSecond(new DataNCLinkAdded(linkData));
        }

        /// <summary>
        /// Triggers this callback.  One should only add the callback if it will actually be relevant to clients.
        /// </summary>
        /// <param name="linkAddress">The link address.</param>
        public virtual void LinkDeleted(LinkAddress linkAddress)
        {
            this.EnqueueSecond(new DataNCLinkDeleted(linkAddress));
        }

        /// <summary>
        /// Triggers this callback when scenarios are being run.
        /// </summary>
        /// <param name="cookie">The cookie associated with the method call.</param>
        public virtual void RunScenariosStarted(Cookie cookie)
        {
            // The cookie is passed through unchanged so that a client can match the start and
            // finish notifications to its own call.
            this.EnqueueSecond(new DataNCRunScenariosStarted(cookie));
        }

        /// <summary>
        /// Triggers this callback when scenarios are finished being run.
        /// </summary>
        /// <param name="cookie">The cookie associated with the method call.</param>
        public virtual void RunScenariosFinished(Cookie cookie)
        {
            // Pairs with RunScenariosStarted, and uses the same queue so the finish event is never
            // delivered before the start event.
            this.EnqueueSecond(new DataNCRunScenariosFinished(cookie));
        }
    }
}
