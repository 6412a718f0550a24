/*
 * Declares the WCF service contract through which a client works with a server's inventory: entry
 * points, node properties and change subscriptions, upgrades, log retrieval and node front-port
 * settings. Sessions are allowed but not required, and the server can push messages back through
 * IWCFInventoryManagerCallback. Nearly every operation takes a Cookie and reports its outcome
 * through a trailing out MethodResult. The contract also inherits the operations of
 * IWCFModelChanges, IWCFTracer, IWCFPingable and IWCFServer.
 */
using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX
{
    /// <summary>
    /// Interface that exposes all functions to interact with the Server-Sync framework
    /// </summary>
    [ServiceContractAttribute(SessionMode = SessionMode.Allowed,
        CallbackContract = typeof(IWCFInventoryManagerCallback))]
    public interface IWCFInventoryManager : IWCFModelChanges, IWCFTracer, IWCFPingable, IWCFServer
    {
        /// <summary>
        /// Carries no OperationContract, so WCF leaves it out of the service contract: a remote
        /// client cannot call it, and it is reachable only on an object that implements the
        /// interface directly.
        /// </summary>
        void Dispose();

        [OperationContract]
        void GetCreateEntryPointParameters(out List<string> possibleIpAddresses, Cookie cookie, out MethodResult result);

        /// <returns>Ip of CSMR</returns>
        [OperationContract]
        string DetectSubnetRange(string ipAddress, string gateway, bool useSNMPv2, string snmpCommunity, string snmpUser, string snmpAuthPassword, string snmpPrivPassword, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Takes exactly the same parameters as SetNewDeploymentRange below, with the entry point
        /// named by a string rather than identified by an Address.
        /// </summary>
        [OperationContract]
        void VerifyNewDeploymentRange(string entrypointName, string deploymentRange, Cookie cookie, out MethodResult result);

        [OperationContract]
        void SetNewDeploymentRange(string entrypointName, string deploymentRange, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Abort any ongoing ep creation process and attempt to re-add the found entrypoint.
        /// </summary>
        [OperationContract]
        void RepollEntryPoint(IList<string> names, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Takes the same five SNMP values as DetectSubnetRange and as the out values of
        /// GetNetworkSecurityParameters, plus a range given as a start string and a separate mask
        /// string.
        /// </summary>
        [OperationContract]
        void CreateEntryPoint(string name, string ipAddress, string gateway, string rangeStart, string rangeMask, bool useSNMPv2, string snmpCommunity, string snmpUser, string snmpAuthPassword, string snmpPrivPassword, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Takes no SNMP values or range, but names an existing entry point through
        /// activeEntryPoint.
        /// </summary>
        [OperationContract]
        void CreateBackupEntryPoint(string name, string ipAddress, string gateway, string activeEntryPoint, Cookie cookie, out MethodResult result);

        [OperationContract]
        void ActivatedEntryPoint(string name, Cookie cookie, out MethodResult result);

        [OperationContract]
        void DeleteEntryPoint(string name, Cookie cookie, out MethodResult result);

        [OperationContract]
        List<EntryPointData> GetAllEntryPoints(Cookie cookie, out MethodResult result);

        [OperationContract]
        NetworkElementData GetNodesForEntryPoint(string name, Cookie cookie, out MethodResult result);

        /// <summary>
        /// One of three operations declared here, with GetRemoteNodeList and PingExtended, that
        /// take no Cookie.
        /// </summary>
        [OperationContract]
        Dictionary<Address, bool> GetCsmsWithValidMemoryCard(out MethodResult result);

        /// <summary>
        /// The single-link variants differ in key: clearing takes one endpoint Address, while
        /// setting takes a LinkAddress. The All variants work on a whole entry point named by
        /// string.
        /// </summary>
        [OperationContract]
        void ClearDcnExpectedValues(Address endPointAddress, Cookie cookie, out MethodResult result);
        [OperationContract]
        void SetDcnExpectedValues(LinkAddress linkAddress, Cookie cookie, out MethodResult result);

        [OperationContract]
        void ClearAllDcnExpectedValues(string entryPointName, Cookie cookie, out MethodResult result);

        [OperationContract]
        void SetAllDcnExpectedValues(string entryPointName, Cookie cookie, out MethodResult result);

        [OperationContract]
        bool IsNodeEntryPointToNetwork(Address nodeAddress, Cookie cookie, out MethodResult result);

        [OperationContract]
        Address CreateNode(Address parentAddress, string type, string name, string ipAddress, int number, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Element managers are identified by an int id, which is also the key of the map that
        /// GetElementManagerNodeAssignment returns.
        /// </summary>
        [OperationContract]
        void ElementManagerStarted(int elementManagerId, Cookie cookie, out MethodResult result);

        [OperationContract]
        Dictionary<int, List<Address>> GetElementManagerNodeAssignment(Cookie cookie, out MethodResult result);

        [OperationContract]
        List<LinkAddress> GetAllMeasuredLinks(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets the node data
        /// </summary>
        [OperationContract]
        NetworkElementData GetNetworkElement(Address elementAddress, Selection selection, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets two sets of properties: ones that are configured and ones that are measured
        /// </summary>        
        [OperationContract]
        void GetBothPropertyValues(Address address, Selection selection, List<PropertyIdentifier> properties, out List<PropertyData> configuredValues, out List<PropertyData> measuredValues, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Each PropertyData is paired with a SetTo value. The outcome comes back as a list of
        /// MethodResult instead of the single one the other operations use.
        /// </summary>
        [OperationContract]
        void SetPropertyValues(Address address, Dictionary<PropertyData, SetTo> data, Cookie cookie, out List<MethodResult> result);

        /// <summary>
        /// Subscribe and Unsubscribe take identical parameters, as do the property-level pair,
        /// which add a list of PropertyIdentifier. The callback contract on this interface is how a
        /// server can push messages to a client.
        /// </summary>
        [OperationContract]
        void Subscribe(Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result);

        [OperationContract]
        void Unsubscribe(Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result);

        [OperationContract]
        void SubscribeProperties(List<PropertyIdentifier> properties, Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result);

        [OperationContract]
        void UnsubscribeProperties(List<PropertyIdentifier> properties, Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Returns a map from a string key to an Address, the reverse shape of
        /// GetIpAddressForNodes, which maps Address to string.
        /// </summary>
        [OperationContract]
        Dictionary<string, Address> SyncNodeIpAddresses(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Reads without a Cookie, while SetRemoteNodeList writes the same Dictionary&lt;Address,
        /// bool&gt; shape and does take one.
        /// </summary>
        [OperationContract]
        Dictionary<Address, bool> GetRemoteNodeList(out MethodResult result);

        [OperationContract]
        void SetRemoteNodeList(Dictionary<Address, bool> remoteList, Cookie cookie, out MethodResult result);

        [OperationContract]
        List<VersionInfo> GetServerSoftwareVersions(Cookie cookie, out MethodResult result);

        [OperationContract]
        DownloadSettings GetDownloadSettings(Cookie cookie, out MethodResult result);

        [OperationContract]
        void SaveDownloadSettings(DownloadSettings value, Cookie cookie, out MethodResult result);

        [OperationContract]
        List<Address> CheckUpgradeStatus(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Start, commit, accept, reset and fallback each take UserFeedback.FeedbackData, the same
        /// type that the callback's SendFeedback delivers.
        /// </summary>
        [OperationContract]
        void StartUpgrade(IEnumerable<UpgradeData> upgradeData, UserFeedback.FeedbackData feedback, Cookie cookie, out MethodResult result);

        /// <summary>
        /// The three Check operations return only the MethodResult and take a plain set of
        /// addresses, while CommitUpgrade pairs each Address with an int.
        /// </summary>
        [OperationContract]
        void CheckCommitIsValid(IEnumerable<Address> networkElements, Cookie cookie, out MethodResult result);

        [OperationContract]
        void CheckRevertToBackupIsValid(IEnumerable<Address> networkElements, Cookie cookie, out MethodResult result);

        [OperationContract]
        void CheckAcceptIsValid(IEnumerable<Address> networkElements, Cookie cookie, out MethodResult result);

        [OperationContract]
        void CommitUpgrade(Dictionary<Address, int> networkElements, UserFeedback.FeedbackData feedback, Cookie cookie, out MethodResult result);

        [OperationContract]
        void AcceptUpgrade (IEnumerable<Address> networkElements, UserFeedback.FeedbackData feedback, Cookie cookie, out MethodResult result);

        [OperationContract]
        void ResetUpgrade(IEnumerable<Address> networkElements, UserFeedback.FeedbackData feedback, Cookie cookie, out MethodResult result);

        [OperationContract]
        void Fallback(IEnumerable<Address> networkElements, UserFeedback.FeedbackData feedback, Cookie cookie, out MethodResult result);

        [OperationContract]
        void SetFtpServerParameters(IEnumerable<Address> networkElements, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Returns no data itself; GetLogfileResults is the operation here that returns a string
        /// for each Address.
        /// </summary>
        [OperationContract]
        void GetLogfilesOverFtp(IEnumerable<Address> networkElements, Cookie cookie, out MethodResult result);

        [OperationContract]
        Dictionary<Address, string> GetLogfileResults(IEnumerable<Address> networkElements, Cookie cookie, out MethodResult result);


        [OperationContract]
        IList<string> GetAvailableFirmwareVersions(List<string> loadNames, Cookie cookie, out MethodResult result);

        [OperationContract]
        void PingExtended(System.Guid guid, out MethodResult result);

        [OperationContract]
        bool MemoryCardPresentOnCsm(Address address, Cookie cookie, out MethodResult result);

        [OperationContract]
        Dictionary<Address, string> GetIpAddressForNodes(List<Address> addresses, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Takes new admin and user passwords together with a PasswordType, whereas
        /// ApplySnmpPassword takes only the entry point name and Cookie.
        /// </summary>
        [OperationContract]
        void ChangeSnmpPassword(string entryPointName, string newAdminPassword, string newUserPassword, PasswordType type, Cookie cookie, out MethodResult result);

        [OperationContract]
        void ApplySnmpPassword(string entryPointName, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Counterpart of GetBothPropertyValues for entry points: the entry point is named by
        /// string rather than given as an Address with a Selection.
        /// </summary>
        [OperationContract]
        void GetBothEntryPointPropertyValues(string entryPointName, List<PropertyIdentifier> properties, out List<PropertyData> configuredValues, out List<PropertyData> measuredValues, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets the network setting parameters
        /// </summary>
        [OperationContract]
        void GetNetworkSecurityParameters(out bool useSNMPv2, out string snmpCommunity, out string snmpUser, out string snmpAuthPassword, out string snmpPrivPassword, Cookie cookie, out MethodResult result);

        /// <summary>
        /// These four operations address a node by an IP address string, not by Address. Ping
        /// returns a PortIpSettings and Set takes one.
        /// </summary>
        [OperationContract]
        PortIpSettings PingNodeFrontPortIpAddressSettings(string ipAddress, Cookie cookie, out MethodResult result);

        [OperationContract]
        void SetNodeFrontPortIpAddressSettings(string ipAddress, PortIpSettings newSettings, Cookie cookie, out MethodResult result);

        [OperationContract]
        void ClearNodeFrontPortIpAddressSettings(string ipAddress, Cookie cookie, out MethodResult result);

        [OperationContract]
        void RebootNode(string ipAddress, Cookie cookie, out MethodResult result);
    }
}
