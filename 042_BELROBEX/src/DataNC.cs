using System.Collections.Generic;
using System.Runtime.Serialization;

using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Links;

namespace BELROBEX
{
    /// <summary>
    /// Base callback data class for all the NC callback data.  
    /// </summary>
    [DataContract]
    [KnownType(typeof(DataNCElementsAdded))]
    [KnownType(typeof(DataNCElementsDeleted))]
    public abstract class CallbackDataNC : ICallbackData<IWCFNetworkConfiguratorCallback>
    {
        /// <summary>
        /// Does the callback.
        /// </summary>
        /// <param name="client">The proxy to the client.</param>
        public abstract void DoCallback(IWCFNetworkConfiguratorCallback client);

        /// <summary>
        /// Clears the data in this callback.
        /// </summary>
        public virtual void Clear()
        {            
        }

        /// <summary>
        /// Returns this instance, since the callback data is not copied.
        /// </summary>
        /// <param name="clearData">if set to <c>true</c> [clear data].</param>
        public ICallbackData<IWCFNetworkConfiguratorCallback> DeepCopy(bool clearData = false)
        {
            // Since the same instance is returned, clearData is never used, and every client queue
            // shares one object; anything that changes it changes it for all of them.
            return this;
        }
    }

    /// <summary>
    /// Callback data for the ElementsAdded event.
    /// </summary>
    [DataContract]
    public class DataNCElementsAdded : CallbackDataNC
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataNCElementsAdded" /> class.
        /// </summary>
        /// <param name="data">The data.</param>
        public DataNCElementsAdded(NetworkElementData data)
        {
            this.data = data;
        }

        /// <summary>
        /// Does the callback.
        /// </summary>
        /// <param name="client">The proxy to the client.</param>
        public override void DoCallback(IWCFNetworkConfiguratorCallback client)
        {
            client.ElementsAdded(this.data);
        }

