using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.NetworkConfigurator.Service.ScenarioCreators;
namespace BELROBEX.NetworkConfigurator.Service
{
    public abstract class ServiceNC : ElementNc, IService
    {
        public const int DEFAULT_SERVICE_PRIORITY = 0; public const int MAXIMUM_SERVICE_PRIORITY = 7; public const int MIN_AC_BURSTSIZE=0; public const int MIN_LSP_BURSTSIZE=0;
        protected ServiceNC(INetworkElementContainer nc) : base(ConfigDbAccess.PropertyHandlerType.ServicePropertyHandler, true) {}
        protected ServiceNC(INetworkElementContainer nc, string serviceName) : this(nc) {}
        protected ServiceNC(INetworkElementContainer nc, int databaseId) : this(nc) {}
        protected virtual void InitProperties() {}
        protected virtual ServiceWizardDataHandler CreateServiceDatahandler() { throw new System.NotImplementedException(); }
        protected virtual void UnreservePort(INCPort port) {}
        protected virtual void ReservePort(INCPort port, ref MethodResult result) {}
        public virtual int MaxServicePriority { get { throw new System.NotImplementedException(); } }
        public virtual void FindVlans(ref MethodResult result) {}
        public override Address Address { get { throw new System.NotImplementedException(); } }
        public override string ElementName { get { throw new System.NotImplementedException(); } }
        public override List<T> GetChildren<T>(IEnumerable<AddressType> addressTypes) { throw new System.NotImplementedException(); }
        public override List<Address> GetUserManagementComponents() { throw new System.NotImplementedException(); }
        public override List<INode> GetInvolvedNodesToLoad() { throw new System.NotImplementedException(); }
        public override bool IsRelatedToNode(Address nodeAddress) { throw new System.NotImplementedException(); }
        public override IElementNc GetMeasuredCopy(IElementNc element, IMeasuredModel neContainer) { throw new System.NotImplementedException(); }
        public virtual string ServiceName { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
        public virtual string OldServiceName { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
        public virtual Address ServiceTypeAddress { get { throw new System.NotImplementedException(); } }
        public virtual string ServiceType { get { throw new System.NotImplementedException(); } }
        public virtual bool HitlessEnabled { get { throw new System.NotImplementedException(); } }
        public virtual INetworkElementContainer Owner { get { throw new System.NotImplementedException(); } }
        public virtual IServiceTypeHandler ServiceTypeHandler { get { throw new System.NotImplementedException(); } }
        public virtual bool IsVlanBased { get { throw new System.NotImplementedException(); } }
        public virtual List<INode> AllInvolvedNodes { get { throw new System.NotImplementedException(); } }
        public virtual List<INCPort> AllInvolvedPorts { get { throw new System.NotImplementedException(); } }
        public virtual List<INCPort> InsertedPorts { get { throw new System.NotImplementedException(); } }
        public virtual List<ICard> AllInvolvedCards { get { throw new System.NotImplementedException(); } }
        public virtual List<INCPort> GetInsertedBePorts(INode node)  { throw new System.NotImplementedException(); }
        public virtual List<INCPort> GetInsertedPorts(INode node, bool includeNotOwnedPorts = true)  { throw new System.NotImplementedException(); }
        public virtual ICollection<INode> InsertedNodes { get { throw new System.NotImplementedException(); } }
        public virtual void InsertPort(INCPort port, bool reserve, ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual void RemovePort(INCPort port, bool reserve, ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual bool IsAllowedPortToInsert<TServicePort>(INCPort port, ref MethodResult result) where TServicePort : INCPort { throw new System.NotImplementedException(); }
        public virtual bool AllowsPortSharing(INCPort port)  { throw new System.NotImplementedException(); }
        public virtual bool AllowsConnectionSharing { get { throw new System.NotImplementedException(); } }
        public virtual List<IServiceExternalLanTermination> ExternalLanTerminations { get { throw new System.NotImplementedException(); } }
        public virtual List<IAccessExternalLan> AccessExternalLans { get { throw new System.NotImplementedException(); } }
        public virtual IServiceExternalLanTermination FindTermination(IConnection externalLan)  { throw new System.NotImplementedException(); }
        public virtual void InsertAccessExternalLan(IAccessExternalLan accessExternalLan, IExtLanAccessFactory accessFactory, ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual void RemoveAccessExternalLan(IAccessExternalLan accessExternalLan, ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual List<IConnection> ConnectionList { get { throw new System.NotImplementedException(); } }
        public virtual ICollection<INode> ExternalLanConnectionPoints { get { throw new System.NotImplementedException(); } }
        public virtual void InsertConnection(IConnection connection, ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual void RemoveConnection(IConnection connection, ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual bool ContainsConnection(Address connectionAddress)  { throw new System.NotImplementedException(); }
        public virtual List<IConnection> GetConnectionsInNode(INode node)  { throw new System.NotImplementedException(); }
        public virtual List<INCPort> GetConnectionPortsInNode(INode node)  { throw new System.NotImplementedException(); }
        public virtual bool HasAutoConnection { get { throw new System.NotImplementedException(); } }
        public virtual IConnection AutoConnection { get { throw new System.NotImplementedException(); } }
        public virtual bool HasXtranConnections { get { throw new System.NotImplementedException(); } }
        public virtual int ExpectedNumberOfPorts { get { throw new System.NotImplementedException(); } }
        public virtual int MinimumNumberOfPorts { get { throw new System.NotImplementedException(); } }
        public virtual int MaximumNumberOfPorts { get { throw new System.NotImplementedException(); } }
        public virtual IConnection GetHitlessConnection()  { throw new System.NotImplementedException(); }
        public virtual void ReserveExternalLan(IConnection connection, ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual void RemoveNodes(ICollection<INode> nodeList, ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual void ReserveService(ICollection<INode> nodeList, ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual void ReserveService(ICollection<INode> nodeList, Dictionary<INode, int> nodesWithVfIds, ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual void UnReserveService(ICollection<INode> nodeList, ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual void ReserveNode(INode node, ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual void CleanRelatedObjects()  { throw new System.NotImplementedException(); }
        public virtual void LoadPseudowire(IPseudoWire pseudowire, CreatePseudowireData pwData)  { throw new System.NotImplementedException(); }
        public virtual ExternalLan.TrunkingMode GetAcceptableFrameTypes(INCPort port)  { throw new System.NotImplementedException(); }
        public virtual void RetrieveService(IServiceWizardDataHandler dataHandler, bool retrieveQos = true)  { throw new System.NotImplementedException(); }
        public virtual List<IProperty> CreatePropertiesForNetworkElement(ServiceNetworkElementProperties propertyContainer, IElementNc networkElement)  { throw new System.NotImplementedException(); }
        public virtual void RegisterServiceAddon(IServiceAddon addon)  { throw new System.NotImplementedException(); }
        public virtual void FixAddonPrerequisiteOrder()  { throw new System.NotImplementedException(); }
        public virtual List<IServiceAddon> ServiceAddons { get { throw new System.NotImplementedException(); } }
        public virtual void DoPostDeserializeWizardData(WCFWizardData wizardData)  { throw new System.NotImplementedException(); }
        public virtual void CleanupTemporaryObjects()  { throw new System.NotImplementedException(); }
        public virtual T GetServiceAddon<T>() where T : class, IServiceAddon { throw new System.NotImplementedException(); }
        public virtual int GetRelativeQosIndexForPort(INCPort port)  { throw new System.NotImplementedException(); }
        public virtual bool NeedsQoS { get { throw new System.NotImplementedException(); } }
        public virtual int ServicePriority { get { throw new System.NotImplementedException(); } }
        public virtual void SetServicePriority(int newValue, bool checkValidPriority, ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual Dictionary<INCPort, BandwidthProfile> PortAcBandwidths { get { throw new System.NotImplementedException(); } }
        public virtual bool IsMeasured { get { throw new System.NotImplementedException(); } }
        public virtual PacketSizePreset PresetPacketSize { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
        public virtual int AveragePacketSize { get { throw new System.NotImplementedException(); } }
        public virtual Address ParentAddress { get { throw new System.NotImplementedException(); } }
        public virtual int MinLspBurstSize { get { throw new System.NotImplementedException(); } }
        public virtual INCPort GetQosPortToUse(INCPort port)  { throw new System.NotImplementedException(); }
        public virtual void SetPortAcBandwidthProfile(INCPort port, BandwidthProfile acBandwidthProfile, int maximumFrameSize, int servicePriority, ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual BandwidthProfile GetPortBandwidthProfile(INCPort port)  { throw new System.NotImplementedException(); }
        public virtual void UpdateServiceGuid()  { throw new System.NotImplementedException(); }
        public virtual List<T> GetAssociatedElements<T>() where T : class, IElementNc { throw new System.NotImplementedException(); }
        public virtual bool IsAllowedConnectionToInsert(IConnection connection, ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual bool AllowUseOfHQosTunnels { get { throw new System.NotImplementedException(); } }
        public virtual bool UseHQos { get { throw new System.NotImplementedException(); } }
        public virtual WCFWizardData GetWizardData(ServiceRetrievalDetail detail = ServiceRetrievalDetail.All)  { throw new System.NotImplementedException(); }
        public virtual bool IsValidConnectionSelection(ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual bool ValidPortCombination(ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual bool ValidVlanConfiguration(ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual bool ValidETreeConfiguration(ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual bool ValidBackEndPortCombination(ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual void CalculateDefaultLspQosValues()  { throw new System.NotImplementedException(); }
        public virtual void CalculateDefaultQosValues(BandwidthProfile networkBandwidth)  { throw new System.NotImplementedException(); }
        public virtual BandwidthProfile GetShaperBandwidthForWanPort(IFrontPort wanPort, ILSP lsp)  { throw new System.NotImplementedException(); }
        public virtual BandwidthProfile GetPolicerBandwidthForWanPort(IFrontPort wanPort, ILSP lsp)  { throw new System.NotImplementedException(); }
        public virtual bool CalculateDefaultQosValues()  { throw new System.NotImplementedException(); }
        public virtual bool ForceCheckForPriority { get { throw new System.NotImplementedException(); } }
        public virtual void UnreserveVLan(VLan vlan)  { throw new System.NotImplementedException(); }
        public virtual QosNodeData GetQosDataForNode(INode node, bool withOverhead)  { throw new System.NotImplementedException(); }
        public virtual QosNodeData GetHitlessSwitchingQosDataForNode(INode node)  { throw new System.NotImplementedException(); }
        public virtual bool IsProtectionLsp(ILSP lsp)  { throw new System.NotImplementedException(); }
        public virtual int GetVlanIdForElement(IElementNc element)  { throw new System.NotImplementedException(); }
        public virtual void DoPostCreationActions(ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual void DoPostModificationActions(List<INCPort> oldPortList, ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual void DoPostDeletionActions(ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual bool NeedsFullReloadForModification(IElementNc node, IService oldService)  { throw new System.NotImplementedException(); }
        public virtual void CheckForIllegalModifications(IServiceWizardDataHandler wizardDataHandler, ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual void CheckServiceCount(ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual void CheckForIllegalMstpRegionModifications(IServiceWizardDataHandler wizardDataHandler, ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual void ConfigureCustomPacketSize(int smallPercentage, int mediumPercentage, int largePercentage, int mediumSize, int serviceMaxFrameSize, ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual Dictionary<INode, int> GetNodesWithVfiIdAlreadyAssigned()  { throw new System.NotImplementedException(); }
        public virtual List<IPseudoWire> GetPseudoWiresForNode(INode node)  { throw new System.NotImplementedException(); }
        public virtual List<IPseudoWire> GetPseudoWiresForPort(INCPort port)  { throw new System.NotImplementedException(); }
        public virtual bool SupportsMonitoring { get { throw new System.NotImplementedException(); } }
        public virtual int GetMaximumFrameSize(INCPort port)  { throw new System.NotImplementedException(); }
        public virtual bool NodeIsInService(INode node)  { throw new System.NotImplementedException(); }
        public virtual bool NodeIsInConnection(INode node)  { throw new System.NotImplementedException(); }
        public virtual bool EnableCrmiCheck { get { throw new System.NotImplementedException(); } }
        public virtual List<INCPort> PortList { get { throw new System.NotImplementedException(); } }
        public virtual T GetPropertyValue<T>(IElementNc element, string propertyName, ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual List<T> GetPropertyValueList<T>(IElementNc element, string propertyName, ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual bool SetPropertyValue<T>(IElementNc element, string propertyName, T propertyValue, ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual void SetPropertyValueList<T>(IElementNc element, string propertyName, List<T> propertyValue, ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual T GetPropertyValue<TProp, T>(IElementNc element, ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual bool ETreeEnabled { get { throw new System.NotImplementedException(); } }
        public virtual Dictionary<INCPort, PortETreeMode> PortETreeModes { get { throw new System.NotImplementedException(); } }
        public virtual bool ETreeAvailable { get { throw new System.NotImplementedException(); } }
        public virtual int ServiceRelatedOverhead { get { throw new System.NotImplementedException(); } }
        public virtual bool NeedsBackendPorts { get { throw new System.NotImplementedException(); } }
        public virtual T GetPropertyValue<TProp, T>(IElementNc element)  { throw new System.NotImplementedException(); }
        public virtual void SetPropertyValue<TProp, T>(IElementNc element, T propertyValue, ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual void SetPropertyValue<TProp, T>(IElementNc element, T propertyValue)  { throw new System.NotImplementedException(); }
        public virtual int FindVfiId(INode node)  { throw new System.NotImplementedException(); }
        public virtual IServiceScenarioCreator GetScenarioCreator()  { throw new System.NotImplementedException(); }
        public virtual IL3ServiceScenarioCreator GetL3ScenarioCreator()  { throw new System.NotImplementedException(); }
        public virtual List<IElementNc> GetInvolvedNodesWithServiceEndPoints()  { throw new System.NotImplementedException(); }
        public virtual List<ILoadableElementNC> GetInvolvedModulesToLoad()  { throw new System.NotImplementedException(); }
        public virtual List<IElementNc> GetAllInvolvedElementsToLoad()  { throw new System.NotImplementedException(); }
        public virtual void AddChildService(IService service)  { throw new System.NotImplementedException(); }
        public virtual IService ParentService { get { throw new System.NotImplementedException(); } }
        public virtual IEnumerable<IService> ChildServices { get { throw new System.NotImplementedException(); } }
        public virtual bool IsChildService { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
        public virtual bool IsParentService { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
        public virtual bool IsLocalService { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
        public virtual Dictionary<INCPort, BandwidthProfile> PortAcBandwidthsWithOverhead { get { throw new System.NotImplementedException(); } }
        public virtual Guid ParentServiceGuid { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
        public virtual void RemoveChildService(IService service)  { throw new System.NotImplementedException(); }
        public virtual bool IsValidService(ref MethodResult result)  { throw new System.NotImplementedException(); }
        public virtual bool CountsForMaxAmountOfServicesPerConnections()  { throw new System.NotImplementedException(); }
        public virtual bool CountsForSharedResourcePseudowire()  { throw new System.NotImplementedException(); }
        public virtual bool CountsForSharedResourcePwEnet()  { throw new System.NotImplementedException(); }
        public virtual bool CountsForMaxAmountOfServicesPerElement(ILoadableElementNC element)  { throw new System.NotImplementedException(); }
        public virtual bool CanModify(IServiceWizardDataHandler wizardDataHandler, ref MethodResult result)  { throw new System.NotImplementedException(); }
    }
}
