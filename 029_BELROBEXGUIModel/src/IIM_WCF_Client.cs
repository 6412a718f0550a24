using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// This class represents the interface for the WCF Inventory Manager client.
    /// </summary>
    public interface IIM_WCF_Client
    {
        #region variables and properties
        /// <summary>
        /// Underlying Inventory Manager proxy; every call below goes through it.
        /// </summary>
        IWCFInventoryManager Client { get; set; }
        #endregion

        #region events
        /// <summary>
        /// Entry point events, raised when the service pushes entry point changes through the
        /// callbacks below.
        /// </summary>
        event WCFInventoryManagerClient.EntryPointAddedDelegate EntryPointAddedEvent;
        event WCFInventoryManagerClient.EntryPointDeleteDelegate EntryPointDeletedEvent;
        event WCFInventoryManagerClient.EntryPointPropertyChangeDelegate EntryPointPropertyChangeEvent;
        event WCFInventoryManagerClient.ConfiguredPropertyChangeDelegate ConfiguredPropertyChangeEvent;
        event WCFInventoryManagerClient.MeasuredPropertyChangeDelegate MeasuredPropertyChangeEvent;
        /// <summary>
        /// Raised when the service reports a changed node IP through IpAddressChange.
        /// </summary>
        event WCFInventoryManagerClient.IpAddressChangeDelegate IpAddressChangeEvent;
        #endregion

        #region methods

        /// <summary>
        /// This method disposes the WCF client object.
        /// </summary>
        void Dispose();

        /// <summary>
        /// This method initializes the network model.
        /// </summary>
        /// <param name="root"> Root element.</param>
        /// <param name="factory"> Factory which is used to create the elements.</param>
        void InitializeModelCallback(INetworkElement root, NetworkElementFactory factory);

        /// <summary>
        /// This method is used before operations can be done and returns an error if one or more connections are not open
        /// </summary>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void GetCreateEntryPointParameters(out List<string> possibleIpAddresses, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method performs a detection of the subnet range for the given entryPoint
        /// </summary>
        /// <param name="useSNMPv2"> Indicates if SNMPv2 should be used.</param>
        /// <param name="snmpCommunity"> The SNMP community.</param>
        /// <param name="snmpUser"> The SNMP user.</param>
        /// <param name="snmpAuthPassword"> The SNMP authentication password. </param>
        /// <param name="snmpPrivPassword"> The SNMP private password. </param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        string DetectSubnetRange(string ipAddress, string gateway, bool useSNMPv2, string snmpCommunity, string snmpUser, string snmpAuthPassword, string snmpPrivPassword, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method verifies that the given subnet range is OK.
        /// </summary>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void VerifyNewDeploymentRange(string entrypointName, string deploymentRange, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method changes the deployments range (subnet) from the given entry point
        /// </summary>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void SetNewDeploymentRange(string entrypointName, string deploymentRange, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method repolls the entry points.
        /// </summary>
        /// <param name="names"> The names of the entry point to be repolled.</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result">  MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param> 
        void RepollEntryPoint(IList<string> names, Cookie cookie, out MethodResult result);


        /// <summary>
        /// This method creates an EntryPoint.
        /// </summary>
        /// <param name="name"> Name of the EntryPoint.</param>
        /// <param name="ipAddress"> IpAddress of the EntryPoint.</param>
        /// <param name="gateway"> Gateway of the EntryPoint.</param>
        /// <param name="rangeStart"> RangeStart of the EntryPoint.</param>
        /// <param name="rangeMask"> rangeMask of the EntryPoint.</param>
        /// <param name="useSNMPv2"> Indicates if SNMPv2 should be used.</param>
        /// <param name="snmpCommunity"> The SNMP community.</param>
        /// <param name="snmpUser"> The SNMP user.</param>
        /// <param name="snmpAuthPassword"> The SNMP authentication password. </param>
        /// <param name="snmpPrivPassword"> The SNMP private password. </param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void CreateEntryPoint(string name, string ipAddress, string gateway,
            string rangeStart, string rangeMask, bool useSNMPv2, string snmpCommunity,
            string snmpUser, string snmpAuthPassword, string snmpPrivPassword,
            Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method creates an EntryPoint.
        /// </summary>
        /// <param name="name"> Name of the EntryPoint.</param>
        /// <param name="ipAddress"> IpAddress of the EntryPoint.</param>
        /// <param name="gateway"> Gateway of the EntryPoint.</param>
        /// <param name="activeEntryPoint"> Name of the EntryPoint.</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void CreateBackupEntryPoint(string name, string ipAddress, string gateway, string activeEntryPoint,
            Cookie cookie, out MethodResult result);
        /// <summary>
        /// This method activates an EntryPoint given the name.
        /// All other EntryPoints will be deactivated.
        /// </summary>
        /// <param name="name"> Name of the EntryPoint.</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void ActivatedEntryPoint(string name, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method deletes an EntryPoint.
        /// </summary>
        /// <param name="name"> Name of the EntryPoint.</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void DeleteEntryPoint(string name, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method returns an element tree, where all NetworkElementContainers are loaded and empty.
        /// </summary>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        List<EntryPointData> GetAllEntryPoints(Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method returns an element tree, where all NetworkElementContainers are loaded and empty.
        /// </summary>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        NetworkElementData GetNodesForEntryPoint(string name, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Returns a dictionary containing all CSM's (key) and the info where this CSM has a valid
        /// memory card inserted (value true) or not (false)
        /// </summary>
        Dictionary<Address, bool> GetCsmsWithValidMemoryCard(out MethodResult result);

        /// <summary>
        /// this method reads the current DCN for the given endpoint, and sets it as new expected value.
        /// This also happens when a node is commited in an entrypoint, so if the node is rebooted
        /// the alarm 'Unexpected DCN connection' will NOT occur if you do this action afterwards!!
        /// </summary>
        /// <param name="endPointAddress"> Address of the endpoint</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void ClearDcnExpectedValues(Address endPointAddress, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This function is only for the building of the configuration for the GetConfiguredDcn
        /// and the confirmation of the remote
        /// The Ui has to use the GetLinksByProperty from the EntryPointPresenter so the glow graphs
        /// return the alarm LinkEndpointFailure only if there is no unexpectedDcnAlarm !!!
        /// </summary>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void SetDcnExpectedValues(LinkAddress linkAddress, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Deletes all the Expected DCN values of an entrypoint. Should be done when a loaded configuration is deployed into the entrypoint
        /// </summary>
        /// <param name="entryPointName">EntryPoint name</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void ClearAllDcnExpectedValues(string entryPointName, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Sets all the Expected DCN values of an entrypoint. Should be done for the Data Network Review
        /// and when a simulated configuration is loaded into the entrypoint
        /// </summary>
        /// <param name="entryPointName">EntryPoint name</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void SetAllDcnExpectedValues(string entryPointName, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method check if a EMS or WS node has an entry point into a network. 
        /// If this node (remote node) has no entry point in a network, it returns false, 
        /// </summary>
        /// <param name="nodeAddress"> Address of the EMS or WS node.</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        bool IsNodeEntryPointToNetwork(Address nodeAddress, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method gets a collection of LinkAddresses of all the connections which have an actual value.
        /// </summary>        
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        List<LinkAddress> GetAllMeasuredLinks(Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method creates a node (APSA,AFR,CSM,...) with a given IPAddress.
        /// </summary>
        /// <param name="parentAddress"> Address of the parent element.</param>
        /// <param name="type"> Type of the node.</param> 
        /// <param name="name"> name of the node (max 32 characters). -1 to not set</param>
        /// <param name="ipAddress"> IP Address of the node.</param>        
        /// <param name="number"> Number of the node.</param>        
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        Address CreateNode(Address parentAddress, string type, string name, string ipAddress, int number, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method is used by the GUI to notify the server when the Element Manager has been started
        /// </summary>
        /// <param name="elementManagerId"> The Inventory Manager ID of the LicenseManager</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void ElementManagerStarted(int elementManagerId, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method returns all element manager Ids with their assigned nodes.
        /// </summary>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        Dictionary<int, List<Address>> GetElementManagerNodeAssignment(Cookie cookie, out MethodResult result);

        #region Properties

        /// <summary>
        /// This method gets the content of an element with a specific selection.
        /// </summary>
        /// <param name="elementAddress"> Address of the element which should be streamed out.</param>
        /// <param name="selection"> Selection of the elements for the returned NetworkElementData</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        NetworkElementData GetNetworkElement(Address elementAddress, Selection selection, Cookie cookie, out MethodResult result);

        #endregion

        #region BothValue Properties

        /// <summary>
        /// This method gets the configured and measured values of the specified PropertyIdentifiers for the specified Address.
        /// </summary>
        /// <param name="address"> Address of the element you want to set the configured value.</param>
        /// <param name="properties"> List of PropertyIdentifiers</param>
        /// <param name="configuredValues"> List of PropertyData</param>
        /// <param name="measuredValues"> List of PropertyData</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        void GetBothPropertyValues(Address address, Selection selection, List<PropertyIdentifier> properties,
            out List<PropertyData> configuredValues, out List<PropertyData> measuredValues, Cookie cookie, out MethodResult result);


        #endregion

        #region Properties

        #region Set
        /// <summary>
        /// This method sets the specified Dictionary<PropertyData,SetTo> for the specified Address.
        /// </summary>
        /// <param name="address"> Address of the element you want to set the configured value.</param>
        /// <param name="data"> Dictionary<PropertyData,SetTo></param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void SetPropertyValues(Address address, Dictionary<PropertyData, SetTo> data, Cookie cookie, out List<MethodResult> result);
        #endregion
        #endregion

        #region Notifications

        #region Profile
        /// <summary>
        /// This method subscribes addresses and there properties to its specified notification profile.
        /// </summary>
        /// <param name="address"> Address of the element.</param>
        /// <param name="profile"> NotificationProfile.</param>  
        /// <param name="applyToChildren"> Indicates if its childs should be also subscribed.</param> 
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result">  MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param> 
        void Subscribe(Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result);


        /// <summary>
        /// This method unsubscribes addresses and there properties from its specified notification profile.
        /// </summary>
        /// <param name="address">Address of the element.</param>
        /// <param name="profile">Name of the NotificationProfile from which the element will be unsubscribed</param>
        /// <param name="applyToChildren">Indicates if its childs should be also subscribed.</param> 
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result">  MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param> 
        void Unsubscribe(Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result);

        #endregion

        #region Property

        /// <summary>
        /// This method subscribes addresses and there properties to its specified notification profile.
        /// </summary>
        /// <param name="address"> Address of the element.</param>
        /// <param name="profile"> NotificationProfile.</param>  
        /// <param name="applyToChildren"> Indicates if its childs should be also subscribed.</param> 
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result">  MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param> 
        void SubscribeProperties(List<PropertyIdentifier> properties, Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result);


        /// <summary>
        /// This method unsubscribes addresses and there properties from its specified notification profile.
        /// </summary>
        /// <param name="address">Address of the element.</param>
        /// <param name="profile">Name of the NotificationProfile from which the element will be unsubscribed</param>
        /// <param name="applyToChildren">Indicates if its childs should also be unsubscribed.</param> 
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result">  MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param> 
        void UnsubscribeProperties(List<PropertyIdentifier> properties, Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result);

        #endregion Property

        #endregion Notifications

        /// <summary>
        /// This method is used by the GUI to resync the Ip address of the nodes after a restart of the IM.
        /// A restart can be needed when the IM crashed, changing the Ip settings of the IM (restart of the IM required) or backup and restore of the data
        /// </summary>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        /// <returns>
        /// dictionary with the differences [ip, address]
        /// </returns>
        Dictionary<string, Address> SyncNodeIpAddresses(Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method returns a dictionary with all the EMS nodes and their remote status
        /// 
        /// The inventory manayger will keep the remote status cache in sync so the GUI doesn't need to store it in
        /// the database
        /// </summary>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        /// <returns>
        /// Dictionary containing all CSM addresses (key) and the remote information (true or false)
        /// </returns>
        Dictionary<Address, bool> GetRemoteNodeList(out MethodResult result);

        /// <summary>
        /// This method updates the remote status of the given EMS nodes in the cache.
        /// It is up to the inventory manager to make sure that this change is correctly
        /// written to the database.
        /// </summary>
        /// <param name="remoteList">
        /// Dictionary containing all node addresses (key) and the remote information (true or false)
        /// </param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void SetRemoteNodeList(Dictionary<Address, bool> remoteList, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method gets all the versions loaded on the system
        /// </summary>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        List<VersionInfo> GetServerSoftwareVersions(Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method gets the download settings from the inventory manager
        /// </summary>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        DownloadSettings GetDownloadSettings(Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method sets the download settings in the inventory manager
        /// </summary>
        /// <param name="value"> The download settings to be stored</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void SaveDownloadSettings(DownloadSettings value, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method checks if the nodes have all started the upgrade process, 
        /// with the conclusion that they are now ready to be committed
        /// </summary>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        List<Address> CheckUpgradeStatus(Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method starts the element upgrade process.
        /// All remaining NER's will be updated to the masterNER's firmware version.
        /// The CSM firmware will also be updated.
        /// The firmware on the server will be updated to the latest version, provided that it has already been copied to a temporary folder.
        /// </summary>
        /// <param name="upgradeData"> A list of all nodes which should be updated (APSA, AFR, CSM) and their targetversion.</param>
        /// <param name="feedback"> Feedback data which indicates if the operation has been successful and shows the alarm overview.</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void StartUpgrade(IEnumerable<UpgradeData> upgradeData, UserFeedback.FeedbackData feedback, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method starts an asynchronous call which validates if the Inventory Manager is ready for the given networkelements
        /// and adds a force transfer header for wiza nodes if required.
        /// </summary>
        /// <param name="networkElements">List of networkelements.</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void CheckCommitIsValid(IEnumerable<Address> networkElements, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method validates if a revert to backup is possible for the given networkelements.
        /// </summary>
        /// <param name="networkElements">List of networkelements.</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void CheckRevertToBackupIsValid(IEnumerable<Address> networkElements, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method validates if an accept is possible for the given networkelements.
        /// </summary>
        /// <param name="networkElements">List of networkelements.</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void CheckAcceptIsValid(IEnumerable<Address> networkElements, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method starts an asynchronous call which can be used to change the snmp password on the Inventory Manager and the specified EntryPoint.
        /// </summary>
        /// <param name="entryPointName">Name of the EntryPoint.</param>
        /// <param name="newAdminPassword"> New MD5 SHA-2 password which should be used in the EntryPoint.</param>
        /// <param name="newUserPassword"> New AES-256 password which should be used in the EntryPoint. This can also be an empty string.</param>
        /// <param name="type"> Type of the snmp password which should be changed. This can ether be host or nodes.</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void ChangeSnmpPassword(string entryPointName, string newAdminPassword, string newUserPassword, PasswordType type, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method applies the new SNMP password to the nodes.
        /// </summary>
        /// <param name="entryPointName">Name of the EntryPoint.</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void ApplySnmpPassword(string entryPointName, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method gets the configured and measured values of the specified PropertyIdentifiers for the specified EntryPoint.
        /// </summary>
        /// <param name="entryPointName"> Name of the EntryPoint.</param>
        /// <param name="properties"> List of PropertyIdentifiers.</param>
        /// <param name="configuredValues"> List of PropertyData.</param>
        /// <param name="measuredValues"> List of PropertyData.</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void GetBothEntryPointPropertyValues(string entryPointName, List<PropertyIdentifier> properties,
            out List<PropertyData> configuredValues, out List<PropertyData> measuredValues, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method returns if a memory card is present on a CSM
        /// </summary>
        /// <param name="address">CSM</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        bool MemoryCardPresentOnCsm(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method returns the ip address for the given addresses
        /// </summary>
        /// <param name="addresses">List of addresses to be checked</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        Dictionary<Address, string> GetIpAddressForNodes(List<Address> addresses, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method commits the specified versions on the nodes.
        /// It starts an asynchronous call to the Inventory Manager which will commit the node upgrade.
        /// The inventory manager will perform different validations and can return an error if one of those fails.
        /// The GUI is informed via the <see cref="BELROBEX.UserFeedback.UserFeedback"/> which
        /// is a field of the given <see cref="BELROBEX.UserFeedback.FeedbackData"/> object which
        /// is a field of the <see cref="LongRunningCallback(Guid, List{MethodResult}, FeedbackData)"/> method.
        /// In case of commit all node responses one by one are counted to see how many nodes have succeeded commit.
        /// </summary>
        /// <param name="networkElements">The network elements to commit with the version to commit</param>
        /// <param name="feedback">The feedbackdata which will be used to update the UI accordingly</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void CommitUpgrade(Dictionary<Address, int> networkElements, UserFeedback.FeedbackData feedback, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method accepts the upgrade of the specified nodes.
        /// It starts an asynchronous call to the Inventory Manager which will accept the node upgrade.
        /// The GUI is informed via the <see cref="BELROBEX.UserFeedback.UserFeedback"/> which
        /// is a field of the given <see cref="BELROBEX.UserFeedback.FeedbackData"/> object which
        /// is a field of the <see cref="LongRunningCallback(Guid, List{MethodResult}, FeedbackData)"/> method
        /// In case of Accept all node responses one by one are counted to see how many nodes have accepted.
        /// </summary>
        /// <param name="networkElements">The network elements to accept</param>
        /// <param name="feedback">The feedbackdata which will be used to update the UI accordingly</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void AcceptUpgrade(IEnumerable<Address> networkElements, UserFeedback.FeedbackData feedback, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method resets the upgrade of the specified nodes.
        /// It starts an asynchronous call to the Inventory Manager which will reset the upgrade on the nodes.
        /// The GUI is informed via the <see cref="BELROBEX.UserFeedback.UserFeedback"/> which
        /// is a field of the given <see cref="BELROBEX.UserFeedback.FeedbackData"/> object which
        /// is a field of the <see cref="LongRunningCallback(Guid, List{MethodResult}, FeedbackData)"/> method.
        /// In case of Reset, one overall response is sent to check successful execution.
        /// </summary>
        /// <param name="networkElements">The network elements to reset</param>
        /// <param name="feedback">The feedbackdata which will be used to update the UI accordingly</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void ResetUpgrade(IEnumerable<Address> networkElements, UserFeedback.FeedbackData feedback, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method falls back the upgrade of the specified nodes.
        /// It starts an asynchronous call to the Inventory Manager which will fallback the upgrade of the nodes.
        /// The GUI is informed via the <see cref="BELROBEX.UserFeedback.UserFeedback"/> which
        /// is a field of the given <see cref="BELROBEX.UserFeedback.FeedbackData"/> object which
        /// is a field of the <see cref="LongRunningCallback(Guid, List{MethodResult}, FeedbackData)"/> method.
        /// In case of Reset, one overall response is sent to check successful execution.
        /// </summary>
        /// <param name="networkElements">The network elements to reset</param>
        /// <param name="feedback">The feedbackdata which will be used to update the UI accordingly</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void Fallback(IEnumerable<Address> networkElements, UserFeedback.FeedbackData feedback, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method sets the ftp parameters (source ip/port, ftp login and password) on the specified nodes and creates an initial ftpheader term.
        /// </summary>
        /// <param name="networkElements">The network elements on which the FTP server parameters should be set.</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void SetFtpServerParameters(IEnumerable<Address> networkElements, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method starts an asynchronous call to the Inventory Manager which will retrieve the logfiles via ftp and store them under a subidrectory of the platform location.
        /// </summary>
        /// <param name="networkElements">List of network elements for which the logfiles should be retrieved.</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void GetLogfilesOverFtp(IEnumerable<Address> networkElements, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This method can be used to check if all logfiles are stored on the server. Possibly not all logfiles are being uploaded correctly during the first try.
        /// </summary>
        /// <param name="networkElements">List of network elements for which should be checked if the logfiles are stored on the server.</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        Dictionary<Address, string> GetLogfileResults(IEnumerable<Address> networkElements, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets the firmware versions available on the server in directories with the given names.
        /// </summary>
        /// <param name="loadNames">names of the directories containing firmware versions</param>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        /// <returns>a list of the firmware versions the server has files for</returns>
        IList<string> GetAvailableFirmwareVersions(List<string> loadNames, Cookie cookie, out MethodResult result);

        #endregion

        /// <summary>
        /// This method stops the InventoryManager service.
        /// </summary>
        /// <param name="result">
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void Stop(out MethodResult result);

        /// <summary>
        /// Update dynamic settings of a component (e.g. license manager, inventory manager, element manager).
        /// At a certain time we only allow to change one setting per request.
        /// A setting is encoded like this: SectionName.PropertyName.
        ///     e.g. PmService.LogLevel
        /// </summary>
        /// <param name="settingKey"> Identifier for the setting.</param>
        /// <param name="value"> The new value of the given parameter. The new type should always be a string</param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void UpdateComponentSetting(string settingKey, string value, out MethodResult result);

        /// <summary>
        /// Get dynamic settings from a component (e.g. license manager, inventory manager, element manager).
        /// The settings are encoded as: SectionName.PropertyName.
        ///     e.g. PmService.LogLevel
        /// </summary>
        /// <param name="settingKey"> Identifier for the setting.</param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        /// <returns>
        /// The requested setting
        /// </returns>
        string GetComponentSetting(string settingKey, out MethodResult result);

        /// <summary>
        /// This method is used to switch the LM to an other server
        /// </summary>
        /// <param name="componentId"> The the number of the component which will be switched.</param>
        /// <param name="ipAddress"> IP address which should be used for coordination.</param>
        /// <param name="port"> Port which should be used for coordination.</param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result);

        /// <summary>
        /// This method checks if the LM has open connections with the services.
        /// </summary>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void CheckWCFConnections(out MethodResult result);

        /// <summary>
        /// This method is used to trace any streamable object.
        /// </summary>
        /// <param name="tracer"> The identifier of the given parameters.</param>
        /// <param name="parameters"> The object which should be traced in Serialized format</param>
        string Trace(string tracer, string parameters);

        /// <summary>
        /// This method is used to perform a ping on the other services.
        /// </summary>
        /// <param name="guid">The communication id of this LM</param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void PingExtended(Guid guid, out MethodResult result);

        #region server fields
        /// <summary>
        /// This method is called when the Inventory Manager informs the LM that children are added to a NetworkElement.
        /// </summary>
        /// <param name="data">NetwokElement (key) with its added NetwokElements (value).</param>
        void ElementsAdded(DataModelSynchronisationElementsAdded data);

        /// <summary>
        /// This method is called when the Inventory Manager informs the LM that children are deleted from a NetworkElement.
        /// </summary>
        /// <param name="data">NetwokElement (key) with its deleted NetwokElements (value).</param>
        void ElementsDeleted(DataModelSynchronisationElementsDeleted data);

        /// <summary>
        /// This method is called when the Inventory Manager informs the LM that the name of a NetworkElement has changed.
        /// </summary>
        /// <param name="data">NetwokElement with its new name.</param>
        void ElementNameChanged(DataModelSynchronisationElementNameChanged data);

        /// <summary>
        /// This method is called when the Inventory Manager informs the LM that the number of a NetworkElement has changed.
        /// </summary>
        /// <param name="data">NetwokElement with its new number.</param>
        void ElementNumberChanged(DataModelSynchronisationElementNumberChanged data);

        /// <summary>
        /// Called by the Inventory Manager when an entry point has been created; raises
        /// EntryPointAddedEvent.
        /// </summary>
        void EntryPointAdded(EntryPointData entryPointData);

        /// <summary>
        /// Called by the Inventory Manager when an entry point has been removed; raises
        /// EntryPointDeletedEvent.
        /// </summary>
        void EntryPointDeleted(EntryPointData entryPointData);

        /// <summary>
        /// Pushes a property change that belongs to an entry point rather than to a node.
        /// </summary>
        void EntryPointPropertyChange(Address address, PropertyData data);

        /// <summary>
        /// Pushes a changed configured property value for the element at address.
        /// </summary>
        void ConfiguredPropertyChange(Address address, PropertyData data);

        /// <summary>
        /// Pushes a changed measured property value for the element at address.
        /// </summary>
        void MeasuredPropertyChange(Address address, PropertyData data);

        /// <summary>
        /// otherIps lists the further IP addresses reported together with the node's new IP.
        /// </summary>
        void IpAddressChange(string nodeIp, Address nodeAddress, IList<string> otherIps);
        
        #endregion

        /// <summary>
        /// Channel lifecycle. Ping takes the communication id of this client.
        /// </summary>
        void UpdateEndpoint();
        void CloseConnection();
        void CloseChannel();
        void CreateChannel();
        void Ping(Guid guid, out MethodResult result);
        void Connect();
        void PingCallback();

        /// <summary>
        /// These calls address a node by its IP string rather than by Address, so they can reach
        /// nodes that are not yet in the model.
        /// </summary>
        PortIpSettings PingNodeFrontPortIpAddressSettings(string ipAddress, Cookie cookie, out MethodResult result);
        /// <summary>
        /// Writes newSettings to the front port of the node at ipAddress.
        /// </summary>
        void SetNodeFrontPortIpAddressSettings(string ipAddress, PortIpSettings newSettings, Cookie cookie, out MethodResult result);
        void ClearNodeFrontPortIpAddressSettings(string ipAddress, Cookie cookie, out MethodResult result);
        /// <summary>
        /// Reboots by IP address, unlike the Address-based reboot of the element manager client.
        /// </summary>
        void RebootNode(string ipAddress, Cookie cookie, out MethodResult result);
    }
}