        /// <summary>
        /// Only these two types carry DataMember fields and are listed as KnownType on the base
        /// class, so they are the only ones sent by DataContract serialization.
        /// </summary>
        [DataMember]
        private NetworkElementData data;
    }

    /// <summary>
    /// Callback data for the ElementsDeleted event.
    /// </summary>
    [DataContract]
    public class DataNCElementsDeleted : CallbackDataNC
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataNCElementsDeleted" /> class.
        /// </summary>
        /// <param name="data">The data.</param>
        public DataNCElementsDeleted(NetworkElementData data)
        {
            this.data = data;
        }

        /// <summary>
        /// Does the callback.
        /// </summary>
        /// <param name="client">The proxy to the client.</param>
        public override void DoCallback(IWCFNetworkConfiguratorCallback client)
        {
            client.ElementsDeleted(this.data);
        }

        [DataMember]
        private NetworkElementData data;
    }

    /// <summary>
    /// This type has no DataContract. It is only held in server queues and passed to DoCallback,
    /// not serialized itself.
    /// </summary>
    public class DataNCElementAdded : CallbackDataNC
    {
        private Address address;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataNCElementAdded" /> class.
        /// </summary>
        /// <param name="address">The address.</param>
        public DataNCElementAdded(Address address)
        {
            this.address = address;
        }

        /// <summary>
        /// Does the callback.
        /// </summary>
        /// <param name="client">The proxy to the client.</param>
        public override void DoCallback(IWCFNetworkConfiguratorCallback client)
        {
            client.ElementAdded(this.address);
            // The log line is written after the callback, so if the client call throws, nothing is
            // logged for that client.
            Logging.Write(KnownTracer.Common, TracingLevel.Debug, "Send ElementAdded({1}) notification to client {0}", client.ToString(), this.address);
        }
    }

    public class DataNCElementDeleted : CallbackDataNC
    {
        private Address address;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataNCElementDeleted" /> class.
        /// </summary>
        /// <param name="address">The address.</param>
        public DataNCElementDeleted(Address address)
        {
            this.address = address;
        }

        /// <summary>
        /// Does the callback.
        /// </summary>
        /// <param name="client">The proxy to the client.</param>
        public override void DoCallback(IWCFNetworkConfiguratorCallback client)
        {
            client.ElementDeleted(this.address);
            Logging.Write(KnownTracer.Common, TracingLevel.Debug, "Send ElementDeleted({1}) notification to client {0}", client.ToString(), this.address);
        }
    }

    /// <summary>
    /// The parent address comes first in the client call; swapping the fields would reverse the
    /// relationship on the client.
    /// </summary>
    public class DataNCElementChildAdded : CallbackDataNC
    {
        private Address parentAddress;
        private Address addedChildAddress;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataNCElementChildAdded" /> class.
        /// </summary>
        /// <param name="parentAddress">The obj address.</param>
        /// <param name="addedChildAddress">The added child address.</param>
        public DataNCElementChildAdded(Address parentAddress, Address addedChildAddress)
        {
            this.parentAddress = parentAddress;
            this.addedChildAddress = addedChildAddress;
        }

        /// <summary>
        /// Does the callback.
        /// </summary>
        /// <param name="client">The proxy to the client.</param>
        public override void DoCallback(IWCFNetworkConfiguratorCallback client)
        {
            client.ElementChildAdded(this.parentAddress, this.addedChildAddress);
            Logging.Write(KnownTracer.Common, TracingLevel.Debug, "Send ElementChildAdded({1}, {2}) notification to client {0}", client.ToString(), this.parentAddress, this.addedChildAddress);
        }
    }

    public class DataNCElementChildRemoved : CallbackDataNC
    {
        private Address parentAddress;
        private Address removedChildAddress;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataNCElementChildRemoved" /> class.
        /// </summary>
        /// <param name="parentAddress">The obj address.</param>
        /// <param name="removedChildAddress">The removed child address.</param>
        public DataNCElementChildRemoved(Address parentAddress, Address removedChildAddress)
        {
            this.parentAddress = parentAddress;
            this.removedChildAddress = removedChildAddress;
        }

        /// <summary>
        /// Does the callback.
        /// </summary>
        /// <param name="client">The proxy to the client.</param>
        public override void DoCallback(IWCFNetworkConfiguratorCallback client)
        {
            client.ElementChildRemoved(this.parentAddress, this.removedChildAddress);
            Logging.Write(KnownTracer.Common, TracingLevel.Debug, "Send ElementChildRemoved({1}, {2}) notification to client {0}", client.ToString(), this.parentAddress, this.removedChildAddress);

        }
    }

    public class DataNCElementAddressChanged : CallbackDataNC
    {
        private Address address;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataNCElementAddressChanged" /> class.
        /// </summary>
        /// <param name="address">The address.</param>
        public DataNCElementAddressChanged(Address address)
        {
            this.address = address;
        }

        /// <summary>
        /// Does the callback.
        /// </summary>
        /// <param name="client">The proxy to the client.</param>
        public override void DoCallback(IWCFNetworkConfiguratorCallback client)
        {
            client.ElementAddressChanged(this.address);
            Logging.Write(KnownTracer.Common, TracingLevel.Debug, "Send ElementAddressChanged({1}) notification to client {0}", client.ToString(), this.address);
        }
    }

    public class DataNCElementCompositionChanged : CallbackDataNC
    {
        private Address address;
        /// <summary>
        /// The list is shared with the caller and is not copied.
        /// </summary>
        private List<Address> newComposition;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataNCElementCompositionChanged" /> class.
        /// </summary>
        /// <param name="address">The address of the element whose composition changed.</param>
        /// <param name="newComposition">The new composition of that element.</param>
        public DataNCElementCompositionChanged(Address address, List<Address> newComposition)
        {
            this.address = address;
            this.newComposition = newComposition;
        }

        /// <summary>
        /// Does the callback.
        /// </summary>
        /// <param name="client">The proxy to the client.</param>
        public override void DoCallback(IWCFNetworkConfiguratorCallback client)
        {
            client.ElementCompositionChanged(this.address, this.newComposition);
            // This line throws if newComposition is null, and that happens after the client has
            // already been called.
            Logging.Write(KnownTracer.Common, TracingLevel.Debug, "Send ElementCompositionChanged({1}, {2}) notification to client {0}", client.ToString(), this.address, this.newComposition.ToCommaSeparatedString());
        }
    }

    public class DataNCElementPropertyChanged : CallbackDataNC
    {
        private Address address;
        private PropertyData data;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataNCElementPropertyChanged" /> class.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="data">The data.</param>
        public DataNCElementPropertyChanged(Address address, PropertyData data)
        {
            this.address = address;
            this.data = data;
        }

        /// <summary>
        /// Does the callback.
        /// </summary>
        /// <param name="client">The proxy to the client.</param>
        public override void DoCallback(IWCFNetworkConfiguratorCallback client)
        {
            client.ElementPropertyChanged(this.address, this.data);
            // The property data goes into the log through its ToString output.
            Logging.Write(KnownTracer.Common, TracingLevel.Debug, "Send ElementPropertyChanged({1}, {2}) notification to client {0}", client.ToString(), this.address, this.data);
        }
    }

    /// <summary>
    /// Marked DataContract with a public ConnectionAddress getter so that ConnectionUpdated can
    /// find and replace a pending entry by address.
    /// </summary>
    [DataContract]
    public class DataNCConnectionUpdated : CallbackDataNC
    {
        [DataMember]
        private Address address;

        /// <summary>
        /// Gets the connection address.
        /// </summary>
        /// <value>The connection address.</value>
        public Address ConnectionAddress
        {
            get { return this.address; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataNCConnectionUpdated" /> class.
        /// </summary>
        /// <param name="notificationHandler">The notification handler.</param>
        /// <param name="address">The address.</param>
        public DataNCConnectionUpdated(NCElementNotificationHandlerPropertyChanges notificationHandler, Address address)
        {
            // The notificationHandler argument is not stored.
            this.address = address;
        }

        /// <summary>
        /// Does the callback.
        /// </summary>
        /// <param name="client">The proxy to the client.</param>
        public override void DoCallback(IWCFNetworkConfiguratorCallback client)
        {
            client.ConnectionUpdated(this.address);
            Logging.Write(KnownTracer.Common, TracingLevel.Debug, "Send ConnectionUpdated({1}, ...) notification to client {0}", client.ToString(), this.address);
        }
    }

    /// <summary>
    /// Same structure as DataNCConnectionUpdated; ServiceUpdated matches on ServiceAddress.
    /// </summary>
    [DataContract]
    public class DataNCServiceUpdated : CallbackDataNC
    {
        [DataMember]
        private Address address;

        /// <summary>
        /// Gets the service address.
        /// </summary>
        /// <value>The service address.</value>
        public Address ServiceAddress
        {
            get { return this.address; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataNCServiceUpdated" /> class.
        /// </summary>
        /// <param name="notificationHandler">The notification handler.</param>
        /// <param name="address">The address.</param>
        public DataNCServiceUpdated(NCElementNotificationHandlerPropertyChanges notificationHandler, Address address)
        {
            // The notificationHandler argument is not stored.
            this.address = address;
        }

        /// <summary>
        /// Does the callback.
        /// </summary>
        /// <param name="client">The proxy to the client.</param>
        public override void DoCallback(IWCFNetworkConfiguratorCallback client)
        {
            client.ServiceUpdated(this.address);
            Logging.Write(KnownTracer.Common, TracingLevel.Debug, "Send ServiceUpdated({1}, ...) notification to client {0}", client.ToString(), this.address);
        }
    }

    /// <summary>
    /// Same structure as DataNCConnectionUpdated; ProtocolUpdated matches on ProtocolAddress.
    /// </summary>
    [DataContract]
    public class DataNCProtocolUpdated : CallbackDataNC
    {
        [DataMember]
        private Address address;

        /// <summary>
        /// Gets the protocol address.
        /// </summary>
        /// <value>The protocol address.</value>
        public Address ProtocolAddress
        {
            get { return this.address; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataNCProtocolUpdated" /> class.
        /// </summary>
        /// <param name="notificationHandler">The notification handler.</param>
        /// <param name="address">The address.</param>
        public DataNCProtocolUpdated(NCElementNotificationHandlerPropertyChanges notificationHandler, Address address)
        {
            // The notificationHandler argument is not stored.
            this.address = address;
        }

        /// <summary>
        /// Does the callback.
        /// </summary>
        /// <param name="client">The proxy to the client.</param>
        public override void DoCallback(IWCFNetworkConfiguratorCallback client)
        {
            client.ProtocolUpdated(this.address);
            Logging.Write(KnownTracer.Common, TracingLevel.Debug, "Send ProtocolUpdated({1}) notification to client {0}", client.ToString(), this.address);
        }

    }

    /// <summary>
    /// Link events are not logged, unlike the element events.
    /// </summary>
    public class DataNCLinkAdded : CallbackDataNC
    {
        private LinkData linkData;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataNCLinkAdded" /> class.
        /// </summary>
        /// <param name="linkData">The link data.</param>
        public DataNCLinkAdded(LinkData linkData)
        {
            this.linkData = linkData;
        }

        /// <summary>
        /// Does the callback.
        /// </summary>
        /// <param name="client">The proxy to the client.</param>
        public override void DoCallback(IWCFNetworkConfiguratorCallback client)
        {
            client.LinkAdded(this.linkData);
        }
    }

    public class DataNCLinkDeleted : CallbackDataNC
    {
        private LinkAddress linkAddress;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataNCLinkDeleted" /> class.
        /// </summary>
        /// <param name="linkAddress">The link address.</param>
        public DataNCLinkDeleted(LinkAddress linkAddress)
        {
            this.linkAddress = linkAddress;
        }

        /// <summary>
        /// Does the callback.
        /// </summary>
        /// <param name="client">The proxy to the client.</param>
        public override void DoCallback(IWCFNetworkConfiguratorCallback client)
        {
            client.LinkDeleted(this.linkAddress);
        }
    }

    public class DataNCRunScenariosStarted : CallbackDataNC
    {
        /// <summary>
        /// This is a get-only auto-property, so it can only be set in the constructor.
        /// </summary>
        private Cookie Cookie { get; }

        /// <summary>
        /// Stores information about the running of scenarios to be used to notify subscribers
        /// </summary>
        /// <param name="cookie">The cookie associated with the method call.</param>
        public DataNCRunScenariosStarted(Cookie cookie)
        {
            this.Cookie = cookie;
        }

        /// <summary>
        /// Does the callback.
        /// </summary>
        /// <param name="client">The proxy to the client.</param>
        public override void DoCallback(IWCFNetworkConfiguratorCallback client)
        {
            client.RunScenariosStarted(this.Cookie);
        }
    }

    public class DataNCRunScenariosFinished : CallbackDataNC
    {
        private Cookie Cookie { get; }

        /// <summary>
        /// Stores information to notify subscribers when the loading of scenarions is finished.
        /// </summary>
        /// <param name="cookie">The cookie associated with the method call.</param>
        public DataNCRunScenariosFinished(Cookie cookie)
        {
            this.Cookie = cookie;
        }

        /// <summary>
        /// Does the callback.
        /// </summary>
        /// <param name="client">The proxy to the client.</param>
        public override void DoCallback(IWCFNetworkConfiguratorCallback client)
        {
            client.RunScenariosFinished(this.Cookie);
        }
    }
}
