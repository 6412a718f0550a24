-- The user database (TXCARE_USERS) of BELROBEX: its tables, taken from the mapping attributes (table and
-- column names, DbTypes, primary keys) of the entity classes in 041_BELROBEXUserDatabaseAccess.
-- UserDbAccess.CreateUserDatabase runs it in a new database.

CREATE TABLE `belrobex_authentication_providers` (
  `Provider_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `Provider_Name` VARCHAR(45) NOT NULL,
  `Provider_Type` VARCHAR(45) NOT NULL,
  `Provider_Data` VARCHAR(1000) NOT NULL,
  PRIMARY KEY (`Provider_Id`)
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

CREATE TABLE `belrobex_group` (
  `Group_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `Group_Name` VARCHAR(50) NOT NULL,
  `Group_Admin` TINYINT(1) NOT NULL,
  `Group_LoginMessage_Enabled` TINYINT(1) NULL,
  `Group_LoginMessage` VARCHAR(600) NULL,
  PRIMARY KEY (`Group_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_group_right` (
  `Group_Right_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `Right_Code` INT(11) NOT NULL,
  `lnk_Group_Id` INT(11) NOT NULL,
  PRIMARY KEY (`Group_Right_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_logging` (
  `Log_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `Log_TimeStamp` DATETIME NOT NULL,
  `Log_LogCode` BIGINT(20) NOT NULL,
  `Log_LogAddress` LONGTEXT NULL,
  `lnk_Belrobex_User` INT(11) NULL,
  PRIMARY KEY (`Log_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_logging_parameters` (
  `LogPar_Id` BIGINT(20) NOT NULL AUTO_INCREMENT,
  `LogPar_Text` LONGTEXT NOT NULL,
  `lnk_Belrobex_Logging` BIGINT(20) NOT NULL,
  PRIMARY KEY (`LogPar_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_settings` (
  `Setting_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `Setting_Key` VARCHAR(50) NOT NULL,
  `Setting_Value` VARCHAR(50) NOT NULL,
  PRIMARY KEY (`Setting_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_user` (
  `User_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `User_Name` VARCHAR(200) NOT NULL,
  `User_FirstName` VARCHAR(200) NULL,
  `User_LastName` VARCHAR(200) NULL,
  `User_Password` VARCHAR(256) NULL,
  `lnk_Authentication_Provider` INT(11) NULL,
  `User_Culture` CHAR(15) NULL,
  `User_SessionId` VARCHAR(64) NULL,
  `User_LoginMessage` VARCHAR(600) NULL,
  `User_LoginMessage_Enabled` TINYINT(1) NULL,
  `User_Blocked` TINYINT(1) NULL,
  `User_LogonAttempts` INT(11) NULL,
  `User_Deleted_Ind` TINYINT(1) NULL,
  `lnk_Group_Id` INT(11) NULL,
  PRIMARY KEY (`User_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `belrobex_user_layout` (
  `Layout_Id` INT(11) NOT NULL AUTO_INCREMENT,
  `Layout_Name` VARCHAR(200) NOT NULL,
  `Layout_Blob` LONGBLOB NOT NULL,
  `lnk_User` INT(11) NOT NULL,
  PRIMARY KEY (`Layout_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

-- DatabaseBackupInfo is not mapped: ConfigDbAccess.BackupDatabase sets it on every database it backs up, as in xtran.
CREATE TABLE `databaseinfo` (
  `DatabaseVersion` VARCHAR(50) NOT NULL,
  `DatabaseBackupInfo` DATETIME NULL,
  PRIMARY KEY (`DatabaseVersion`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

