namespace BELROBEX.GuiRD.MainApp {
    internal partial class TranslationsMainApp {
        
        internal static string DBBackupComment {
            get {
                return ResourceManager.GetString("DBBackupComment", resourceCulture);
            }
        }
        
        internal static string DBBackupCommment {
            get {
                return ResourceManager.GetString("DBBackupCommment", resourceCulture);
            }
        }
        
        internal static string DBBackupDatabase {
            get {
                return ResourceManager.GetString("DBBackupDatabase", resourceCulture);
            }
        }
        
        internal static string DBBackupDatabases {
            get {
                return ResourceManager.GetString("DBBackupDatabases", resourceCulture);
            }
        }
        
        internal static string DBBackupDatabasesTooltip {
            get {
                return ResourceManager.GetString("DBBackupDatabasesTooltip", resourceCulture);
            }
        }
        
        internal static string DBBackupDatabaseToNodes {
            get {
                return ResourceManager.GetString("DBBackupDatabaseToNodes", resourceCulture);
            }
        }
        
        internal static string DBBackupDatabaseToNodesTooltip {
            get {
                return ResourceManager.GetString("DBBackupDatabaseToNodesTooltip", resourceCulture);
            }
        }
        
        internal static string DBBackupDatabaseTooltip {
            get {
                return ResourceManager.GetString("DBBackupDatabaseTooltip", resourceCulture);
            }
        }
        
        internal static string DBBackupDate {
            get {
                return ResourceManager.GetString("DBBackupDate", resourceCulture);
            }
        }
        
        internal static string DBBackupName {
            get {
                return ResourceManager.GetString("DBBackupName", resourceCulture);
            }
        }
        
        internal static string DBBackupTime {
            get {
                return ResourceManager.GetString("DBBackupTime", resourceCulture);
            }
        }

        internal static string DbBackupToNodeToManyBackups {
            get {
                return ResourceManager.GetString("DbBackupToNodeToManyBackups", resourceCulture);
            }
        }
        
        internal static string DBBackupTxCareVersion {
            get {
                return ResourceManager.GetString("DBBackupTxCareVersion", resourceCulture);
            }
        }
        
        internal static string DbCommunicationError {
            get {
                return ResourceManager.GetString("DbCommunicationError", resourceCulture);
            }
        }
        
        internal static string DbConfigDatabaseServerError {
            get {
                return ResourceManager.GetString("DbConfigDatabaseServerError", resourceCulture);
            }
        }
        
        internal static string DbConnect {
            get {
                return ResourceManager.GetString("DbConnect", resourceCulture);
            }
        }
        
        internal static string DBConnectTooltip {
            get {
                return ResourceManager.GetString("DBConnectTooltip", resourceCulture);
            }
        }
        
        internal static string DBConnectTooltip2 {
            get {
                return ResourceManager.GetString("DBConnectTooltip2", resourceCulture);
            }
        }
        
        internal static string DBCreateDatabase {
            get {
                return ResourceManager.GetString("DBCreateDatabase", resourceCulture);
            }
        }
        
        internal static string DBCreateDatabaseFailed {
            get {
                return ResourceManager.GetString("DBCreateDatabaseFailed", resourceCulture);
            }
        }
        
        internal static string DBCreateDatabaseTooltip {
            get {
                return ResourceManager.GetString("DBCreateDatabaseTooltip", resourceCulture);
            }
        }
        
        internal static string DBCreatedDatabase {
            get {
                return ResourceManager.GetString("DBCreatedDatabase", resourceCulture);
            }
        }
        
        internal static string DbCreateUserDatabase {
            get {
                return ResourceManager.GetString("DbCreateUserDatabase", resourceCulture);
            }
        }
        
        internal static string DbCreateUserDatabaseText {
            get {
                return ResourceManager.GetString("DbCreateUserDatabaseText", resourceCulture);
            }
        }
        
        internal static string DbCreateUserDatabaseTooltip {
            get {
                return ResourceManager.GetString("DbCreateUserDatabaseTooltip", resourceCulture);
            }
        }
        
        internal static string DBDatabaseAlreadyExists {
            get {
                return ResourceManager.GetString("DBDatabaseAlreadyExists", resourceCulture);
            }
        }
        
