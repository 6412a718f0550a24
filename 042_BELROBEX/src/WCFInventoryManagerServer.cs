/*
 * Declares the inventory manager's WCF service surface as one abstract class that combines the
 * inventory, model-change, tracer, ping and server contracts, so a single subclass implements them
 * all. There is no logic here, only the hosting behaviour and the operation signatures. Most
 * operations report their outcome through an out MethodResult instead of a return value, and many
 * also take a Cookie.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.UserFeedback;

namespace BELROBEX
{
    /// <summary>
    /// One service instance serves every call, and calls may run on it at the same time, so any
    /// shared state in a subclass needs its own locking. Calls are not marshalled onto the host's
    /// synchronization context, and exception details are not sent to clients in faults.
    /// </summary>
    [ServiceBehavior(
        InstanceContextMode = InstanceContextMode.Single,
        ConcurrencyMode = ConcurrencyMode.Multiple,
        UseSynchronizationContext = false,
        IncludeExceptionDetailInFaults = false)]
    public abstract class WCFInventoryManagerServer : IWCFInventoryManager, IWCFModelChanges, IWCFTracer, IWCFPingable, IWCFServer
    {

        /// <summary>
        /// The candidate IP list comes back through an out parameter placed before the cookie, and
        /// the status comes back in result.
        /// </summary>
        public abstract void GetCreateEntryPointParameters(out List<string> possibleIpAddresses, Cookie cookie, out MethodResult result);

        /// <summary>
        /// use the gateway IP address and find all connceted devices on the network
        /// calculate the subnet based on the ip address of the devices not responding for the two first bytes
        /// the next bytes is probably the nr of IP address of that subnet
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="gateway"></param>
        /// <param name="snmpCommunity"></param>
        /// <returns></returns>
        public abstract string DetectSubnetRange(
            string ipAddress,
            string gateway,
            bool useSNMPv2, string snmpCommunity, string snmpUser, string snmpAuthPassword, string snmpPrivPassword, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Checks if the Entry Point with the given name exists,
        /// if true verifys with the given Entry Point name the a new deployment range
        /// </summary>
        /// <param name="entrypointName">Name of the Entry Point.</param>
        /// <param name="deploymentRange">the new deploy range.</param>
        public abstract void VerifyNewDeploymentRange(string entrypointName, string deploymentRange, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Takes the same arguments as VerifyNewDeploymentRange, so a caller can check a range
        /// before applying it. Nothing in this class enforces that order.
        /// </summary>
        public abstract void SetNewDeploymentRange(string entrypointName, string deploymentRange, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Takes a list of names, so one call can repoll several entry points.
        /// </summary>
        public abstract void RepollEntryPoint(IList<string> names, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Takes the same five SNMP values as DetectSubnetRange, plus an explicit range start and
        /// mask.
        /// </summary>
        public abstract void CreateEntryPoint(string name, string ipAddress, string gateway, string rangeStart, string rangeMask, bool useSNMPv2, string snmpCommunity, string snmpUser, string snmpAuthPassword, string snmpPrivPassword, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Takes the name of an active entry point and no SNMP or range values.
        /// </summary>
        public abstract void CreateBackupEntryPoint(string name, string ipAddress, string gateway, string activeEntryPoint, Cookie cookie, out MethodResult result);

        public abstract void ActivatedEntryPoint(string name, Cookie cookie, out MethodResult result);

        public abstract void DeleteEntryPoint(string name, Cookie cookie, out MethodResult result);

        public abstract List<EntryPointData> GetAllEntryPoints(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Looks up the entry point by name and returns its nodes as one NetworkElementData.
        /// </summary>
        public abstract NetworkElementData GetNodesForEntryPoint(string name, Cookie cookie, out MethodResult result);

        /// <summary>
        /// One of several calls with no Cookie parameter.
        /// </summary>
        public abstract Dictionary<Address, bool> GetCsmsWithValidMemoryCard(out MethodResult result);
        /// <summary>
        /// Clears the expected DCN values for one end point address.
        /// </summary>
        public abstract void ClearDcnExpectedValues(Address endPointAddress, Cookie cookie, out MethodResult result);
        public abstract void SetDcnExpectedValues(LinkAddress linkAddress, Cookie cookie, out MethodResult result);
        /// <summary>
        /// The All variants work on a whole entry point, selected by name, instead of on a single
        /// address or link.
        /// </summary>
        public abstract void ClearAllDcnExpectedValues(string entryPointName, Cookie cookie, out MethodResult result);
        public abstract void SetAllDcnExpectedValues(string entryPointName, Cookie cookie, out MethodResult result);
        public abstract bool IsNodeEntryPointToNetwork(Address nodeAddress, Cookie cookie, out MethodResult result);
        public abstract List<LinkAddress> GetAllMeasuredLinks(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Returns the Address of the created node, together with the status in result.
        /// </summary>
        public abstract Address CreateNode(Address parentAddress, string type, string name, string ipAddress, int number, Cookie cookie, out MethodResult result);

        public abstract void ElementManagerStarted(int elementManagerId, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Keyed by element manager id, the same integer that ElementManagerStarted receives.
        /// </summary>
        public abstract Dictionary<int, List<Address>> GetElementManagerNodeAssignment(Cookie cookie, out MethodResult result);

        public abstract NetworkElementData GetNetworkElement(Address elementAddress, Selection selection, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Returns configured and measured values in two separate lists, matching the
        /// configured/measured split of the notification handlers.
        /// </summary>
        public abstract void GetBothPropertyValues(Address address, Selection selection, List<PropertyIdentifier> properties, out List<PropertyData> configuredValues, out List<PropertyData> measuredValues, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Returns a list of MethodResult rather than one, and each dictionary entry pairs a value
        /// with a SetTo.
        /// </summary>
        public abstract void SetPropertyValues(Address address, Dictionary<PropertyData, SetTo> data, Cookie cookie, out List<MethodResult> result);

        /// <summary>
        /// The profile passed here is what the notification handlers' ChangeSubscription filters
        /// on. For example, StateChanges reaches the state and configured-property handlers but not
        /// the composition handler.
        /// </summary>
        public abstract void Subscribe(Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Mirrors Subscribe with the same parameters, including applyToChildren.
        /// </summary>
        public abstract void Unsubscribe(Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result);

        public abstract void SubscribeProperties(List<PropertyIdentifier> properties, Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result);

        public abstract void UnsubscribeProperties(List<PropertyIdentifier> properties, Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Maps IP address strings to node addresses.
        /// </summary>
        public abstract Dictionary<string, Address> SyncNodeIpAddresses(Cookie cookie, out MethodResult result);

        public abstract Dictionary<Address, bool> GetRemoteNodeList(out MethodResult result);

        /// <summary>
        /// Uses the same dictionary shape that GetRemoteNodeList returns, so a list that has been
        /// read can be edited and written back.
        /// </summary>
        public abstract void SetRemoteNodeList(Dictionary<Address, bool> remoteList, Cookie cookie, out MethodResult result);

        public abstract List<VersionInfo> GetServerSoftwareVersions(Cookie cookie, out MethodResult result);
        
        public abstract DownloadSettings GetDownloadSettings(Cookie cookie, out MethodResult result);

        public abstract void SaveDownloadSettings(DownloadSettings value, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Returns the addresses found by the upgrade check.
        /// </summary>
        public abstract List<Address> CheckUpgradeStatus(Cookie cookie, out MethodResult result);
        public abstract void StartUpgrade(IEnumerable<UpgradeData> upgradeData, FeedbackData feedback, Cookie cookie, out MethodResult result);
        /// <summary>
        /// The Check…IsValid calls take the same set of element addresses as the matching upgrade
        /// actions that follow.
        /// </summary>
        public abstract void CheckCommitIsValid(IEnumerable<Address> networkElements, Cookie cookie, out MethodResult result);
        public abstract void CheckRevertToBackupIsValid(IEnumerable<Address> networkElements, Cookie cookie, out MethodResult result);
        public abstract void CheckAcceptIsValid(IEnumerable<Address> networkElements, Cookie cookie, out MethodResult result);
        /// <summary>
        /// Unlike the other upgrade actions, commit pairs each address with an integer.
        /// </summary>
        public abstract void CommitUpgrade(Dictionary<Address, int> networkElements, FeedbackData feedback, Cookie cookie, out MethodResult result);
        public abstract void AcceptUpgrade(IEnumerable<Address> networkElements, FeedbackData feedback, Cookie cookie, out MethodResult result);
        public abstract void ResetUpgrade(IEnumerable<Address> networkElements, FeedbackData feedback, Cookie cookie, out MethodResult result);
        public abstract void Fallback(IEnumerable<Address> networkElements, FeedbackData feedback, Cookie cookie, out MethodResult result);
        public abstract void SetFtpServerParameters(IEnumerable<Address> networkElements, Cookie cookie, out MethodResult result);
        public abstract void GetLogfilesOverFtp(IEnumerable<Address> networkElements, Cookie cookie, out MethodResult result);
        /// <summary>
        /// Returns one string per address, keyed by the addresses passed in.
        /// </summary>
        public abstract Dictionary<Address, string> GetLogfileResults(IEnumerable<Address> networkElements, Cookie cookie, out MethodResult result);

        public abstract IList<string> GetAvailableFirmwareVersions(List<string> loadNames, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Both ping calls take only a Guid and report only through result.
        /// </summary>
        public abstract void PingExtended(Guid guid, out MethodResult result);

        public abstract void Ping(Guid guid, out MethodResult result);
        public abstract void Stop(out MethodResult result);

        public abstract void UpdateComponentSetting(string settingKey, string value, out MethodResult result);
        public abstract string GetComponentSetting(string settingKey, out MethodResult result);
        /// <summary>
        /// Takes a component id plus an IP address and port.
        /// </summary>
        public abstract void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result);


        public abstract void CheckWCFConnections(out MethodResult result);

        /// <summary>
        /// Returns a string and has no MethodResult.
        /// </summary>
        public abstract string Trace(string tracer, string parameters);

        public abstract void Dispose();
        /// <summary>
        /// Changes the SNMP passwords for one entry point by name, and ApplySnmpPassword takes that
        /// same name.
        /// </summary>
        public abstract void ChangeSnmpPassword(string entryPointName, string newAdminPassword, string newUserPassword, PasswordType type, Cookie cookie, out MethodResult result);
        public abstract void ApplySnmpPassword(string entryPointName, Cookie cookie, out MethodResult result);
        
        public abstract void GetBothEntryPointPropertyValues(string entryPointName, List<PropertyIdentifier> properties, out List<PropertyData> configuredValues, out List<PropertyData> measuredValues, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Front-port calls select the node by IP string, not by Address.
        /// </summary>
        public abstract PortIpSettings PingNodeFrontPortIpAddressSettings(string ipAddress, Cookie cookie, out MethodResult result);
        public abstract void SetNodeFrontPortIpAddressSettings(string ipAddress, PortIpSettings newSettings, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Clears the front-port settings that SetNodeFrontPortIpAddressSettings writes for the
        /// same IP.
        /// </summary>
        public abstract void ClearNodeFrontPortIpAddressSettings(string ipAddress, Cookie cookie, out MethodResult result);

        public abstract void RebootNode(string ipAddress, Cookie cookie, out MethodResult result);

        public abstract bool MemoryCardPresentOnCsm(Address address, Cookie cookie, out MethodResult result);
        /// <summary>
        /// Returns a dictionary keyed by the addresses passed in.
        /// </summary>
        public abstract Dictionary<Address, string> GetIpAddressForNodes(List<Address> addresses, Cookie cookie, out MethodResult result);
        
        /// <summary>
        /// Returns through out parameters the same five SNMP values that CreateEntryPoint and
        /// DetectSubnetRange take.
        /// </summary>
        public abstract void GetNetworkSecurityParameters(out bool useSNMPv2, out string snmpCommunity, out string snmpUser,
                                                          out string snmpAuthPassword, out string snmpPrivPassword, Cookie cookie, out MethodResult result);

    }
}
