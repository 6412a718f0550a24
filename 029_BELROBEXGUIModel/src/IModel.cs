/*
 * Declares the contract through which the GUI reaches its model. It exposes the WCF client
 * objects, application flags, factories and notifiers. It also defines operations to create,
 * delete, load and look up nodes, cards, ports, links, services, DCN entry points, groups and
 * saved GUI views. Most commands report their outcome as a MethodResult, either returned or passed
 * by ref or out, so callers read status from that value. Change tracking goes through paired
 * Subscribe and Unsubscribe members, and all four notifiers are ViewModelUpdater instances.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BELROBEX.IocContainer;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.GuiRD;
using BELROBEX.Links;
using BELROBEX.UserFeedback;

namespace BELROBEX.GUIModel
{
    public interface IModel
    {
        IGuiWizardFactory GuiWizardFactory { get; }
        GuiAssuranceFactory GuiAssuranceFactory { get; }
        GuiInventoryFactory GuiInventoryFactory { get; }
        /// <summary>
        /// Unlike the factories above, both feedback managers have setters, so the instance a
        /// caller reads may be replaced later.
        /// </summary>
        FeedbackManager NcFeedbackManager { get; set; }
        FeedbackManager ImFeedbackManager { get; set; }

        WCFDatabaseServerClient IWCF_DBS { get; }
        INC_WCF_Client IWCF_NC { get; }
        IIM_WCF_Client IWCF_IM { get; }
        ILM_WCF_Client IWCF_LM { get; }

        string AppLanguage { get; }
        bool AppDebugEnabled { get; }
        bool AppExportEnabled { get; }
        bool AppExpertMode { get; }

        /// <summary>
        /// Both client maps are keyed by int, matching the int id taken by GetElementManagerWCF and
        /// GetNetworkMonitorWCF. GetAllElementManagerWCFClients returns element manager clients as
        /// a flat list instead.
        /// </summary>
        Dictionary<int, IEM_WCF_Client> IWCF_EMs { get; }
        Dictionary<int, INM_WCF_Client> IWCF_NMs { get; }

        List<IElement> GetConfiguredXtranNodes();
        List<IElement> GetConfiguredNodes();
        List<IElement> GetConnections();
        List<IElement> GetVirtualLans();
        List<IElement> GetProtocols();
        List<IElement> GetServices();

        List<ProtocolType> GetProtocolTypes();
        List<IElement> GetMeasurements();

        IEM_WCF_Client GetElementManagerWCF(int elementManagerId);
        void DisposeAllWCFClients();
        /// <summary>
        /// Expander definitions are held per Type. This member lists the PropertyGroup set for a
        /// type, while GetExpanderGroup, AddExpanderGroup and RemoveExpanderGroup work on single
        /// groups by an int id for the same type.
        /// </summary>
        List<PropertyGroup> GetExpanderDefinition(Type type);

        void StartServerCheck();

        MethodResult CreateCard(Address nodeAddress, String cardType, String slotName);
        MethodResult DeleteCard(Address elementAddress);
        MethodResult CreateLink(Address endPoint1, Address endPoint2, String linkType);
        /// <summary>
        /// showOutcome is optional and defaults to true. The LinkAddress variant Deletelink differs
        /// in letter case, and C# is case-sensitive, so it is a separate member rather than an
        /// overload and the exact spelling matters.
        /// </summary>
        MethodResult DeleteLink(Address endPoint1, Address endPoint2, bool showOutcome = true);
        MethodResult CreateNode(String nodeType, String nodeName, String ipAddress, Int32 nodeNumber);
        MethodResult DeleteNode(Address nodeAddress);
        MethodResult ClearNode(Address nodeAddress, BaseControl control, bool clearDcn);
        MethodResult RebootNode(Address nodeAddress, BaseControl control);
        MethodResult DeletePort(IElement portElement);
        MethodResult CreateVirtualPort(Address cardAddress);
        MethodResult DeleteVirtualPort(Address portAddress);
        MethodResult DeleteLag(Address lagAddress);
        Dictionary<String, DllInfo> GetDllInfos();
        /// <summary>
        /// Reports success as a bool and fills dllInfo by ref, so the argument must be definitely
        /// assigned before the call. GetDllInfos returns the whole String-keyed dictionary instead.
        /// </summary>
        bool GetDllInfoForType(String typeName, ref DllInfo dllInfo);

        /// <summary>
        /// The class and IElement constraints make null a possible return value for T. The
        /// WithPolling variants add an optional maxPollTime, and a null value leaves the wait limit
        /// to the implementation.
        /// </summary>
        T ModelGetConfiguredElementWithPolling<T>(Address elementaddress, TimeSpan? maxPollTime = null) where T : class, IElement;
        T ModelGetConfiguredElement<T>(Address elementaddress) where T : class, IElement;

        T ModelGetMeasuredElementWithPolling<T>(Address elementaddress, TimeSpan? maxPollTime = null) where T : class, IElement;
        T ModelGetMeasuredElement<T>(Address elementaddress) where T : class, IElement;
        void ApplyProperties(Dictionary<IPropertyGui, string> props);
        /// <summary>
        /// propsDefs is optional and defaults to null. The table variant also takes a row index and
        /// table name to address one row of a property table.
        /// </summary>
        void GetCounterValues(List<Address> adressList, EnumCounterType countertype, List<string> propsDefs = null);
        void GetTableCounterValues(List<Address> adressList, EnumCounterType countertype, string rowindex, string tableName, List<string> propsDefs = null);

        List<string> GetMonitoringColumDefinitions(EnumCounterType counterType);

        /// <summary>
        /// Two overload pairs exist. The ref MethodResult forms report status through the argument.
        /// GetMeasuredLinks(IEnumerable&lt;LinkAddress&gt;) takes explicit addresses instead, and
        /// GetConfiguredLinks(IElement) takes a node and returns a typed ConfiguredLink list rather
        /// than IElement.
        /// </summary>
        List<IElement> GetMeasuredLinks(ref MethodResult result);
        List<IElement> GetMeasuredLinks(IEnumerable<LinkAddress> addresses);
        List<IElement> GetConfiguredLinks(ref MethodResult result);
        List<ConfiguredLink> GetConfiguredLinks(IElement node);

        void StartupLogging();
        void StartEventTimers();
        void SetPropertyReadDirtyTime();

        /// <summary>
        /// Each Subscribe member below has an Unsubscribe counterpart with identical parameters. A
        /// subscriber must be removed with the same profile or element it was added with, because
        /// no bulk unsubscribe is declared.
        /// </summary>
        void SubscribeViewModel(SubscriptionProfile subcribtionProfile, IViewModelUpdate client);
        void UnsubscribeViewModel(SubscriptionProfile subcribtionProfile, IViewModelUpdate client);

        void SubscribeStateChanges(IViewModelUpdate subscriber);
        void UnsubscribeStateChanges(IViewModelUpdate subscriber);
        void SubscribeNmStateChanges(IViewModelUpdate subscriber);
        void UnsubscribeNmStateChanges(IViewModelUpdate subscriber);
        void SubscribeAllPropertyChanges(IViewModelUpdate subscriber, IElement element);
        void UnsubscribeAllPropertyChanges(IViewModelUpdate subscriber, IElement element);

        List<IElement> GetMeasuredNodes();

        /// <summary>
        /// Returns void and reports only through the ref result, so the caller's MethodResult must
        /// be assigned before the call and checked afterwards. The backup variant names its primary
        /// entry point through primaryEndPointName.
        /// </summary>
        void CreateDcnEntryPoint(string name, string ip, string gateway, string rangeStart, string rangeMask, string snmpCommunity, string snmpUser, string snmpAuthPassword, string snmpPrivPassword, ref MethodResult result);
        void CreateDcnBackupEntryPoint(string name, string ip, string gateway, string primaryEndPointName, ref MethodResult result);
        /// <summary>
        /// Keyed by string. RemoveFromDcnEntryPoints takes a string entryPointName, while
        /// AddToDcnEntryPoints takes a whole EntryPoint object.
        /// </summary>
        Dictionary<string,IElement> GetDcnEntryPoints(ref MethodResult result);
        void AddToDcnEntryPoints(EntryPoint entryPoint, ref MethodResult result);

        GuiMonitor FindMonitorByAddressType(Address address);
        void SetUserRights(bool logon, Cookie umCookie, string umName);

        /// <summary>
        /// Wizard data goes in and a WCFWizardData comes back. Because result is an out parameter,
        /// it is assigned whenever the call returns normally.
        /// </summary>
        WCFWizardData WizardStep(WCFWizardData wizData, out MethodResult result);

        /// <summary>
        /// Results are keyed by service Address, the same dictionary shape ModelLoadServiceElements
        /// accepts. The output can therefore be handed straight on to build service elements.
        /// </summary>
        Dictionary<Address, WCFWizardData> GetServicesData(List<Address> serviceAddresses, out MethodResult result);

        string UmUserName { get; set; }
        List<IElement> GetNodesSuitableForPortType(string portType);
        /// <summary>
        /// IModel does not extend IDisposable, so a using statement cannot call this; owners must
        /// call Dispose explicitly.
        /// </summary>
        void Dispose();

        IGraphsLayoutService GraphsLayoutService { get; }

        /// <summary>
        /// Saved GUI views are addressed by name. Each persistence call reports success as a bool,
        /// and the out values of the Retrieve members are assigned even when they return false.
        /// </summary>
        bool SaveGuiViewToDataBase(string viewName, GuiViewData guiViewData);
        bool DeleteGuiViewFromDataBase(string viewName);
        bool RetrieveGuiViewFromDataBase(string viewName, out GuiViewData guiViewData);
        bool RenameGuiView(string oldViewName, string newViewName);
        bool RetrieveDefaultGuiViewFromDataBase(out string viewName);
        bool PortUsedInService(Address portAddress, string serviceType);

        int TransactionId { get; set; }
        NetworkElementFactory GuiNetworkElementFactory { get; }
        RegisteredTypeCollection RegisteredCardProperties { get; }
        INetworkElement ConfiguredRoot { get; }
        INetworkElement MeasuredRoot { get; }
        GuiPropDependancies PropertyDependancies { get; set; }
        int ChildsLockTimeout { get; }
        int PropertyReadValueDirtyTime { get; }
        int LockTimeout { get; }
        /// <summary>
        /// These int-keyed dictionaries have public setters, so a caller can replace a whole
        /// collection. Anyone still holding the old reference then keeps the previous one.
        /// </summary>
        Dictionary<int, Connection> Connections { get; set; }
        Dictionary<int, Service> Services { get; set; }
        Dictionary<int, ProtocolType> ProtocolTypes { get; set; }
        Dictionary<int, ServiceType> ServiceTypes { get; set; }
        Dictionary<int, GroupNode> Groups { get; set; }
        WCFLogServerQueuedCallbackClient IWCF_LogServer { get; set; }
        WCFAppSchedulerClient IWCF_SCH { get; set; }
        WCFSNMPNorthboundClient IWCF_SN { get; set; }
        /// <summary>
        /// Alarm server clients are keyed by Guid, unlike the int-keyed element and monitor client
        /// maps.
        /// </summary>
        Dictionary<Guid, WCFAlarmServerClient> IWCF_AlarmServers { get; set; }
        bool UnitTesting { get; set; }

        /// <summary>
        /// Exposed as a read-only list. Through this interface, counters change only via
        /// AddSnmpNorthboundCounters, RemoveSnmpNorthboundCounters, ClearSnmpNorthboundCounters,
        /// AddCountersToSnmpNorthbound and RemoveCountersFromSnmpNorthbound.
        /// </summary>
        IReadOnlyList<CounterData> CountersAddedToSnmpNorthbound { get; }

        ViewModelUpdater NcElementsNotifier { get; }
        ViewModelUpdater NmElementsNotifier { get; }
        ViewModelUpdater ConfiguredLinksNotifier { get; }
        ViewModelUpdater MeasuredLinksNotifier { get; }

        IElement GetConfiguredNodeById(int nodeId);
        void SetAlarm(ConfiguredNode node);
        void CheckLoadBusy();
        void GetWCFInfo();
        List<IEM_WCF_Client> GetAllElementManagerWCFClients();
        /// <summary>
        /// The id is optional; omitting it passes -1.
        /// </summary>
        INM_WCF_Client GetNetworkMonitorWCF(int networkMonitorId = -1);
        void AddGroup(GroupData groupData);
        int GetExpanderGroup(Type type, string expanderDef);
        PropertyGroup AddExpanderGroup(Type type, int groupId, string groupDef, string groupNameKey, bool expanded, bool expertExpanded, bool visible = true);
        void RemoveExpanderGroup(Type type, int groupId);
        string TranslateErrorText(string errorString);
        /// <summary>
        /// There is one enqueue method per client kind, each typed to its own command object. This
        /// stops a command from being queued on another client's queue at compile time.
        /// </summary>
        void AddToDbsEventQueue(DBS_WCF_Command_Object cobj);
        void AddToEmEventQueue(EM_WCF_Command_Object cobj);
        void AddToNmEventQueue(NM_WCF_Command_Object cobj);
        void AddToNcEventQueue(NC_WCF_Command_Object cobj);
        void AddToImEventQueue(IM_WCF_Command_Object cobj);
        void AddToLmEventQueue(LM_WCF_Command_Object cobj);
        void AddToSchEventQueue(SCH_WCF_Command_Object cobj);
        void AddToSnEventQueue(SN_WCF_Command_Object cobj);
        void AddToLogQueue(WCFLogEvent log);
        /// <summary>
        /// CreateLink overload that takes both endpoints packed in one LinkAddress instead of two
        /// Address values.
        /// </summary>
        MethodResult CreateLink(LinkAddress linkAddress, String linkType);
        MethodResult Deletelink(LinkAddress linkAddress, bool showOutcome = true);

        void PropertyChanged(Address elAdd, PropertyData propData, ChangedPropertyType changedPropType, EnumPropertyChangeOrigin originator);
        void ProtocolUpdated(Address protocolAdd);
        bool ProcessUserRights(Port port);

        /// <summary>
        /// Measured links can be found by LinkAddress or by a single endpoint Address. Adding and
        /// removing report through ref MethodResult.
        /// </summary>
        MeasuredLink GetMeasuredLink(LinkAddress measuredLinkAddress);
        void AddToMeasuredLinks(MeasuredLink link, ref MethodResult result);
        void RemoveFromMeasuredLinks(MeasuredLink measuredLinkToRemove, ref MethodResult result);
        void RemoveAllMeasuredLinks(ref MethodResult result);
        MeasuredLink GetMeasuredLinkContainingEndpointAddress(Address endPointAddress);

        /// <summary>
        /// Configured links add a lookup by a long id, whose result is typed IElement rather than
        /// ConfiguredLink.
        /// </summary>
        IElement GetConfiguredLinksById(long linkId);
        ConfiguredLink GetConfiguredLink(LinkAddress configuredLinkAddress);
        ConfiguredLink GetConfiguredLinkContainingEndpointAddress(Address endPointAddress);
        void AddToConfiguredLinks(ConfiguredLink link, ref MethodResult result);
        void RemoveFromConfiguredLinks(ConfiguredLink configuredLinkToRemove, ref MethodResult result);

        List<string> GetMonitoringPropertyDefinitions(EnumCounterType counterType);
        Dictionary<string, ConstructorInfo> GetMonitoringInfos();

        void RemoveFromDcnEntryPoints(string entryPointName, ref MethodResult result);
        void AddToLogWindow(WCFLogEvent logevent);
        /// <summary>
        /// Each ModelLoad member builds a model element from an address. The service and protocol
        /// variants also take a parent element, and loadChildren selects whether children are
        /// loaded too.
        /// </summary>
        IModelElement ModelLoadVlanElement(Address elementAddress);
        IModelElement ModelLoadServiceElement(IModelElement parentElement, Address elementAddress, string type, bool loadChildren);
        List<IModelElement> ModelLoadServiceElements(IModelElement parentElement, Dictionary<Address, WCFWizardData> servicesWizardData);
        ConfiguredLink ModelLoadConfiguredLink(LinkAddress address, string linkType, string linkName);
        IModelElement ModelLoadElanElement(Address elementAddress);
        IModelElement ModelLoadConnectionElement(Address elementAddress);
        IModelElement ModelLoadSlanElement(Address elementAddress);
        IModelElement ModelLoadServiceTypeElement(Address elementAddress, string type, bool loadChildren);
        IModelElement ModelLoadProtocolTypeElement(Address elementAddress, string type, bool loadChildren);
        IModelElement ModelLoadProtocolElement(IModelElement parentElement, Address elementAddress, string type, bool loadChildren);
        GroupNode ModelLoadGroupElement(Address elementAddress);
        void ModelDeleteElement<T>(T element) where T: IModelElement;

        /// <summary>
        /// All three out parameters are assigned whenever the call returns, even when it returns
        /// false, so callers must check the bool before using them.
        /// </summary>
        bool InspectUnknowProperty(string propName, EnumNdacServerId ndacServerId, out EmType emType, out PropertyType propertyType, out Dictionary<int, string> values);
        /// <summary>
        /// Unknown properties are held per element type string. AddToUnknowPropertyPerType
        /// registers one, GetUnknownPropertiesForType lists them for a type, and
        /// ScanForUnknowPropertyPerType also filters by property name.
        /// </summary>
        void AddToUnknowPropertyPerType(string elementType, IPropertyGui property);
        IPropertyGui ScanForUnknowPropertyPerType(IElement parent, string elementType, string propertyName);
        List<IPropertyGui> GetUnknownPropertiesForType(IElement parent, string elementType);

        void ModelEnableDisableNodes(bool enable);

        /// <summary>
        /// Notification entry points for alarm severity, element and child deletion, and link
        /// removal or addition, identified by LinkAddress or LinkData.
        /// </summary>
        void NMAlarmSeverityChanged(Address elementAddress, AlarmSeverity alarmSeverity);
        void NCelementDeleted(Address elementAddress);
        void NCelementChildDeleted(Address parentElementAddress, Address childElementAddress);
        void NCLinkDeleted(LinkAddress linkAddress);
        void NCLinkAdded(LinkData linkData);
        IModelElement ModelLoadMeasurementElement(IModelElement parentElement, Address elementAddress, MeasurementSummary summary);
        IModelElement ModelLoadResultElement(ElementGui parentElement, Address elementAddress, ResultSummary summary);
        void AddSnmpNorthboundCounters(List<CounterData> counters);
        void RemoveSnmpNorthboundCounters(List<CounterData> counters);
        void ClearSnmpNorthboundCounters();
        void CreateGroup(string groupName, List<IElement> elements);
        void CreateGroupInGroup(string groupName, IElement parentGroup, List<IElement> elements);
        void RenameGroup(GroupNode groupNode, string newName);
        /// <summary>
        /// DeleteGroup and the MoveGroupElement(s)FromGroup members take a GroupElementMoveMode,
        /// while the MoveGroupElement(s)ToGroup members take none.
        /// </summary>
        void DeleteGroup(GroupNode groupNode, GroupElementMoveMode groupElementMoveMode);
        void AddElementInGroup(GroupNode groupNode, IElement element);
        void AddElementsInGroup(GroupNode groupNode, List<IElement> elements);
        void RemoveElementFromGroup(GroupNode groupNode, IElement element);
        void RemoveElementsFromGroup(GroupNode groupNode, List<IElement> elements);
        void MoveGroupElementFromGroup(GroupNode groupNode, IElement element, GroupElementMoveMode groupElementMoveMode);
        void MoveGroupElementsFromGroup(GroupNode groupNode, List<IElement> elements, GroupElementMoveMode groupElementMoveMode);
        void MoveGroupElementToGroup(GroupNode groupNode, IElement element);
        void MoveGroupElementsToGroup(GroupNode groupNode, List<IElement> elements);
        void AddCountersToSnmpNorthbound(List<CounterData> counters);
        void RemoveCountersFromSnmpNorthbound(List<CounterData> counters);
        List<GroupNode> GetGroups();
        GroupNode GetGroupById(int groupId);
        List<GroupNode> GetAllRootGroups();
        /// <summary>
        /// Both lookups take a node and a starting GroupNode. GetGroupsContainingNode needs no
        /// start group and returns a list.
        /// </summary>
        GroupNode GetDescendantGroupContainingNode(IElement node, GroupNode groupNode);
        GroupNode GetChildGroupContainingDescendantNode(IElement node, GroupNode groupNode);
        List<GroupNode> GetGroupsContainingNode(IElement node);
    }
}
