// Stand-in for an OMS server: serves the OMS contract (BELROBEX.IWCFOms) that the OMS proxy uses,
// for a network given on the command line, and sends the subscribers the state changes typed on
// its console. Management operations the proxy never calls answer with an error.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace OmsStandIn
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class Oms : IWCFOms
    {
        private class Element
        {
            public Address Address;
            public string Type;
            public string ConnectionState = "REACHABLE";
            public string OperationalState = "IN SERVICE";
            public List<Element> Children = new List<Element>();
        }

        private readonly Element root = new Element { Address = Address.CreateAddress(null, 0, "OMS", 0, AddressType.RootAddress), Type = "OMS" };
        private readonly Dictionary<string, string> links = new Dictionary<string, string>();
        private readonly List<IWCFOmsCallback> subscribers = new List<IWCFOmsCallback>();
        private int nextId = 1;

        /// <summary>
        /// Adds a node "subnet/node[=connection state/operational state]" or a link
        /// "link:name[=state]".
        /// </summary>
        public void Add(string definition)
        {
            var parts = definition.Split(new[] { '=' }, 2);
            if (parts[0].StartsWith("link:"))
            {
                links[parts[0].Substring(5)] = parts.Length > 1 ? parts[1] : "IN SERVICE";
                return;
            }
            var path = parts[0].Split('/');
            var subnet = root.Children.FirstOrDefault(s => s.Address.Name == path[0]);
            if (subnet == null)
            {
                subnet = new Element { Address = Address.CreateAddress(root.Address, nextId, path[0], nextId++, AddressType.NetworkAddress), Type = "Subnet" };
                root.Children.Add(subnet);
            }
            var node = new Element { Address = Address.CreateAddress(subnet.Address, nextId, path[1], nextId++, AddressType.NodeAddress), Type = NodeDefines.OMS_NODE };
            if (parts.Length > 1)
            {
                var states = parts[1].Split('/');
                node.ConnectionState = states[0];
                if (states.Length > 1) node.OperationalState = states[1];
            }
            subnet.Children.Add(node);
        }

        private Element FindNode(string name)
        {
            return root.Children.SelectMany(s => s.Children).FirstOrDefault(n => n.Address.Name == name || n.Address.Id.ToString() == name);
        }

        private Element FindNode(Address address)
        {
            return root.Children.SelectMany(s => s.Children).FirstOrDefault(n => n.Address.Id == address.Id);
        }

        /// <summary>
        /// "connection|operational node value", "link name value" or "name node newname": changes the
        /// state and tells the subscribers.
        /// </summary>
        public string Change(string command)
        {
            var parts = command.Split(new[] { ' ' }, 3);
            if (parts.Length < 3) return "usage: connection|operational|name <node> <value> or link <name> <state>";
            if (parts[0] == "link")
            {
                if (!links.ContainsKey(parts[1])) return "no link " + parts[1];
                links[parts[1]] = parts[2];
                Notify(c => c.DataOmsLinkStateChanged(new LinkAddress(parts[1]), parts[2]));
                return "ok";
            }
            var node = FindNode(parts[1]);
            if (node == null) return "no node " + parts[1];
            switch (parts[0])
            {
                case "connection":
                    node.ConnectionState = parts[2];
                    Notify(c => c.DataOmsConnectionStateChanged(new Address(node.Address), parts[2]));
                    return "ok";
                case "operational":
                    node.OperationalState = parts[2];
                    Notify(c => c.DataOmsOperationalStateChanged(new Address(node.Address), parts[2]));
                    return "ok";
                case "name":
                    node.Address.Name = parts[2];
                    Notify(c => c.DataOmsNameChanged(new Address(node.Address), parts[2]));
                    return "ok";
            }
            return "unknown command " + parts[0];
        }

        private void Notify(Action<IWCFOmsCallback> send)
        {
            List<IWCFOmsCallback> current;
            lock (subscribers) current = subscribers.ToList();
            foreach (var subscriber in current)
            {
                try { send(subscriber); }
                catch (Exception e) { Console.WriteLine("a subscriber is gone: " + e.Message); lock (subscribers) subscribers.Remove(subscriber); }
            }
        }

        private static NetworkElementData Data(Element element)
        {
            var data = new NetworkElementData(new Address(element.Address), element.Type);
            data.Children.AddRange(element.Children.Select(Data));
            return data;
        }

        private static MethodResult Error(string text)
        {
            var result = new MethodResult();
            result.AddErrorCode(new OPMethodResult(OPErrorCode.invalidElement, text));
            return result;
        }

        public void Ping(Guid guid, out MethodResult result) { result = new MethodResult(); }
        public void Login(string user, string pass, out MethodResult result) { result = new MethodResult(); }
        public void Logout(out MethodResult result) { result = new MethodResult(); }

        public void GetNetworkElementsAndLinks(out NetworkElementData networkElements, out List<LinkAddress> linkAddresses, out MethodResult result)
        {
            GetNetworkElements(out networkElements, out result);
            GetLinks(out linkAddresses, out result);
        }

        public void GetNetworkElements(out NetworkElementData networkElements, out MethodResult result)
        {
            networkElements = Data(root);
            result = new MethodResult();
        }

        public void GetLinks(out List<LinkAddress> linkAddresses, out MethodResult result)
        {
            linkAddresses = links.Keys.Select(name => new LinkAddress(name)).ToList();
            result = new MethodResult();
        }

        public void GetOperationalState(string omsAddr, out string value, out MethodResult result)
        {
            var node = FindNode(omsAddr);
            value = node?.OperationalState;
            result = node == null ? Error(omsAddr) : new MethodResult();
        }

        public void GetOperationalState(Address address, out string value, out MethodResult result)
        {
            var node = FindNode(address);
            value = node?.OperationalState;
            result = node == null ? Error(address.ToString()) : new MethodResult();
        }

        public void GetConnectionState(string omsAddr, out string value, out MethodResult result)
        {
            var node = FindNode(omsAddr);
            value = node?.ConnectionState;
            result = node == null ? Error(omsAddr) : new MethodResult();
        }

        public void GetConnectionState(Address address, out string value, out MethodResult result)
        {
            var node = FindNode(address);
            value = node?.ConnectionState;
            result = node == null ? Error(address.ToString()) : new MethodResult();
        }

        public void GetLinkState(LinkAddress linkAddress, out string value, out MethodResult result)
        {
            GetLinkState(linkAddress.Name, out value, out result);
        }

        public void GetLinkState(string omsAddr, out string value, out MethodResult result)
        {
            result = links.TryGetValue(omsAddr ?? "", out value) ? new MethodResult() : Error(omsAddr);
        }

        /// <summary>
        /// Any subscription registers the caller for all notifications; unsubscribing removes it.
        /// </summary>
        public void ChangeSubscription(SubscriptionType subscriptionType, List<Address> addresses, NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            var callback = OperationContext.Current.GetCallbackChannel<IWCFOmsCallback>();
            lock (subscribers)
            {
                if (subscriptionType == SubscriptionType.Subscribe && !subscribers.Contains(callback)) subscribers.Add(callback);
                if (subscriptionType == SubscriptionType.Unsubscribe) subscribers.Remove(callback);
            }
            result = new MethodResult();
        }

        public void ChangeSubscription(SubscriptionType subscriptionType, List<string> omsAddresses, NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            ChangeSubscription(subscriptionType, new List<Address>(), profile, cookie, out result);
        }

        public string GetProperty(string omsAddr, string propertyName, out MethodResult result) { result = Error("GetProperty"); return null; }
        public string GetMeasuredProperty(string omsAddr, string propertyName, out MethodResult result) { result = Error("GetMeasuredProperty"); return null; }
        public List<PropertyData> FindProperties(string strUrl, string searchString, bool bExpected, out MethodResult result) { result = Error("FindProperties"); return null; }
        public string GenerateReport(ReportType repType, out MethodResult result) { result = Error("GenerateReport"); return null; }
        public List<ExtRingData> GetExtRingIds(out MethodResult result) { result = Error("GetExtRingIds"); return null; }
        public List<ExtDevDeviceData> GetExtOTNDevs(out MethodResult result) { result = Error("GetExtOTNDevs"); return null; }
        public void CreateExtOTNDev(ExtDevDeviceData data, out MethodResult result) { result = Error("CreateExtOTNDev"); }
        public void GenerateAlarms(int num, int delay, out MethodResult result) { result = Error("GenerateAlarms"); }
        public void CreateNetwork(string name, out MethodResult result) { result = Error("CreateNetwork"); }
        public void DeleteNetwork(string name, out MethodResult result) { result = Error("DeleteNetwork"); }
        public void CreateSubNetwork(string name, SubNetworkType type, string id, out MethodResult result) { result = Error("CreateSubNetwork"); }
        public void DeleteSubNetwork(string name, out MethodResult result) { result = Error("DeleteSubNetwork"); }
        public void CreateNode(string address, string name, int number, NodeType type, out MethodResult result) { result = Error("CreateNode"); }
        public void CreateEtsExtDevNode(string address, string name, int number, NodeType type, string ipaddress, out MethodResult result) { result = Error("CreateEtsExtDevNode"); }
        public void DeleteNode(string address, out MethodResult result) { result = Error("DeleteNode"); }
        public void SetProperty(string address, string key, string value, out MethodResult result) { result = Error("SetProperty"); }
        public void ConnectSubNetwork(string address, out MethodResult result) { result = Error("ConnectSubNetwork"); }
        public void DisconnectSubNetwork(string address, out MethodResult result) { result = Error("DisconnectSubNetwork"); }
        public void ServiceCreate(string name, ServiceType type, out MethodResult result) { result = Error("ServiceCreate"); }
        public void ServiceInsertPort(string name, string portUrl, out MethodResult result) { result = Error("ServiceInsertPort"); }
        public void ServiceDeletePort(string name, string portUrl, out MethodResult result) { result = Error("ServiceDeletePort"); }
        public void ServiceReserve(string name, out MethodResult result) { result = Error("ServiceReserve"); }
        public void ServiceDelete(string name, out MethodResult result) { result = Error("ServiceDelete"); }
        public void ServiceLoad(string name, out MethodResult result) { result = Error("ServiceLoad"); }
        public void Dispose() { }

        /// <summary>
        /// OmsStandIn &lt;port&gt; &lt;subnet/node[=connection/operational]&gt;... [link:&lt;name&gt;[=state]]...
        /// </summary>
        public static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: OmsStandIn <port> <subnet>/<node>[=<connection state>/<operational state>] ... [link:<name>[=<state>]] ...");
                return;
            }
            var oms = new Oms();
            foreach (var definition in args.Skip(1)) oms.Add(definition);
            var uri = "net.tcp://127.0.0.1:" + int.Parse(args[0]) + "/Oms";
            using (var host = new ServiceHost(oms))
            {
                host.AddServiceEndpoint(typeof(IWCFOms), new NetTcpBinding(SecurityMode.None), uri);
                host.Open();
                Console.WriteLine("OMS stand-in on " + uri);
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    if (line.Trim().Length > 0) Console.WriteLine(oms.Change(line.Trim()));
                }
            }
        }
    }
}
