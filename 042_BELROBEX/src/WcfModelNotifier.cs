/*
 * Bridges in-process model change events to WCF model synchronisation clients. The constructor
 * creates a ModelSynchronisationNotificationHandler for the model root and subscribes six private
 * handlers to the inherited element and link events. Each handler forwards its change to the
 * matching method on that handler. Subscription changes go straight to the handler, and DeepCopy
 * builds a notifier on the same root that re-registers the existing client ids.
 */
namespace BELROBEX
{
    using BELROBEX.Common;
    using BELROBEX.Common.Model;

    public class WCFModelNotifier : ModelNotifier
    {
        private ModelSynchronisationNotificationHandler modelSynchronisationNotificationHandler;

        public ModelSynchronisationNotificationHandler Handler
        {
            get
            {
                return this.modelSynchronisationNotificationHandler;
            }
        }

        public WCFModelNotifier(INetworkElement root)
        {
            // The handler must exist before the events are wired, because each private handler
            // below calls it.
            this.modelSynchronisationNotificationHandler = new ModelSynchronisationNotificationHandler(root);
            // Subscribing to its own inherited events means that whenever the ModelNotifier base
            // raises one of them, the change reaches the WCF handler.
            this.ElementAddedEvent += new ElementAddedDelegate(ModelNotifier_ElementAddedEvent);
            this.ElementDeletedEvent += new ElementDeletedDelegate(ModelNotifier_ElementDeletedEvent);
            this.ElementNameChangedEvent += new ElementNameChangedDelegate(ModelNotifier_ElementNameChangedEvent);
            this.ElementNumberChangedEvent += new ElementNumberChangedDelegate(ModelNotifier_ElementNumberChangedEvent);
            this.LinkAddedEvent += new LinkAddedDelegate(ModelNotifier_LinkAddedEvent);
            this.LinkDeletedEvent += new LinkDeletedDelegate(ModelNotifier_LinkDeletedEvent);

        }

        public override void ChangeSubscription(NotificationProfile profile, BELROBEX.Common.SubscriptionType type)
        {
            this.modelSynchronisationNotificationHandler.ChangeSubscription(profile, type);
        }

        public override ModelNotifier DeepCopy()
        {
            // The copy gets a fresh handler built from the same root object, shared by reference,
            // and wires its own six event handlers in its constructor.
            WCFModelNotifier copyWcfModelNotifier = new WCFModelNotifier(this.modelSynchronisationNotificationHandler.GetRoot());
            foreach (System.Guid clientGuid in this.Handler.GetClients())
            {
                copyWcfModelNotifier.Handler.AddClient(clientGuid);
            }
            return copyWcfModelNotifier;
        }

        void ModelNotifier_ElementAddedEvent(INetworkElement addedNetworkElement)
        {
            // The element is reduced to its address with GetElementAddress, so the handler is
            // given only the address and not the element object.
            this.modelSynchronisationNotificationHandler.ElementsAdded(addedNetworkElement.GetElementAddress());
        }

        void ModelNotifier_ElementDeletedEvent(INetworkElement deletedNetworkElement)
        {
            this.modelSynchronisationNotificationHandler.ElementsDeleted(deletedNetworkElement.GetElementAddress());
        }

        void ModelNotifier_ElementNameChangedEvent(Address address, string newName)
        {
            // Name and number changes arrive already as an address plus the new value and are
            // passed on unchanged.
            this.modelSynchronisationNotificationHandler.ElementNameChanged(address, newName);
        }

        void ModelNotifier_ElementNumberChangedEvent(Address address, int newNumber)
        {
            this.modelSynchronisationNotificationHandler.ElementNumberChanged(address, newNumber);
        }

        void ModelNotifier_LinkAddedEvent(BELROBEX.Common.LinkAddress linkAddress)
        {
            // Link events pass the LinkAddress through unchanged.
            this.modelSynchronisationNotificationHandler.LinkAdded(linkAddress);
        }

        void ModelNotifier_LinkDeletedEvent(BELROBEX.Common.LinkAddress linkAddress)
        {
            this.modelSynchronisationNotificationHandler.LinkDeleted(linkAddress);
        }
    }
}
