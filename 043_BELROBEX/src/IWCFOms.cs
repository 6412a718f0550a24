using System;
using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX
{
    /// <summary>
    /// The service of an OMS (the optical management system whose network elements the OMS proxy
    /// shows as its own): its network tree, links and their states, subscriptions to their changes
    /// (sent back through IWCFOmsCallback), and its own management operations. Addresses are the
    /// proxy's Address objects or the OMS's own address strings.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IWCFOmsCallback))]
    public interface IWCFOms : IDisposable
    {
        [OperationContract]
        void Ping(Guid guid, out MethodResult result);

        [OperationContract]
        void Login(string user, string pass, out MethodResult result);

        [OperationContract]
        void Logout(out MethodResult result);

        [OperationContract]
        void GetNetworkElementsAndLinks(out NetworkElementData networkElements, out List<LinkAddress> linkAddresses, out MethodResult result);

        /// <summary>
        /// The root, its subnets, and under each subnet its nodes.
        /// </summary>
        [OperationContract]
        void GetNetworkElements(out NetworkElementData networkElements, out MethodResult result);

        [OperationContract]
        void GetLinks(out List<LinkAddress> linkAddresses, out MethodResult result);

        [OperationContract(Name = "GetOperationalStateOfOmsAddress")]
        void GetOperationalState(string omsAddr, out string value, out MethodResult result);

        [OperationContract]
        void GetOperationalState(Address address, out string value, out MethodResult result);

        [OperationContract(Name = "GetConnectionStateOfOmsAddress")]
        void GetConnectionState(string omsAddr, out string value, out MethodResult result);

        [OperationContract]
        void GetConnectionState(Address address, out string value, out MethodResult result);

        [OperationContract]
        void GetLinkState(LinkAddress linkAddress, out string value, out MethodResult result);

        [OperationContract(Name = "GetLinkStateOfOmsAddress")]
        void GetLinkState(string omsAddr, out string value, out MethodResult result);

        [OperationContract]
        void ChangeSubscription(SubscriptionType subscriptionType, List<Address> addresses, NotificationProfile profile, Cookie cookie, out MethodResult result);

        [OperationContract(Name = "ChangeSubscriptionOfOmsAddresses")]
        void ChangeSubscription(SubscriptionType subscriptionType, List<string> omsAddresses, NotificationProfile profile, Cookie cookie, out MethodResult result);

        [OperationContract]
        string GetProperty(string omsAddr, string propertyName, out MethodResult result);

        [OperationContract]
        string GetMeasuredProperty(string omsAddr, string propertyName, out MethodResult result);

        [OperationContract]
        List<PropertyData> FindProperties(string strUrl, string searchString, bool bExpected, out MethodResult result);

        [OperationContract]
        string GenerateReport(ReportType repType, out MethodResult result);

        [OperationContract]
        List<ExtRingData> GetExtRingIds(out MethodResult result);

        [OperationContract]
        List<ExtDevDeviceData> GetExtOTNDevs(out MethodResult result);

        [OperationContract]
        void CreateExtOTNDev(ExtDevDeviceData data, out MethodResult result);

        [OperationContract]
        void GenerateAlarms(int num, int delay, out MethodResult result);

        [OperationContract]
        void CreateNetwork(string name, out MethodResult result);

        [OperationContract]
        void DeleteNetwork(string name, out MethodResult result);

        [OperationContract]
        void CreateSubNetwork(string name, SubNetworkType type, string id, out MethodResult result);

        [OperationContract]
        void DeleteSubNetwork(string name, out MethodResult result);

        [OperationContract]
        void CreateNode(string address, string name, int number, NodeType type, out MethodResult result);

        [OperationContract]
        void CreateEtsExtDevNode(string address, string name, int number, NodeType type, string ipaddress, out MethodResult result);

        [OperationContract]
        void DeleteNode(string address, out MethodResult result);

        [OperationContract]
        void SetProperty(string address, string key, string value, out MethodResult result);

        [OperationContract]
        void ConnectSubNetwork(string address, out MethodResult result);

        [OperationContract]
        void DisconnectSubNetwork(string address, out MethodResult result);

        [OperationContract]
        void ServiceCreate(string name, ServiceType type, out MethodResult result);

        [OperationContract]
        void ServiceInsertPort(string name, string portUrl, out MethodResult result);

        [OperationContract]
        void ServiceDeletePort(string name, string portUrl, out MethodResult result);

        [OperationContract]
        void ServiceReserve(string name, out MethodResult result);

        [OperationContract]
        void ServiceDelete(string name, out MethodResult result);

        [OperationContract]
        void ServiceLoad(string name, out MethodResult result);
    }

    /// <summary>
    /// The changes an OMS sends to its subscribers (see IWCFOms.ChangeSubscription); states are
    /// the OMS's own state names.
    /// </summary>
    public interface IWCFOmsCallback
    {
        [OperationContract(IsOneWay = true)]
        void PingCallback();

        [OperationContract(IsOneWay = true)]
        void DataOmsConnectionStateChanged(Address address, string value);

        [OperationContract(IsOneWay = true)]
        void DataOmsOperationalStateChanged(Address address, string value);

        [OperationContract(IsOneWay = true)]
        void DataOmsNameChanged(Address address, string value);

        [OperationContract(IsOneWay = true)]
        void DataOmsLinkStateChanged(Address address, string value);

        [OperationContract(IsOneWay = true)]
        void DataOmsElementAdded(NetworkElementData data);

        [OperationContract(IsOneWay = true)]
        void DataOmsElementDeleted(Address address);

        [OperationContract(IsOneWay = true)]
        void DataOmsLinkAdded(Address address);

        [OperationContract(IsOneWay = true)]
        void DataOmsLinkDeleted(Address address);
    }

    /// <summary>The kinds of node an OMS creates (CreateNode); the proxy passes them on as they are.</summary>
    public enum NodeType
    {
    }

    /// <summary>The kinds of subnetwork an OMS creates (CreateSubNetwork).</summary>
    public enum SubNetworkType
    {
    }

    /// <summary>The kinds of service an OMS creates (ServiceCreate).</summary>
    public enum ServiceType
    {
    }

    namespace Common.Model
    {
        /// <summary>The reports an OMS generates (GenerateReport). In Common.Model, which its callers
        /// import, so that in namespace BELROBEX the name ReportType stays the report server's.</summary>
        public enum ReportType
        {
        }
    }
}