        internal static string DBDatabaseBackup {
            get {
                return ResourceManager.GetString("DBDatabaseBackup", resourceCulture);
            }
        }
        
        internal static string DBDatabaseBackupSuccess {
            get {
                return ResourceManager.GetString("DBDatabaseBackupSuccess", resourceCulture);
            }
        }
        
        internal static string DBDatabaseCopiedToNode {
            get {
                return ResourceManager.GetString("DBDatabaseCopiedToNode", resourceCulture);
            }
        }
        
        internal static string DBDatabaseCreate {
            get {
                return ResourceManager.GetString("DBDatabaseCreate", resourceCulture);
            }
        }
        
        internal static string DBDatabaseDeleted {
            get {
                return ResourceManager.GetString("DBDatabaseDeleted", resourceCulture);
            }
        }
        
        internal static string DBDatabaseDeletedOnNode {
            get {
                return ResourceManager.GetString("DBDatabaseDeletedOnNode", resourceCulture);
            }
        }
        
        internal static string DBDatabaseName {
            get {
                return ResourceManager.GetString("DBDatabaseName", resourceCulture);
            }
        }
        
        internal static string DBDatabaseRestore {
            get {
                return ResourceManager.GetString("DBDatabaseRestore", resourceCulture);
            }
        }
        
        internal static string DBDatabaseRestoreSuccess {
            get {
                return ResourceManager.GetString("DBDatabaseRestoreSuccess", resourceCulture);
            }
        }
        
        internal static string DBDatabaseRetrievedFromNode {
            get {
                return ResourceManager.GetString("DBDatabaseRetrievedFromNode", resourceCulture);
            }
        }
        
        internal static string DBDatabaseSelected {
            get {
                return ResourceManager.GetString("DBDatabaseSelected", resourceCulture);
            }
        }
        
        internal static string DBDatabaseServerEntryAlreadyExists {
            get {
                return ResourceManager.GetString("DBDatabaseServerEntryAlreadyExists", resourceCulture);
            }
        }
        
        internal static string DBDatabaseServerSelected {
            get {
                return ResourceManager.GetString("DBDatabaseServerSelected", resourceCulture);
            }
        }
        
        internal static string DBDatabaseServerSelection {
            get {
                return ResourceManager.GetString("DBDatabaseServerSelection", resourceCulture);
            }
        }
        
        internal static string DBdatabaseServersSearch {
            get {
                return ResourceManager.GetString("DBdatabaseServersSearch", resourceCulture);
            }
        }
        
        internal static string DBdatabaseUserdatabasesSearch {
            get {
                return ResourceManager.GetString("DBdatabaseUserdatabasesSearch", resourceCulture);
            }
        }
        
        internal static string DBDeleteBackupDatabase {
            get {
                return ResourceManager.GetString("DBDeleteBackupDatabase", resourceCulture);
            }
        }
        
        internal static string DBDeleteBackupDatabaseTooltip {
            get {
                return ResourceManager.GetString("DBDeleteBackupDatabaseTooltip", resourceCulture);
            }
        }
        
        internal static string DBDeleteDatabase {
            get {
                return ResourceManager.GetString("DBDeleteDatabase", resourceCulture);
            }
        }
        
        internal static string DBDeleteDatabaseBackupSuccess {
            get {
                return ResourceManager.GetString("DBDeleteDatabaseBackupSuccess", resourceCulture);
            }
        }
        
        internal static string DBDeleteDatabaseTooltip {
            get {
                return ResourceManager.GetString("DBDeleteDatabaseTooltip", resourceCulture);
            }
        }
        
        internal static string DBDeleteNodeDatabase {
            get {
                return ResourceManager.GetString("DBDeleteNodeDatabase", resourceCulture);
            }
        }
        
        internal static string DBDeleteNodeDatabaseTooltip {
            get {
                return ResourceManager.GetString("DBDeleteNodeDatabaseTooltip", resourceCulture);
            }
        }
        
        internal static string DBEndMigrationScripts {
            get {
                return ResourceManager.GetString("DBEndMigrationScripts", resourceCulture);
            }
        }
        
        internal static string DBError {
            get {
                return ResourceManager.GetString("DBError", resourceCulture);
            }
        }
        
        internal static string DBExecAutoBackupFailed {
            get {
                return ResourceManager.GetString("DBExecAutoBackupFailed", resourceCulture);
            }
        }
        
