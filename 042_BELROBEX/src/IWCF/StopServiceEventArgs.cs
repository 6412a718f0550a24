/*
 * Defines numeric enumerations shared across the system: a two-valued truth flag, version
 * validation policies, license types, log event codes, module ids, service modification kinds,
 * load behaviour and the state of long-running WCF calls. Some enums fix every value explicitly
 * while others let values follow member order, which decides whether reordering or inserting
 * members changes the numbers members carry.
 */
using BELROBEX.DomainEvents;
using System.Runtime.Serialization;

namespace BELROBEX.IWCF
{
    /// <summary>
    /// Starts at 1, so default(TruthValueEnum) is 0, which names neither True nor False; an
    /// uninitialized field reads as neither.
    /// </summary>
    public enum TruthValueEnum : int
    {
        True = 1,
        False = 2
    }
}

namespace BELROBEX
{
    /// <summary>
    /// Info and SameTypeSameVersion take 1 and 2 implicitly after Unknown, which is 0 and the
    /// default.
    /// </summary>
    public enum VersionValidationPolicy
    {
        Unknown = 0,
        Info,
        SameTypeSameVersion
    }

    /// <summary>
    /// Every member has an explicit number, so reordering lines changes nothing; 14 is unassigned,
    /// so casting 14 yields an unnamed value. Product families appear in several suffixed
    /// generations plus an unsuffixed member, each with its own number, for example A2210_V1 = 6,
    /// A2210_V2 = 9, A2210_V3 = 17 and A2210 = 30.
    /// </summary>
    public enum LicenseType : int
    {
        None = 0,
        PoE24 = 1,
        PoE48 = 2,
        L3 = 3, 
        MRP = 4,
        MIB2 = 5,
        A2210_V1 = 6,
        A1104_V1 = 7,
        A2206_V1 = 8,
        A2210_V2 = 9,
        A1104_V2 = 10,
        A2206_V2 = 11,
        CSMRedundancy = 12,
        TXCareRedundancy = 13,
        SnmpNorthbound = 15,
        CarIp = 16,
        A2210_V3 = 17,
        A1104_V3 = 18,
        A2206_V3 = 19,
        A2209_V3 = 20,
        GenericDevice = 21,
        EtsDevice_old = 22,
        DorbevoDevice = 23,
        OtnDevice = 24,
        LargeNetworkMonitorFeature = 25,
        ReportingEngine = 26,
        LanguageChinese_V3 = 27,
        LanguageGerman_V3 = 28,
        EtsDevice_V3 = 29,
        A2210 = 30,
        A1104 = 31,
        A2206 = 32,
        A2209 = 33,
        A2215 = 34,
        EtsDevice = 35,
        LanguageChinese = 36,
        LanguageGerman = 37,
        LanguagePolish = 38
    }

    /// <summary>
    /// Stored as long. Only the first five members are numbered; each later one is the previous
    /// value plus one, so inserting or removing a member shifts every code after it. Tracing down:
    /// NCLoadElementSuccess is 5, NoAlarmForQuiteAWhile 43, EMRebootAllIFMs 44, SWRevertFW 115 and
    /// NC_CouldCloudBeModified 128; blank lines do not skip numbers.
    /// </summary>
    public enum LogEventCode : long
    {
        userLoggedIn = 0,
        userLogonFailed = 1,
        userLoggedOut = 2,
        testLogEvent = 3,
        NCStartup = 4,
        NCLoadElementSuccess,
        NCLoadElementFailed,
        NCSaveNodes,
        NCCreateLinkAggregation,
        NCSplitLinkAggregation,
        NCModifyLinkAggregation,
        NCDeleteLinkAggregation,
        NCCreatePortMirroring,
        NCModifyPortMirroring,
        NCDeletePortMirroring,
        NCCreateVirtualLan,
        NCModifyVirtualLan,
        NCDeleteVirtualLan,
        NCCreateExternalLan,
        NCModifyExternalLan,
        NCCanDeleteConnection,
        NCDeleteConnection,
        NCCreateProtocol,
        NCModifyProtocol,
        NCDeleteProtocol,
        EMCreateNode,
        EMDeleteNode,
        NCCreateService,
        NCModifyService,
        NCDeleteService,
        NCCreateTunnel,
        NCModifyTunnel,
        NCDeleteTunnel,
        EMCreateCard,
        EMDeleteCard,
        EMClearNode,
        EMRebootNode,
        EMCreateLoopback,
        EMDeleteLoopback,
        NCCreateLink,
        NCDeleteLink,
        EMRollbackNode,
        SysLog,
        NoAlarmForQuiteAWhile,

