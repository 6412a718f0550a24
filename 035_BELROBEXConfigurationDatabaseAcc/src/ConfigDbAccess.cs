namespace BELROBEX.ConfigurationDatabaseAccess
{
    using BELROBEX.Common;
    using BELROBEX.Common.ExtensionMethods;
    using BELROBEX.Common.FileRepository;
    using Devart.Data;
    using Devart.Data.Linq;
    using Devart.Data.Linq.Mapping;
    using BELROBEX.Common.Globals;
    using BELROBEX.Common.Modeling;
    using Quavanex.Linq;
    using BELROBEX.Common.NetworkDataCache;
using BELROBEX.Common.Monitoring;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Linq;


    public partial class ConfigDbAccess : IConfigDbAccess, IDisposable
    {
        #region Compiled Queries

        /// <summary>
        /// Compiled once per process and shared by all instances; every call must pass a live
        /// context, since the delegate holds none.
        /// </summary>
        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Component_Setting>> compiledGetAllComponentSetting = CompiledQuery.Compile((ConfigDatabaseDataContext context, int componentId)
            => (from compSetting in context.Belrobex_Component_Settings
                where compSetting.Lnk_Belrobex_Components == componentId
                select compSetting));

        /// <summary>
        /// Matches on both component and key; InsertBelrobexComponentSetting relies on it to decide
        /// between insert and update.
        /// </summary>
        static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Component_Setting>> compiledGetComponentSettingByComponentAndKey = CompiledQuery.Compile((ConfigDatabaseDataContext context, int componentId, string key)
            => (from compSetting in context.Belrobex_Component_Settings
                where compSetting.Comp_Setting_Key == key && compSetting.Lnk_Belrobex_Components == componentId
                select compSetting));


        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Accessexternallan>> compiledAccessExtLanById = CompiledQuery.Compile((ConfigDatabaseDataContext context, int id) => from accesExtLan in context.Belrobex_Accessexternallans where accesExtLan.AccessExtLan_Id == id select accesExtLan);
        static Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Accessexternallan>> compiledGetAllAccessExtLans = CompiledQuery.Compile((ConfigDatabaseDataContext context) => from accessExtLans in context.Belrobex_Accessexternallans select accessExtLans);
        static Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Masterbootdaemon>> compiledGetAllMasterBootDaemons = CompiledQuery.Compile((ConfigDatabaseDataContext context) => from masterBootDaemon in context.Belrobex_Masterbootdaemons select masterBootDaemon);

        static Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Measurement>> compiledGetMeasurements = CompiledQuery.Compile((ConfigDatabaseDataContext context) => from meas in context.Belrobex_Measurements select meas);
        static Func<ConfigDatabaseDataContext, long, IQueryable<Belrobex_Measurement>> compiledGetMeasurementById = CompiledQuery.Compile((ConfigDatabaseDataContext context, long id) => from jmsm in context.Belrobex_Measurements where jmsm.Measurement_Id == id select jmsm);
        static Func<ConfigDatabaseDataContext, long, IQueryable<Belrobex_Measurement_Result>> compiledGetMeasurementResultsForMeasurement = CompiledQuery.Compile((ConfigDatabaseDataContext context, long id) => from jmsmr in context.Belrobex_Measurement_Results
                                                                                                                                                                                                                where jmsmr.Lnk_Belrobex_Measurement_Id == id
                                                                                                                                                                                                                select jmsmr);
        static Func<ConfigDatabaseDataContext, long, IQueryable<Belrobex_Measurement_Result>> compiledGetMeasurementResultById = CompiledQuery.Compile((ConfigDatabaseDataContext context, long id) => from jmsmr in context.Belrobex_Measurement_Results
                                                                                                                                                                                                          where jmsmr.Measurement_Result_Id == id
                                                                                                                                                                                                          select jmsmr);
        static Func<ConfigDatabaseDataContext, long, IQueryable<Belrobex_Measurement_Linked_Element>> compiledGetMeasurementLinkedElementById = CompiledQuery.Compile((ConfigDatabaseDataContext context, long id) => from jmsml in context.Belrobex_Measurement_Linked_Elements
                                                                                                                                                                                                                                    where jmsml.Linked_Element_Id == id
                                                                                                                                                                                                                                    select jmsml);
        static Func<ConfigDatabaseDataContext, long, IQueryable<Belrobex_Measurement_Linked_Element>> compiledGetMeasurementLinkedElementByLnkMeasurement = CompiledQuery.Compile((ConfigDatabaseDataContext context, long id) => from jmsml in context.Belrobex_Measurement_Linked_Elements
                                                                                                                                                                                                                              where jmsml.Lnk_Belrobex_Measurement_Id == id
                                                                                                                                                                                                                              select jmsml);


        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Service_Type>> compiledGetServiceTypeById = CompiledQuery.Compile((ConfigDatabaseDataContext context, int id) => from service in context.Belrobex_Service_Types where service.Service_Type_Id == id select service);
        static Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Service_Type>> compiledGetServiceTypes = CompiledQuery.Compile((ConfigDatabaseDataContext context) => from services in context.Belrobex_Service_Types select services);
        static Func<ConfigDatabaseDataContext, string, IQueryable<Belrobex_Service_Type>> compiledGetServiceByServiceDescr = CompiledQuery.Compile((ConfigDatabaseDataContext context, string serviceDescr) => from service in context.Belrobex_Service_Types where service.Service_Type_Descr == serviceDescr select service);


        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Gui_View>> compiledGetGuiViewById = CompiledQuery.Compile((ConfigDatabaseDataContext context, int id) => from guiView in context.Belrobex_Gui_Views where guiView.GuiView_Id == id select guiView);
        static Func<ConfigDatabaseDataContext, string, IQueryable<Belrobex_Gui_View>> compiledGetGuiViewByName = CompiledQuery.Compile((ConfigDatabaseDataContext context, string id) => from guiView in context.Belrobex_Gui_Views where guiView.GuiView_Name == id select guiView);
        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Gui_Viewnode>> compiledGetGuiViewNodesByGuiViewId = CompiledQuery.Compile((ConfigDatabaseDataContext context, int id) => from guiViewnode in context.Belrobex_Gui_Viewnodes where guiViewnode.Lnk_GuiView_Id == id select guiViewnode);
        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Gui_Viewgroup>> compiledGetGuiViewGroupsByGuiViewId = CompiledQuery.Compile((ConfigDatabaseDataContext context, int id) => from guiViewGroup in context.Belrobex_Gui_Viewgroups where guiViewGroup.Lnk_GuiView_Id == id select guiViewGroup);
        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Gui_Viewlink>> compiledGetGuiViewLinksByGuiViewId = CompiledQuery.Compile((ConfigDatabaseDataContext context, int id) => from guiViewlink in context.Belrobex_Gui_Viewlinks where guiViewlink.Lnk_GuiView_Id == id select guiViewlink);
        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Gui_Viewlinkbend>> compiledGetGuiViewLinkBendByGuiViewLinkId = CompiledQuery.Compile((ConfigDatabaseDataContext context, int id) => from guiViewlinkBend in context.Belrobex_Gui_Viewlinkbends where guiViewlinkBend.Lnk_GuiView_Link_Id == id select guiViewlinkBend);
        static Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Gui_View>> compiledGetAllGuiViews = CompiledQuery.Compile((ConfigDatabaseDataContext context) => from guiview in context.Belrobex_Gui_Views select guiview);

        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Lsp>> compiledGetLSPById = CompiledQuery.Compile((ConfigDatabaseDataContext context, int id) => from lsp in context.Belrobex_Lsps where lsp.Lsp_Id == id select lsp);

        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Servicedependantproperty>> compiledServiceDependantPropertyById =
            CompiledQuery.Compile((ConfigDatabaseDataContext context, int id) => from serviceDependantProperty in context.Belrobex_Servicedependantproperties where serviceDependantProperty.Servicedependantprop_Id == id select serviceDependantProperty);
        static Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Servicedependantproperty>> compiledGetAllServiceDependantProperties =
            CompiledQuery.Compile((ConfigDatabaseDataContext context) => from serviceDependantProperies in context.Belrobex_Servicedependantproperties select serviceDependantProperies);

        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Extlantermination>> compiledExternalLanTerminationById = CompiledQuery.Compile((ConfigDatabaseDataContext context, int id) => from extLanTermination in context.Belrobex_Extlanterminations where extLanTermination.ExtLan_Termination_Id == id select extLanTermination);
        static Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Extlantermination>> compiledGetAllExternalLanTerminations = CompiledQuery.Compile((ConfigDatabaseDataContext context) => from extLanTerminations in context.Belrobex_Extlanterminations select extLanTerminations);

        static Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Daemon>> compiledGetAllDaemons = CompiledQuery.Compile((ConfigDatabaseDataContext context) => from daemon in context.Belrobex_Daemons select daemon);
        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Daemon>> compiledGetAllDaemonsByMasterBootDaemonId = CompiledQuery.Compile((ConfigDatabaseDataContext context, int id) => from daemon in context.Belrobex_Daemons where daemon.Lnk_Masterbootdaemon_Id == id select daemon);

        static Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Feature_Toggle>> compiledGetAllFeatureToggles = CompiledQuery.Compile((ConfigDatabaseDataContext context) => from ft in context.Belrobex_Feature_Toggles select ft);

        static Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Networkelement_Addresstype>> compiledGetAllNetworkElementAddressTypes = CompiledQuery.Compile((ConfigDatabaseDataContext context) => from ippr in context.Belrobex_Networkelement_Addresstypes select ippr);
        static Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Networkelement_Type>> compiledGetAllNetworkElementTypes = CompiledQuery.Compile((ConfigDatabaseDataContext context) => from nt in context.Belrobex_Networkelement_Types select nt);
        static Func<ConfigDatabaseDataContext, String, IQueryable<Belrobex_Networkelement_Type>> compiledGetAllNetworkElementTypesbyAddressType = CompiledQuery.Compile((ConfigDatabaseDataContext context, String addressType) => from nt in context.Belrobex_Networkelement_Types where nt.Networkelement_Addresstype  == addressType select nt);

        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Networkelement>> compiledGetNetworkElementById = CompiledQuery.Compile((ConfigDatabaseDataContext context, int id) => from nwe in context.Belrobex_Networkelements where nwe.Network_Element_Id == id select nwe);
        static Func<ConfigDatabaseDataContext, String, IQueryable<Belrobex_Networkelement_Type>> compiledGetNetworkElementTypeByDescription = CompiledQuery.Compile((ConfigDatabaseDataContext context, String networkElementDescription) => from nwet in context.Belrobex_Networkelement_Types where nwet.Network_Element_Type_Description == networkElementDescription select nwet);
        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Networkelement>> compiledGetNetworkElementsByLnkBelrobexNetworkElement = CompiledQuery.Compile((ConfigDatabaseDataContext context, int id) => from nwe in context.Belrobex_Networkelements where nwe.Lnk_Network_Element == id select nwe);

        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Report>> compiledGetReportById = CompiledQuery.Compile((ConfigDatabaseDataContext context, int id) => from omsereport in context.Belrobex_Reports where omsereport.Report_Id == id select omsereport);
        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Lt_Reports_Link>> compiledGetReportLinksByReportById = CompiledQuery.Compile((ConfigDatabaseDataContext context, int id) => from reportlnk in context.Belrobex_Lt_Reports_Links where reportlnk.Lnk_Belrobex_Report_Id == id select reportlnk);
        static Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Report>> compiledGetReports = CompiledQuery.Compile((ConfigDatabaseDataContext context) => from omsereports in context.Belrobex_Reports select omsereports);

        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Schedule>> compiledGetScheduleById = CompiledQuery.Compile((ConfigDatabaseDataContext context, int id) => from sched in context.Belrobex_Schedules where sched.Schedule_Id == id select sched);
        static Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Schedule>> compiledGetSchedules = CompiledQuery.Compile((ConfigDatabaseDataContext context) => from sched in context.Belrobex_Schedules select sched);

        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Scheduleaction>> compiledGetScheduledActionById = CompiledQuery.Compile((ConfigDatabaseDataContext context, int id) => from sa in context.Belrobex_Scheduleactions where sa.Scheduleaction_Id == id select sa);
        static Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Scheduleaction>> compiledGetScheduledActions = CompiledQuery.Compile((ConfigDatabaseDataContext context) => from sa in context.Belrobex_Scheduleactions select sa);

        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_License>> compiledGetLicenseById = CompiledQuery.Compile((ConfigDatabaseDataContext context, int id) => from license in context.Belrobex_Licenses where license.License_Id == id select license);
        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_License>> compiledGetLicenseByNetworkId = CompiledQuery.Compile((ConfigDatabaseDataContext context, int id) => from license in context.Belrobex_Licenses where license.Lnk_Node_Element == id select license);
        static Func<ConfigDatabaseDataContext, IQueryable<Belrobex_License>> compiledGetLicenses = CompiledQuery.Compile((ConfigDatabaseDataContext context) => from license in context.Belrobex_Licenses select license);

        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Protocol_Type>> compiledGetProtocolTypeById = CompiledQuery.Compile((ConfigDatabaseDataContext context, int id) => from protocolType in context.Belrobex_Protocol_Types where protocolType.Protocol_Type_Id == id select protocolType);
        static Func<ConfigDatabaseDataContext, String, IQueryable<Belrobex_Protocol_Type>> compiledGetProtPropByProtDescr = CompiledQuery.Compile((ConfigDatabaseDataContext context, String protocolDescr) => from propProt in context.Belrobex_Protocol_Types where propProt.Protocol_Type_Descr == protocolDescr select propProt);
        static Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Protocol_Type>> compiledGetProtocolTypes = CompiledQuery.Compile((ConfigDatabaseDataContext context) => from protocolTypes in context.Belrobex_Protocol_Types select protocolTypes);


        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Protocol_Property_Container>> compiledGetProtPropContById = CompiledQuery.Compile((ConfigDatabaseDataContext context, int id) => from protPropCon in context.Belrobex_Protocol_Property_Containers where protPropCon.Protocol_Prop_Container_Id == id select protPropCon);
        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Lt_Protocol_Prop_Containers_Protocol>> compiledGetAllPropertyPropContainersForProtocol = CompiledQuery.Compile((ConfigDatabaseDataContext context, int id) => from protPropContProt in context.Belrobex_Lt_Protocol_Prop_Containers_Protocols where protPropContProt.Lnk_Belrobex_Protocol == id select protPropContProt);
        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Protocol_Property_Container>> compiledGetAllProtocolPropertyContainersForProtocol = CompiledQuery.Compile((ConfigDatabaseDataContext context, int id) => from protPropContProt in context.Belrobex_Protocol_Property_Containers where protPropContProt.Lnk_Belrobex_Protocol == id select protPropContProt);
        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Lt_Protocol_Prop_Containers_Protocol>> compiledGetAllPropertyPropContainersForProtocolPropContainer = CompiledQuery.Compile((ConfigDatabaseDataContext context, int id) => from protPropContProt in context.Belrobex_Lt_Protocol_Prop_Containers_Protocols where protPropContProt.Lnk_Belrobex_ProtocolPropertyContainer == id select protPropContProt);
        /// <summary>
        /// Both link columns must match, so this finds the link row for one container on one
        /// protocol.
        /// </summary>
        static Func<ConfigDatabaseDataContext, int, int, IQueryable<Belrobex_Lt_Protocol_Prop_Containers_Protocol>> compiledGetAllPropertyPropContainersForProtocolPropContainerAndProtocol = CompiledQuery.Compile((ConfigDatabaseDataContext context, int propConId, int protocolId) => from protPropContProt in context.Belrobex_Lt_Protocol_Prop_Containers_Protocols where protPropContProt.Lnk_Belrobex_ProtocolPropertyContainer == propConId && protPropContProt.Lnk_Belrobex_Protocol == protocolId select protPropContProt);

        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Protocol>> compiledGetProtocolById = CompiledQuery.Compile((ConfigDatabaseDataContext context, int id) => from protocol in context.Belrobex_Protocols where protocol.Protocol_Id == id select protocol);
        static Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Protocol>> compiledGetProtocols = CompiledQuery.Compile((ConfigDatabaseDataContext context) => from protocols in context.Belrobex_Protocols select protocols);


        /// <summary>
        /// Filters on the container link only, returning every protocol entry that uses the given
        /// container.
        /// </summary>
        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Lt_Protocol_Prop_Containers_Protocol>> compiledGetPpcEntriesInBelrobex_Lt_Protocol_Prop_Containers_Protocols = CompiledQuery.Compile((ConfigDatabaseDataContext context, int id) => from entries in context.Belrobex_Lt_Protocol_Prop_Containers_Protocols where entries.Lnk_Belrobex_ProtocolPropertyContainer == id select entries);
        #endregion
        #region SettingKeywords for GetSetting

        public const string StubSNMP = "StubSNMP";
        public const string StubDDMib = "StubDDMib";
        public const string AutoReconnect = "AutoReconnect";
        public const string EMLockTimeout = "EMLockTimeout";
        public const string L3VirtualPortMax = "L3VirtualPortMax";
        public const string SNMPSocketTimeout = "SNMPSocketTimeout";
        public const string NumberOfSendRetries = "NumberOfSendRetries";
        public const string SNMPSendInterval = "SNMPSendInterval";
        public const string ConsistencyPoll = "ConsistencyPoll";
        public const string PingInterval = "PingInterval";
        public const string CycleInterval = "CycleInterval";
        public const string MaxNumberOfPollerThreads = "MaxNumberOfPollerThreads";
        public const string PollerThreadsRearrangeThreshold = "PollerThreadsRearrangeThreshold";
        public const string MaxNumberOfRetryPollerThreads = "MaxNumberOfRetryPollerThreads";
        public const string PollerThreadsRearrangeRetryThreshold = "PollerThreadsRearrangeRetryThreshold";
        public const string GenericDeviceTrapReceiveDelayBeforeAction = "GenericDeviceTrapReceiveDelayBeforeAction";
        public const string System_OID = "System_OID";
        public const string DDmib_OID = "DDmib_OID";
        public const string Holding_OID = "Holding_OID";
        public const string RebootDelay = "RebootDelay";
        public const string OPSCommandHandlerTimeout = "OPSCommandHandlerTimeout";
        public const string LoadAllPropertiesToNetwork = "LoadAllPropertiesToNetwork";
        public const string RoutedDcnEnabled = "RoutedDcnEnabled";
        public const string ServerPingInterval = "ServerPingInterval";
        public const string ServerPingIntervalMultiplier = "ServerPingIntervalMultiplier";
        public const string MaxBootDaemonFails = "MaxBootDaemonFails";
        public const string NCLockTimeout = "NCLockTimeout";
        public const string NCAlwaysTraceDDMib = "NCAlwaysTraceDDMib";
        public const string MplsLabelRangeMin = "MplsLabelRangeMin";
        public const string MplsLabelRangeMax = "MplsLabelRangeMax";
        public const string NCBfdSessionInterval = "NCBfdSessionInterval";
        public const string UseBfdOffload = "UseBfdOffload";
        public const string LoadExpMapIdToPriorityMap = "LoadExpMapIdToPriorityMap";
        /// <summary>
        /// Holds the same key text as UseBfdOffload, so both names read and write the same setting
        /// row.
        /// </summary>
        public const string PropnameUseBfdOffload = "UseBfdOffload";
        public const string LoadAcPolicing = "LoadAcPolicing";
        public const string LoadWanPolicing = "LoadWanPolicing";
        public const string LoadWanShaping = "LoadWanShaping";
        public const string Use28PortMapping = "Use28PortMapping";
        public const string StartPseudowireFrom1 = "StartPseudowireFrom1";
        public const string MaxServicePriority = "MaxServicePriority";
        public const string ServiceVlanIndexMin = "ServiceVlanIndexMin";
        public const string ServiceVlanIndexMax = "ServiceVlanIndexMax";
        public const string CrmiMin = "CrmiMin";
        public const string CrmiMax = "CrmiMax";
        public const string MaxMRPInstancesPerNode = "MaxMRPInstancesPerNode";
        public const string MaxRGERPInstancesPerNode = "MaxRGERPInstancesPerNode";
        public const string MaxWanLinksPerNode = "MaxWanLinksPerNode";
        public const string CacheTimeoutSeconds = "CacheTimeoutSeconds";
        public const string DefaultETreeRootVlanId = "DefaultETreeRootVlanId";
        public const string DefaultETreeLeafVlanId = "DefaultETreeLeafVlanId";
        public const string MaxNodesRing = "MaxNodesRing";
        public const string MaxNumSubringsPerLogicalRing = "MaxNumSubringsPerLogicalRing";
        public const string SubringMaxLevelsDeep = "SubringMaxLevelsDeep";
        public const string ErpsRingConfigPeriodicTime = "ErpsRingConfigPeriodicTime";
        public const string MstpMaxInstancesPerL3Card = "MstpMaxInstancesPerL3Card";
        public const string MstpMaxInstancesPerL2Card = "MstpMaxInstancesPerL2Card";
        public const string MaxNumberVRRPInstancesPerL3Card = "MaxNumberVRRPInstancesPerL3Card";
        public const string MaxNumberVRRPInstancesPerVRF = "MaxNumberVRRPInstancesPerVRF";
        public const string MaxNumberVRFsPerL3Card = "MaxNumberVRFsPerL3Card";
        public const string MaxNumberVRFInterfacesPerL3Card = "MaxNumberVRFInterfacesPerL3Card";
        public const string MaxNumberStaticRoutingRulesPerVRF = "MaxNumberStaticRoutingRulesPerVRF";
        public const string MaxNumberOfSimultaneousPortMirroringSessions = "MaxNumberOfSimultaneousPortMirroringSessions";
        public const string MaxNumberOSPFAreasPerL3Card = "MaxNumberOSPFAreasPerL3Card";
        public const string MaxNumberOSPFInterfacesPerVRF = "MaxNumberOSPFInterfacesPerVRF";
        public const string MaxNumberServicesPerL3Card = "MaxNumberServicesPerL3Card";
        public const string MaxNumberServicesPerNode = "MaxNumberServicesPerNode";
        public const string MaxNumberServicesPerConnection = "MaxNumberServicesPerConnection";
        public const string TimeoutBetweenMstpLoads = "TimeoutBetweenMstpLoads";
        public const string IgmpSnoopingMaxNumberOfProtocols = "IgmpSnoopingMaxNumberOfProtocols";
        public const string MaxNumberIGMPInstancesPerL3Card = "MaxNumberIGMPInstancesPerL3Card";
        public const string MaxMacAclRulesPerL3Card = "MaxMacAclRulesPerL3Card";
        public const string MaxIPAclRulesPerL3Card = "MaxIPAclRulesPerL3Card";
        public const string MinBfdIntervalsForHqosPrio = "MinBfdIntervalsForHqosPrio";
        public const string AllowRingProtectionServiceWithMoreThanTwoPorts = "AllowRingProtectionServiceWithMoreThanTwoPorts";
        public const string MinVrfId9L3AL = "MinVrfId9L3AL";
        public const string MaxMeasurementsPerNode = "MaxMeasurementsPerNode";
        public const string MaxNumberGroups = "MaxNumberGroups";
        public const string MaxNumberGroupDescendants = "MaxNumberGroupDescendants";
        public const string MaxGroupDepth = "MaxGroupDepth";
        public const string FtpUsername = "FtpUsername";
        public const string FtpPassword = "FtpPassword";
        public const string FtpRootDirectory = "FtpRootDirectory";
        public const string FtpPortFtp = "FtpPortFtp";
        public const string FtpPortSftp = "FtpPortSftp";
        public const string FtpMaxTransferRate = "FtpMaxTransferRate";
        public const string FtpMaxConcurrentDownloads = "FtpMaxConcurrentDownloads";
        public const string IMLockTimeout = "IMLockTimeout";
        public const string IMSNMPSocketTimeout = "IMSNMPSocketTimeout";
        public const string IMNodeTablePollInterval = "IMNodeTablePollInterval";
        public const string IMNumberOfSendRetries = "IMNumberOfSendRetries";
        public const string IMSNMPSendInterval = "IMSNMPSendInterval";
        public const string EntryPointPollInterval = "EntryPointPollInterval";
        public const string IMPingInterval = "IMPingInterval";
        public const string IMVersionUpdateInterval = "IMVersionUpdateInterval";
        public const string IMUpgradeProgressInterval = "IMUpgradeProgressInterval";
        public const string DcnReconfigurationTimeout = "DcnReconfigurationTimeout";
        public const string FtpDirectoryFirmwareImages = "FtpDirectoryFirmwareImages";
        public const string CommitNodeDelay = "CommitNodeDelay";
        public const string CommitDefaultDelay = "CommitDefaultDelay";
        public const string NodeDisappearedTimeout = "NodeDisappearedTimeout";
        public const string AutoAcknowledge = "AutoAcknowledge";
        public const string WriteAlarmLog = "WriteAlarmLog";
        public const string NoAlarmTimeout = "NoAlarmTimeout";
        public const string CheckNoAlarmTimeout = "CheckNoAlarmTimeout";
        public const string AMLockTimeout = "AMLockTimeout";
        public const string CheckSysLog = "CheckSysLog";
        public const string ShowSysLog = "ShowSysLog";
        public const string WriteEventLog = "WriteEventLog";
        public const string LogLockTimeout = "LogLockTimeout";
        public const string CacheDecreaseStep = "CacheDecreaseStep";
        public const string CacheSize = "CacheSize";

        #endregion SettingKeywords for GetSetting

        /// <summary>
        /// Static flag shared by all instances of the class.
        /// </summary>
        private static bool isMeasuredModelSerializing = false;

        static Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Component>> compiledGetAllComponents = CompiledQuery.Compile((ConfigDatabaseDataContext context) => from component in context.Belrobex_Components select component);

        static readonly Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Connection>> compiledGetConnectionById = CompiledQuery.Compile((ConfigDatabaseDataContext context, int connectionId)
            => from connections in context.Belrobex_Connections
               where connections.Connection_Id == connectionId
               select connections);

        static readonly Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Connection>> compiledGetAllConnections = CompiledQuery.Compile((ConfigDatabaseDataContext context)
            => from connections in context.Belrobex_Connections select connections);

        /// <summary>
        /// Instance context field; the methods shown resolve a context through GetDatabaseContext
        /// and shadow this field with a local of the same name.
        /// </summary>
        ConfigDatabaseDataContext context;
        /// <summary>
        /// Static and shared by all instances, keyed by an int, so access from several threads
        /// would need outside locking.
        /// </summary>
        private static Dictionary<int, ConfigDatabaseDataContext> transactionContexts = new Dictionary<int, ConfigDatabaseDataContext>();
        private static int count = 0;   


        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Vlan>> compiledVlanById = CompiledQuery.Compile((ConfigDatabaseDataContext context, int vlanId)
            => from vlans in context.Belrobex_Vlans
               where vlans.Vlan_Id == vlanId
               select vlans);

        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Vlan>> compiledGetVlanByLnkBelrobexService = CompiledQuery.Compile((ConfigDatabaseDataContext context, int serviceId)
            => from vlans in context.Belrobex_Vlans
               where vlans.Lnk_Belrobex_Service == serviceId
               select vlans);

        static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Vlan>> compiledGetVlanByLnkBelrobexNode = CompiledQuery.Compile((ConfigDatabaseDataContext context, int networkElementId)
            => from vlans in context.Belrobex_Vlans
               where vlans.Lnk_Belrobex_Node == networkElementId
               select vlans);

        static Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Vlan>> compiledGetAllVlans = CompiledQuery.Compile((ConfigDatabaseDataContext context)
            => from vlans in context.Belrobex_Vlans select vlans);

        #region Component Settings

        /// <summary>
        /// Inserts a new component setting into the database table.
        /// </summary>
        /// <param name="contextId">
        /// Context Id to use (obtained from QuavanexEnvironment)
        /// </param>
        /// <param name="compSetting">
        /// Component setting to insert
        /// </param>
        /// <param name="result">
        /// The method's validation result. Indicates errors, exceptions, etc.
        /// </param>
        /// <returns>Component setting id</returns>
        public Int32 InsertBelrobexComponentSetting(Int32 contextId, Belrobex_Component_Setting compSetting, ref MethodResult result)
        {
            // Logged before any work so the call shows up in the trace even when it fails.
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "InsertBelrobexComponentSetting");

            Stopwatch stopWatch = Stopwatch.StartNew();

            try
            {
                // The context is resolved from contextId; when it cannot be had, result is marked
                // failed or the context is null and nothing is written.
                ConfigDatabaseDataContext context = this.GetDatabaseContext(contextId, ref result);

                if (result.Success && context != null)
                {
                    // Looks for an existing row with the same component and key first, so calling
                    // this twice for one key updates the value instead of adding a second row.
                    List<Belrobex_Component_Setting> compSettings = compiledGetComponentSettingByComponentAndKey(context, compSetting.Lnk_Belrobex_Components, compSetting.Comp_Setting_Key).ToList();

                    // No match means a new row; its identity id is written back into compSetting
                    // by SubmitChanges and returned.
                    if (compSettings.Count == 0)
                    {
                        context.Belrobex_Component_Settings.InsertOnSubmit(compSetting);
                    }
                    else
                    {
                        // Only the value is copied onto the stored row; the passed compSetting
                        // stays detached, so on this path its Comp_Setting_Id is not filled in by
                        // SubmitChanges and the id returned below is whatever the caller set on
                        // it.
                        compSettings[0].Comp_Setting_Value = compSetting.Comp_Setting_Value;
                    }

                    // One submit covers both branches, so the insert or the value change reaches
                    // the database only here; a failure throws into the catch and the method
                    // returns -1.
                    context.SubmitChanges();

                    stopWatch.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: InsertBelrobexComponentSetting: time in method: {0} ms", stopWatch.ElapsedMilliseconds);
                    return compSetting.Comp_Setting_Id;
                }

                stopWatch.Stop();
                // -1 means no context was available; callers must check result as well, since -1
                // is also returned after an exception.
                return -1;
            }
            catch (Exception e)
            {
                stopWatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertBelrobexComponentSetting", e.Message));
                // The inner exception is appended because provider errors often carry the useful
                // detail there; an empty string is used when there is none.
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertBelrobexComponentSetting : {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return -1;
            }
        }

        /// <summary>
        /// Retrieves the component setting that owns the specified key and has the specified component reference
        /// </summary>
        /// <param name="contextId">
        /// Context Id to use (obtained from QuavanexEnvironment)
        /// </param>
        /// <param name="componentId">
        /// Foreign key to the component
        /// </param>
        /// <param name="key">
        /// Property name
        /// </param>
        /// <param name="result">
        /// The method's validation result. Indicates errors, exceptions, etc.
        /// </param>
        /// <returns>
        /// An Belrobex_Component_Setting
        /// </returns>
        public Belrobex_Component_Setting GetBelrobexComponentSetting(Int32 contextId, Int32 componentId, String key, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetBelrobexComponentSetting");
            Stopwatch stopWatch = Stopwatch.StartNew();

            try
            {
                // Reads from the cached copy of the table, not through a context, so a value just
                // written by another context shows up only once the cache holds it.
                List<Belrobex_Component_Setting> compSetting = CacheManager.GetTableFromCache<Belrobex_Component_Setting>(contextId, ref result).Where(i => i.Comp_Setting_Key == key && i.Lnk_Belrobex_Components == componentId).ToList<Belrobex_Component_Setting>();

                // When several rows match the same component and key, the first one in cache order
                // wins.
                if (compSetting.Count != 0)
                {
                    stopWatch.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetBelrobexComponentSetting: time in method: {0} ms", stopWatch.ElapsedMilliseconds);
                    return compSetting[0];
                }

                stopWatch.Stop();
                // A missing key is reported as SETTING_NOT_FOUND in result and null is returned,
                // so callers that only test the return value for null still see the miss.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.DBNotFound));
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetBelrobexComponentSetting for key {0} not found", key);
                return null;
            }
            catch (Exception e)
            {
                stopWatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetBelrobexComponentSetting", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetBelrobexComponentSetting : {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return null;
            }
        }

        /// <summary>
        /// Deletes a single component setting
        /// </summary>
        /// <param name="contextId">
        /// Context Id to use (obtained from QuavanexEnvironment)
        /// </param>
        /// <param name="componentId">
        /// Foreign key to the component
        /// </param>
        /// <param name="key">
        /// Component setting key
        /// </param>
        /// <param name="result">
        /// The method's validation result. Indicates errors, exceptions, etc.
        /// </param>
        public void DeleteComponentSetting(Int32 contextId, Int32 componentId, String key, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "DeleteComponentSetting");
            Stopwatch stopWatch = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext context = this.GetDatabaseContext(contextId, ref result);

                if (result.Success && context != null)
                {
                    // Every row matching the component and key is marked, so duplicate rows for
                    // one key are all removed; with no match the submit below has nothing to do.
                    foreach (Belrobex_Component_Setting compSetting in context.Belrobex_Component_Settings.Where(compt => compt.Lnk_Belrobex_Components == componentId && compt.Comp_Setting_Key == key))
                    {
                        context.Belrobex_Component_Settings.DeleteOnSubmit(compSetting);
                    }

                    // The deletes take effect only at this submit; an exception here leaves the
                    // rows in place and is reported through result.
                    context.SubmitChanges();
                    stopWatch.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: DeleteComponentSetting: time in method: {0} ms", stopWatch.ElapsedMilliseconds);
                }
            }
            catch (Exception e)
            {
                stopWatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "DeleteComponentSetting", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteComponentSetting : {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Retrieves all the component settings that reference the specified component
        /// </summary>
        /// <param name="contextId">
        /// Context Id to use (obtained from QuavanexEnvironment)
        /// </param>
        /// <param name="componentId">
        /// Foreign key to the component
        /// </param>
        /// <param name="result">
        /// The method's validation result. Indicates errors, exceptions, etc.
        /// </param>
        /// <returns>
        /// A list of Belrobex_Component_Setting
        /// </returns>
        public List<Belrobex_Component_Setting> GetAllComponentSettings(Int32 contextId, Int32 componentId, ref MethodResult result)
        {
            Stopwatch stopWatch = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext context = this.GetDatabaseContext(contextId, ref result);

                if (result.Success && context != null)
                {
                    // Returns an empty list when the component has no settings; null is returned
                    // only when no context was available or an exception occurred.
                    List<Belrobex_Component_Setting> compSettings = compiledGetAllComponentSetting(context, componentId).ToList<Belrobex_Component_Setting>();
                    stopWatch.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetAllComponentSettings: time in method: {0} ms", stopWatch.ElapsedMilliseconds);
                    return compSettings;
                }

                stopWatch.Stop();
                return null;
            }
            catch (Exception e)
            {
                stopWatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetAllComponentSettings", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAllComponentSettings : {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return null;
            }
        }
        /// <summary>
        /// Deletes all the component settings that reference the specified component
        /// </summary>
        /// <param name="contextId">
        /// Context Id to use (obtained from QuavanexEnvironment)
        /// </param>
        /// <param name="componentId">
        /// Foreign key to the component
        /// </param>
        /// <param name="result">
        /// The method's validation result. Indicates errors, exceptions, etc.
        /// </param>
        public void DeleteAllComponentSettings(Int32 contextId, Int32 componentId, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "DeleteAllComponentSettings");
            Stopwatch stopWatch = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext context = this.GetDatabaseContext(contextId, ref result);

                if (result.Success && context != null)
                {
                    // All settings of the component are marked for deletion and removed in one
                    // submit; a component with no settings is not an error.
                    foreach (Belrobex_Component_Setting compSetting in context.Belrobex_Component_Settings.Where(compt => compt.Lnk_Belrobex_Components == componentId))
                    {
                        context.Belrobex_Component_Settings.DeleteOnSubmit(compSetting);
                    }

                    context.SubmitChanges();
                    stopWatch.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: DeleteAllComponentSettings: time in method: {0} ms", stopWatch.ElapsedMilliseconds);
                }
            }
            catch (Exception e)
            {
                stopWatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "DeleteAllComponentSettings", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteAllComponentSettings : {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Reads a setting from the database table Component_Settings
        /// If the setting is not found in the database, the given defaultValue is returned
        /// </summary>
        /// <typeparam name="T">
        /// The type of the value.
        /// </typeparam>
        /// <param name="componentId">
        /// Component Id
        /// </param>
        /// <param name="settingName">
        /// Name of the setting
        /// </param>
        /// <param name="defaultValue">
        /// Default value
        /// </param>
        /// <returns>
        /// The setting read from the Settings table or the default value if it could not be read.
        /// </returns>
        public T ReadDatabaseSetting<T>(int componentId, string settingName, T defaultValue)
        {
            // Starts as the default, so every path that does not finish a conversion returns
            // defaultValue.
            T result = defaultValue;

            try
            {
                MethodResult methodResult = new MethodResult();
                // Context id -1 is passed because the lookup goes to the cache; methodResult is
                // local, so lookup errors never reach the caller and only decide whether the
                // default is kept.
                Belrobex_Component_Setting compSetting = this.GetBelrobexComponentSetting(-1, componentId, settingName, ref methodResult);
                // Success is false when the key is missing, and then defaultValue is returned
                // unchanged.
                if (methodResult.Success)
                {
                    // Enum types need Enum.Parse because Convert.ChangeType cannot turn a string
                    // into an enum; for example the stored text "Warning" becomes that member of
                    // T, and an unknown name throws.
                    if (typeof(T).IsEnum)
                    {
                        result = (T)Enum.Parse(typeof(T), compSetting.Comp_Setting_Value);
                    }
                    else
                    {
                        // Other types are converted from the stored string with
                        // Convert.ChangeType, which uses the current culture; for example "1500"
                        // becomes 1500 when T is int. Text that cannot be converted throws.
                        result = (T)Convert.ChangeType(compSetting.Comp_Setting_Value, typeof(T));
                    }
                }
            }
            catch (Exception e)
            {
                // Any parse or conversion failure is only logged; result still holds defaultValue
                // because it is assigned only after a successful conversion.
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ReadDatabaseSetting : {0}", e.ToString());
            }

            return result;
        }

        #endregion Component Settings
       
        #region AccessExtLan methods

        /// <summary>
        /// Insert the given Access for External Lan into the database
        /// </summary>
        /// <param name="contextId">
        /// Context Id to use (obtained from QuavanexEnvironment)
        /// </param>
        /// <param name="accessExtLan">
        /// A filled Belrobex_Accessexternallan object, with all parameters
        /// </param>
        /// <param name="result">
        /// Out parameters, denotes all validations thrown back from the DB, plus if successful, affected Identity INSERTS
        /// </param>
        /// <returns>Accesnetwork Id</returns>
        public Int32 InsertAccessExtLan(Int32 contextId, Belrobex_Accessexternallan accessExtLan, ref MethodResult result)
        {
            Stopwatch stopWatch = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext context = this.GetDatabaseContext(contextId, ref result);

                if (result.Success && context != null)
                {
                    // The new row is queued on the context resolved for contextId, so it is
                    // written together with any other changes pending on that same context.
                    context.Belrobex_Accessexternallans.InsertOnSubmit(accessExtLan);
                    context.SubmitChanges();
                    stopWatch.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: InsertAccessExtLan: time in method: {0} ms", stopWatch.ElapsedMilliseconds);
                    // AccessExtLan_Id is filled in from the database by SubmitChanges, so it is
                    // read only after the submit.
                    return accessExtLan.AccessExtLan_Id;
                }

                stopWatch.Stop();
                // -1 signals that no context was available; exceptions also return -1, so result
                // tells the two apart.
                return -1;
            }
            catch (Exception e)
            {
                stopWatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertAccessExtLan", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertAccessExtLan : {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return -1;
            }
        }
        #endregion AccessExtLan methods


    }
}