        internal static string DBExecAutoBackupSuccess {
            get {
                return ResourceManager.GetString("DBExecAutoBackupSuccess", resourceCulture);
            }
        }
        
        internal static string DBExecMigrationScript {
            get {
                return ResourceManager.GetString("DBExecMigrationScript", resourceCulture);
            }
        }
        
        internal static string DBExecMigrationScriptError {
            get {
                return ResourceManager.GetString("DBExecMigrationScriptError", resourceCulture);
            }
        }
        
        internal static string DBExecMigrationScriptSuccess {
            get {
                return ResourceManager.GetString("DBExecMigrationScriptSuccess", resourceCulture);
            }
        }
        
        internal static string DbGettingFileList {
            get {
                return ResourceManager.GetString("DbGettingFileList", resourceCulture);
            }
        }
        
        internal static string DbGettingFileListEmpty {
            get {
                return ResourceManager.GetString("DbGettingFileListEmpty", resourceCulture);
            }
        }
        
        internal static string DbGettingFileListError {
            get {
                return ResourceManager.GetString("DbGettingFileListError", resourceCulture);
            }
        }
        
        internal static string DBGettingMigrationScripts {
            get {
                return ResourceManager.GetString("DBGettingMigrationScripts", resourceCulture);
            }
        }
        
        internal static string DBInvalidRestoreFile {
            get {
                return ResourceManager.GetString("DBInvalidRestoreFile", resourceCulture);
            }
        }
        
        internal static string DbLabelMySqlServer {
            get {
                return ResourceManager.GetString("DbLabelMySqlServer", resourceCulture);
            }
        }
        
        internal static string DbLabelMySqlServerPath {
            get {
                return ResourceManager.GetString("DbLabelMySqlServerPath", resourceCulture);
            }
        }
        
        internal static string DbLabelPassword {
            get {
                return ResourceManager.GetString("DbLabelPassword", resourceCulture);
            }
        }
        
        internal static string DbLabelUsername {
            get {
                return ResourceManager.GetString("DbLabelUsername", resourceCulture);
            }
        }
        
        internal static string DBManualBackupServer {
            get {
                return ResourceManager.GetString("DBManualBackupServer", resourceCulture);
            }
        }
        
        internal static string DBMessage {
            get {
                return ResourceManager.GetString("DBMessage", resourceCulture);
            }
        }
        
        internal static string DBMigrateDatabase {
            get {
                return ResourceManager.GetString("DBMigrateDatabase", resourceCulture);
            }
        }
        
        internal static string DBMigrateDatabaseTooltip {
            get {
                return ResourceManager.GetString("DBMigrateDatabaseTooltip", resourceCulture);
            }
        }
        
        internal static string DBMigratingdatabase {
            get {
                return ResourceManager.GetString("DBMigratingdatabase", resourceCulture);
            }
        }
        
        internal static string DBMigrationScriptsFound {
            get {
                return ResourceManager.GetString("DBMigrationScriptsFound", resourceCulture);
            }
        }
        
        internal static string DBNewDatabaseName {
            get {
                return ResourceManager.GetString("DBNewDatabaseName", resourceCulture);
            }
        }
        
        internal static string DbNoDatabasesFound {
            get {
                return ResourceManager.GetString("DbNoDatabasesFound", resourceCulture);
            }
        }
        
        internal static string DBNodeDatabases {
            get {
                return ResourceManager.GetString("DBNodeDatabases", resourceCulture);
            }
        }
        
        internal static string DBNodeDatabasesTooltip {
            get {
                return ResourceManager.GetString("DBNodeDatabasesTooltip", resourceCulture);
            }
        }
        
        internal static string DBNodeSelected {
            get {
                return ResourceManager.GetString("DBNodeSelected", resourceCulture);
            }
        }
        
        internal static string DBNoMigrationScriptsFound {
            get {
                return ResourceManager.GetString("DBNoMigrationScriptsFound", resourceCulture);
            }
        }
        
        internal static string DBOptions {
            get {
                return ResourceManager.GetString("DBOptions", resourceCulture);
            }
        }
        
        internal static string DBOptionsTooltip {
            get {
                return ResourceManager.GetString("DBOptionsTooltip", resourceCulture);
            }
        }
        
