/*
 * Abstract WCF service base for the HTTP element manager contract, covering node names, property
 * reads, connecting and disconnecting nodes, and child lookups. The ServiceBehavior settings make
 * one instance serve every call and let calls run concurrently without being marshalled to a
 * synchronization context. Subclasses must therefore guard any shared state themselves.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using System.Collections.Generic;
using System.ServiceModel;

namespace BELROBEX
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single,
                     ConcurrencyMode = ConcurrencyMode.Multiple,
                     UseSynchronizationContext=false)]
    public abstract class IWCFElementManagerHttpServer : IWCFElementManagerHttp
    {
        public abstract List<string> GetNodeNames(Cookie cookie, out MethodResult result);

        public abstract PropertyData GetPropertyValue(Address address, PropertyIdentifier property, Selection select, Cookie cookie, out MethodResult result);

        public abstract void ConnectNodes(List<Address> addresses, Cookie cookie, out MethodResult result);

        public abstract void DisconnectNodes(List<Address> addresses, Cookie cookie, out MethodResult result);

        public abstract List<NetworkElementData> GetChildren(List<Address> addresses, Cookie cookie, out MethodResult result);

    }
}
