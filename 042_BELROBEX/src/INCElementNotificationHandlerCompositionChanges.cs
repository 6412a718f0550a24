using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.IWCF;
using BELROBEX.Links;
using BELROBEX.Scenarios;

namespace BELROBEX
{
    /// <summary>
    /// <para>
    /// This interface will be triggered for composition changes.
    /// </para>
    /// <para>
    /// Add and delete of elements.
    /// </para>
    /// <para>
    /// Add and delete of links.
    /// </para>
    /// <para>
    /// Add and delete of composed elements.
    /// </para>
    /// <para>
    /// Add of an element as a child to an already existing element.
    /// </para>
    /// </summary>
    public interface INCElementNotificationHandlerCompositionChanges
    {
        /// <summary>
        /// Change the notification subscriptions for this client.
        /// Used to change active subscription without a need to disconnect the client.
        /// </summary>
        /// <param name="profile">NotificationProfile containing new settings.</param>
        /// <param name="type">Subscription type to change the settings for.</param>
        void ChangeSubscription(NotificationProfile profile, SubscriptionType type);

        /// <summary>
        /// Enqueue the callbackData first in the phase 0 queue of events.
        /// <param name="callbackData">List of callbacks to use for NCElement events.</param>
        /// </summary>
        void EnqueueFirst(List<CallbackDataNC> callbackData);

        /// <summary>
        /// Add the new element and store it in the database.
        /// </summary>
        /// <param name="address">Address of the new element.</param>
        void ElementAdded(Address address);

        /// <summary>
        /// Change the element identified with old address to new address and save it in the config database.
        /// </summary>
        /// <param name="address">Not used.</param>
        void ElementAddressChanged(Address address);

        /// <summary>
        /// Delete the element identified with address from the config database.
        /// </summary>
        /// <param name="address">Address of the element to delete.</param>
        void ElementDeleted(Address address);

        /// <summary>
        /// Change the composition of the element identified by element address.
        /// </summary>
        /// <param name="elementAddress">Address of the element to change composition.</param>
        /// <param name="newComposition">List of children.</param>
        void ElementCompositionChanged(Address elementAddress, List<Address> newComposition);

        /// <summary>
        /// Change the composition of the element identified by parent address.
        /// </summary>
        /// <param name="parentAddress">Address of the element to change composition.</param>
        /// <param name="addedChild">Child element added to parent.</param>
        void ElementChildAdded(Address parentAddress, Address addedChild);

        /// <summary>
        /// Change the composition of the element identified by parent address.
        /// </summary>
        /// <param name="parentAddress">Address of the element to change composition.</param>
        /// <param name="removedChild">Child element to be removed from parent.</param>
        void ElementChildRemoved(Address parentAddress, Address removedChild);

        /// <summary>
        /// Add the new link to storage.
        /// </summary>
        /// <param name="linkData">Data to add.</param>
        void LinkAdded(LinkData linkData);

        /// <summary>
        /// Delete specified link from storage.
        /// </summary>
        /// <param name="linkAddress">The LinkAddress.</param>
        void LinkDeleted(LinkAddress linkAddress);

        /// <summary>
        /// The scenario is about to start running. Started at t0.
        /// </summary>
        /// <param name="cookie">Cookie containing endpoints and communicationid.</param>
        void RunScenariosStarted(Cookie cookie);

        /// <summary>
        /// The scenario run has finished at time t1
        /// </summary>
        /// <param name="cookie">Cookie containing endpoints and communicationid.</param>
        void RunScenariosFinished(Cookie cookie);

        /// <summary>
        /// Get the amount of available clients.
        /// </summary>
        int ClientsCount { get; }

        /// <summary>
        /// Get the list of clients connected to the NWC.
        /// </summary>
        /// <returns>List of guids.</returns>
        List<Guid> GetClients();

        /// <summary>
        /// Add a network configurator client that queries network configurator on property and composition changes.
        /// </summary>
        /// <param name="client">New client to add to NextServer.</param>
        void AddClient(IWCFNetworkConfiguratorCallback client);

        /// <summary>
        /// Add a network configurator client that queries network configurator on property and composition changes.
        /// </summary>
        /// <param name="clientGuid">New client Guid.</param>
        void AddClient(Guid clientGuid);

        /// <summary>
        /// Remove a connection from NetworkConfigurator.
        /// </summary>
        /// <param name="client">Client to remove.</param>
        void RemoveClient(IWCFNetworkConfiguratorCallback client);

        /// <summary>
        /// Start running the callbackdata on all clients
        /// </summary>
        /// <param name="callbackData">Callback information to run.</param>
        void DoCallback(ICallbackData<IWCFNetworkConfiguratorCallback> callbackData);

        /// <summary>
        /// Start running the callbackdata first on all clients
        /// </summary>
        /// <param name="callbackData">Callback information to run.</param>
        void EnqueueFirst(ICallbackData<IWCFNetworkConfiguratorCallback> callbackData);

        /// <summary>
        /// Start running the callbackdata second on all clients
        /// </summary>
        /// <param name="callbackData">Callback information to run.</param>
        void EnqueueSecond(ICallbackData<IWCFNetworkConfiguratorCallback> callbackData);
    }
}