        internal static string DBQuestionDeleteDatabase {
            get {
                return ResourceManager.GetString("DBQuestionDeleteDatabase", resourceCulture);
            }
        }
        
        internal static string DBQuestionDeleteDatabaseFile {
            get {
                return ResourceManager.GetString("DBQuestionDeleteDatabaseFile", resourceCulture);
            }
        }
        
        internal static string DBQuestionDeleteNodeDatabaseFile {
            get {
                return ResourceManager.GetString("DBQuestionDeleteNodeDatabaseFile", resourceCulture);
            }
        }
        
        internal static string DBQuestionDeleteUser {
            get {
                return ResourceManager.GetString("DBQuestionDeleteUser", resourceCulture);
            }
        }
        
        internal static string DBQuestionUserdatabaseExists {
            get {
                return ResourceManager.GetString("DBQuestionUserdatabaseExists", resourceCulture);
            }
        }
        
        internal static string DBRefreshBackupDatabases {
            get {
                return ResourceManager.GetString("DBRefreshBackupDatabases", resourceCulture);
            }
        }
        
        internal static string DBRefreshBackupDatabasesTooltip {
            get {
                return ResourceManager.GetString("DBRefreshBackupDatabasesTooltip", resourceCulture);
            }
        }
        
        internal static string DBRefreshDatabases {
            get {
                return ResourceManager.GetString("DBRefreshDatabases", resourceCulture);
            }
        }
        
        internal static string DBRefreshDatabasesTooltip {
            get {
                return ResourceManager.GetString("DBRefreshDatabasesTooltip", resourceCulture);
            }
        }
        
        internal static string DBRefreshNodeDatabases {
            get {
                return ResourceManager.GetString("DBRefreshNodeDatabases", resourceCulture);
            }
        }
        
        internal static string DBRefreshNodeDatabasesTooltip {
            get {
                return ResourceManager.GetString("DBRefreshNodeDatabasesTooltip", resourceCulture);
            }
        }
        
        internal static string DBRestoreDatabase {
            get {
                return ResourceManager.GetString("DBRestoreDatabase", resourceCulture);
            }
        }
        
        internal static string DBRestoreDatabaseAlreadyExists {
            get {
                return ResourceManager.GetString("DBRestoreDatabaseAlreadyExists", resourceCulture);
            }
        }
        
        internal static string DBRestoreDatabaseNameEmpty {
            get {
                return ResourceManager.GetString("DBRestoreDatabaseNameEmpty", resourceCulture);
            }
        }
        
        internal static string DbRestoreDatabaseQuestion {
            get {
                return ResourceManager.GetString("DbRestoreDatabaseQuestion", resourceCulture);
            }
        }
        
        internal static string DbRestoreDatabaseQuestionContinue {
            get {
                return ResourceManager.GetString("DbRestoreDatabaseQuestionContinue", resourceCulture);
            }
        }
        
        internal static string DBRestoreDatabaseTooltip {
            get {
                return ResourceManager.GetString("DBRestoreDatabaseTooltip", resourceCulture);
            }
        }
        
        internal static string DbRestoreNodeDatabaseQuestion {
            get {
                return ResourceManager.GetString("DbRestoreNodeDatabaseQuestion", resourceCulture);
            }
        }
        
        internal static string DBRetrieveInfoFromNodes {
            get {
                return ResourceManager.GetString("DBRetrieveInfoFromNodes", resourceCulture);
            }
        }
        
        internal static string DBRetrieveNodeDatabase {
            get {
                return ResourceManager.GetString("DBRetrieveNodeDatabase", resourceCulture);
            }
        }
        
        internal static string DBRetrieveNodeDatabaseTooltip {
            get {
                return ResourceManager.GetString("DBRetrieveNodeDatabaseTooltip", resourceCulture);
            }
        }
        
        internal static string DbSelCreateUserDatabase {
            get {
                return ResourceManager.GetString("DbSelCreateUserDatabase", resourceCulture);
            }
        }
        
        internal static string DBSelectDatabase {
            get {
                return ResourceManager.GetString("DBSelectDatabase", resourceCulture);
            }
        }
        
        internal static string DBSelectDatabaseRedundancyRunningError {
            get {
                return ResourceManager.GetString("DBSelectDatabaseRedundancyRunningError", resourceCulture);
            }
        }
        
