#pragma warning disable 1591

namespace BELROBEX.GuiRD.IWCF {
    /// <summary>
    ///   Strongly-typed and parameterized string resources, used for error messages etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class TranslationsIWCF {
        
        /// <summary>
        /// Created on first access to ResourceManager and then reused for every lookup in this
        /// class, so the resource set is opened once per process rather than once per property
        /// read.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null until a caller assigns Culture; while it is null, every GetString call below
        /// resolves against the calling thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Every member is static, so nothing needs an instance. The constructor stays internal so
        /// other assemblies cannot create an object that would have no state of its own.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal TranslationsIWCF() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            // There is no lock here. Two threads that both see null each build a ResourceManager,
            // and the later assignment replaces the earlier one. Both instances use the same base
            // name and assembly, so a lookup returns the same text whichever instance wins.
            get {
                // ReferenceEquals tests for null without going through any equality operator.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the manifest name of the embedded .resources file:
                    // root namespace, folder path and file name joined with dots. If the namespace
                    // or class is renamed without renaming that file, the instance is still
                    // created, but the first GetString throws MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BELROBEX.GuiRD.IWCF.TranslationsIWCF", typeof(TranslationsIWCF).Assembly);
                    // The new instance is fully built in a local before it is published to the
                    // static field, so any thread reading the field sees either null or a complete
                    // object.
                    resourceMan = temp;
                }
                // After the first call, this returns the same instance for the life of the
                // process.
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            // Returns null until a culture has been assigned; null here means "follow the thread's
            // UI culture" and is not an error.
            get {
                return resourceCulture;
            }
            // The value is stored in a static field, so it changes lookups for every thread, not
            // just the caller's. Assigning null restores per-thread CurrentUICulture resolution.
            set {
                // The culture is not validated here. If no satellite assembly exists for a
                // culture, ResourceManager falls back through the parent cultures to the neutral
                // resources.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to trailNoticeThisAgentSupportsNonServiceAffectingUpdatesInGeneral_hlp.
        /// </summary>
        public static string Alarm_2_0_hlp {
            // Alarm_2_0 is one of three keys with the suffixes _hlp, _msg and _txt for a single
            // alarm. A caller that shows all three expects all three keys to exist in every
            // resource file.
            get {
                // The neutral value is an identifier-like token rather than prose, so a culture
                // that has no entry of its own displays that token.
                return ResourceManager.GetString("Alarm_2_0_hlp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to trailNoticeThisAgentSupportsNonServiceAffectingUpdatesInGeneral_msg.
        /// </summary>
        public static string Alarm_2_0_msg {
            get {
                return ResourceManager.GetString("Alarm_2_0_msg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to trailNoticeThisAgentSupportsNonServiceAffectingUpdatesInGeneral_txt.
        /// </summary>
        public static string Alarm_2_0_txt {
            get {
                return ResourceManager.GetString("Alarm_2_0_txt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alarm &apos;{0}&apos; {1}.
        /// </summary>
        public static string AlarmServerAlarmChange {
            // The text takes two format items, {0} and {1}, and is returned unformatted. For
            // example, string.Format(text, "LOS", "raised") gives: Alarm 'LOS' raised. A
            // translation that drops a placeholder silently loses that argument. A translation
            // that adds {2} makes string.Format throw FormatException when it receives only two
            // arguments.
            get {
                // GetString returns null when the key is missing from the neutral resources as
                // well as the requested culture, so passing the result straight to string.Format
                // would throw ArgumentNullException.
                return ResourceManager.GetString("AlarmServerAlarmChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Circuit emulation.
        /// </summary>
        public static string CircuitEmulation {
            get {
                return ResourceManager.GetString("CircuitEmulation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Backup database to network.
        /// </summary>
        public static string DBSBackupDatabaseToNetwork {
            // The DBS* keys and the IM* keys below carry identical English texts but are separate
            // entries. Editing or translating one does not change its twin.
            get {
                return ResourceManager.GetString("DBSBackupDatabaseToNetwork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Backup local database.
        /// </summary>
        public static string DBSBackupLocalDatabase {
            get {
                return ResourceManager.GetString("DBSBackupLocalDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create config database.
        /// </summary>
        public static string DBSCreateConfigDatabase {
            get {
                return ResourceManager.GetString("DBSCreateConfigDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create user database.
        /// </summary>
        public static string DBSCreateUserDatabase {
            get {
                return ResourceManager.GetString("DBSCreateUserDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete config database.
        /// </summary>
        public static string DBSDeleteConfigDatabase {
            get {
                return ResourceManager.GetString("DBSDeleteConfigDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete database on network.
        /// </summary>
        public static string DBSDeleteDatabaseOnNetwork {
            get {
                return ResourceManager.GetString("DBSDeleteDatabaseOnNetwork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete local database.
        /// </summary>
        public static string DBSDeleteLocalDatabase {
            get {
                return ResourceManager.GetString("DBSDeleteLocalDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete userDB.
        /// </summary>
        public static string DBSDeleteUserDatabase {
            // The neutral text here is worded differently from DBSDeleteLocalDatabase, so user and
            // config database deletions appear with different wording in the audit trail.
            get {
                return ResourceManager.GetString("DBSDeleteUserDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restore database from network.
        /// </summary>
        public static string DBSRestoreDatabaseFromNetwork {
            get {
                return ResourceManager.GetString("DBSRestoreDatabaseFromNetwork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restore local database.
        /// </summary>
        public static string DBSRestoreLocalDatabase {
            get {
                return ResourceManager.GetString("DBSRestoreLocalDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active CSM.
        /// </summary>
        public static string EMActiveCSM {
            get {
                return ResourceManager.GetString("EMActiveCSM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear node.
        /// </summary>
        public static string EMClearNode {
            get {
                return ResourceManager.GetString("EMClearNode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coldrestart all IFMs.
        /// </summary>
        public static string EMColdRebootAllIFMs {
            get {
                return ResourceManager.GetString("EMColdRebootAllIFMs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coldrestart IFM.
        /// </summary>
        public static string EMColdRebootIFM {
            get {
                return ResourceManager.GetString("EMColdRebootIFM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create card.
        /// </summary>
        public static string EMCreateCard {
            get {
                return ResourceManager.GetString("EMCreateCard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create loopback.
        /// </summary>
        public static string EMCreateLoopback {
            get {
                return ResourceManager.GetString("EMCreateLoopback", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create node.
        /// </summary>
        public static string EMCreateNode {
            get {
                return ResourceManager.GetString("EMCreateNode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete card.
        /// </summary>
        public static string EMDeleteCard {
            get {
                return ResourceManager.GetString("EMDeleteCard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete loopback.
        /// </summary>
        public static string EMDeleteLoopback {
            get {
                return ResourceManager.GetString("EMDeleteLoopback", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete node.
        /// </summary>
        public static string EMDeleteNode {
            get {
                return ResourceManager.GetString("EMDeleteNode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warmrestart all IFMs.
        /// </summary>
        public static string EMRebootAllIFMs {
            get {
                return ResourceManager.GetString("EMRebootAllIFMs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warmrestart IFM.
        /// </summary>
        public static string EMRebootIFM {
            get {
                return ResourceManager.GetString("EMRebootIFM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warmrestart node.
        /// </summary>
        public static string EMRebootNode {
            get {
                return ResourceManager.GetString("EMRebootNode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rollback node.
        /// </summary>
        public static string EMRollbackNode {
            get {
                return ResourceManager.GetString("EMRollbackNode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standby CSM.
        /// </summary>
        public static string EMStandbyCSM {
            get {
                return ResourceManager.GetString("EMStandbyCSM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Switched over CSM.
        /// </summary>
        public static string EMSwitchedoverCSM {
            get {
                return ResourceManager.GetString("EMSwitchedoverCSM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronous Ethernet settings change on node.
        /// </summary>
        public static string EMSyncEActiveSourceChanged {
            // EMSyncEActiveSourceChanged and EMSyncETimingQLChanged currently share the same
            // English text, so the trail cannot tell the two events apart by text alone unless a
            // translation makes them differ.
            get {
                return ResourceManager.GetString("EMSyncEActiveSourceChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronous Ethernet settings change on node.
        /// </summary>
        public static string EMSyncETimingQLChanged {
            get {
                return ResourceManager.GetString("EMSyncETimingQLChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Backup database to network.
        /// </summary>
        public static string IMBackupDatabaseToNetwork {
            // The IM twin of DBSBackupDatabaseToNetwork; the two are kept in step only by hand.
            get {
                return ResourceManager.GetString("IMBackupDatabaseToNetwork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Backup local database.
        /// </summary>
        public static string IMBackupLocalDatabase {
            get {
                return ResourceManager.GetString("IMBackupLocalDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change SNMP password authentication.
        /// </summary>
        public static string IMChangeSnmpPasswordAuthentication {
            get {
                return ResourceManager.GetString("IMChangeSnmpPasswordAuthentication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change SNMP password authentication and private.
        /// </summary>
        public static string IMChangeSnmpPasswordAuthenticationAndprivate {
            get {
                return ResourceManager.GetString("IMChangeSnmpPasswordAuthenticationAndprivate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change SNMP password private.
        /// </summary>
        public static string IMChangeSnmpPasswordPrivate {
            get {
                return ResourceManager.GetString("IMChangeSnmpPasswordPrivate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear all DCN expected values.
        /// </summary>
        public static string IMClearAllDcnExpectedValues {
            get {
                return ResourceManager.GetString("IMClearAllDcnExpectedValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear DCN expected value.
        /// </summary>
        public static string IMClearDcnExpectedValues {
            // The key name ends in "Values" but the text is singular, while IMSetDcnExpectedValue
            // and IMSetDcnExpectedValues are distinct keys. Callers depend on the exact key
            // string, so renaming it in the .resx breaks this property.
            get {
                return ResourceManager.GetString("IMClearDcnExpectedValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete database on network.
        /// </summary>
        public static string IMDeleteDatabaseOnNetwork {
            get {
                return ResourceManager.GetString("IMDeleteDatabaseOnNetwork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete local database.
        /// </summary>
        public static string IMDeleteLocalDatabase {
            get {
                return ResourceManager.GetString("IMDeleteLocalDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entry point created.
        /// </summary>
        public static string IMEntryPointCreated {
            get {
                return ResourceManager.GetString("IMEntryPointCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entry point deleted.
        /// </summary>
        public static string IMEntryPointDeleted {
            get {
                return ResourceManager.GetString("IMEntryPointDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote node added.
        /// </summary>
        public static string IMRemoteNodeAdded {
            get {
                return ResourceManager.GetString("IMRemoteNodeAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote node removed.
        /// </summary>
        public static string IMRemoteNodeRemoved {
            get {
                return ResourceManager.GetString("IMRemoteNodeRemoved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restore database from network.
        /// </summary>
        public static string IMRestoreDatabaseFromNetwork {
            get {
                return ResourceManager.GetString("IMRestoreDatabaseFromNetwork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restore local database.
        /// </summary>
        public static string IMRestoreLocalDatabase {
            get {
                return ResourceManager.GetString("IMRestoreLocalDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set all DCN expected values.
        /// </summary>
        public static string IMSetAllDcnExpectedValues {
            get {
                return ResourceManager.GetString("IMSetAllDcnExpectedValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set DCN expected value.
        /// </summary>
        public static string IMSetDcnExpectedValue {
            get {
                return ResourceManager.GetString("IMSetDcnExpectedValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set DCN expected values.
        /// </summary>
        public static string IMSetDcnExpectedValues {
            get {
                return ResourceManager.GetString("IMSetDcnExpectedValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This is a manually created entry.
        /// </summary>
        public static string ManualEvent {
            get {
                return ResourceManager.GetString("ManualEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The maximum number of configuration users has been reached..
        /// </summary>
        public static string MaxConfigUsersReached {
            get {
                return ResourceManager.GetString("MaxConfigUsersReached", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connect node.
        /// </summary>
        public static string NCConnectNode {
            get {
                return ResourceManager.GetString("NCConnectNode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create external Ethernet LAN.
        /// </summary>
        public static string NCCreateExternalLan {
            get {
                return ResourceManager.GetString("NCCreateExternalLan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create link.
        /// </summary>
        public static string NCCreateLink {
            get {
                return ResourceManager.GetString("NCCreateLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create link aggregation.
        /// </summary>
        public static string NCCreateLinkAggregation {
            get {
                return ResourceManager.GetString("NCCreateLinkAggregation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create port mirroring.
        /// </summary>
        public static string NCCreatePortMirroring {
            get {
                return ResourceManager.GetString("NCCreatePortMirroring", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create protocol.
        /// </summary>
        public static string NCCreateProtocol {
            get {
                return ResourceManager.GetString("NCCreateProtocol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create service.
        /// </summary>
        public static string NCCreateService {
            get {
                return ResourceManager.GetString("NCCreateService", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create tunnel.
        /// </summary>
        public static string NCCreateTunnel {
            get {
                return ResourceManager.GetString("NCCreateTunnel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create virtual Ethernet LAN.
        /// </summary>
        public static string NCCreateVirtualLan {
            get {
                return ResourceManager.GetString("NCCreateVirtualLan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Created link .
        /// </summary>
        public static string NCCutLinkInsertNode_LinkCreated {
            // The NCCutLinkInsertNode_* and NCGlueLinkRemoveNode_* texts each end in a fragment
            // followed by a space. The caller completes each sentence, so a translation needs to
            // keep a form that still reads correctly once the caller's words are added.
            get {
                return ResourceManager.GetString("NCCutLinkInsertNode_LinkCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleted link .
        /// </summary>
        public static string NCCutLinkInsertNode_LinkDeleted {
            get {
                return ResourceManager.GetString("NCCutLinkInsertNode_LinkDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inserted node .
        /// </summary>
        public static string NCCutLinkInsertNode_NodeInserted {
            get {
                return ResourceManager.GetString("NCCutLinkInsertNode_NodeInserted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Changed label on node .
        /// </summary>
        public static string NCCutLinkInsertNode_NodeLabelsChanged {
            get {
                return ResourceManager.GetString("NCCutLinkInsertNode_NodeLabelsChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service .
        /// </summary>
        public static string NCCutLinkInsertNode_ServiceImpacted {
            // The neutral value "Service " matches NCGlueLinkRemoveNode_ServiceImpacted, but the
            // two keys are translated independently.
            get {
                return ResourceManager.GetString("NCCutLinkInsertNode_ServiceImpacted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tunnel .
        /// </summary>
        public static string NCCutLinkInsertNode_TunnelImpacted {
            get {
                return ResourceManager.GetString("NCCutLinkInsertNode_TunnelImpacted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete connection.
        /// </summary>
        public static string NCDeleteConnection {
            get {
                return ResourceManager.GetString("NCDeleteConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete link.
        /// </summary>
        public static string NCDeleteLink {
            get {
                return ResourceManager.GetString("NCDeleteLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete link aggregation.
        /// </summary>
        public static string NCDeleteLinkAggregation {
            get {
                return ResourceManager.GetString("NCDeleteLinkAggregation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete port mirroring.
        /// </summary>
        public static string NCDeletePortMirroring {
            get {
                return ResourceManager.GetString("NCDeletePortMirroring", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete protocol.
        /// </summary>
        public static string NCDeleteProtocol {
            get {
                return ResourceManager.GetString("NCDeleteProtocol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete service.
        /// </summary>
        public static string NCDeleteService {
            get {
                return ResourceManager.GetString("NCDeleteService", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete tunnel.
        /// </summary>
        public static string NCDeleteTunnel {
            get {
                return ResourceManager.GetString("NCDeleteTunnel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete virtual Ethernet LAN.
        /// </summary>
        public static string NCDeleteVirtualLan {
            get {
                return ResourceManager.GetString("NCDeleteVirtualLan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disconnect node.
        /// </summary>
        public static string NCDisconnectNode {
            get {
                return ResourceManager.GetString("NCDisconnectNode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Created link .
        /// </summary>
        public static string NCGlueLinkRemoveNode_LinkCreated {
            get {
                return ResourceManager.GetString("NCGlueLinkRemoveNode_LinkCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleted link .
        /// </summary>
        public static string NCGlueLinkRemoveNode_LinkDeleted {
            get {
                return ResourceManager.GetString("NCGlueLinkRemoveNode_LinkDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Changed label on node .
        /// </summary>
        public static string NCGlueLinkRemoveNode_NodeLabelsChanged {
            get {
                return ResourceManager.GetString("NCGlueLinkRemoveNode_NodeLabelsChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removed node .
        /// </summary>
        public static string NCGlueLinkRemoveNode_NodeRemoved {
            get {
                return ResourceManager.GetString("NCGlueLinkRemoveNode_NodeRemoved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service .
        /// </summary>
        public static string NCGlueLinkRemoveNode_ServiceImpacted {
            get {
                return ResourceManager.GetString("NCGlueLinkRemoveNode_ServiceImpacted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tunnel .
        /// </summary>
        public static string NCGlueLinkRemoveNode_TunnelImpacted {
            get {
                return ResourceManager.GetString("NCGlueLinkRemoveNode_TunnelImpacted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LAN/WAN wizard change.
        /// </summary>
        public static string NCLanWanWizardPortModeChange {
            get {
                return ResourceManager.GetString("NCLanWanWizardPortModeChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load element , failed.
        /// </summary>
        public static string NCLoadElementFailed {
            // The comma in "Load element , failed" comes from the resource value itself. A caller
            // that places text in front of the comma depends on that layout being kept in every
            // translation.
            get {
                return ResourceManager.GetString("NCLoadElementFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load element , success.
        /// </summary>
        public static string NCLoadElementSuccess {
            get {
                return ResourceManager.GetString("NCLoadElementSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load node.
        /// </summary>
        public static string NCLoadNode {
            get {
                return ResourceManager.GetString("NCLoadNode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify external Ethernet LAN.
        /// </summary>
        public static string NCModifyExternalLan {
            get {
                return ResourceManager.GetString("NCModifyExternalLan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify link aggregation.
        /// </summary>
        public static string NCModifyLinkAggregation {
            get {
                return ResourceManager.GetString("NCModifyLinkAggregation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify port mirroring.
        /// </summary>
        public static string NCModifyPortMirroring {
            get {
                return ResourceManager.GetString("NCModifyPortMirroring", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify protocol.
        /// </summary>
        public static string NCModifyProtocol {
            get {
                return ResourceManager.GetString("NCModifyProtocol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify service.
        /// </summary>
        public static string NCModifyService {
            get {
                return ResourceManager.GetString("NCModifyService", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify tunnel.
        /// </summary>
        public static string NCModifyTunnel {
            get {
                return ResourceManager.GetString("NCModifyTunnel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify virtual Ethernet LAN.
        /// </summary>
        public static string NCModifyVirtualLan {
            get {
                return ResourceManager.GetString("NCModifyVirtualLan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MAC limit feature change.
        /// </summary>
        public static string NCNodeMacLimitFeatureChange {
            get {
                return ResourceManager.GetString("NCNodeMacLimitFeatureChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sticky MAC feature change.
        /// </summary>
        public static string NCNodeStickyMacFeatureChange {
            get {
                return ResourceManager.GetString("NCNodeStickyMacFeatureChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NTP settings change.
        /// </summary>
        public static string NCNTPChanged {
            get {
                return ResourceManager.GetString("NCNTPChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save nodes.
        /// </summary>
        public static string NCSaveNodes {
            get {
                return ResourceManager.GetString("NCSaveNodes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Split link aggregation.
        /// </summary>
        public static string NCSplitLinkAggregation {
            get {
                return ResourceManager.GetString("NCSplitLinkAggregation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User startup.
        /// </summary>
        public static string NCStartup {
            get {
                return ResourceManager.GetString("NCStartup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronous Ethernet settings change.
        /// </summary>
        public static string NCSyncEWizardChange {
            get {
                return ResourceManager.GetString("NCSyncEWizardChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clearing tunnel.
        /// </summary>
        public static string NCTunnelPtpClear {
            get {
                return ResourceManager.GetString("NCTunnelPtpClear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Forcing switch.
        /// </summary>
        public static string NCTunnelPtpSwitchForced {
            get {
                return ResourceManager.GetString("NCTunnelPtpSwitchForced", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Switching to protection.
        /// </summary>
        public static string NCTunnelPtpSwitchManualProtection {
            get {
                return ResourceManager.GetString("NCTunnelPtpSwitchManualProtection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Switching to working.
        /// </summary>
        public static string NCTunnelPtpSwitchManualWorking {
            get {
                return ResourceManager.GetString("NCTunnelPtpSwitchManualWorking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clearing tunnel.
        /// </summary>
        public static string NCTunnelRingClear {
            // NCTunnelRingClear and NCTunnelPtpClear share the same text; each key is looked up
            // separately.
            get {
                return ResourceManager.GetString("NCTunnelRingClear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Switching inactive.
        /// </summary>
        public static string NCTunnelRingSwitchManual {
            get {
                return ResourceManager.GetString("NCTunnelRingSwitchManual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Forcing switch.
        /// </summary>
        public static string NCTunnelRingwitchForced {
            // The key is spelled "Ringwitch", without the S. The property name and the .resx key
            // must match exactly, so correcting only one of them makes GetString return null.
            get {
                return ResourceManager.GetString("NCTunnelRingwitchForced", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create measurement.
        /// </summary>
        public static string NMCreateMeasurement {
            get {
                return ResourceManager.GetString("NMCreateMeasurement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete measurement.
        /// </summary>
        public static string NMDeleteMeasurement {
            get {
                return ResourceManager.GetString("NMDeleteMeasurement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start measurement .
        /// </summary>
        public static string NMStartMeasurement {
            get {
                return ResourceManager.GetString("NMStartMeasurement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stop measurement .
        /// </summary>
        public static string NMStopMeasurement {
            get {
                return ResourceManager.GetString("NMStopMeasurement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test alarm has aged.
        /// </summary>
        public static string NoAlarmForQuiteAWhile {
            get {
                return ResourceManager.GetString("NoAlarmForQuiteAWhile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No back-up routing policy found from {0} to {1} ({2} hop).
        /// </summary>
        public static string noRouteFound {
            // The text takes three format items: the endpoints as {0} and {1}, and a hop count as
            // {2}. For example, string.Format(text, "A", "B", 3) gives: No back-up routing policy
            // found from A to B (3 hop). The word "hop" is fixed text and does not change with the
            // count.
            get {
                return ResourceManager.GetString("noRouteFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Optical low speed serial circuit.
        /// </summary>
        public static string OpticalLowSpeedSerial {
            get {
                return ResourceManager.GetString("OpticalLowSpeedSerial", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serial Ethernet.
        /// </summary>
        public static string SerialEthernet {
            get {
                return ResourceManager.GetString("SerialEthernet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serial Ethernet service.
        /// </summary>
        public static string SerialEthernetService {
            get {
                return ResourceManager.GetString("SerialEthernetService", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Revert firmware.
        /// </summary>
        public static string SWRevertFW {
            get {
                return ResourceManager.GetString("SWRevertFW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Piped upgrade firmware - accepting new version.
        /// </summary>
        public static string SWUpgradeAccept {
            get {
                return ResourceManager.GetString("SWUpgradeAccept", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Piped upgrade firmware - committing version.
        /// </summary>
        public static string SWUpgradeCommit {
            get {
                return ResourceManager.GetString("SWUpgradeCommit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Piped upgrade firmware - resetting affected cards.
        /// </summary>
        public static string SWUpgradeReset {
            get {
                return ResourceManager.GetString("SWUpgradeReset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start upgrade firmware.
        /// </summary>
        public static string SWUpgradeStarted {
            get {
                return ResourceManager.GetString("SWUpgradeStarted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sys log.
        /// </summary>
        public static string SysLog {
            get {
                return ResourceManager.GetString("SysLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TDM service.
        /// </summary>
        public static string TdmService {
            get {
                return ResourceManager.GetString("TdmService", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The users manually created message..
        /// </summary>
        public static string testLogEvent {
            // Both this text and ManualEvent label manually created entries, but they are separate
            // keys with different wording.
            get {
                return ResourceManager.GetString("testLogEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown user login attempted.
        /// </summary>
        public static string unknownUser {
            get {
                return ResourceManager.GetString("unknownUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A new user has been defined.
        /// </summary>
        public static string userAdded {
            get {
                return ResourceManager.GetString("userAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A user&apos;s access has been blocked due to failed logon attempts.
        /// </summary>
        public static string userBlocked {
            // userBlocked covers failed logons and userBlockedAction covers inactivity. The two
            // keys are distinct, so each cause keeps its own text.
            get {
                return ResourceManager.GetString("userBlocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A user&apos;s access has been blocked due to inactivity.
        /// </summary>
        public static string userBlockedAction {
            get {
                return ResourceManager.GetString("userBlockedAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A user has been deleted.
        /// </summary>
        public static string userDeleted {
            get {
                return ResourceManager.GetString("userDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GUI layouts cleared for all users.
        /// </summary>
        public static string UserLayoutsCleared {
            get {
                return ResourceManager.GetString("UserLayoutsCleared", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A user has logged in to the system.
        /// </summary>
        public static string userLoggedIn {
            get {
                return ResourceManager.GetString("userLoggedIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A user has logged out from the system.
        /// </summary>
        public static string userLoggedOut {
            get {
                return ResourceManager.GetString("userLoggedOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User logon failed.
        /// </summary>
        public static string userLogonFailed {
            get {
                return ResourceManager.GetString("userLogonFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A user password has been changed.
        /// </summary>
        public static string userPasswordChanged {
            get {
                return ResourceManager.GetString("userPasswordChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A user has been unblocked.
        /// </summary>
        public static string userUnblocked {
            get {
                return ResourceManager.GetString("userUnblocked", resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
