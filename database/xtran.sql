-- The configuration database (xtran) of BELROBEX: its tables, taken from the mapping attributes (table and
-- column names, DbTypes, primary keys) of the entity classes in 035_BELROBEXConfigurationDatabaseAcc.
-- CommonDbAccess.SqlDatabaseCreateSchema runs it in a new database; ConfigDbAccess then adds the stored procedures.
-- The table names are read in mixed case by the code: the server runs with lower_case_table_names = 1.

CREATE TABLE `belrobex_accessexternallans` (
  `AccessExtLan_Id` INT(11) NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`AccessExtLan_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_accessexternallan_bool_properties` (
  `Prop_Bool_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Bool_Descr` VARCHAR(50) NOT NULL,
  `Prop_Bool_Value` TINYINT(1) NOT NULL,
  `lnk_Belrobex_AccessExternalLans` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Bool_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_accessexternallan_integer_properties` (
  `Prop_Int_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Int_Descr` VARCHAR(50) NOT NULL,
  `Prop_Int_Value` BIGINT(20) NOT NULL,
  `lnk_Belrobex_AccessExternalLans` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Int_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_accessexternallan_string_properties` (
  `Prop_String_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_String_Descr` VARCHAR(50) NOT NULL,
  `Prop_String_Value` VARCHAR(1000) NOT NULL,
  `lnk_Belrobex_AccessExternalLans` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_String_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_components` (
  `Comp_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `Comp_Name` LONGTEXT NOT NULL,
  `Comp_WCF_Port` INT(11) NOT NULL,
  `Comp_WCF_ClientEndPointName` VARCHAR(50) NOT NULL,
  `Comp_CanBeRevived` TINYINT(1) NOT NULL,
  `Comp_StartupArgs` VARCHAR(50) NULL,
  `Comp_CriticalProcess` TINYINT(1) NOT NULL,
  `lnk_Belrobex_Comp_Types` INT(11) NOT NULL,
  `lnk_Belrobex_Daemons` INT(11) NOT NULL,
  PRIMARY KEY (`Comp_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_component_settings` (
  `Comp_setting_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `Comp_setting_Key` VARCHAR(50) NOT NULL,
  `Comp_setting_Value` VARCHAR(250) NOT NULL,
  `lnk_Belrobex_Components` INT(11) NOT NULL,
  PRIMARY KEY (`Comp_setting_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_component_types` (
  `Component_Type_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `Component_ShortName` CHAR(10) NOT NULL,
  `Component_Descr` LONGTEXT NOT NULL,
  `Component_Exec` LONGTEXT NOT NULL,
  `Component_Contract` LONGTEXT NOT NULL,
  PRIMARY KEY (`Component_Type_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_connections` (
  `Connection_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `Connection_Type` VARCHAR(50) NOT NULL,
  `Connection_Topology` VARCHAR(50) NULL,
  `Connection_TimeStamp` VARCHAR(50) NULL,
  PRIMARY KEY (`Connection_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_connection_bool_properties` (
  `Prop_Bool_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Bool_Descr` VARCHAR(50) NOT NULL,
  `Prop_Bool_Value` TINYINT(1) NOT NULL,
  `lnk_Belrobex_Connections` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Bool_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_connection_integer_properties` (
  `Prop_Int_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Int_Descr` VARCHAR(50) NOT NULL,
  `Prop_Int_Value` BIGINT(20) NOT NULL,
  `lnk_Belrobex_Connections` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Int_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_connection_string_properties` (
  `Prop_String_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_String_Descr` VARCHAR(50) NOT NULL,
  `Prop_String_Value` VARCHAR(1000) NOT NULL,
  `lnk_Belrobex_Connections` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_String_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_daemons` (
  `Daemon_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `Daemon_IP_Address` VARCHAR(50) NOT NULL,
  `Daemon_Priority` INT(11) NOT NULL,
  `Daemon_IsGhost` TINYINT(1) NOT NULL,
  `lnk_Belrobex_MasterBootDaemon` INT(11) NOT NULL,
  PRIMARY KEY (`Daemon_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_database_history` (
  `Database_History_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `Database_History_Guid` VARCHAR(64) NOT NULL,
  `Database_History_ServerId` INT(11) NOT NULL,
  PRIMARY KEY (`Database_History_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_database_history_kept` (
  `Database_History_Kept_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `Database_History_Kept_Guid` VARCHAR(64) NOT NULL,
  `Database_History_Kept_ServerId` INT(11) NOT NULL,
  PRIMARY KEY (`Database_History_Kept_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_extlanterminations` (
  `ExtLanTerm_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `lnk_Belrobex_AccessExternalLans` INT(11) NULL,
  `lnk_Belrobex_Services` INT(11) NULL,
  `lnk_Belrobex_ServiceDependantProperties` INT(11) NULL,
  PRIMARY KEY (`ExtLanTerm_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_extlantermination_bool_properties` (
  `Prop_Bool_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Bool_Descr` VARCHAR(50) NOT NULL,
  `Prop_Bool_Value` TINYINT(1) NOT NULL,
  `lnk_Belrobex_ExtLanTerminations` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Bool_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_extlantermination_integer_properties` (
  `Prop_Int_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Int_Descr` VARCHAR(50) NOT NULL,
  `Prop_Int_Value` BIGINT(20) NOT NULL,
  `lnk_Belrobex_ExtLanTerminations` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Int_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_extlantermination_string_properties` (
  `Prop_String_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_String_Descr` VARCHAR(50) NOT NULL,
  `Prop_String_Value` VARCHAR(1000) NOT NULL,
  `lnk_Belrobex_ExtLanTerminations` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_String_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_feature_toggles` (
  `FeatureToggle_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `FeatureToggle_Description` VARCHAR(100) NOT NULL,
  `FeatureToggle_Enabled` TINYINT(1) NOT NULL,
  PRIMARY KEY (`FeatureToggle_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_group` (
  `Group_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `Group_Name` VARCHAR(50) NOT NULL,
  `Group_Admin` TINYINT(1) NOT NULL,
  `lnk_Belrobex_Components` INT(11) NOT NULL,
  PRIMARY KEY (`Group_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_group_bool_properties` (
  `Prop_Bool_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Bool_Descr` VARCHAR(50) NOT NULL,
  `Prop_Bool_Value` TINYINT(1) NOT NULL,
  `lnk_Belrobex_Group` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Bool_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_group_integer_properties` (
  `Prop_Int_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Int_Descr` VARCHAR(50) NOT NULL,
  `Prop_Int_Value` BIGINT(20) NOT NULL,
  `lnk_Belrobex_Group` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Int_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_group_nodes` (
  `Belrobex_GroupNode_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `lnk_Belrobex_Groups` INT(11) NOT NULL,
  `lnk_Belrobex_NetworkElements` INT(11) NOT NULL,
  PRIMARY KEY (`Belrobex_GroupNode_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_group_string_properties` (
  `Prop_String_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_String_Descr` VARCHAR(50) NOT NULL,
  `Prop_String_Value` VARCHAR(1000) NOT NULL,
  `lnk_Belrobex_Group` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_String_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_gui_settings` (
  `Gui_Settings_ID` INT(11) NOT NULL AUTO_INCREMENT,
  `Gui_Background_Valid` TINYINT(1) NULL,
  `Gui_Background_Image` TINYBLOB NULL,
  `Gui_Background_Transparancy` INT(11) NULL,
  `Gui_Main_width` INT(11) NULL,
  `Gui_Main_height` INT(11) NULL,
  PRIMARY KEY (`Gui_Settings_ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_gui_viewgroups` (
  `ViewGroup_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `ViewGroup_XPosition` DOUBLE NOT NULL,
  `ViewGroup_YPosition` DOUBLE NOT NULL,
  `ViewGroup_Width` INT(11) NOT NULL,
  `ViewGroup_Height` INT(11) NOT NULL,
  `ViewGroup_Opacity` DOUBLE NOT NULL,
  `lnk_Belrobex_Groups` INT(11) NOT NULL,
  `lnk_Belrobex_Gui_Views` INT(11) NOT NULL,
  PRIMARY KEY (`ViewGroup_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_gui_viewlinkbends` (
  `ViewLinkBend_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `ViewLinkBend_XPosition` DOUBLE NOT NULL,
  `ViewLinkBend_YPosition` DOUBLE NOT NULL,
  `lnk_Belrobex_Gui_ViewLinks` INT(11) NOT NULL,
  PRIMARY KEY (`ViewLinkBend_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_gui_viewlinks` (
  `ViewLink_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `lnk_Belrobex_Links` BIGINT(20) NOT NULL,
  `lnk_Belrobex_Gui_Views` INT(11) NOT NULL,
  PRIMARY KEY (`ViewLink_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_gui_viewnodes` (
  `ViewNode_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `ViewNode_XPosition` DOUBLE NOT NULL,
  `ViewNode_YPosition` DOUBLE NOT NULL,
  `ViewNode_Width` INT(11) NOT NULL,
  `ViewNode_Height` INT(11) NOT NULL,
  `lnk_Belrobex_NetworkElements` INT(11) NOT NULL,
  `lnk_Belrobex_Gui_Views` INT(11) NOT NULL,
  PRIMARY KEY (`ViewNode_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_gui_views` (
  `View_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `View_Name` LONGTEXT NOT NULL,
  `View_Background` LONGBLOB NULL,
  `View_Background_Scale` INT(11) NOT NULL,
  `View_Background_Opacity` DOUBLE NOT NULL,
  `View_Default_View` TINYINT(1) NOT NULL,
  PRIMARY KEY (`View_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_licenses` (
  `License_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `License_Type` INT(11) NOT NULL,
  `lnk_Belrobex_NetworkElement` INT(11) NULL,
  PRIMARY KEY (`License_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_links` (
  `Link_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Link_TimeStamp` VARCHAR(50) NULL,
  `Link_LinkType` VARCHAR(100) NULL,
  `lnk_Belrobex_NetworkElements_Endpoint1` INT(11) NULL,
  `lnk_Belrobex_NetworkElements_Endpoint2` INT(11) NULL,
  `lnk_Belrobex_Components` INT(11) NOT NULL,
  PRIMARY KEY (`Link_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_link_bool_properties` (
  `Prop_Bool_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Bool_Descr` VARCHAR(50) NOT NULL,
  `Prop_Bool_Value` TINYINT(1) NOT NULL,
  `lnk_Belrobex_Links` BIGINT(20) NOT NULL,
  PRIMARY KEY (`Prop_Bool_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_link_integer_properties` (
  `Prop_Int_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Int_Descr` VARCHAR(50) NOT NULL,
  `Prop_Int_Value` BIGINT(20) NOT NULL,
  `lnk_Belrobex_Links` BIGINT(20) NOT NULL,
  PRIMARY KEY (`Prop_Int_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_link_string_properties` (
  `Prop_String_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_String_Descr` VARCHAR(50) NOT NULL,
  `Prop_String_Value` VARCHAR(1000) NOT NULL,
  `lnk_Belrobex_Links` BIGINT(20) NOT NULL,
  PRIMARY KEY (`Prop_String_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_logging` (
  `Log_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Log_TimeStamp` DATETIME NOT NULL,
  `Log_LogCode` BIGINT(20) NOT NULL,
  `Log_LogAddress` LONGTEXT NULL,
  `Log_UserDefined` TINYINT(1) NULL,
  `lnk_Belrobex_User` INT(11) NULL,
  PRIMARY KEY (`Log_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_logging_parameters` (
  `LogPar_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `LogPar_Text` LONGTEXT NOT NULL,
  `lnk_Belrobex_Logging` BIGINT(20) NOT NULL,
  PRIMARY KEY (`LogPar_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_lsps` (
  `lsp_id` INT(11) NOT NULL AUTO_INCREMENT,
  `lsp_shareable` TINYINT(1) NULL,
  PRIMARY KEY (`lsp_id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_lsp_bool_properties` (
  `Prop_Bool_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Bool_Descr` VARCHAR(50) NOT NULL,
  `Prop_Bool_Value` TINYINT(1) NOT NULL,
  `lnk_Belrobex_Lsps` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Bool_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_lsp_integer_properties` (
  `Prop_Int_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Int_Descr` VARCHAR(50) NOT NULL,
  `Prop_Int_Value` BIGINT(20) NOT NULL,
  `lnk_Belrobex_Lsps` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Int_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_lsp_string_properties` (
  `Prop_String_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_String_Descr` VARCHAR(50) NOT NULL,
  `Prop_String_Value` VARCHAR(1000) NOT NULL,
  `lnk_Belrobex_Lsps` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_String_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_lt_connections_services` (
  `Belrobex_LT1_id` INT(11) NOT NULL AUTO_INCREMENT,
  `lnk_Belrobex_Services` INT(11) NOT NULL,
  `lnk_Belrobex_Connections` INT(11) NOT NULL,
  PRIMARY KEY (`Belrobex_LT1_id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_lt_groups_groups` (
  `Belrobex_LT7_id` INT(11) NOT NULL AUTO_INCREMENT,
  `lnk_Belrobex_Groups_Parent` INT(11) NOT NULL,
  `lnk_Belrobex_Groups` INT(11) NOT NULL,
  PRIMARY KEY (`Belrobex_LT7_id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_lt_links_lsps` (
  `Belrobex_LT5_id` INT(11) NOT NULL AUTO_INCREMENT,
  `LT5_Order` INT(11) NULL,
  `lnk_Belrobex_Links` BIGINT(20) NOT NULL,
  `lnk_Belrobex_Lsps` INT(11) NOT NULL,
  PRIMARY KEY (`Belrobex_LT5_id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_lt_links_lsps_bool_properties` (
  `Prop_Bool_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Bool_Descr` VARCHAR(50) NOT NULL,
  `Prop_Bool_Value` TINYINT(1) NOT NULL,
  `lnk_Belrobex_LT_Links_Lsps` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Bool_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_lt_links_lsps_integer_properties` (
  `Prop_Int_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Int_Descr` VARCHAR(50) NOT NULL,
  `Prop_Int_Value` BIGINT(20) NOT NULL,
  `lnk_Belrobex_LT_Links_Lsps` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Int_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_lt_links_lsps_string_properties` (
  `Prop_String_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_String_Descr` VARCHAR(50) NOT NULL,
  `Prop_String_Value` VARCHAR(1000) NOT NULL,
  `lnk_Belrobex_LT_Links_Lsps` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_String_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_lt_lsps_connections` (
  `lnk_Belrobex_Connections` INT(11) NOT NULL,
  `Belrobex_LT7_id` INT(11) NOT NULL AUTO_INCREMENT,
  `lnk_Belrobex_Lsps` INT(11) NOT NULL,
  PRIMARY KEY (`Belrobex_LT7_id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_lt_networkelements_connections` (
  `Belrobex_LT3_id` INT(11) NOT NULL AUTO_INCREMENT,
  `lnk_Belrobex_NetworkElements` INT(11) NOT NULL,
  `lnk_Belrobex_Connections` INT(11) NOT NULL,
  PRIMARY KEY (`Belrobex_LT3_id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_lt_networkelements_services` (
  `Belrobex_LT4_id` INT(11) NOT NULL AUTO_INCREMENT,
  `lnk_Belrobex_NetworkElements` INT(11) NOT NULL,
  `lnk_Belrobex_Services` INT(11) NOT NULL,
  PRIMARY KEY (`Belrobex_LT4_id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_lt_networkelements_services_bool_properties` (
  `Prop_Bool_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Bool_Descr` VARCHAR(50) NOT NULL,
  `Prop_Bool_Value` TINYINT(1) NOT NULL,
  `Prop_Bool_ListSeqNr` INT(11) NOT NULL,
  `lnk_Belrobex_Lt_Networkelements_Services` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Bool_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_lt_networkelements_services_integer_properties` (
  `Prop_Int_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Int_Descr` VARCHAR(50) NOT NULL,
  `Prop_Int_Value` BIGINT(20) NOT NULL,
  `Prop_Int_ListSeqNr` INT(11) NOT NULL,
  `lnk_Belrobex_Lt_Networkelements_Services` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Int_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_lt_networkelements_services_string_properties` (
  `Prop_String_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_String_Descr` VARCHAR(50) NOT NULL,
  `Prop_String_Value` VARCHAR(1000) NOT NULL,
  `Prop_String_ListSeqNr` INT(11) NOT NULL,
  `lnk_Belrobex_Lt_Networkelements_Services` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_String_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_lt_protocol_prop_containers_protocols` (
  `Belrobex_LT2_id` INT(11) NOT NULL AUTO_INCREMENT,
  `lt2_CanChangeProps` TINYINT(1) NOT NULL,
  `lnk_Belrobex_Protocol_Property_Containers` INT(11) NOT NULL,
  `lnk_Belrobex_Protocols` INT(11) NOT NULL,
  PRIMARY KEY (`Belrobex_LT2_id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_lt_reports_links` (
  `ReportLink_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `lnk_Belrobex_Reports` INT(11) NULL,
  `lnk_Belrobex_NetworkElements` INT(11) NULL,
  `lnk_Belrobex_Protocols` INT(11) NULL,
  `lnk_Belrobex_Services` INT(11) NULL,
  `lnk_Belrobex_Connections` INT(11) NULL,
  `lnk_Belrobex_Links` BIGINT(20) NULL,
  PRIMARY KEY (`ReportLink_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_masterbootdaemons` (
  `MasterBootDaemon_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `MasterBootDaemon_LanIpAddress` VARCHAR(50) NOT NULL,
  `MasterBootDaemon_DcnIpAddress` VARCHAR(50) NOT NULL,
  `MasterBootDaemon_NodeIpAddress` VARCHAR(50) NOT NULL,
  `MasterBootDaemon_BackupDcnIpAddress` VARCHAR(50) NULL,
  `MasterBootDaemon_BackupNodeIpAddress` VARCHAR(50) NULL,
  `MasterBootDaemon_Running` TINYINT(1) NOT NULL,
  PRIMARY KEY (`MasterBootDaemon_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_measurements` (
  `Measurement_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Measurement_Type` LONGTEXT NOT NULL,
  `Measurement_Name` LONGTEXT NOT NULL,
  PRIMARY KEY (`Measurement_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_measurement_bool_properties` (
  `Prop_Bool_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Bool_Descr` VARCHAR(50) NOT NULL,
  `Prop_Bool_Value` TINYINT(1) NOT NULL,
  `lnk_Belrobex_Measurements` BIGINT(20) NOT NULL,
  PRIMARY KEY (`Prop_Bool_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_measurement_integer_properties` (
  `Prop_Int_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Int_Descr` VARCHAR(50) NOT NULL,
  `Prop_Int_Value` BIGINT(20) NOT NULL,
  `lnk_Belrobex_Measurements` BIGINT(20) NOT NULL,
  PRIMARY KEY (`Prop_Int_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_measurement_linked_elements` (
  `Measurement_Link_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Role_Name` VARCHAR(50) NOT NULL,
  `lnk_Belrobex_Measurements` BIGINT(20) NOT NULL,
  `lnk_Belrobex_NetworkElements` INT(11) NULL,
  `lnk_Belrobex_Services` INT(11) NULL,
  `lnk_Belrobex_Connections` INT(11) NULL,
  `lnk_Belrobex_Protocols` INT(11) NULL,
  PRIMARY KEY (`Measurement_Link_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_measurement_results` (
  `Result_id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Measurement_Result_Id` BIGINT(20) NOT NULL,
  `Measurement_Result_StartTime` DATETIME NULL,
  `Measurement_Result_StopTime` DATETIME NULL,
  `lnk_Belrobex_Measurements` BIGINT(20) NOT NULL,
  PRIMARY KEY (`Result_id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_measurement_result_blob_properties` (
  `Prop_Blob_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Blob_Descr` VARCHAR(50) NOT NULL,
  `Prop_Blob_Value` LONGBLOB NOT NULL,
  `Prop_Blob_Row_Id` VARCHAR(50) NOT NULL,
  `lnk_Belrobex_Measurement_Results` BIGINT(20) NOT NULL,
  PRIMARY KEY (`Prop_Blob_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_measurement_result_bool_properties` (
  `Prop_Bool_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Bool_Descr` VARCHAR(50) NOT NULL,
  `Prop_Bool_Value` TINYINT(1) NOT NULL,
  `Prop_Bool_Row_Id` VARCHAR(50) NOT NULL,
  `lnk_Belrobex_Measurement_Results` BIGINT(20) NOT NULL,
  PRIMARY KEY (`Prop_Bool_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_measurement_result_integer_properties` (
  `Prop_Int_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Int_Descr` VARCHAR(50) NOT NULL,
  `Prop_Int_Value` BIGINT(20) NOT NULL,
  `Prop_Int_Row_Id` VARCHAR(50) NOT NULL,
  `lnk_Belrobex_Measurement_Results` BIGINT(20) NOT NULL,
  PRIMARY KEY (`Prop_Int_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_measurement_result_string_properties` (
  `Prop_String_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_String_Descr` VARCHAR(50) NOT NULL,
  `Prop_String_Value` VARCHAR(1000) NOT NULL,
  `Prop_String_Row_Id` VARCHAR(50) NOT NULL,
  `lnk_Belrobex_Measurement_Results` BIGINT(20) NOT NULL,
  PRIMARY KEY (`Prop_String_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_measurement_string_properties` (
  `Prop_String_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_String_Descr` VARCHAR(50) NOT NULL,
  `Prop_String_Value` VARCHAR(100) NOT NULL,
  `lnk_Belrobex_Measurements` BIGINT(20) NOT NULL,
  PRIMARY KEY (`Prop_String_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_networkelements` (
  `NetworkElement_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `NetworkElement_XtranId` INT(11) NULL,
  `NetworkElement_Number` INT(11) NOT NULL,
  `NetworkElement_Name` LONGTEXT NOT NULL,
  `NetworkElement_TimeStamp` VARCHAR(50) NULL,
  `lnk_Belrobex_Networkelement_Types` INT(11) NOT NULL,
  `lnk_Belrobex_NetworkElements` INT(11) NULL,
  `lnk_Belrobex_Components` INT(11) NULL,
  `lnk_Belrobex_NetworkElements_MeasuredOwner` INT(11) NULL,
  PRIMARY KEY (`NetworkElement_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_networkelement_addresstypes` (
  `NetworkElement_AddressType_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `NetworkElement_AddressType_Descr` VARCHAR(50) NOT NULL,
  PRIMARY KEY (`NetworkElement_AddressType_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_networkelement_bool_properties` (
  `Prop_Bool_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Bool_Descr` VARCHAR(50) NOT NULL,
  `Prop_Bool_Value` TINYINT(1) NOT NULL,
  `Prop_Bool_Valid` TINYINT(1) NOT NULL,
  `Prop_Bool_Row_Id` VARCHAR(50) NOT NULL,
  `lnk_Belrobex_NetworkElements` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Bool_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_networkelement_integer_properties` (
  `Prop_Int_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Int_Descr` VARCHAR(50) NOT NULL,
  `Prop_Int_Value` BIGINT(20) NOT NULL,
  `Prop_Int_Valid` TINYINT(1) NOT NULL,
  `Prop_Int_Row_Id` VARCHAR(50) NOT NULL,
  `lnk_Belrobex_NetworkElements` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Int_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_networkelement_string_properties` (
  `Prop_String_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_String_Descr` VARCHAR(50) NOT NULL,
  `Prop_String_Value` VARCHAR(1000) NOT NULL,
  `Prop_String_Valid` TINYINT(1) NOT NULL,
  `Prop_String_Row_Id` VARCHAR(50) NOT NULL,
  `lnk_Belrobex_NetworkElements` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_String_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_networkelement_types` (
  `NetworkElement_Type_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `NetworkElement_Type_Descr` VARCHAR(50) NOT NULL,
  `lnk_Belrobex_Networkelement_AddressTypes` INT(11) NOT NULL,
  PRIMARY KEY (`NetworkElement_Type_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_northbound_counters` (
  `Northbound_Counter_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `Northbound_Counter_Table_Name` VARCHAR(100) NULL,
  `Northbound_Counter_Prop_Name` VARCHAR(100) NOT NULL,
  `Northbound_Counter_Row_Id` VARCHAR(50) NOT NULL,
  `Northbound_Counter_Descr` LONGTEXT NOT NULL,
  `lnk_Belrobex_NetworkElements` INT(11) NOT NULL,
  PRIMARY KEY (`Northbound_Counter_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_protocols` (
  `Protocol_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `Protocol_TimeStamp` VARCHAR(50) NULL,
  `lnk_Belrobex_Protocol_Types` INT(11) NOT NULL,
  PRIMARY KEY (`Protocol_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_protocol_bool_properties` (
  `Prop_Bool_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Bool_Descr` VARCHAR(50) NOT NULL,
  `Prop_Bool_Value` TINYINT(1) NOT NULL,
  `Prop_Bool_ListSeqNr` INT(11) NOT NULL,
  `lnk_Belrobex_Protocols` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Bool_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_protocol_integer_properties` (
  `Prop_Int_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Int_Descr` VARCHAR(50) NOT NULL,
  `Prop_Int_Value` BIGINT(20) NOT NULL,
  `Prop_Int_ListSeqNr` INT(11) NOT NULL,
  `lnk_Belrobex_Protocols` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Int_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_protocol_property_containers` (
  `ProtProp_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `ProtProp_Shared` TINYINT(1) NOT NULL,
  `lnk_Belrobex_Protocols` INT(11) NULL,
  `lnk_Belrobex_Services` INT(11) NULL,
  `lnk_Belrobex_NetworkElements` INT(11) NULL,
  `lnk_Belrobex_Connections` INT(11) NULL,
  PRIMARY KEY (`ProtProp_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_protocol_property_container_bool_properties` (
  `Prop_Bool_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Bool_Descr` VARCHAR(50) NOT NULL,
  `Prop_Bool_Value` TINYINT(1) NOT NULL,
  `Prop_Bool_ListSeqNr` INT(11) NOT NULL,
  `lnk_Belrobex_Protocol_Property_Containers` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Bool_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_protocol_property_container_integer_properties` (
  `Prop_Int_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Int_Descr` VARCHAR(50) NOT NULL,
  `Prop_Int_Value` BIGINT(20) NOT NULL,
  `Prop_Int_ListSeqNr` INT(11) NOT NULL,
  `lnk_Belrobex_Protocol_Property_Containers` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Int_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_protocol_property_container_string_properties` (
  `Prop_String_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_String_Descr` VARCHAR(1000) NOT NULL,
  `Prop_String_Value` LONGTEXT NOT NULL,
  `Prop_String_ListSeqNr` INT(11) NOT NULL,
  `lnk_Belrobex_Protocol_Property_Containers` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_String_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_protocol_string_properties` (
  `Prop_String_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_String_Descr` VARCHAR(50) NOT NULL,
  `Prop_String_Value` VARCHAR(1000) NOT NULL,
  `Prop_String_ListSeqNr` INT(11) NOT NULL,
  `lnk_Belrobex_Protocols` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_String_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_protocol_types` (
  `Protocol_Type_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `Protocol_Type_Description` VARCHAR(50) NOT NULL,
  `Protocol_Type_TimeStamp` VARCHAR(50) NULL,
  PRIMARY KEY (`Protocol_Type_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_protocol_type_bool_properties` (
  `Prop_Type_Bool_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Type_Bool_Descr` VARCHAR(50) NOT NULL,
  `Prop_Type_Bool_Value` TINYINT(1) NOT NULL,
  `lnk_Belrobex_Protocol_Types` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Type_Bool_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_protocol_type_integer_properties` (
  `Prop_Type_Int_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Type_Int_Descr` VARCHAR(50) NOT NULL,
  `Prop_Type_Int_Value` BIGINT(20) NOT NULL,
  `lnk_Belrobex_Protocol_Types` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Type_Int_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_protocol_type_string_properties` (
  `Prop_Type_String_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Type_String_Descr` VARCHAR(50) NOT NULL,
  `Prop_Type_String_Value` VARCHAR(1000) NOT NULL,
  `lnk_Belrobex_Protocol_Types` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Type_String_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_pseudowires` (
  `PseudoWire_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `lnk_Belrobex_Lsps` INT(11) NOT NULL,
  `lnk_Belrobex_LT_Connections_Services` INT(11) NULL,
  PRIMARY KEY (`PseudoWire_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_pseudowire_bool_properties` (
  `Prop_Bool_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Bool_Descr` VARCHAR(50) NOT NULL,
  `Prop_Bool_Value` TINYINT(1) NOT NULL,
  `lnk_Belrobex_PseudoWires` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Bool_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_pseudowire_integer_properties` (
  `Prop_Int_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Int_Descr` VARCHAR(50) NOT NULL,
  `Prop_Int_Value` BIGINT(20) NOT NULL,
  `lnk_Belrobex_PseudoWires` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Int_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_pseudowire_string_properties` (
  `Prop_String_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_String_Descr` VARCHAR(50) NOT NULL,
  `Prop_String_Value` VARCHAR(1000) NOT NULL,
  `lnk_Belrobex_PseudoWires` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_String_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_reports` (
  `Report_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `Report_Name` LONGTEXT NOT NULL,
  `Report_Type` LONGTEXT NOT NULL,
  `Report_SubType` LONGTEXT NOT NULL,
  `Report_Template` LONGTEXT NOT NULL,
  `Report_Creation` DATETIME NOT NULL,
  `Report_Format_PDF` TINYINT(1) NULL,
  `Report_Format_CSV` TINYINT(1) NULL,
  `Report_Format_DOCX` TINYINT(1) NULL,
  `Report_Format_HTML` TINYINT(1) NULL,
  `Report_Format_TXT` TINYINT(1) NULL,
  `Report_Format_XLS` TINYINT(1) NULL,
  `Report_Format_XLSX` TINYINT(1) NULL,
  `lnk_Belrobex_ScheduleActions` INT(11) NULL,
  PRIMARY KEY (`Report_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_scheduleactions` (
  `ScheduleAction_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `ScheduleAction_TimeStamp` VARCHAR(50) NULL,
  `lnk_Belrobex_Components` INT(11) NULL,
  PRIMARY KEY (`ScheduleAction_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_schedules` (
  `Schedule_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `Schedule_StartTime` DATETIME NOT NULL,
  `Schedule_TimeSpan` BIGINT(20) NOT NULL,
  `Schedule_Repeats` INT(11) NOT NULL,
  `lnk_Belrobex_ScheduleActions` INT(11) NOT NULL,
  PRIMARY KEY (`Schedule_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_servicedependantproperties` (
  `ServiceDepProp_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `lnk_Belrobex_NetworkElements` INT(11) NULL,
  `lnk_Belrobex_ExtLanTerminations` INT(11) NULL,
  `lnk_Belrobex_Protocols` INT(11) NULL,
  PRIMARY KEY (`ServiceDepProp_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_servicedependantproperty_bool_properties` (
  `Prop_Bool_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Bool_Descr` VARCHAR(50) NOT NULL,
  `Prop_Bool_Value` TINYINT(1) NOT NULL,
  `lnk_Belrobex_ServiceDependantProperty` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Bool_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_servicedependantproperty_integer_properties` (
  `Prop_Int_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Int_Descr` VARCHAR(50) NOT NULL,
  `Prop_Int_Value` BIGINT(20) NOT NULL,
  `lnk_Belrobex_ServiceDependantProperty` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Int_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_servicedependantproperty_string_properties` (
  `Prop_String_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_String_Descr` VARCHAR(50) NOT NULL,
  `Prop_String_Value` VARCHAR(1000) NOT NULL,
  `lnk_Belrobex_ServiceDependantProperty` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_String_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_services` (
  `Service_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `Service_TimeStamp` VARCHAR(50) NULL,
  `lnk_Belrobex_Service_Types` INT(11) NOT NULL,
  PRIMARY KEY (`Service_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_service_bool_properties` (
  `Prop_Bool_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Bool_Descr` VARCHAR(50) NOT NULL,
  `Prop_Bool_Value` TINYINT(1) NOT NULL,
  `lnk_Belrobex_Services` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Bool_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_service_integer_properties` (
  `Prop_Int_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Int_Descr` VARCHAR(50) NOT NULL,
  `Prop_Int_Value` BIGINT(20) NOT NULL,
  `lnk_Belrobex_Services` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Int_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_service_string_properties` (
  `Prop_String_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_String_Descr` VARCHAR(50) NOT NULL,
  `Prop_String_Value` VARCHAR(1000) NOT NULL,
  `Prop_String_ListSeqNr` INT(11) NULL,
  `lnk_Belrobex_Services` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_String_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_service_types` (
  `Service_Type_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `Service_Type_Description` VARCHAR(50) NOT NULL,
  `Service_TimeStamp` VARCHAR(50) NULL,
  PRIMARY KEY (`Service_Type_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_service_type_bool_properties` (
  `Prop_Type_Bool_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Type_Bool_Descr` VARCHAR(50) NOT NULL,
  `Prop_Type_Bool_Value` TINYINT(1) NOT NULL,
  `lnk_Belrobex_Service_Types` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Type_Bool_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_service_type_integer_properties` (
  `Prop_Type_Int_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Type_Int_Descr` VARCHAR(50) NOT NULL,
  `Prop_Type_Int_Value` BIGINT(20) NOT NULL,
  `lnk_Belrobex_Service_Types` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Type_Int_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_service_type_string_properties` (
  `Prop_Type_String_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Prop_Type_String_Descr` VARCHAR(50) NOT NULL,
  `Prop_Type_String_Value` VARCHAR(1000) NOT NULL,
  `lnk_Belrobex_Service_Types` INT(11) NOT NULL,
  PRIMARY KEY (`Prop_Type_String_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_vlans` (
  `Vlan_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `Vlan_Vid` INT(11) NOT NULL,
  `Vlan_Iftable_Row` INT(11) NOT NULL,
  `Vlan_IfMPLStable_Row` INT(11) NOT NULL,
  `lnk_Belrobex_NetworkElements` INT(11) NOT NULL,
  `lnk_Belrobex_Services` INT(11) NULL,
  PRIMARY KEY (`Vlan_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `databaseinfo` (
  `DatabaseVersion` VARCHAR(50) NOT NULL,
  `DatabaseBackupInfo` DATETIME NULL,
  PRIMARY KEY (`DatabaseVersion`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `eventlog` (
  `EvtId` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `EvtCat` INT(11) NULL,
  `EvtSubCat` INT(11) NULL,
  `EvtSource` VARCHAR(250) NULL,
  `EvtReporter` VARCHAR(250) NULL,
  `EvtText` VARCHAR(2000) NULL,
  `EvtType` INT(11) NULL,
  `EvtSeverity` INT(11) NULL,
  `EvtProbCause` VARCHAR(250) NULL,
  `EvtCode` VARCHAR(250) NULL,
  `EvtCaption` VARCHAR(250) NULL,
  `EvtTxt` VARCHAR(250) NULL,
  `EvtHelp` VARCHAR(2000) NULL,
  `EvtStatus` INT(11) NULL,
  `EvtReqType` INT(11) NULL,
  `EvtMeasured` VARCHAR(250) NULL,
  `EvtExpected` VARCHAR(250) NULL,
  `EvtPropName` VARCHAR(250) NULL,
  `EvtInvValue` VARCHAR(250) NULL,
  `EvtTime` DATETIME NULL,
  `EvtConfType` INT(11) NULL,
  `EvtUserName` VARCHAR(64) NULL,
  PRIMARY KEY (`EvtId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `userlog` (
  `LogId` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `LogTime` VARCHAR(50) NOT NULL,
  `LogText` LONGTEXT NOT NULL,
  PRIMARY KEY (`LogId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