        EMRebootAllIFMs,
        EMColdRebootAllIFMs,
        EMActiveCSM,
        EMStandbyCSM,
        EMRebootIFM,
        EMColdRebootIFM,
        SWUpgradeStarted,
        SWUpgradeCommit,
        SWUpgradeReset,
        SWUpgradeAccept,        
        NCConnectNode,
        NCDisconnectNode,
        NCLanWanWizardPortModeChange,
        NCNodeMacLimitFeatureChange,
        NCNodeStickyMacFeatureChange,
        NCSyncEWizardChange,
        NCNTPChanged,
        IMSetDcnExpectedValues,
        ManualEvent,
        userBlocked,
        userDeBlocked,
        userAdded,
        userDeleted,
        usedBlocked,
        userUnblocked,
        userBlockedAction,
        userPasswordChanged,
        unknownUser,
        IMEntryPointCreated,
        IMEntryPointDeleted,
        IMSetAllDcnExpectedValues,
        IMClearAllDcnExpectedValues,
        IMChangeSnmpPasswordAuthenticationAndprivate,
        IMChangeSnmpPasswordAuthentication,
        IMChangeSnmpPasswordPrivate,
        IMSetDcnExpectedValue,
        IMClearDcnExpectedValues,

        /// <summary>
        /// The tunnel protection codes continue the count at 81 through 87.
        /// </summary>
        NCTunnelPtpClear,    
        NCTunnelRingSwitchManual,
        NCTunnelPtpSwitchForced,
        NCTunnelPtpSwitchManualProtection,
        NCTunnelPtpSwitchManualWorking,
        NCTunnelRingClear,  
        NCTunnelRingwitchForced,
        
        IMRemoteNodeAdded,
        IMRemoteNodeRemoved,
        IMBackupLocalDatabase,
        IMRestoreLocalDatabase,
        IMDeleteLocalDatabase,
        IMBackupDatabaseToNetwork,
        IMRestoreDatabaseFromNetwork,
        IMDeleteDatabaseOnNetwork,
        EMSyncEActiveSourceChanged,
        EMSyncETimingQLChanged,
        AlarmServerAlarmChange,
        DBSCreateConfigDatabase,
        DBSDeleteConfigDatabase,
        DBSCreateUserDatabase,
        DBSDeleteUserDatabase,
        DBSBackupLocalDatabase,
        DBSRestoreLocalDatabase,
        DBSDeleteLocalDatabase,
        DBSBackupDatabaseToNetwork,
        DBSRestoreDatabaseFromNetwork,
        DBSDeleteDatabaseOnNetwork,

        NMCreateMeasurement,
        NMDeleteMeasurement,
        NMStartMeasurement,
        NMStopMeasurement,
        MaxConfigUsersReached,
        EMSwitchedoverCSM,

        SWRevertFW,

        /// <summary>
        /// Cut-link-insert-node codes run 116 to 121, and glue-link-remove-node codes run 122 to
        /// 127.
        /// </summary>
        NCCutLinkInsertNode_LinkDeleted,
        NCCutLinkInsertNode_LinkCreated,
        NCCutLinkInsertNode_NodeInserted,
        NCCutLinkInsertNode_TunnelImpacted,
        NCCutLinkInsertNode_ServiceImpacted,
        NCCutLinkInsertNode_NodeLabelsChanged,

        NCGlueLinkRemoveNode_LinkDeleted,
        NCGlueLinkRemoveNode_LinkCreated,
        NCGlueLinkRemoveNode_NodeRemoved,
        NCGlueLinkRemoveNode_TunnelImpacted,
        NCGlueLinkRemoveNode_ServiceImpacted,
        NCGlueLinkRemoveNode_NodeLabelsChanged,
        NC_CouldCloudBeModified


    }

    /// <summary>
    /// Has a single member, Common, fixed at 2; default(ModuleId) is 0 and names no member.
    /// </summary>
    public enum ModuleId
    {
        Common = 2,
    }

    /// <summary>
    /// Each value is written as the previous one plus one, giving 0 through 3 in declaration order.
    /// </summary>
    public enum ServiceModificationType
    {
        ModifyTunnels = 0,
        ModifyPriority = ModifyTunnels + 1,
        InsertNode = ModifyPriority + 1,
        DropNode = InsertNode + 1
    }

    public enum LoadBehavior
    {
        None = 0,
        LoadToNetwork = None + 1
    }

    /// <summary>
    /// Marked for data-contract serialization; each value carries EnumMember because
    /// DataContractSerializer only serializes enum values so marked, and it sends them by name. The
    /// values run 0 through 3.
    /// </summary>
    [DataContract]
    public enum LongRunningWcfState
    {
        [EnumMember]
        running = 0,
        [EnumMember]
        finished = running + 1,
        [EnumMember]
        unKnown = finished + 1,
        [EnumMember]
        error = unKnown + 1
    }
}
