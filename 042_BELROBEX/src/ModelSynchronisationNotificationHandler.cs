/*
 * Collects model-synchronisation changes for subscribers of the WCF model synchronisation
 * callback. Added and deleted elements and links go into four collector objects that are created
 * once per handler and handed to the base queue through EnqueueSecondOnce. Name and number changes
 * each become a new notification object passed to EnqueueFirst. Subscription changes reach the
 * base class only for the two profiles that cover composition changes.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX
{
    public class ModelSynchronisationNotificationHandler : NotificationHandler<IWCFModelSynchronisationCallback>
    {
        /// <summary>
        /// Collector for added element addresses; it also holds the root given to the constructor,
        /// which GetRoot reads back.
        /// </summary>
        private readonly DataModelSynchronisationElementsAddedAddresses _elementsAddedAddresses;
        private readonly DataModelSynchronisationElementsDeleted _elementsDeleted;
        private readonly DataModelSynchronisationLinksAddedAddresses _linkAddedAddresses;
        private readonly DataModelSynchronisationLinksDeletedAddresses _linkDeletedAddresses;

        public INetworkElement GetRoot()
        {
            return _elementsAddedAddresses.Root;
        }

        /// <summary>
        /// Only the added-elements collector receives the root; the other three collectors are
        /// built without one.
        /// </summary>
        public ModelSynchronisationNotificationHandler(INetworkElement root)
        {
            _elementsAddedAddresses = new DataModelSynchronisationElementsAddedAddresses(root);
            _elementsDeleted = new DataModelSynchronisationElementsDeleted();
            _linkAddedAddresses = new DataModelSynchronisationLinksAddedAddresses();
            _linkDeletedAddresses = new DataModelSynchronisationLinksDeletedAddresses();
        }

        public override void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            // Composition changes and all changes subscribers receive model synchronisation changes;
            // other profiles are ignored.
            if (profile == NotificationProfile.CompositionChanges || profile == NotificationProfile.AllChanges)
            {
                ChangeSubscription(type); // base class implementatie
            }
        }

        /// <summary>
        /// Every call adds to the same collector and passes that same instance to
        /// EnqueueSecondOnce, so consecutive additions are gathered in one object rather than
        /// producing one notification per address.
        /// </summary>
        public void ElementsAdded(Address addedElementAddress)
        {
            _elementsAddedAddresses.AddElement(addedElementAddress);
            EnqueueSecondOnce(_elementsAddedAddresses);
        }

        public void ElementsDeleted(Address deletedElementAddress)
        {
            _elementsDeleted.AddElement(deletedElementAddress);
            EnqueueSecondOnce(_elementsDeleted);
        }

        public void ElementNameChanged(Address address, string newName)
        {
            // Renames are not aggregated: each one is a new notification object placed through
            // EnqueueFirst, unlike the additions and deletions.
            EnqueueFirst(new DataModelSynchronisationElementNameChanged(address, newName));
        }

        public void ElementNumberChanged(Address address, int newNumber)
        {
            EnqueueFirst(new DataModelSynchronisationElementNumberChanged(address, newNumber));
        }

        public void LinkAdded(LinkAddress linkAddress)
        {
            _linkAddedAddresses.AddElement(linkAddress);
            EnqueueSecondOnce(_linkAddedAddresses);
        }

        public void LinkDeleted(LinkAddress linkAddress)
        {
            _linkDeletedAddresses.AddElement(linkAddress);
            EnqueueSecondOnce(_linkDeletedAddresses);
        }
    }
}