        internal static string DBSelectDatabaseServer {
            get {
                return ResourceManager.GetString("DBSelectDatabaseServer", resourceCulture);
            }
        }
        
        internal static string DBSelectDatabaseServerServersRunningError {
            get {
                return ResourceManager.GetString("DBSelectDatabaseServerServersRunningError", resourceCulture);
            }
        }
        
        internal static string DBSelectDatabaseServersRunningError {
            get {
                return ResourceManager.GetString("DBSelectDatabaseServersRunningError", resourceCulture);
            }
        }
        
        internal static string DBSelectDatabaseServerTooltip {
            get {
                return ResourceManager.GetString("DBSelectDatabaseServerTooltip", resourceCulture);
            }
        }
        
        internal static string DBSelectDatabaseTooltip {
            get {
                return ResourceManager.GetString("DBSelectDatabaseTooltip", resourceCulture);
            }
        }
        
        internal static string DbSelectUserDatabaseText {
            get {
                return ResourceManager.GetString("DbSelectUserDatabaseText", resourceCulture);
            }
        }
        
        internal static string DbSelectUseSqlAuth {
            get {
                return ResourceManager.GetString("DbSelectUseSqlAuth", resourceCulture);
            }
        }
        
        internal static string DbSelectUseWinAuthLabel {
            get {
                return ResourceManager.GetString("DbSelectUseWinAuthLabel", resourceCulture);
            }
        }
        
        internal static string DbSelSelectUserDatabase {
            get {
                return ResourceManager.GetString("DbSelSelectUserDatabase", resourceCulture);
            }
        }
        
        internal static string DbServerconnectionOk {
            get {
                return ResourceManager.GetString("DbServerconnectionOk", resourceCulture);
            }
        }
        
        internal static string DBStartMigration {
            get {
                return ResourceManager.GetString("DBStartMigration", resourceCulture);
            }
        }
        
        internal static string DBStartMigrationScripts {
            get {
                return ResourceManager.GetString("DBStartMigrationScripts", resourceCulture);
            }
        }
        
        internal static string DBSuccess {
            get {
                return ResourceManager.GetString("DBSuccess", resourceCulture);
            }
        }
        
        internal static string DbTitleDeleteDatabase {
            get {
                return ResourceManager.GetString("DbTitleDeleteDatabase", resourceCulture);
            }
        }
        
        internal static string DbTitleDeleteDatabaseFile {
            get {
                return ResourceManager.GetString("DbTitleDeleteDatabaseFile", resourceCulture);
            }
        }
        
        internal static string DbTitleDeleteNodeDatabaseFile {
            get {
                return ResourceManager.GetString("DbTitleDeleteNodeDatabaseFile", resourceCulture);
            }
        }
        
        internal static string DbTitleDeleteUserFile {
            get {
                return ResourceManager.GetString("DbTitleDeleteUserFile", resourceCulture);
            }
        }
        
        internal static string DbTitleUserDatabaseExists {
            get {
                return ResourceManager.GetString("DbTitleUserDatabaseExists", resourceCulture);
            }
        }
        
        internal static string DbUserCreate {
            get {
                return ResourceManager.GetString("DbUserCreate", resourceCulture);
            }
        }
        
        internal static string DbUserCreated {
            get {
                return ResourceManager.GetString("DbUserCreated", resourceCulture);
            }
        }
        
        internal static string DbUserCreateTooltip {
            get {
                return ResourceManager.GetString("DbUserCreateTooltip", resourceCulture);
            }
        }
        
        internal static string DbUserDatabaseCreate {
            get {
                return ResourceManager.GetString("DbUserDatabaseCreate", resourceCulture);
            }
        }
        
        internal static string DbUserDatabaseCreated {
            get {
                return ResourceManager.GetString("DbUserDatabaseCreated", resourceCulture);
            }
        }
        
        internal static string DbUserDatabaseCreateTooltip {
            get {
                return ResourceManager.GetString("DbUserDatabaseCreateTooltip", resourceCulture);
            }
        }
        
        internal static string DbUserDatabaseCreationfailed {
            get {
                return ResourceManager.GetString("DbUserDatabaseCreationfailed", resourceCulture);
            }
        }
        
