/*
 * Declares the contract for reading and writing the configuration database, one group of Insert,
 * Get, Delete and GetAll members per kind of stored entity, plus generic select, update and remove
 * calls and whole-database operations such as create, clear, backup and restore. Most members take
 * an int contextId and a ref MethodResult, so a caller first gets a context from
 * CreateTransactionContext, passes it to each data call, then commits or rolls back and destroys
 * it. The whole-database members take a connection string instead of a context. The GetConfigured*
 * lookups take neither. Ids that Insert members return are the keys that the matching Get, Delete
 * and link members take.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// Every member except Dispose, ConnectionString and ReadDatabaseSetting reports its outcome
    /// through a ref MethodResult. Because it is ref, the caller must pass an assigned MethodResult
    /// variable, and the implementation may read it or replace it. Because failures come back in
    /// that parameter, a caller has to inspect it after each call.
    /// </summary>
    public interface IConfigDbAccess
    {
        /// <summary>
        /// Takes neither a contextId nor a connection string. The server and database names come
        /// back through ref parameters, so the caller passes assigned string variables, and the
        /// implementation may overwrite them.
        /// </summary>
        void GetDatabaseinfo(ref string server, ref string database, ref MethodResult result);
        /// <summary>
        /// Takes a connection string rather than a contextId, so it can be called before any
        /// transaction context exists. insertDefaults is a plain flag; the signature does not say
        /// which defaults are meant.
        /// </summary>
        void CreateConfigurationDatabase(string connectionString, bool insertDefaults, ref MethodResult result);
        /// <summary>
        /// Works on an existing context, identified by the int that CreateTransactionContext
        /// returns.
        /// </summary>
        void RefreshDatabaseContext(int contextId, ref MethodResult result);
        /// <summary>
        /// Overload that clears through an existing context. The next overload does the same job
        /// from a connection string, without needing a context.
        /// </summary>
        void ClearDatabase(int contextId, ref MethodResult result);
        void ClearDatabase(string connectionString, ref MethodResult result);
        /// <summary>
        /// Like the string overload of ClearDatabase, it works from a connection string and needs
        /// no context.
        /// </summary>
        void ClearBelrobexDatabase(string connectionstring, ref MethodResult result);
        /// <summary>
        /// The interface does not derive from IDisposable. A variable typed as IConfigDbAccess
        /// therefore has to call Dispose explicitly and cannot be placed in a using statement.
        /// </summary>
        void Dispose();
        /// <summary>
        /// The column is named by a runtime string, not checked by the compiler, and T must be a
        /// reference type. tbl is ref, so the implementation may hand back a different collection
        /// instance than the one the caller passed in.
        /// </summary>
        void SelectAllByValue<T>(int contextId, string columnName, string searchtext, ref ICollection<T> tbl, ref MethodResult result) where T : class;
        /// <summary>
        /// The primary key is passed as a string here, while the typed getters below take int or
        /// long ids. The record comes back through ref outclass, which the caller must assign, even
        /// to null, before the call.
        /// </summary>
        void SelectByPK<T>(int contextId, string id, ref T outclass, ref MethodResult result) where T : class;
        /// <summary>
        /// Like SelectByPK, returns its single match through ref outclass. The column is chosen by
        /// name at runtime.
        /// </summary>
        void SelectUniqueByColumcValue<T>(int contextId, string columnName, string searchtext, ref T outclass,
            ref MethodResult result) where T : class;
        void Remove<T>(int contextId, T item, ref MethodResult result) where T : class;
        void Update<T>(int contextId, T item, ref MethodResult result) where T : class;
        /// <summary>
        /// Returns the new row's int id. GetBelrobexComponentType and DeleteComponentType take that
        /// same id, and the same Insert, Get and Delete pattern repeats for the entity groups
        /// below.
        /// </summary>
        int InsertBelrobexComponentType(int contextId, Belrobex_Component_Type compt, ref MethodResult result);
        Belrobex_Component_Type GetBelrobexComponentType(int contextId, int compTypeId, ref MethodResult result);
        void DeleteComponentType(int contextId, int compTypeId, ref MethodResult result);
        List<Belrobex_Component> GetAllComponents(int contextId, ref MethodResult result);
        int InsertService(int contextId, Belrobex_Service serv, ref MethodResult result);
        Belrobex_Service GetService(int contextId, int servId, ref MethodResult result);
        void DeleteService(int contextId, int servId, ref MethodResult result);
        List<Belrobex_Service> GetAllServices(int contextId, ref MethodResult result);
        int InsertLicense(int contextId, Belrobex_License lic, ref MethodResult result);
        Belrobex_License GetLicense(int contextId, int licenseId, ref MethodResult result);
        /// <summary>
        /// Looks up a license by a node id rather than by the license id that GetLicense takes.
        /// </summary>
        Belrobex_License GetLicenseByNetworkId(int contextId, int nodeId, ref MethodResult result);
        void DeleteLicense(int contextId, int licenseId, ref MethodResult result);
        List<Belrobex_License> GetAllLicenses(int contextId, ref MethodResult result);
        int InsertProtPropContainer(int contextId, Belrobex_Protocol_Property_Container ppc, ref MethodResult result);
        /// <summary>
        /// canChangePropsList is a separate list of bool passed beside ppcList. It carries the same
        /// flag that JoinProtocolAndProtocolPropertyContainer takes one container at a time.
        /// Returns a list of int ids rather than a single id.
        /// </summary>
        List<int> InsertProtPropContainersAndLinkToProtocol(int contextId, List<Belrobex_Protocol_Property_Container> ppcList, List<bool> canChangePropsList, int protocol_Id, ref MethodResult result);
        Belrobex_Protocol_Property_Container GetProtPropContainer(int contextId, int protPropId, ref MethodResult result);
        void DeleteProtPropContainer(int contextId, int protPropId, ref MethodResult result);
        /// <summary>
        /// Joins one container to one protocol and returns an int for the join.
        /// UnJoinProtocolAndProtocolPropertyContainer undoes it by the same pair of ids, not by
        /// that returned int.
        /// </summary>
        int JoinProtocolAndProtocolPropertyContainer(int contextId, int protProp_Id, int protocol_Id, bool canChangeProps, ref MethodResult result);
        void UnJoinProtocolAndProtocolPropertyContainer(int contextId, int protProp_Id, int protocol_Id, ref MethodResult result);
        List<Belrobex_Lt_Protocol_Prop_Containers_Protocol> GetJoinedProtocolsForProtocolPropertyContainer(int contextId, int protProp_Id, ref MethodResult result);
        List<Belrobex_Protocol_Property_Container> GetProtocolPropertiesForProtocol(int contextId, int protocol_Id, ref MethodResult result);
        List<Belrobex_Lt_Protocol_Prop_Containers_Protocol> GetJoinedProtocolProperetyContainersForProtocol(int contextId, int protocol_Id, ref MethodResult result);
        /// <summary>
        /// zipBackup is optional and defaults to false. C# compiles the default into each call
        /// site, so a caller that omits it keeps false even if the default here changes, until it
        /// is recompiled. Returns a string alongside the ref result.
        /// </summary>
        string BackupDatabase(string connectionString, string backupPath, string comment, ref MethodResult result, bool zipBackup = false);
        /// <summary>
        /// Like BackupDatabase, works from a connection string rather than a context. The backup is
        /// named by a separate path and file name, and the database to restore into is named
        /// explicitly.
        /// </summary>
        void RestoreDatabase(string connectionString, string backupPath, string fileName, string databaseName, ref MethodResult result);
        int InsertBelrobexDaemon(int contextId, Belrobex_Daemon daemon, ref MethodResult result);
        Belrobex_Daemon GetBelrobexDaemon(int contextId, int daemonId, ref MethodResult result);
        void DeleteDaemon(int contextId, int daemonId, ref MethodResult result);
        List<Belrobex_Daemon> GetAllDaemons(int contextId, ref MethodResult result);
        int InsertProtocolType(int contextId, Belrobex_Protocol_Type prot, ref MethodResult result);
        Belrobex_Protocol_Type GetProtocolType(int contextId, int protocolTypeId, ref MethodResult result);
        Belrobex_Protocol_Type GetProtocolTypeByName(int contextId, string protocolTypeName, ref MethodResult result);
        void DeleteProtocolType(int contextId, int protId, ref MethodResult result);
        List<Belrobex_Protocol_Type> GetAllProtocolTypes(int contextId, ref MethodResult result);
        /// <summary>
        /// Besides the entity, takes the element type as a description string rather than a type
        /// id.
        /// </summary>
        int InsertNetworkElement(int contextId, Belrobex_Networkelement networkElement, string networkTypeDescr, ref MethodResult result);
        List<Belrobex_Networkelement> GetNetworkElementsByLnkNetworkElement(int contextId, int networkElementId, ref MethodResult result);
        /// <summary>
        /// The id is Nullable&lt;int&gt;, so callers may pass null. What comes back in that case is
        /// up to the implementation.
        /// </summary>
        Belrobex_Networkelement GetNetworkElement(int contextId, Nullable<int> networkElementId, ref MethodResult result);
        /// <summary>
        /// Looks an element up by an Address value instead of by id.
        /// </summary>
        Belrobex_Networkelement GetNetworkElementByAddress(int contextId, Address networkElementAddress, ref MethodResult result);
        /// <summary>
        /// The returned dictionary is keyed by the entity object, so lookups by key depend on how
        /// Belrobex_Networkelement defines equality.
        /// </summary>
        Dictionary<Belrobex_Networkelement, string> GetNetworkElementDataByIds(int contextId, List<int> networkElementIds, ref MethodResult result);
        /// <summary>
        /// Every output field here is ref, not out, so the caller must assign each variable, even
        /// to null, before the call. A field the implementation leaves unset keeps the caller's
        /// value.
        /// </summary>
        void GetNetworkElementData(int contextId, int networkElementId, ref Nullable<int> parentLink, ref Nullable<int> number, ref string name, ref string timestamp, ref string addressType, ref MethodResult result);
        void DeleteNetworkElement(int contextId, int networkElementId, ref MethodResult result);
        /// <summary>
        /// Changes an element's type by description string, matching the string that
        /// InsertNetworkElement takes.
        /// </summary>
        void UpdateNetworkElementNetworkElementType(int contextId, int networkElementId, string networkElementTypeDescription, ref MethodResult result);
        void UpdatenetworkElementNetworkElementLink(int contextId, int networkElementId, int lnk_networkElement, ref MethodResult result);
        void UpdateNetworkElement(int contextId, Belrobex_Networkelement networkElement, ref MethodResult result);
        List<Belrobex_Networkelement> GetAllNetworkElements(int contextId, ref MethodResult result);
        /// <summary>
        /// AddressType filters the elements. The next member applies the same filter to string
        /// properties instead of elements.
        /// </summary>
        List<Belrobex_Networkelement> GetAllNetworkElementsOfAddressType(int contextId, AddressType addressType, ref MethodResult result);
        List<Belrobex_Networkelement_String_Property> GetAllNetworkElementStringPropertiesOfAddressType(int contextId, AddressType addressType, ref MethodResult result);
        List<Belrobex_Networkelement> GetNetworkElementsByConnection(int contextId, int connection_id, ref MethodResult result);
        List<Belrobex_Networkelement> GetNetworkElementsByAccessExternalLan(int contextId, int accExtLan_id, ref MethodResult result);
        List<Belrobex_Networkelement> GetNetworkElementsByService(int contextId, int serviceId, ref MethodResult result);
        /// <summary>
        /// Has no flag saying which way to go, so whether a call links or unlinks rests with the
        /// implementation. LinkUnlinkNetworkElementAccessExternalLan has the same shape.
        /// </summary>
        void LinkUnlinkNetworkElementConnection(int contextId, int networkElementId, int connectionId, ref MethodResult result);
        void LinkUnlinkNetworkElementAccessExternalLan(int contextId, int networkElementId, int accExternalLanId, ref MethodResult result);
        /// <summary>
        /// Unlike the other LinkUnlink members, the direction is given explicitly by link, and an
        /// int is returned.
        /// </summary>
        int LinkUnlinkNetworkElementandService(int contextId, int networkElementId, int serviceId, bool link, ref MethodResult result);
        /// <summary>
        /// The shorter overload of GetModelFromNetworkTable. It takes no registered type collection
        /// and does not report unknown elements.
        /// </summary>
        NetworkElement GetModelFromNetworkTable(int contextId, int emId, ref MethodResult result);
        /// <summary>
        /// unknownElements is out, so the implementation must assign it on every return path, and
        /// the caller's earlier value is discarded. Each tuple holds an int, a string and an
        /// AddressType in unnamed Item1 to Item3.
        /// </summary>
        NetworkElement GetModelFromNetworkTable(IRegisteredTypeCollection registeredTypeCollection, int contextId, int emId, out List<Tuple<int, string, AddressType>> unknownElements, ref MethodResult result);
        int InsertProtocol(int contextId, Belrobex_Protocol prot, ref MethodResult result);
        Belrobex_Protocol GetProtocol(int contextId, int protocolId, ref MethodResult result);
        void DeleteProtocol(int contextId, int protId, ref MethodResult result);
        List<Belrobex_Protocol> GetAllProtocols(int contextId, ref MethodResult result);
        /// <summary>
        /// Read-only through this interface. Nothing here lets a caller change the connection after
        /// construction.
        /// </summary>
        string ConnectionString { get; }
        /// <summary>
        /// PropertyHandlerType is a type nested in ConfigDbAccess, so this interface depends on
        /// that concrete class. The handler's generic T is fixed at compile time, while propType is
        /// passed as a runtime Type.
        /// </summary>
        IPropertyHandler<T> GetPropertyHandler<T>(Type propType, ConfigDbAccess.PropertyHandlerType elementId, ref MethodResult result);
        /// <summary>
        /// ref result comes before setDatabaseGuid because C# requires optional parameters to come
        /// last. setDatabaseGuid defaults to true, and that default is compiled into call sites.
        /// The returned int is what the contextId parameters of the other members take.
        /// </summary>
        int CreateTransactionContext(ref MethodResult result, bool setDatabaseGuid = true);
        /// <summary>
        /// Commit, rollback and destroy each take the context id from CreateTransactionContext. The
        /// interface itself does not enforce the order in which they are called.
        /// </summary>
        void DestroyTransactionContext(int contextId, ref MethodResult result);
        void CommitTransactionContext(int contextId, ref MethodResult result);
        void RollbackTransactionContext(int contextId, ref MethodResult result);
        /// <summary>
        /// Returns a single settings row for the context. UpdateGuiSettings takes that same entity
        /// type back.
        /// </summary>
        Belrobex_Gui_Setting GetGuiConfig(int contextId, ref MethodResult result);
        void UpdateGuiSettings(int contextId, Belrobex_Gui_Setting gui_setting, ref MethodResult result);
        /// <summary>
        /// Unlike InsertBelrobexComponentType, the component's type is passed as a separate
        /// ComponentType value beside the entity.
        /// </summary>
        int InsertBelrobexComponent(int contextId, Belrobex_Component comp, ComponentType componentType, ref MethodResult result);
        Belrobex_Component GetBelrobexComponent(int contextId, int compId, ref MethodResult result);
        void DeleteComponent(int contextId, int compId, ref MethodResult result);
        /// <summary>
        /// The GetConfigured* members take no contextId, so the caller cannot choose which
        /// transaction context they run in. This one selects by a short name string.
        /// </summary>
        Belrobex_Component GetConfiguredServerComponent(string componentShortName, ref MethodResult result);
        /// <summary>
        /// Fills a ref ICollection, as SelectAllByValue does, so the implementation may replace the
        /// caller's collection instance. The three members that follow share this shape.
        /// </summary>
        void GetConfiguredElementManagers(ref ICollection<Belrobex_Component> tbl, ref MethodResult result);
        void GetConfiguredOmsComponents(ref ICollection<Belrobex_Component> tbl, ref MethodResult result);
        void GetConfiguredNetworkMonitors(ref ICollection<Belrobex_Component> tbl, ref MethodResult result);
        void GetConfiguredAlarmServers(ref ICollection<Belrobex_Component> tbl, ref MethodResult result);
        Belrobex_Component GetConfiguredLogServer(ref MethodResult result);
        Belrobex_Component GetConfiguredAlarmServer(ref MethodResult result);
        Belrobex_Component GetConfiguredInventoryManager(ref MethodResult result);
        Belrobex_Component GetConfiguredNetWorkConfigurator(ref MethodResult result);
        Belrobex_Component GetConfiguredSNMPNorthbound(ref MethodResult result);
        Belrobex_Component GetConfiguredUMA(ref MethodResult result);
        int InsertConnection(int contextId, Belrobex_Connection connection, ref MethodResult result);
        Belrobex_Connection GetConnection(int contextId, int connectionId, ref MethodResult result);
        void DeleteConnection(int contextId, int extLanId, ref MethodResult result);
        int JoinConnectionAndService(int contextId, int connectionId, int serviceId, ref MethodResult result);
        void UnJoinConnectionAndService(int contextId, int connectionId, int serviceId, ref MethodResult result);
        ICollection<int> GetJoinedConnections(int contextId, int serviceId, ref MethodResult result);
        List<Belrobex_Connection> GetAllConnections(int contextId, ref MethodResult result);
        int InsertAccessExtLan(int contextId, Belrobex_Accessexternallan accessExtLan, ref MethodResult result);
        Belrobex_Accessexternallan GetAccessExtLan(int contextId, int accessExtLanId, ref MethodResult result);
        void DeleteAccessExtLan(int contextId, int accessExtLanId, ref MethodResult result);
        List<Belrobex_Accessexternallan> GetAllAccessExtLans(int contextId, ref MethodResult result);
        void InsertDatabaseDefaults(string connectionString, ref MethodResult result);
        /// <summary>
        /// userId is nullable, so an entry can be logged with no user. logParam carries the entry's
        /// string parameters, and the new entry's id is returned as long.
        /// </summary>
        long InsertLogItem(int contextId, int? userId, string logAddress, long logCode, DateTime dt,
            bool createByUser, List<string> logParam, ref MethodResult result);
        /// <summary>
        /// count bounds how many entries are asked for. The result is keyed by the Belrobex_Logging
        /// entity, so lookups by key depend on how that type defines equality. Each entry's string
        /// list sits beside it as the value.
        /// </summary>
        Dictionary<Belrobex_Logging, List<string>> GetLogs(int contextId, int count, ref MethodResult result);
        void DeleteLog(int contextId, long logId, ref MethodResult result);
        /// <summary>
        /// All ids arrive in one string. The signature does not fix their format, which is defined
        /// by the implementation. DeleteLog takes one long id instead.
        /// </summary>
        void DeleteLogs(int contextId, string ids, ref MethodResult result);
        /// <summary>
        /// Link ids are long. SaveLinkType, GetLink and DeleteLink take the same long id that this
        /// returns.
        /// </summary>
        long InsertLink(int contextId, Belrobex_Link link, ref MethodResult result);
        void SaveLinkType(int contextId, long linkId, string linkType, ref MethodResult result);
        Belrobex_Link GetLink(int contextId, long linkId, ref MethodResult result);
        void DeleteLink(int contextId, long linkId, ref MethodResult result);
        List<Belrobex_Link> GetAllLinksOfComponent(int contextId, int componentId, ref MethodResult result);
        /// <summary>
        /// Uses the same nested PropertyHandlerType as GetPropertyHandler, with an int id, and
        /// returns property names as strings.
        /// </summary>
        List<string> GetConfiguredPropertiesForPropertyType(int contextId, ConfigDbAccess.PropertyHandlerType propHandlerType, int id, ref MethodResult result );
        int InsertNetworkElementType(int contextId, Belrobex_Networkelement_Type networkElementType, AddressType addressType, ref MethodResult result);
        Belrobex_Networkelement_Type GetNetworkElementType(int contextId, int networkElementtypeId, ref MethodResult result);
        void DeleteNetworkElementType(int contextId, int nodeTypeId, ref MethodResult result);
        List<Belrobex_Networkelement_Type> GetAllNetworkElementTypes(int contextId, ref MethodResult result);

        List<Belrobex_Networkelement_Type> GetAllNetworkElementTypesOfAddressType(int contextId, AddressType addressType,
            ref MethodResult result);
        int InsertBelrobexComponentSetting(int contextId, Belrobex_Component_Setting compSetting, ref MethodResult result);
        Belrobex_Component_Setting GetBelrobexComponentSetting(int contextId, int componentId, string key, ref MethodResult result);
        void DeleteComponentSetting(int contextId, int componentId, string key, ref MethodResult result);
        List<Belrobex_Component_Setting> GetAllComponentSettings(int contextId, int componentId, ref MethodResult result);
        void DeleteAllComponentSettings(int contextId, int componentId, ref MethodResult result);
        /// <summary>
        /// Has no contextId and no MethodResult, so the caller cannot learn of a failure through
        /// this member. defaultValue has the same type T as the return value and serves as the
        /// caller's fallback.
        /// </summary>
        T ReadDatabaseSetting<T>(int componentId,string settingName, T defaultValue);
        int InsertNetworkElementAddressType(int contextId, Belrobex_Networkelement_Addresstype networkElementAddressType, ref MethodResult result);
        Belrobex_Networkelement_Addresstype GetNetworkElementAddressType(int contextId, int networkElementAddressTypeId, ref MethodResult result);
        void DeleteNetworkElementAddressType(int contextId, int networkElementAddressTypeId, ref MethodResult result);
        List<Belrobex_Networkelement_Addresstype> GetAllNetworkElementAddressTypes(int contextId, ref MethodResult result);
        int InsertVlan(int contextId, Belrobex_Vlan vlan, ref MethodResult result);
        Belrobex_Vlan GetVlan(int contextId, int vlan_id, ref MethodResult result);
        void DeleteVlan(int contextId, int vlan_id, ref MethodResult result);
        List<Belrobex_Vlan> GetVlansByService(int contextId, int serviceId, ref MethodResult result);
        List<Belrobex_Vlan> GetVlansByNode(int contextId, int networkElement_Id, ref MethodResult result);
        List<Belrobex_Vlan> GetAllVlans(int contextId, ref MethodResult result);
        long InsertLSP(int contextId, Belrobex_Lsp lsp, ref MethodResult result);
        /// <summary>
        /// Returns an int for the join of one LSP and one connection. The two UnLink members remove
        /// such joins by either side's id alone.
        /// </summary>
        int LinkLspConnection(int contextId, int lspId, int connectionId, ref MethodResult result);
        void UnLinkLspConnectionByLspId(int contextId, int lspId, ref MethodResult result);
        void UnLinkLspConnectionByConnectionId(int contextId, int connectionId, ref MethodResult result);
        List<Belrobex_Lsp> GetLinkedLspsForConnection(int contextId, int connectionId, ref MethodResult result);
        List<Belrobex_Connection> GetLinkedConnectionsForLsp(int contextId, int lspId, ref MethodResult result);
        Belrobex_Lsp GetLsp(int contextId, int lspId, ref MethodResult result);
        void DeleteLsp(int contextId, int lspId, ref MethodResult result);
        List<Belrobex_Lsp> GetAllLsps(int contextId, ref MethodResult result);
        long InsertPseudoWire(int contextId, Belrobex_Pseudowire pseudoWire, ref MethodResult result);
        Belrobex_Pseudowire GetPseudoWire(int contextId, int pseudoWireId, ref MethodResult result);
        void DeletePseudoWire(int contextId, int pseudoWireId, ref MethodResult result);
        List<Belrobex_Pseudowire> GetAllPseudoWires(int contextId, ref MethodResult result);
        /// <summary>
        /// linkOrder is stored with the join. ModifyJoinLinkandLsp later changes it using a single
        /// lspLinkId, while UnJoinLinkandLsp takes the link and LSP pair.
        /// </summary>
        int JoinLinkandLsp(int contextId, int linkId, int lspId, int linkOrder, ref MethodResult result);
        void ModifyJoinLinkandLsp(int contextId, int lspLinkId, int linkOrder, ref MethodResult result);
        void UnJoinLinkandLsp(int contextId, int linkId, int lspId, ref MethodResult result);
        ICollection<Belrobex_Lt_Links_Lsp> GetJoinedLinksForLsp(int contextId, int lspId, ref MethodResult result);
        ICollection<Belrobex_Lsp> GetJoinedLspsForLink(int contextId, int linkId, ref MethodResult result);
        /// <summary>
        /// Ties together a service, a connection and a pseudowire in one call, and returns nothing,
        /// unlike the int-returning Join members.
        /// </summary>
        void JoinPseudoWireAndServiceConnectionLink(int contextId, int serviceId, int connectionId, int pseudoWireId, ref MethodResult result);
        int InsertGuiView(int contextId, Belrobex_Gui_View guiView, ref MethodResult result);
        void DeleteGuiView(int contextId, int guiView_id, ref MethodResult result);
        int InsertGuiViewNode(int contextId, Belrobex_Gui_Viewnode guiViewNode, ref MethodResult result);
        int InsertGuiViewGroup(int contextId, Belrobex_Gui_Viewgroup guiViewGroup, ref MethodResult result);
        void DeleteGuiViewNodes(int contextId, List<int> guiViewNodeIds, ref MethodResult result);
        void DeleteGuiViewGroups(int contextId, List<int> guiViewGroupsIds, ref MethodResult result);
        /// <summary>
        /// Takes a long linkId besides the view link entity, matching the long ids of InsertLink
        /// and GetLink.
        /// </summary>
        int InsertGuiViewLink(int contextId, Belrobex_Gui_Viewlink guiViewLink, long linkId, ref MethodResult result);
        /// <summary>
        /// Identifies the view by its old name rather than by id.
        /// </summary>
        void RenameGuiView(int contextId, string oldGuiViewName, string newGuiViewName, ref MethodResult result);
        void DeleteGuiViewLink(int contextId, int guiViewLink_id, ref MethodResult result);
        int InsertGuiViewLinkBend(int contextId, Belrobex_Gui_Viewlinkbend guiViewLinkBend, ref MethodResult result);
        void DeleteGuiViewLinkBend(int contextId, int guiViewLinkBend_id, ref MethodResult result);
        List<Belrobex_Gui_View> GetAllGuiViews(int contextId, ref MethodResult result);
        void UpdateGuiViewBackGroundSettings(int contextId, Belrobex_Gui_View guiView, ref MethodResult result);
        /// <summary>
        /// Both dictionaries are out and keyed by int. Node sizes come back as Point values, while
        /// GetGuiViewGroupsByGuiViewId returns group sizes as System.Windows.Size.
        /// </summary>
        void GetGuiViewNodesByGuiViewId(int contextId, int guiViewId, out Dictionary<int, Point> viewNodePositions, out Dictionary<int, Point> viewNodeSizes, ref MethodResult result);
        /// <summary>
        /// Returns three parallel out dictionaries keyed by int, for position, size and opacity.
        /// The implementation must assign all three on every return path.
        /// </summary>
        void GetGuiViewGroupsByGuiViewId(int contextId, int guiViewId, out Dictionary<int, Point> viewGroupPositions, out Dictionary<int, System.Windows.Size> viewGroupSizes, out Dictionary<int, double> viewGroupOpacities, ref MethodResult result);
        List<Belrobex_Lt_Networkelements_Service> GetLinkNetworkElementsServicesByService(int contextId, int serviceId, ref MethodResult result);
        int InsertServiceType(int contextId, Belrobex_Service_Type servType, ref MethodResult result);
        Belrobex_Service_Type GetServiceType(int contextId, int serviceTypeId, ref MethodResult result);
        Belrobex_Service_Type GetServiceTypeByName(int contextId, string serviceTypeName, ref MethodResult result);
        void DeleteServiceType(int contextId, int serviceTypeId, ref MethodResult result);
        List<Belrobex_Service_Type> GetAllServiceTypes(int contextId, ref MethodResult result);
        List<Belrobex_Group> GetAllGroups(int contextId, ref MethodResult result);
        /// <summary>
        /// Both out dictionaries are keyed by Belrobex_Group entities, so lookups depend on how
        /// that type defines equality. GetAllGroupsWithDataIds returns the same structure keyed by
        /// int ids.
        /// </summary>
        List<Belrobex_Group> GetAllGroupsWithData(int contextId, out Dictionary<Belrobex_Group, List<Belrobex_Networkelement>> groupNodeList, out Dictionary<Belrobex_Group, List<Belrobex_Group>> groupGroupList, ref MethodResult result);
        /// <summary>
        /// The id-only form of GetAllGroupsWithData. It returns group names keyed by id, and the
        /// member and subgroup lists also hold ids.
        /// </summary>
        Dictionary<int, string> GetAllGroupsWithDataIds(int contextId, out Dictionary<int, List<int>> groupNodeIdList, out Dictionary<int, List<int>> groupGroupIdsList, ref MethodResult result);
        int AddGroup(int contextId, Belrobex_Group group, ref MethodResult result);
        void RenameGroup(int contextId, Belrobex_Group changedGroup, ref MethodResult result);
        void DeleteGroup(int contextId, int groupId, ref MethodResult result);
        /// <summary>
        /// Node membership is changed in batches by lists of node ids. Group nesting uses the same
        /// pattern in InsertGroupsInGroup and RemoveGroupsFromGroup.
        /// </summary>
        void InsertNodesInGroup(int contextId, int groupId, List<int> nodeIds, ref MethodResult result);
        List<Belrobex_Networkelement> GetNodesFromGroup(int contextId, int groupId, ref MethodResult result);
        void RemoveNodesFromGroup(int contextId, int groupId, List<int> nodeIds, ref MethodResult result);
        List<Belrobex_Group> GetGroupsContainingNode(int contextId, int nodeId, ref MethodResult result);
        void InsertGroupsInGroup(int contextId, int parentGroupId, List<int> groupIds, ref MethodResult result);
        void RemoveGroupsFromGroup(int contextId, int parentGroupId, List<int> groupIds, ref MethodResult result);
        List<Belrobex_Group> GetGroupsFromGroup(int contextId, int parentGroupId, ref MethodResult result);
        List<Belrobex_Group> GetGroupsContainingGroup(int contextId, int groupId, ref MethodResult result);
        long InsertMeasurement(int contextId, Belrobex_Measurement measurement, ref MethodResult result);
        void DeleteMeasurement(int contextId, long measurementId, ref MethodResult result);
        List<Belrobex_Measurement> GetAllMeasurements(int contextId, ref MethodResult result);
        Belrobex_Measurement GetMeasurement(int contextId, long measurementId, ref MethodResult result);
        /// <summary>
        /// Measurement ids are long. Results are inserted, updated and deleted by their own long
        /// ids and fetched per measurement.
        /// </summary>
        long InsertMeasurementResult(int contextId, Belrobex_Measurement_Result measurementResult, ref MethodResult result);
        void DeleteMeasurementResult(int contextId, long measurementResultId, ref MethodResult result);
        void UpdateMeasurementResult(int contextId, Belrobex_Measurement_Result measurement_Result, ref MethodResult result);
        List<Belrobex_Measurement_Result> GetAllMeasurementResultsForMeasurement(int contextId, long measurementId, ref MethodResult result);
        Belrobex_Measurement_Result GetMeasurementResult(int contextId, long measurementResultId, ref MethodResult result);
        long InsertMeasurementLinkedElement(int contextId, Belrobex_Measurement_Linked_Element measurementLinkedElement, ref MethodResult result);
        void DeleteMeasurementLinkedElement(int contextId, long measurementLinkedElementId, ref MethodResult result);
        Belrobex_Measurement_Linked_Element GetMeasurementLinkedElement(int contextId, long measurementLinkedElementId, ref MethodResult result);
        List<Belrobex_Measurement_Linked_Element> GetAllLinkedElementsForMeasurement(int contextId, long measurementLinkedElementId, ref MethodResult result);
        /// <summary>
        /// Selects what to clear by a timestamp string, not by a DateTime.
        /// </summary>
        void ClearMeasuredModel(int contextId, string timeStamp, ref MethodResult result);
        int InsertBelrobexMasterBootDaemon(int contextId, Belrobex_Masterbootdaemon masterBootdaemon, ref MethodResult result);
        Belrobex_Masterbootdaemon GetBelrobexMasterBootDaemon(int contextId, int masterBootdaemonId, ref MethodResult result);
        void DeleteMasterBootDaemon(int contextId, int masterBootDaemonId, ref MethodResult result);
        /// <summary>
        /// Replaces all the address strings and the running flag in one call.
        /// MasterBootDaemonChangeRunning changes only the flag.
        /// </summary>
        void ModifyMasterBootDaemon(int contextId, int masterBootDaemonId, string lanIpAddress, string dcnIpAddress, string nodeIpAddress, string backupDcnIpAddress, string backupNodeIpAddress, bool running, ref MethodResult result);
        void MasterBootDaemonChangeRunning(int contextId, int masterBootDaemonId, bool running, ref MethodResult result);
        List<Belrobex_Masterbootdaemon> GetAllMasterBootDaemons(int contextId, ref MethodResult result);
        /// <summary>
        /// pseudoWireId is nullable, and the found service id is returned as a plain int.
        /// </summary>
        int GetServiceIdForPseudowireByLinkId(int contextId, int? pseudoWireId, ref MethodResult result);
        int InsertNorthboundCounter(int contextId, Belrobex_Northbound_Counter northboundCounter, ref MethodResult result);
        List<Belrobex_Northbound_Counter> GetAllNorthBoundCountersOfNetworkElement(int contextId, int networkElementId, ref MethodResult result);
        Belrobex_Northbound_Counter GetNorthBoundCounterById(int contextId, int northBoundCounterId, ref MethodResult result);
        void DeleteNorthBoundCounter(int contextId, int northBoundCounterId, ref MethodResult result);
        int InsertReport(int contextId, Belrobex_Report report, ref MethodResult result);
        Belrobex_Report GetReport(int contextId, int reportId, ref MethodResult result);
        void DeleteReport(int contextId, int reportId, ref MethodResult result);
        List<Belrobex_Report> GetAllReports(int contextId, ref MethodResult result);
        int InsertReportLink(int contextId, Belrobex_Lt_Reports_Link reportLink, ref MethodResult result);
        List<Belrobex_Lt_Reports_Link> GetReportLinksForReport(int contextId, int reportId, ref MethodResult result);
        void DeleteReportLinksForReport(int contextId, int reportId, ref MethodResult result);
        /// <summary>
        /// Takes no link-or-unlink flag, so the direction is left to the implementation.
        /// </summary>
        void LinkUnlinkReportScheduleAction(int contextId, int reportId, int scheduleActionId, ref MethodResult result);
        int InsertSchedule(int contextId, Belrobex_Schedule schedule, ref MethodResult result);
        Belrobex_Schedule GetSchedule(int contextId, int scheduleId, ref MethodResult result);
        void DeleteSchedule(int contextId, int scheduleId, ref MethodResult result);
        /// <summary>
        /// Deletes schedules by action id, not one schedule id at a time as DeleteSchedule does.
        /// </summary>
        void DeleteAllSchedulesForActionId(int contextId, int actionId, ref MethodResult result);
        List<Belrobex_Schedule> GetAllSchedules(int contextId, ref MethodResult result);
        int InsertScheduleAction(int contextId, Belrobex_Scheduleaction scheduleAction, ref MethodResult result);
        Belrobex_Scheduleaction GetScheduleAction(int contextId, int ScheduleActionId, ref MethodResult result);
        void DeleteScheduledAction(int contextId, int ScheduleActionId, ref MethodResult result);
        List<Belrobex_Scheduleaction> GetAllScheduledActions(int contextId, ref MethodResult result);
        List<Belrobex_Feature_Toggle> GetAllFeatureToggles(int contextId, ref MethodResult result);
        /// <summary>
        /// Returns the new toggle's int id. GetAllFeatureToggles is the only reader here, and there
        /// is no single-toggle getter or delete.
        /// </summary>
        int InsertBelrobexFeatureToggle(int contextId, Belrobex_Feature_Toggle featureToggle, ref MethodResult result);
    }
}
