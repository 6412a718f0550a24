using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// The network configurator types of a small switch with two ports (027's generic device classes),
    /// linked by MonitoredLink; the configurator's factory finds them as it finds generated devices.
    /// </summary>
    public class TestSwitchTypes : IRegisteredTypes
    {
        public Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            switch (destination)
            {
                case TypeDestination.NetworkConfiguratorNode:
                    return new Dictionary<string, Type> { { "TestSwitch", typeof(BELROBEX.GenericDevice.NetworkConfigurator.GenericDevice) } };
                case TypeDestination.NetworkConfiguratorPort:
                    return new Dictionary<string, Type> { { "TestSwitchPort", typeof(BELROBEX.GenericDevice.NetworkConfigurator.MonitoredPort) } };
                default:
                    return new Dictionary<string, Type>();
            }
        }

        public Dictionary<string, List<string>> GetLinkTypesPerPort()
        {
            return new Dictionary<string, List<string>> { { "TestSwitchPort", new List<string> { "MonitoredLink" } } };
        }

        public Dictionary<string, System.Resources.ResourceManager> GetResourceManagers()
        {
            return new Dictionary<string, System.Resources.ResourceManager>();
        }
    }

    /// <summary>
    /// Answers calls on an interface of a component that is not in the sources here (the inventory
    /// manager 039, the network monitor 056) or not started (the element manager, the licence and
    /// user managers): a handler may answer by method name, else the default of the return type;
    /// every out MethodResult is a success unless Results says otherwise; it equals only itself.
    /// </summary>
    public class Answering<T> : RealProxy
    {
        private readonly Func<IMethodCallMessage, object> answer;
        public readonly List<IMethodCallMessage> Calls = new List<IMethodCallMessage>();
        /// <summary>The out MethodResult of a call: a success unless set otherwise.</summary>
        public Func<IMethodCallMessage, MethodResult> Results = call => new MethodResult();

        public Answering(Func<IMethodCallMessage, object> answer = null) : base(typeof(T))
        {
            this.answer = answer ?? (call => null);
        }

        public T Client => (T)GetTransparentProxy();

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            lock (Calls) Calls.Add(call);
            var args = call.Args.ToArray();
            var parameters = call.MethodBase.GetParameters();
            for (int i = 0; i < parameters.Length; i++)
                if (parameters[i].IsOut && parameters[i].ParameterType.GetElementType() == typeof(MethodResult)) args[i] = Results(call);
            var returnType = ((MethodInfo)call.MethodBase).ReturnType;
            var returnValue = call.MethodName == "Equals" ? ReferenceEquals(args[0], Client) : call.MethodName == "GetHashCode" ? GetHashCode() : answer(call);
            if (returnValue == null && returnType != typeof(void) && returnType.IsValueType)
                returnValue = Activator.CreateInstance(returnType);
            return new ReturnMessage(returnValue, args, args.Length, call.LogicalCallContext, call);
        }

        /// <summary>A handler answering an empty list or dictionary where the call returns a collection.</summary>
        public static object Empty(IMethodCallMessage call)
        {
            Type type = ((MethodInfo)call.MethodBase).ReturnType;
            if (!type.IsGenericType || !typeof(System.Collections.IEnumerable).IsAssignableFrom(type))
                return null;
            Type[] arguments = type.GetGenericArguments();
            return Activator.CreateInstance(type.IsInterface ? (arguments.Length == 2 ? typeof(Dictionary<,>) : typeof(List<>)).MakeGenericType(arguments) : type);
        }
    }

    /// <summary>
    /// The network configurator (055) hosted as MIMENIX hosts it, at the test service address of
    /// app.config, on the tests' configuration database (the Database collection's). Its network comes from an inventory
    /// manager that knows two switches NE1 and NE2 of element manager 1, each with ports P1 and P2.
    /// </summary>
    public class NetworkConfiguratorFixture : IDisposable
    {
        public readonly BELROBEX.NetworkConfigurator.NetworkConfigurator Configurator;
        public readonly WCFNetworkConfiguratorClient Client;
        public readonly Cookie Cookie = new Cookie { IsAdmin = true, IsTrusted = true };
        public readonly Answering<IWCFElementManager> ElementManager;
        public readonly Answering<IWCFNetworkMonitor> NetworkMonitor;
        private readonly ServiceHost host;

        public static Address Node(int id) => Address.CreateAddress(Address.CreateAddress(AddressType.RootAddress), id, "NE" + id, id, AddressType.NodeAddress);
        public static Address Port(int node, int port) => Address.CreateAddress(Node(node), node * 10 + port, "P" + port, port, AddressType.PortAddress);

        protected virtual NetworkElementData SwitchWithPorts(int id, string nodeType, string portType)
        {
            var data = new NetworkElementData(Node(id), nodeType);
            MethodResult result = new MethodResult();
            data.AddChild(new NetworkElementData(Port(id, 1), portType), ref result);
            data.AddChild(new NetworkElementData(Port(id, 2), portType), ref result);
            return data;
        }

        public NetworkConfiguratorFixture() : this("TestSwitch", "TestSwitchPort")
        {
        }

        /// <summary>The two nodes and their ports of the given registered types.</summary>
        protected NetworkConfiguratorFixture(string nodeType, string portType)
        {
            // Protocols other test classes left in the database would come back on nodes of other
            // types, without their owners (the tests' nodes have no rows): the router tests start on
            // a new configuration database.
            if (nodeType != "TestSwitch")
            {
                MethodResult created = new MethodResult();
                new CommonDatabaseAccess.CommonDbAccess().DeleteDatabase(ConfigurationDatabaseAccess.Utils.GetConnString(), ref created);
                created = new MethodResult();
                new ConfigurationDatabaseAccess.ConfigDbAccess().CreateConfigurationDatabase(ConfigurationDatabaseAccess.Utils.GetConnString(), false, ref created);
            }
            IoContainer.Container.Clear();
            IoContainer.Container.LoadBindingFromAssembly(AssemblyScanner.GetBrandAssembly());
            new ConfigurationDatabaseAccess.DefaultBindings().LoadBindings();
            new BELROBEX.NetworkConfigurator.DefaultBindings().LoadBindings();
            new VerificationRouting.DefaultBindings().LoadBindings();
            new TxcareFeatureToggles.DefaultBindings().LoadBindings();
            IoContainer.Container.OverrideRegistrations = true;
            IoContainer.Container.RegisterInstance<IWCFLicenseManager>(new Answering<IWCFLicenseManager>().Client);
            IoContainer.Container.OverrideRegistrations = false;

            var inventoryManager = new Answering<IWCFInventoryManager>(call =>
            {
                switch (call.MethodName)
                {
                    case "GetNetworkElement":
                        var root = new NetworkElementData((Address)call.Args[0], "Root");
                        MethodResult result = new MethodResult();
                        root.AddChild(new NetworkElementData(Node(1), nodeType), ref result);
                        root.AddChild(new NetworkElementData(Node(2), nodeType), ref result);
                        return root;
                    case "GetElementManagerNodeAssignment":
                        return new Dictionary<int, List<Address>> { { 1, new List<Address> { Node(1), Node(2) } } };
                    default:
                        return null;
                }
            });
            ElementManager = new Answering<IWCFElementManager>(call =>
                call.MethodName == "GetChildren" ? new List<NetworkElementData> { SwitchWithPorts(1, nodeType, portType), SwitchWithPorts(2, nodeType, portType) } : null);
            NetworkMonitor = new Answering<IWCFNetworkMonitor>(call =>
                call.MethodName == "GetAllLinks" ? new List<BELROBEX.Links.LinkData>() : null);

            Configurator = new BELROBEX.NetworkConfigurator.NetworkConfigurator(new NetworkConfiguratorStartupParameters
            {
                // A session without admin rights is granted none of the claims it asks for.
                UserManager = new Answering<IWCFUserManagement>(call => call.MethodName == "GetClaims" ? call.Args[1] : null).Client,
                LogServer = new Answering<IWCFLogServer>().Client,
                AlarmServer = new Answering<IWCFAlarmServer>().Client,
                InventoryManager = inventoryManager.Client,
                ElementManagers = new Dictionary<int, IWCFElementManager> { { 1, ElementManager.Client } },
                NetworkMonitors = new Dictionary<int, IWCFNetworkMonitor> { { 1, NetworkMonitor.Client } },
            });
            host = ServiceHostHelper.Create(Configurator);
            host.Open();
            // A client opens its channel on its first ping, as the configurator's own clients do.
            Client = new WCFNetworkConfiguratorClient("NetworkConfiguratorTestClient");
            MethodResult pinged;
            Client.Ping(Guid.NewGuid(), out pinged);
        }

        public void Dispose()
        {
            host.Close();
            // Each test class has its own configurator: its threads and database connections go with it.
            Configurator.Dispose();
        }
    }

    /// <summary>
    /// The configurator of two Nx0 switches NE1 and NE2 (058's N5024C), each with front ports P1 and P2.
    /// </summary>
    public class Nx0SwitchFixture : NetworkConfiguratorFixture
    {
        public Nx0SwitchFixture() : base("N5024C", "N50xxFEPort")
        {
        }
    }
}