        internal static string DBUserDatabaseCreationSelection {
            get {
                return ResourceManager.GetString("DBUserDatabaseCreationSelection", resourceCulture);
            }
        }
        
        internal static string DbUserDatabaseSelected {
            get {
                return ResourceManager.GetString("DbUserDatabaseSelected", resourceCulture);
            }
        }
        
        internal static string DbUserDatabaseServerError {
            get {
                return ResourceManager.GetString("DbUserDatabaseServerError", resourceCulture);
            }
        }
        
        internal static string DbUserDatabaseServerSelection {
            get {
                return ResourceManager.GetString("DbUserDatabaseServerSelection", resourceCulture);
            }
        }
        
        internal static string DbUserDatabaseUsercredentials {
            get {
                return ResourceManager.GetString("DbUserDatabaseUsercredentials", resourceCulture);
            }
        }
        
        internal static string DbUserDbNotPresent {
            get {
                return ResourceManager.GetString("DbUserDbNotPresent", resourceCulture);
            }
        }
        
        internal static string DbUserLogonAtOtherLocation {
            get {
                return ResourceManager.GetString("DbUserLogonAtOtherLocation", resourceCulture);
            }
        }
        
        internal static string DbUserSearchServers {
            get {
                return ResourceManager.GetString("DbUserSearchServers", resourceCulture);
            }
        }
        
        internal static string DbUserSearchServersTooltip {
            get {
                return ResourceManager.GetString("DbUserSearchServersTooltip", resourceCulture);
            }
        }
        
        internal static string DbUserSelectServers {
            get {
                return ResourceManager.GetString("DbUserSelectServers", resourceCulture);
            }
        }
        
        internal static string DbUserSelectServersTooltip {
            get {
                return ResourceManager.GetString("DbUserSelectServersTooltip", resourceCulture);
            }
        }
        
        internal static string DCN {
            get {
                return ResourceManager.GetString("DCN", resourceCulture);
            }
        }
        
        internal static string DCNActivateEntryPointQuestion {
            get {
                return ResourceManager.GetString("DCNActivateEntryPointQuestion", resourceCulture);
            }
        }
        
        internal static string DCNActivateEntryPointText {
            get {
                return ResourceManager.GetString("DCNActivateEntryPointText", resourceCulture);
            }
        }
        
        internal static string DCNApplyPasswords {
            get {
                return ResourceManager.GetString("DCNApplyPasswords", resourceCulture);
            }
        }
        
        internal static string DCNChangeNodeIpDeploymentRange {
            get {
                return ResourceManager.GetString("DCNChangeNodeIpDeploymentRange", resourceCulture);
            }
        }
        
        internal static string DCNChangePasswords {
            get {
                return ResourceManager.GetString("DCNChangePasswords", resourceCulture);
            }
        }
        
        internal static string DCNClearAllDcnExpectedValues {
            get {
                return ResourceManager.GetString("DCNClearAllDcnExpectedValues", resourceCulture);
            }
        }
        
        internal static string DCNClearNodeIpDeploymentRange {
            get {
                return ResourceManager.GetString("DCNClearNodeIpDeploymentRange", resourceCulture);
            }
        }
        
        internal static string DCNDeleteEntryPointQuestion {
            get {
                return ResourceManager.GetString("DCNDeleteEntryPointQuestion", resourceCulture);
            }
        }
        
        internal static string DCNDeleteEntryPointText {
            get {
                return ResourceManager.GetString("DCNDeleteEntryPointText", resourceCulture);
            }
        }
        
        internal static string DCNEntryPointDeploymentRange {
            get {
                return ResourceManager.GetString("DCNEntryPointDeploymentRange", resourceCulture);
            }
        }
        
        internal static string DCNEntryPointGateway {
            get {
                return ResourceManager.GetString("DCNEntryPointGateway", resourceCulture);
            }
        }
        
        internal static string DCNEntryPointRouted {
            get {
                return ResourceManager.GetString("DCNEntryPointRouted", resourceCulture);
            }
        }
        
        internal static string DCNEntryPointUseDeviceIpRange {
            get {
                return ResourceManager.GetString("DCNEntryPointUseDeviceIpRange", resourceCulture);
            }
        }
        
