using System;
using System.Collections.Generic;

namespace BELROBEX.Common.Model
{
    /// <summary>
    /// An element of the network model (node, card, port, ...), held in a tree of parents and
    /// children and addressed by its Address. NetworkElement is the base implementation.
    /// </summary>
    public interface INetworkElement : IPropertyContainer, IAddressedElement
    {
        int Id { get; }

        string Name { get; }

        /// <summary>
        /// Renames the element, moving it to its new name in its parent's name index.
        /// </summary>
        void SetName(string name, ref MethodResult result);

        int Number { get; set; }

        string Type { get; }

        INetworkElement Parent { get; set; }

        /// <summary>
        /// The nearest ancestor of type T, or null.
        /// </summary>
        T GetParent<T>() where T : class, INetworkElement;

        /// <summary>
        /// The element's own notifier, or its parent's when it has none.
        /// </summary>
        IModelNotifier ModelNotifier { get; set; }

        int DatabaseId { get; set; }

        AddressType AddressType { get; set; }

        T GetElement<T>(Address address, ref MethodResult result) where T : class, INetworkElement;

        T GetChildById<T>(int id, ref MethodResult result) where T : class, INetworkElement;

        T GetChildByName<T>(string name, ref MethodResult result) where T : class, INetworkElement;

        IEnumerable<T> GetAllChildrenOfType<T>(bool recursive = true) where T : class, INetworkElement;

        void AddToChildren(INetworkElement element, ref MethodResult result);

        void RemoveFromChildren(INetworkElement element, ref MethodResult result);

        NetworkElementData GetNetworkElementData(bool addChildren);

        IEnumerable<KeyValuePair<int, INetworkElement>> GetChildren(ref MethodResult result);

        List<T> GetChildren<T>(ref MethodResult result) where T : class, INetworkElement;

        List<int> GetChildrenIds(ref MethodResult result);

        void ChangeSubscription(NotificationProfile profile, SubscriptionType type, ref MethodResult result);
    }
}