        internal static string DCNPromoteDevices {
            get {
                return ResourceManager.GetString("DCNPromoteDevices", resourceCulture);
            }
        }
        
        internal static string DCNPromoteLinks {
            get {
                return ResourceManager.GetString("DCNPromoteLinks", resourceCulture);
            }
        }
        
        internal static string DCNSetAllDcnExpectedValues {
            get {
                return ResourceManager.GetString("DCNSetAllDcnExpectedValues", resourceCulture);
            }
        }
        
        internal static string DeleteGroupSuccessText {
            get {
                return ResourceManager.GetString("DeleteGroupSuccessText", resourceCulture);
            }
        }
        
        internal static string DeleteGroupSuccessTitle {
            get {
                return ResourceManager.GetString("DeleteGroupSuccessTitle", resourceCulture);
            }
        }
        
        internal static string DeleteRegionTitle {
            get {
                return ResourceManager.GetString("DeleteRegionTitle", resourceCulture);
            }
        }
        
        internal static string Demo {
            get {
                return ResourceManager.GetString("Demo", resourceCulture);
            }
        }
        
        internal static string DhcpConfigExcludeRanges {
            get {
                return ResourceManager.GetString("DhcpConfigExcludeRanges", resourceCulture);
            }
        }
        
        internal static string DhcpConfigExcludeRangesTooltip {
            get {
                return ResourceManager.GetString("DhcpConfigExcludeRangesTooltip", resourceCulture);
            }
        }
        
        internal static string DhcpConfigOptions {
            get {
                return ResourceManager.GetString("DhcpConfigOptions", resourceCulture);
            }
        }
        
        internal static string DhcpConfigOptionsTooltip {
            get {
                return ResourceManager.GetString("DhcpConfigOptionsTooltip", resourceCulture);
            }
        }
        
        internal static string DHCPRelayType {
            get {
                return ResourceManager.GetString("DHCPRelayType", resourceCulture);
            }
        }
        
        internal static string DHCPServerType {
            get {
                return ResourceManager.GetString("DHCPServerType", resourceCulture);
            }
        }
        
        internal static string Disabled {
            get {
                return ResourceManager.GetString("Disabled", resourceCulture);
            }
        }

        internal static string DOClearCommandSent {
            get {
                return ResourceManager.GetString("DOClearCommandSent", resourceCulture);
            }
        }
        
        internal static string DOClearCommandSentTitle {
            get {
                return ResourceManager.GetString("DOClearCommandSentTitle", resourceCulture);
            }
        }
        
        internal static string DownloadMiniAppStartWait {
            get {
                return ResourceManager.GetString("DownloadMiniAppStartWait", resourceCulture);
            }
        }
        
        internal static string ECConfigLagContent {
            get {
                return ResourceManager.GetString("ECConfigLagContent", resourceCulture);
            }
        }
        
        internal static string ECConfigLagTooltip {
            get {
                return ResourceManager.GetString("ECConfigLagTooltip", resourceCulture);
            }
        }
        
        internal static string ECConfigLoopbackContent {
            get {
                return ResourceManager.GetString("ECConfigLoopbackContent", resourceCulture);
            }
        }
        
        internal static string ECConfigLoopbackTooltip {
            get {
                return ResourceManager.GetString("ECConfigLoopbackTooltip", resourceCulture);
            }
        }
        
        internal static string ECCreateLagContent {
            get {
                return ResourceManager.GetString("ECCreateLagContent", resourceCulture);
            }
        }
        
        internal static string ECCreateLagTooltip {
            get {
                return ResourceManager.GetString("ECCreateLagTooltip", resourceCulture);
            }
        }
        
        internal static string ECCreateLoopbackContent {
            get {
                return ResourceManager.GetString("ECCreateLoopbackContent", resourceCulture);
            }
        }
        
        internal static string ECCreateLoopbackTooltip {
            get {
                return ResourceManager.GetString("ECCreateLoopbackTooltip", resourceCulture);
            }
        }
        
        internal static string ECCreateNodeFailedNodeIdAlreadyUsed {
            get {
                return ResourceManager.GetString("ECCreateNodeFailedNodeIdAlreadyUsed", resourceCulture);
            }
        }
        
        internal static string ECCreateNodeFailedNodeIdInvalid {
            get {
                return ResourceManager.GetString("ECCreateNodeFailedNodeIdInvalid", resourceCulture);
            }
        }
        
        internal static string ECCreateNodeFailedNodeNameExists {
            get {
                return ResourceManager.GetString("ECCreateNodeFailedNodeNameExists", resourceCulture);
            }
        }
        
        internal static string ECCreateNodeFailedNodeNameInvalid {
            get {
                return ResourceManager.GetString("ECCreateNodeFailedNodeNameInvalid", resourceCulture);
            }
        }
        
        internal static string ECCreateNodeFailedNodeTypeInvalid {
            get {
                return ResourceManager.GetString("ECCreateNodeFailedNodeTypeInvalid", resourceCulture);
            }
        }
        
        internal static string ECDeleteCardOk {
            get {
                return ResourceManager.GetString("ECDeleteCardOk", resourceCulture);
            }
        }
        
        internal static string ECDeleteCardText {
            get {
                return ResourceManager.GetString("ECDeleteCardText", resourceCulture);
            }
        }
        
        internal static string ECDeleteCardTextOk {
            get {
                return ResourceManager.GetString("ECDeleteCardTextOk", resourceCulture);
            }
        }
        
        internal static string ECDeleteDeviceOk {
            get {
                return ResourceManager.GetString("ECDeleteDeviceOk", resourceCulture);
            }
        }
        
        internal static string ECDeleteDeviceTextOk {
            get {
                return ResourceManager.GetString("ECDeleteDeviceTextOk", resourceCulture);
            }
        }
        
        internal static string ECDeleteLagContent {
            get {
                return ResourceManager.GetString("ECDeleteLagContent", resourceCulture);
            }
        }
        
        internal static string ECDeleteLagQuestion {
            get {
                return ResourceManager.GetString("ECDeleteLagQuestion", resourceCulture);
            }
        }
        
        internal static string ECDeleteLagText {
            get {
                return ResourceManager.GetString("ECDeleteLagText", resourceCulture);
            }
        }
        
        internal static string ECDeleteLagTooltip {
            get {
                return ResourceManager.GetString("ECDeleteLagTooltip", resourceCulture);
            }
        }
        
        internal static string ECDeleteLinkOk {
            get {
                return ResourceManager.GetString("ECDeleteLinkOk", resourceCulture);
            }
        }
        
        internal static string ECDeleteLinkQuestion {
            get {
                return ResourceManager.GetString("ECDeleteLinkQuestion", resourceCulture);
            }
        }
        
        internal static string ECDeleteLinkText {
            get {
                return ResourceManager.GetString("ECDeleteLinkText", resourceCulture);
            }
        }
        
        internal static string ECDeleteLinkTextOk {
            get {
                return ResourceManager.GetString("ECDeleteLinkTextOk", resourceCulture);
            }
        }
        
        internal static string ECDeleteLoopbackContent {
            get {
                return ResourceManager.GetString("ECDeleteLoopbackContent", resourceCulture);
            }
        }
        
        internal static string ECDeleteLoopbackQuestion {
            get {
                return ResourceManager.GetString("ECDeleteLoopbackQuestion", resourceCulture);
            }
        }
        
        internal static string ECDeleteLoopbackText {
            get {
                return ResourceManager.GetString("ECDeleteLoopbackText", resourceCulture);
            }
        }
        
        internal static string ECDeleteLoopbackTooltip {
            get {
                return ResourceManager.GetString("ECDeleteLoopbackTooltip", resourceCulture);
            }
        }
        
        internal static string ECDeleteNodeQuestion {
            get {
                return ResourceManager.GetString("ECDeleteNodeQuestion", resourceCulture);
            }
        }
        
        internal static string ECDeleteNodeText {
            get {
                return ResourceManager.GetString("ECDeleteNodeText", resourceCulture);
            }
        }
        
        internal static string eCircuitEmulation {
            get {
                return ResourceManager.GetString("eCircuitEmulation", resourceCulture);
            }
        }
        
        internal static string ECModifyLagContent {
            get {
                return ResourceManager.GetString("ECModifyLagContent", resourceCulture);
            }
        }
        
        internal static string ECModifyLagTooltip {
            get {
                return ResourceManager.GetString("ECModifyLagTooltip", resourceCulture);
            }
        }
    }
}
