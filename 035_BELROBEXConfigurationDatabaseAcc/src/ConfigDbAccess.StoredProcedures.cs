/*
 * Creates the database's stored procedures. It opens one MySQL connection from the given
 * connection string and sends a fixed sequence of CREATE PROCEDURE statements through a single
 * reused command, one ExecuteNonQuery per procedure. Most of the procedures insert one typed
 * property row (bool, integer, string or blob) for a parent record and return the new row's id
 * through an OUT parameter. The others insert core records, keep a database history guid, write
 * log entries with their parameters, or delete rows in cascade through the link tables. The delete
 * procedures call one another by name, so sp_DeleteMeasuredModel relies on the protocol,
 * connection, link, network element and service deletes existing when it runs. Any exception stops
 * the sequence at the failing statement and is reported into the caller's MethodResult and the
 * database log instead of being thrown.
 */
namespace BELROBEX.ConfigurationDatabaseAccess
{
    using System;

    using Devart.Data.MySql;

    using BELROBEX.Common;

	public partial class ConfigDbAccess : IConfigDbAccess, IDisposable
	{
		/// <summary>
		/// This method is executed to create stored procedures
		/// </summary>
        private void InsertStoredProcedures( string connectionString, ref MethodResult result )
        {
            // Everything from opening the connection to releasing it sits in this one try. The
            // first failing step, whether Open or any CREATE PROCEDURE, ends the whole sequence
            // and sends control to the catch. Procedures created before that point stay in the
            // database, and the ones after it are not created.
            try
            {
                // The connection string is used as given. It has to select the target database,
                // because every CREATE PROCEDURE below uses an unqualified name and so creates the
                // procedure in the connection's current database.
                MySqlConnection oMySqlConnection = new global::Devart.Data.MySql.MySqlConnection( connectionString );

                // Open is where an unreachable server, wrong credentials or a malformed connection
                // string show up as exceptions, before any statement is sent.
                oMySqlConnection.Open();

                // One command object carries all the statements. Only CommandText is swapped
                // before each ExecuteNonQuery, so every procedure is created over the same open
                // connection, in the order written here.
                MySqlCommand oMySqlCommand = new global::Devart.Data.MySql.MySqlCommand
                {
                    // Each CommandText set on this command is one complete CREATE PROCEDURE
                    // statement, with its whole BEGIN...END body, sent by one ExecuteNonQuery.
                    Connection = oMySqlConnection,
                    CommandText = @"
                                        CREATE PROCEDURE sp_GetNetworkElementData ( 
                                                                             IN Id INT, 
                                                                             OUT ParentLink INT, 
                                                                             OUT Number INT  , 
                                                                             OUT Name TEXT  , 
                                                                             OUT TimeStamp nvarchar(50)  , 
                                                                             OUT AddressType_Descr nvarchar(50)    
                                                                             )
                                        BEGIN    
                                                                             select 
                                                                             NetworkElement_Number ,
                                                                             Lnk_Belrobex_Networkelements , 
                                                                             NetworkElement_Name , 
                                                                             NetworkElement_TimeStamp , 
                                                                             NetworkElement_AddressType_Descr  
                                                                             INTO Number, ParentLink, Name, TimeStamp, AddressType_Descr
                                                                             from Belrobex_Networkelements, Belrobex_Networkelement_Types, Belrobex_Networkelement_Addresstypes  
                                                                             where   Belrobex_Networkelements.NetworkElement_Id = Id  AND 
                                                                             Belrobex_Networkelement_Types.NetworkElement_Type_Id = Belrobex_Networkelements.Lnk_Belrobex_Networkelement_Types 
                                                                             AND 
                                                                             Belrobex_Networkelement_Addresstypes.NetworkElement_AddressType_Id = Belrobex_Networkelement_Types.Lnk_Belrobex_Networkelement_Addresstypes LIMIT 1; 
                                                                             END"
                };

                // sp_GetNetworkElementData reads one network element by Id and returns its fields
                // through OUT parameters. The SELECT list order decides the mapping:
                // NetworkElement_Number goes to Number and Lnk_Belrobex_Networkelements goes to
                // ParentLink. The comma joins act as inner joins, so an element whose type row or
                // address type row is missing yields no row, and the OUT values then stay NULL.
                // LIMIT 1 keeps SELECT ... INTO from failing when the joins produce several rows.
                // If this procedure already exists, this first execution throws and none of the
                // later ones are created.
                oMySqlCommand.ExecuteNonQuery();

                // In VALUES the bare names resolve to the procedure's parameters, not to the
                // same-named columns, because MySQL gives routine parameters precedence over
                // columns in expressions. In the column list before VALUES the same names are
                // column names. Callers must use this procedure's name exactly as written, with
                // Acces in it, while its Bool and Integer siblings use Access.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertAccesExternalLanStringProperty ( 
                                                IN Prop_String_Descr NVARCHAR(50), 
                                                IN Prop_String_Value TEXT,
                                                IN Lnk_Belrobex_Accessexternallans INT, 
                                                OUT UID INT    )
                BEGIN      INSERT INTO Belrobex_Accessexternallan_String_Properties         ( 
                                                Prop_String_Descr, 
                                                Prop_String_Value, 
                                                Lnk_Belrobex_Accessexternallans      )     VALUES( 
                                                Prop_String_Descr, 
                                                Prop_String_Value, 
                                                Lnk_Belrobex_Accessexternallans);            
                                                SET UID = (SELECT LAST_INSERT_ID());END";

                // UID comes from LAST_INSERT_ID(). That value is kept per connection and is the
                // AUTO_INCREMENT value generated by this call's INSERT. Example with the default
                // increment of 1: if the table last handed out id 41, the call stores the row as
                // 42 and returns UID = 42, even if another session inserts into the same table at
                // the same moment.
                oMySqlCommand.ExecuteNonQuery();

                // Prop_Bool_Value is TINYINT(1). The (1) is only a display width, so any value
                // from -128 to 127 is stored as passed, and nothing in the procedure narrows it to
                // 0 or 1. Readers that expect a boolean therefore see whatever number the caller
                // sent.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertAccessExternalLanBoolProperty ( 
                                                IN Prop_Bool_Descr NVARCHAR(50), 
                                                IN Prop_Bool_Value TINYINT(1),
                                                IN Lnk_Belrobex_Accessexternallans INT, 
                                                OUT UID INT    )
                BEGIN       INSERT INTO Belrobex_Accessexternallan_Bool_Properties   
                                                ( Prop_Bool_Descr, 
                                                Prop_Bool_Value, 
                                                Lnk_Belrobex_Accessexternallans      )        VALUES( 
                                                Prop_Bool_Descr, 
                                                Prop_Bool_Value, 
                                                Lnk_Belrobex_Accessexternallans);    
                                                SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // Property values are BIGINT here, so the whole signed 64-bit range fits. The
                // parent link and UID are INT, which holds ids only up to 2147483647. The three
                // Accessexternallan procedures differ only in the value column and its type, and
                // each takes the description as NVARCHAR(50).
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertAccessExternalLanIntegerProperty ( 
                                                IN Prop_Int_Descr NVARCHAR(50), 
                                                IN Prop_Int_Value BIGINT, 
                                                IN Lnk_Belrobex_Accessexternallans INT, 
                                                OUT UID INT    )
                BEGIN       INSERT INTO Belrobex_Accessexternallan_integer_Properties         ( 
                                                Prop_Int_Descr, Prop_Int_Value, 
                                                Lnk_Belrobex_Accessexternallans      )          VALUES( 
                                                Prop_Int_Descr, 
                                                Prop_Int_Value, 
                                                Lnk_Belrobex_Accessexternallans);       
                                                SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // The group variant has the same insert-then-read-id shape, against
                // Belrobex_Group_String_Properties with Lnk_Belrobex_Group as the parent. A
                // description longer than 50 characters is either truncated with a warning or
                // rejected with an error, depending on whether the server runs in strict SQL mode.
                // The TEXT value column allows up to 65,535 bytes.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertGroupStringProperty ( 
                                                IN Prop_String_Descr NVARCHAR(50), 
                                                IN Prop_String_Value TEXT,
                                                IN Lnk_Belrobex_Group INT, 
                                                OUT UID INT    )
                BEGIN      INSERT INTO Belrobex_Group_String_Properties         ( 
                                                Prop_String_Descr, 
                                                Prop_String_Value, 
                                                Lnk_Belrobex_Group      )     VALUES( 
                                                Prop_String_Descr, 
                                                Prop_String_Value, 
                                                Lnk_Belrobex_Group);            
                                                SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // The procedure does not check that the parent id exists. Whether an unknown
                // Lnk_Belrobex_Group is refused depends only on the table's own constraints. If
                // the INSERT fails, the error ends the call before UID is set, and the error
                // reaches the caller of the procedure.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertGroupBoolProperty ( 
                                                IN Prop_Bool_Descr NVARCHAR(50), 
                                                IN Prop_Bool_Value TINYINT(1),
                                                IN Lnk_Belrobex_Group INT, 
                                                OUT UID INT    )
                BEGIN       INSERT INTO Belrobex_Group_Bool_Properties   
                                                ( Prop_Bool_Descr, 
                                                Prop_Bool_Value, 
                                                Lnk_Belrobex_Group      )        VALUES( 
                                                Prop_Bool_Descr, 
                                                Prop_Bool_Value, 
                                                Lnk_Belrobex_Group);    
                                                SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // Works like the Accessexternallan integer insert but is keyed by group. The
                // caller passes the value as a 64-bit number and gets the new row id back in UID.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertGroupIntegerProperty ( 
                                                IN Prop_Int_Descr NVARCHAR(50), 
                                                IN Prop_Int_Value BIGINT, 
                                                IN Lnk_Belrobex_Group INT, 
                                                OUT UID INT    )
                BEGIN       INSERT INTO Belrobex_Group_integer_Properties         ( 
                                                Prop_Int_Descr, Prop_Int_Value, 
                                                Lnk_Belrobex_Group      )          VALUES( 
                                                Prop_Int_Descr, 
                                                Prop_Int_Value, 
                                                Lnk_Belrobex_Group);       
                                                SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // Connection properties use the same body: one INSERT into
                // Belrobex_Connection_Bool_Properties keyed by Lnk_Belrobex_Connections, then UID
                // from LAST_INSERT_ID(). A NULL value is passed straight to the column, so only
                // the column definition decides whether NULL is accepted.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertConnectionBoolProperty ( 
                                                        IN Prop_Bool_Descr NVARCHAR(50), 
                                                        IN Prop_Bool_Value TINYINT(1), 
                                                        IN Lnk_Belrobex_Connections INT, 
                                                        OUT UID INT  
                                                        )
                BEGIN                                          INSERT INTO Belrobex_Connection_Bool_Properties     
                                                            ( 
                                                                Prop_Bool_Descr, 
                                                                Prop_Bool_Value, 
                                                                Lnk_Belrobex_Connections      )   
                                                                VALUES( 
                                                                Prop_Bool_Descr, 
                                                                Prop_Bool_Value, 
                                                                Lnk_Belrobex_Connections);      
                                                                SET UID = (SELECT LAST_INSERT_ID());
                                                        END";

                oMySqlCommand.ExecuteNonQuery();

                // Each property type lives in its own table. A connection with one bool, one
                // integer and one string property therefore has three rows in three tables, each
                // with its own id returned by its own call.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertConnectionIntegerProperty ( 
                                                        IN Prop_Int_Descr NVARCHAR(50), 
                                                        IN Prop_Int_Value BIGINT, 
                                                        IN Lnk_Belrobex_Connections INT, 
                                                        OUT UID INT  
                                                        )
                BEGIN                                          INSERT INTO Belrobex_Connection_integer_Properties     
                                                            ( 
                                                                Prop_Int_Descr, 
                                                                Prop_Int_Value, 
                                                                Lnk_Belrobex_Connections      )   
                                                                VALUES( 
                                                                Prop_Int_Descr, 
                                                                Prop_Int_Value, 
                                                                Lnk_Belrobex_Connections);   
                                                                SET UID = (SELECT LAST_INSERT_ID());
                                                        END";

                oMySqlCommand.ExecuteNonQuery();

                // String variant for connections. Unlike sp_InsertServiceStringProperty, none of
                // the connection property procedures takes a list sequence number, so the argument
                // list is description, value, connection id, then UID.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertConnectionStringProperty ( 
                                                        IN Prop_String_Descr NVARCHAR(50), 
                                                        IN Prop_String_Value TEXT,
                                                        IN Lnk_Belrobex_Connections INT, 
                                                        OUT UID INT  
                                                        )
                BEGIN                                          INSERT INTO Belrobex_Connection_String_Properties     
                                                            ( 
                                                                Prop_String_Descr, 
                                                                Prop_String_Value, 
                                                                Lnk_Belrobex_Connections      )   
                                                                VALUES( 
                                                                Prop_String_Descr, 
                                                                Prop_String_Value, 
                                                                Lnk_Belrobex_Connections);    
                                                                SET UID = (SELECT LAST_INSERT_ID());
                                                        END";

                oMySqlCommand.ExecuteNonQuery();

                // External LAN termination properties go into the three
                // Belrobex_Extlantermination_* tables, keyed by Lnk_Belrobex_Extlanterminations.
                // The bool variant stores the TINYINT(1) value unchanged, as the other bool
                // inserts do.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertExtLanTerminationBoolProperty ( 
                                                IN Prop_Bool_Descr NVARCHAR(50), 
                                                IN Prop_Bool_Value TINYINT(1),
                                                IN Lnk_Belrobex_Extlanterminations INT, 
                                                OUT UID INT    )
                BEGIN       INSERT INTO Belrobex_Extlantermination_Bool_Properties   
                                                ( Prop_Bool_Descr, 
                                                Prop_Bool_Value, 
                                                Lnk_Belrobex_Extlanterminations      )        VALUES( 
                                                Prop_Bool_Descr, 
                                                Prop_Bool_Value, 
                                                Lnk_Belrobex_Extlanterminations);    
                                                SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // Integer variant for external LAN terminations. UID is INT here, as in every
                // property insert except the measurement and measurement result ones, which return
                // BIGINT ids.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertExtLanTerminationIntegerProperty ( 
                                                IN Prop_Int_Descr NVARCHAR(50), 
                                                IN Prop_Int_Value BIGINT, 
                                                IN Lnk_Belrobex_Extlanterminations INT, 
                                                OUT UID INT    )
                BEGIN       INSERT INTO Belrobex_Extlantermination_integer_Properties         ( 
                                                Prop_Int_Descr, Prop_Int_Value, 
                                                Lnk_Belrobex_Extlanterminations      )          VALUES( 
                                                Prop_Int_Descr, 
                                                Prop_Int_Value, 
                                                Lnk_Belrobex_Extlanterminations);        
                                                SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // String variant for external LAN terminations. The TEXT value accepts up to
                // 65,535 bytes, which is fewer characters than that when the column uses a
                // multi-byte character set.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertExtLanTerminationStringProperty ( 
                                                IN Prop_String_Descr NVARCHAR(50), 
                                                IN Prop_String_Value TEXT,
                                                IN Lnk_Belrobex_Extlanterminations INT, 
                                                OUT UID INT    )
                BEGIN      INSERT INTO Belrobex_Extlantermination_String_Properties         ( 
                                                Prop_String_Descr, 
                                                Prop_String_Value, 
                                                Lnk_Belrobex_Extlanterminations      )     VALUES( 
                                                Prop_String_Descr, 
                                                Prop_String_Value, 
                                                Lnk_Belrobex_Extlanterminations);        
                                                SET UID = (SELECT LAST_INSERT_ID());END";


                oMySqlCommand.ExecuteNonQuery();

                // Link properties hang off Lnk_Belrobex_Links, the same kind of link id that
                // sp_DeleteLink takes. The procedure writes the row and returns its id without
                // reading anything else from the table.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertLinkBoolProperty ( 
                                                IN Prop_Bool_Descr NVARCHAR(50), 
                                                IN Prop_Bool_Value TINYINT(1), 
                                                IN Lnk_Belrobex_Links INT, 
                                                OUT UID INT    )
                BEGIN       INSERT INTO Belrobex_Link_Bool_Properties     
                                                ( Prop_Bool_Descr, 
                                                Prop_Bool_Value, 
                                                Lnk_Belrobex_Links      )  VALUES( 
                                                Prop_Bool_Descr, 
                                                Prop_Bool_Value, 
                                                Lnk_Belrobex_Links);
                                                SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // Integer variant for links. The value is BIGINT, so any signed 64-bit number fits
                // without narrowing, while the link id itself is passed as INT.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertLinkIntegerProperty ( 
                                                IN Prop_Int_Descr NVARCHAR(50), 
                                                IN Prop_Int_Value BIGINT, 
                                                IN Lnk_Belrobex_Links INT, 
                                                OUT UID INT    )
                BEGIN       INSERT INTO Belrobex_Link_integer_Properties         (                                     
                                                        Prop_Int_Descr, Prop_Int_Value, 
                                                Lnk_Belrobex_Links      )          VALUES( 
                                                Prop_Int_Descr, 
                                                Prop_Int_Value, 
                                                Lnk_Belrobex_Links);       
                                                SET UID = (SELECT LAST_INSERT_ID());END";


                oMySqlCommand.ExecuteNonQuery();

                // String variant for links, with the same description, value, parent and UID order
                // as the bool and integer variants above.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertLinkStringProperty ( 
                                                IN Prop_String_Descr NVARCHAR(50), 
                                                IN Prop_String_Value TEXT, 
                                                IN Lnk_Belrobex_Links INT, 
                                                OUT UID INT    )
                BEGIN      INSERT INTO Belrobex_Link_String_Properties         ( 
                                                Prop_String_Descr, 
                                                Prop_String_Value, 
                                                Lnk_Belrobex_Links      )  VALUES( 
                                                Prop_String_Descr, 
                                                Prop_String_Value, 
                                                Lnk_Belrobex_Links)   ;
                                                SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // LSP properties are keyed by Lnk_Belrobex_Lsps, the kind of LSP id that
                // sp_DeleteConnectionWithLsps walks through with its cursor.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertLspBoolProperty ( 
                                    IN Prop_Bool_Descr NVARCHAR(50), 
                                    IN Prop_Bool_Value TINYINT(1), 
                                    IN Lnk_Belrobex_Lsps INT, 
                                    OUT UID INT    )
                BEGIN       INSERT INTO Belrobex_Lsp_Bool_Properties     
                                    ( Prop_Bool_Descr, 
                                    Prop_Bool_Value, 
                                    Lnk_Belrobex_Lsps      )  VALUES( 
                                    Prop_Bool_Descr, 
                                    Prop_Bool_Value, 
                                    Lnk_Belrobex_Lsps);
                                    SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // Integer variant for LSPs: a BIGINT value with INT parent and INT returned id.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertLspIntegerProperty ( 
                                                IN Prop_Int_Descr NVARCHAR(50), 
                                                IN Prop_Int_Value BIGINT, 
                                                IN Lnk_Belrobex_Lsps INT, 
                                                OUT UID INT    )
                BEGIN       INSERT INTO Belrobex_Lsp_integer_Properties         (                                      
                                                        Prop_Int_Descr, Prop_Int_Value, 
                                                Lnk_Belrobex_Lsps      )          VALUES( 
                                                Prop_Int_Descr, 
                                                Prop_Int_Value, 
                                                Lnk_Belrobex_Lsps)  ;
                                                SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // String variant for LSPs. As in every property insert, a NULL description or
                // value is passed through to the INSERT unchanged.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertLspStringProperty ( 
                                                IN Prop_String_Descr NVARCHAR(50), 
                                                IN Prop_String_Value TEXT, 
                                                IN Lnk_Belrobex_Lsps INT, 
                                                OUT UID INT    )
                BEGIN      INSERT INTO Belrobex_Lsp_String_Properties         ( 
                                                Prop_String_Descr, 
                                                Prop_String_Value, 
                                                Lnk_Belrobex_Lsps      )  VALUES( 
                                                Prop_String_Descr, 
                                                Prop_String_Value, 
                                                Lnk_Belrobex_Lsps) ;  
                                                SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // Properties attached through the single id Lnk_Belrobex_Lt_Links_Lsps. The
                // procedure takes that id as given and looks up no link or LSP to validate it.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertLTLinksLspsBoolProperty ( 
                                                IN Prop_Bool_Descr NVARCHAR(50), 
                                                IN Prop_Bool_Value TINYINT(1), 
                                                IN Lnk_Belrobex_Lt_Links_Lsps INT, 
                                                OUT UID INT    )
                BEGIN       INSERT INTO Belrobex_Lt_Links_Lsps_Bool_Properties     
                                                ( Prop_Bool_Descr, 
                                                Prop_Bool_Value, 
                                                Lnk_Belrobex_Lt_Links_Lsps      )  VALUES( 
                                                Prop_Bool_Descr, 
                                                Prop_Bool_Value, 
                                                Lnk_Belrobex_Lt_Links_Lsps);  
                                                SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // Integer variant for the same parent. The value is BIGINT, and the parent and
                // returned ids are INT.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertLTLinksLspsIntegerProperty ( 
                                                IN Prop_Int_Descr NVARCHAR(50), 
                                                IN Prop_Int_Value BIGINT, 
                                                IN Lnk_Belrobex_Lt_Links_Lsps INT, 
                                                OUT UID INT    )
                BEGIN       INSERT INTO Belrobex_Lt_Links_Lsps_integer_Properties         (                                      
                                                        Prop_Int_Descr, Prop_Int_Value, 
                                                Lnk_Belrobex_Lt_Links_Lsps      )          VALUES( 
                                                Prop_Int_Descr, 
                                                Prop_Int_Value, 
                                                Lnk_Belrobex_Lt_Links_Lsps);      
                                                SET UID = (SELECT LAST_INSERT_ID());END";


                oMySqlCommand.ExecuteNonQuery();

                // String variant for the same parent, with the same argument order as the bool and
                // integer ones.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertLTLinksLspsStringProperty ( 
                                                IN Prop_String_Descr NVARCHAR(50), 
                                                IN Prop_String_Value TEXT, 
                                                IN Lnk_Belrobex_Lt_Links_Lsps INT, 
                                                OUT UID INT    )
                BEGIN      INSERT INTO Belrobex_Lt_Links_Lsps_String_Properties         ( 
                                                Prop_String_Descr, 
                                                Prop_String_Value, 
                                                Lnk_Belrobex_Lt_Links_Lsps      )  VALUES( 
                                                Prop_String_Descr, 
                                                Prop_String_Value, 
                                                Lnk_Belrobex_Lt_Links_Lsps);         
                                                SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // These procedures add Prop_Bool_ListSeqNr, an INT the caller supplies and the
                // procedure stores unchanged next to the value. The bool procedure's name uses
                // NetworkElement, while the integer and string ones use NetworkElements, so
                // callers must match each name exactly.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertLTServicesNetworkElementBoolProperty ( 
                                                IN Prop_Bool_Descr NVARCHAR(50), 
                                                IN Prop_Bool_Value TINYINT(1), 
                                                IN Prop_Bool_ListSeqNr INT,
                                                IN Lnk_Belrobex_Lt_Networkelements_Services INT, 
                                                OUT UID INT    )
                BEGIN       INSERT INTO Belrobex_Lt_Networkelements_Services_Bool_Properties     
                                                ( Prop_Bool_Descr, 
                                                Prop_Bool_Value, 
                                                Prop_Bool_ListSeqNr,
                                                Lnk_Belrobex_Lt_Networkelements_Services      )  VALUES( 
                                                Prop_Bool_Descr, 
                                                Prop_Bool_Value, 
                                                Prop_Bool_ListSeqNr,
                                                Lnk_Belrobex_Lt_Networkelements_Services);
                                                SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // The integer variant stores Prop_Int_ListSeqNr next to the value. Nothing here
                // checks that sequence numbers are unique or contiguous for the same parent.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertLTServicesNetworkElementsIntegerProperty ( 
                                                IN Prop_Int_Descr NVARCHAR(50), 
                                                IN Prop_Int_Value BIGINT,
                                                IN Prop_Int_ListSeqNr INT, 
                                                IN Lnk_Belrobex_Lt_Networkelements_Services INT, 
                                                OUT UID INT    )
                BEGIN       INSERT INTO Belrobex_Lt_Networkelements_Services_integer_Properties         (                                     
                                                        Prop_Int_Descr, Prop_Int_Value, Prop_Int_ListSeqNr,  
                                                Lnk_Belrobex_Lt_Networkelements_Services      )          VALUES( 
                                                Prop_Int_Descr, 
                                                Prop_Int_Value, 
                                                Prop_Int_ListSeqNr,
                                                Lnk_Belrobex_Lt_Networkelements_Services);        
                                                SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // String variant. The argument order is description, value, sequence number,
                // parent id, then UID. A caller that swaps the last two INTs stores them in the
                // wrong columns without an error.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertLTServicesNetworkElementsStringProperty ( 
                                                IN Prop_String_Descr NVARCHAR(50), 
                                                IN Prop_String_Value TEXT, 
                                                IN Prop_String_ListSeqNr INT, 
                                                IN Lnk_Belrobex_Lt_Networkelements_Services INT, 
                                                OUT UID INT    )
                BEGIN      INSERT INTO Belrobex_Lt_Networkelements_Services_String_Properties         ( 
                                                Prop_String_Descr, 
                                                Prop_String_Value, 
                                                Prop_String_ListSeqNr, 
                                                Lnk_Belrobex_Lt_Networkelements_Services      )  VALUES( 
                                                Prop_String_Descr, 
                                                Prop_String_Value, 
                                                Prop_String_ListSeqNr,
                                                Lnk_Belrobex_Lt_Networkelements_Services);         
                                                SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // Measurement property procedures take the parent as BIGINT and return UID as
                // BIGINT, unlike the INT ids in the other families, so ids above 2147483647 come
                // back intact here.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertMeasurementBoolProperty ( 
                                        IN Prop_Bool_Descr NVARCHAR(50), 
                                        IN Prop_Bool_Value TINYINT(1), 
                                        IN Lnk_Belrobex_Measurements BIGINT, 
                                        OUT UID BIGINT    )
                BEGIN 
                                        INSERT INTO Belrobex_Measurement_Bool_Properties  
                                        ( Prop_Bool_Descr, Prop_Bool_Value, Lnk_Belrobex_Measurements      ) 
                                        VALUES( Prop_Bool_Descr, Prop_Bool_Value, Lnk_Belrobex_Measurements);  
                                        SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // Integer variant for measurements: the value, the parent link and the returned id
                // are all BIGINT.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertMeasurementIntegerProperty ( 
                                                        IN Prop_Int_Descr NVARCHAR(50), 
                                                        IN Prop_Int_Value BIGINT, 
                                                        IN Lnk_Belrobex_Measurements BIGINT, 
                                                        OUT UID BIGINT    )
                BEGIN                                            INSERT INTO Belrobex_Measurement_integer_Properties         
                                                        ( Prop_Int_Descr, Prop_Int_Value, Lnk_Belrobex_Measurements      )         
                                                        VALUES( Prop_Int_Descr, Prop_Int_Value, Lnk_Belrobex_Measurements) ;
                                                        SET UID = (SELECT LAST_INSERT_ID());END";


                oMySqlCommand.ExecuteNonQuery();

                // Blob properties belong to measurement results and carry Prop_Blob_Row_Id, an
                // NVARCHAR(50) key stored as passed. The BLOB value holds at most 65,535 bytes,
                // and a larger payload is cut or refused depending on SQL mode.
                // sp_UpdateMeasurementResultBlobProperty later finds rows of this table by
                // Prop_Blob_Id.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertMeasurementResultBlobProperty ( 
                                                        IN Prop_Blob_Descr NVARCHAR(50), 
                                                        IN Prop_Blob_Value                BLOB, 
                                                        IN Prop_Blob_Row_Id NVARCHAR(50),
                                                        IN Lnk_Belrobex_Measurement_Results BIGINT, 
                                                        OUT UID BIGINT    )
                BEGIN       INSERT INTO Belrobex_Measurement_Result_Blob_Properties  
                                                        ( Prop_Blob_Descr, Prop_Blob_Value, Prop_Blob_Row_Id, Lnk_Belrobex_Measurement_Results      )  
                                                        VALUES( Prop_Blob_Descr, Prop_Blob_Value, Prop_Blob_Row_Id, Lnk_Belrobex_Measurement_Results);    
                                                        SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // Measurement result bool property with a Row_Id string. All ids are BIGINT, and
                // the TINYINT(1) value is stored as passed.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertMeasurementResultBoolProperty ( 
                                        IN Prop_Bool_Descr NVARCHAR(50), 
                                        IN Prop_Bool_Value TINYINT(1), 
                                        IN Prop_Bool_Row_Id NVARCHAR(50),
                                        IN Lnk_Belrobex_Measurement_Results BIGINT, 
                                        OUT UID BIGINT    )
                BEGIN                        INSERT INTO Belrobex_Measurement_Result_Bool_Properties  
                                        ( Prop_Bool_Descr, Prop_Bool_Value, Prop_Bool_Row_Id, Lnk_Belrobex_Measurement_Results      ) 
                                        VALUES( Prop_Bool_Descr, Prop_Bool_Value, Prop_Bool_Row_Id, Lnk_Belrobex_Measurement_Results);
                                        SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // Integer variant for measurement results. Argument order is description, value,
                // Row_Id, result id, then UID.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertMeasurementResultIntegerProperty ( 
                                                        IN Prop_Int_Descr NVARCHAR(50), 
                                                        IN Prop_Int_Value BIGINT, 
                                                        IN Prop_Int_Row_Id NVARCHAR(50),
                                                        IN Lnk_Belrobex_Measurement_Results BIGINT, 
                                                        OUT UID BIGINT    )
                BEGIN    
                                        INSERT INTO Belrobex_Measurement_Result_integer_Properties         
                                                        ( Prop_Int_Descr, Prop_Int_Value, Prop_Int_Row_Id, Lnk_Belrobex_Measurement_Results      )         
                                                        VALUES( Prop_Int_Descr, Prop_Int_Value, Prop_Int_Row_Id, Lnk_Belrobex_Measurement_Results);
                                                        SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // String variant for measurement results. It has the same Row_Id column as the
                // bool, integer and blob variants, so the four tables can be matched on that key.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertMeasurementResultStringProperty ( 
                                                        IN Prop_String_Descr NVARCHAR(50), 
                                                        IN Prop_String_Value TEXT, 
                                                        IN Prop_String_Row_Id NVARCHAR(50),
                                                        IN Lnk_Belrobex_Measurement_Results BIGINT, 
                                                        OUT UID BIGINT    )
                BEGIN       INSERT INTO Belrobex_Measurement_Result_String_Properties  
                                                        ( Prop_String_Descr, Prop_String_Value, Prop_String_Row_Id, Lnk_Belrobex_Measurement_Results      )  
                                                        VALUES( Prop_String_Descr, Prop_String_Value, Prop_String_Row_Id, Lnk_Belrobex_Measurement_Results);
                                                        SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // String variant for measurements themselves. It has no Row_Id, because only the
                // measurement result tables carry one.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertMeasurementStringProperty ( 
                                                        IN Prop_String_Descr NVARCHAR(50), 
                                                        IN Prop_String_Value TEXT, 
                                                        IN Lnk_Belrobex_Measurements BIGINT, 
                                                        OUT UID BIGINT    )
                BEGIN    
                                        INSERT INTO Belrobex_Measurement_String_Properties  
                                                        ( Prop_String_Descr, Prop_String_Value, Lnk_Belrobex_Measurements      )  
                                                        VALUES( Prop_String_Descr, Prop_String_Value, Lnk_Belrobex_Measurements);
                                                        SET UID = (SELECT LAST_INSERT_ID());END";


                oMySqlCommand.ExecuteNonQuery();

                // The type id is looked up from NetworkElementTypeDescription before the insert.
                // It is both stored in Lnk_Belrobex_Networkelement_Types and returned in
                // NetworkElementTypeId. If no type has that description, the subquery yields NULL
                // and the element is inserted with a NULL type link, provided the column allows
                // it. If two types share the description, the subquery raises an error and nothing
                // is inserted. The type lookup inserts nothing, so LAST_INSERT_ID() afterwards
                // still reflects the element row.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertNetworkElement (
                                                            IN NetworkElement_XtranId INT, 
                                                            IN NetworkElement_Number INT, 
                                                            IN NetworkElement_Name TEXT, 
                                                            IN NetworkElement_TimeStamp NVARCHAR(50), 
                                                            IN Lnk_Belrobex_Networkelements INT, 
                                                            IN Lnk_Belrobex_Networkelements_MeasuredOwner INT, 
                                                            IN NetworkElementTypeDescription NVARCHAR(50), 
                                                            IN Lnk_Belrobex_Components INT, 
                                                            OUT NetworkElementId INT,
                                                            OUT NetworkElementTypeId INT        
                                                        )
                BEGIN                                          SET NetworkElementTypeId = (SELECT NetworkElement_Type_Id FROM Belrobex_Networkelement_Types where NetworkElement_Type_Descr = NetworkElementTypeDescription); 
                                                            INSERT INTO Belrobex_Networkelements 
                                                                ( 
                                                                    NetworkElement_XtranId,
                                                                    NetworkElement_Number,
                                                                    NetworkElement_Name,
                                                                    NetworkElement_TimeStamp,
                                                                    Lnk_Belrobex_Networkelement_Types,
                                                                    Lnk_Belrobex_Networkelements, 
                                                                    Lnk_Belrobex_Components,
                                                                    Lnk_Belrobex_Networkelements_MeasuredOwner
                                                                ) 
                                                            VALUES 
                                                                ( 
                                                                    NetworkElement_XtranId,
                                                                    NetworkElement_Number,
                                                                    NetworkElement_Name,
                                                                    NetworkElement_TimeStamp,
                                                                    NetworkElementTypeId,
                                                                    Lnk_Belrobex_Networkelements,
                                                                    Lnk_Belrobex_Components,
                                                                    Lnk_Belrobex_Networkelements_MeasuredOwner                                                                
                                                                );
                                               
                                                            SET NetworkElementId = (SELECT LAST_INSERT_ID()); 
                                                        END";

                // Lnk_Belrobex_Networkelements is stored as the parent link.
                // sp_GetNetworkElementData returns it as ParentLink, and sp_DeleteNetworkElement
                // follows it downward to delete children first.
                // Lnk_Belrobex_Networkelements_MeasuredOwner is also stored as given. When the
                // element it names is deleted, sp_DeleteNetworkElement sets it to NULL instead of
                // deleting this element.
                oMySqlCommand.ExecuteNonQuery();

                // Network element properties also store a Valid flag and a Row_Id string next to
                // the value, both passed straight through. Prop_Bool_Valid is TINYINT(1) and, like
                // the value, is not narrowed to 0 or 1.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertNetworkElementBoolProperty ( 
                                                        IN Prop_Bool_Descr NVARCHAR(50), 
                                                        IN Prop_Bool_Value TINYINT(1), 
                                                        IN Prop_Bool_Valid TINYINT(1),  
                                                        IN Prop_Bool_Row_Id NVARCHAR(50),
                                                        IN Lnk_Belrobex_Networkelements INT, 
                                                        OUT UID INT  
                                                        )
                BEGIN                                          INSERT INTO Belrobex_Networkelement_Bool_Properties     
                                                            ( 
                                                                Prop_Bool_Descr, 
                                                                Prop_Bool_Value, 
                                                                Prop_Bool_Valid, 
                                                                Prop_Bool_Row_Id, 
                                                                Lnk_Belrobex_Networkelements      )   
                                                                VALUES( 
                                                                Prop_Bool_Descr, 
                                                                Prop_Bool_Value, 
                                                                Prop_Bool_Valid, 
                                                                Prop_Bool_Row_Id, 
                                                                Lnk_Belrobex_Networkelements);       
                                                                SET UID = (SELECT LAST_INSERT_ID());
                                                        END";


                oMySqlCommand.ExecuteNonQuery();

                // Integer variant with the same Valid and Row_Id columns. The value is BIGINT,
                // while the element link and UID are INT.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertNetworkElementIntegerProperty (
                                                        IN Prop_Int_Descr NVARCHAR(50), 
                                                        IN Prop_Int_Value BIGINT, 
                                                        IN Prop_Int_Valid TINYINT(1),  
                                                        IN Prop_Int_Row_Id NVARCHAR(50),
                                                        IN Lnk_Belrobex_Networkelements INT, 
                                                        OUT UID INT  
                                                        )
                BEGIN                                          INSERT INTO Belrobex_Networkelement_integer_Properties     
                                                            ( 
                                                                Prop_Int_Descr, 
                                                                Prop_Int_Value, 
                                                                Prop_Int_Valid, 
                                                                Prop_Int_Row_Id, 
                                                                Lnk_Belrobex_Networkelements      )   
                                                                VALUES( 
                                                                Prop_Int_Descr, 
                                                                Prop_Int_Value, 
                                                                Prop_Int_Valid, 
                                                                Prop_Int_Row_Id, 
                                                                Lnk_Belrobex_Networkelements);     
                                                                SET UID = (SELECT LAST_INSERT_ID());
                                                        END";

                oMySqlCommand.ExecuteNonQuery();

                // String variant. Together the three procedures write into
                // Belrobex_Networkelement_Bool_Properties, _integer_Properties and
                // _String_Properties, and each row is tied to one element by
                // Lnk_Belrobex_Networkelements.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertNetworkElementStringProperty ( 
                                                        IN Prop_String_Descr NVARCHAR(50), 
                                                        IN Prop_String_Value TEXT, 
                                                        IN Prop_String_Valid TINYINT(1), 
                                                        IN Prop_String_Row_Id NVARCHAR(50),
                                                        IN Lnk_Belrobex_Networkelements INT, 
                                                        OUT UID INT  
                                                        )
                BEGIN                                          INSERT INTO Belrobex_Networkelement_String_Properties     
                                                            ( 
                                                                Prop_String_Descr, 
                                                                Prop_String_Value, 
                                                                Prop_String_Valid, 
                                                                Prop_String_Row_Id, 
                                                                Lnk_Belrobex_Networkelements      )   
                                                                VALUES( 
                                                                Prop_String_Descr, 
                                                                Prop_String_Value, 
                                                                Prop_String_Valid, 
                                                                Prop_String_Row_Id, 
                                                                Lnk_Belrobex_Networkelements);    
                                                                SET UID = (SELECT LAST_INSERT_ID());
                                                        END";


                oMySqlCommand.ExecuteNonQuery();

                // Adds one association row between an existing property container and a protocol,
                // with the lt2_CanChangeProps flag, and returns its id in Belrobex_LT2_id.
                // sp_DeleteProtocol iterates and counts these rows: a container stays as long as
                // at least one such row still points at it.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertBelrobexLTProtocolPropContainersProtocols (      
                                                        IN lt2_CanChangeProps TINYINT(1), 
                                                        IN Lnk_Belrobex_Protocol_Property_Containers INT, 
                                                        IN Lnk_Belrobex_Protocols INT, 
                                                        OUT Belrobex_LT2_id INT         )
                BEGIN                          INSERT INTO Belrobex_Lt_Protocol_Prop_Containers_Protocols           ( 
                                                        lt2_CanChangeProps, 
                                                        Lnk_Belrobex_Protocol_Property_Containers, 
                                                        Lnk_Belrobex_Protocols                 )  VALUES           ( 
                                                        lt2_CanChangeProps, 
                                                        Lnk_Belrobex_Protocol_Property_Containers, 
                                                        Lnk_Belrobex_Protocols                 );
                                                        SET Belrobex_LT2_id = (SELECT LAST_INSERT_ID()); END";

                oMySqlCommand.ExecuteNonQuery();
                // Protocol properties carry a ListSeqNr in all three variants and are keyed by
                // Lnk_Belrobex_Protocols. Argument order is description, value, sequence number,
                // protocol id, then UID.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertProtocolBoolProperty ( 
                                                        IN Prop_Bool_Descr NVARCHAR(50), 
                                                        IN Prop_Bool_Value TINYINT(1), 
                                                        IN Prop_Bool_ListSeqNr INT,
                                                        IN Lnk_Belrobex_Protocols INT, 
                                                        OUT UID INT  )
                BEGIN                                        
                                                        INSERT INTO Belrobex_Protocol_Bool_Properties  
                                                        ( Prop_Bool_Descr, Prop_Bool_Value, Prop_Bool_ListSeqNr, Lnk_Belrobex_Protocols      ) 
                                                        VALUES( Prop_Bool_Descr, Prop_Bool_Value, Prop_Bool_ListSeqNr, Lnk_Belrobex_Protocols); 
                                                        SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // Integer variant for protocols. ListSeqNr is INT and stored as passed, and the
                // value is BIGINT.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertProtocolIntegerProperty ( 
                                                        IN Prop_Int_Descr NVARCHAR(50), 
                                                        IN Prop_Int_Value BIGINT, 
                                                        IN Prop_Int_ListSeqNr INT, 
                                                        IN Lnk_Belrobex_Protocols INT, 
                                                        OUT UID INT   )
                BEGIN                                        
                                                        INSERT INTO Belrobex_Protocol_integer_Properties         
                                                        ( Prop_Int_Descr, Prop_Int_Value, Prop_Int_ListSeqNr, Lnk_Belrobex_Protocols      )         
                                                        VALUES( Prop_Int_Descr, Prop_Int_Value, Prop_Int_ListSeqNr, Lnk_Belrobex_Protocols);
                                                        SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // Property rows for a protocol property container, keyed by
                // Lnk_Belrobex_Protocol_Property_Containers, with a ListSeqNr like the protocol
                // properties.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertProtocolPropContBoolProperty ( 
                                                    IN Prop_Bool_Descr NVARCHAR(50), 
                                                    IN Prop_Bool_Value TINYINT(1), 
                                                    IN Prop_Bool_ListSeqNr INT,
                                                    IN Lnk_Belrobex_Protocol_Property_Containers INT, 
                                                    OUT UID INT   )
                BEGIN                                      INSERT INTO Belrobex_Protocol_Property_Container_Bool_Properties
                                                    ( Prop_Bool_Descr, Prop_Bool_Value, Prop_Bool_ListSeqNr, Lnk_Belrobex_Protocol_Property_Containers      )    
                                                    VALUES( Prop_Bool_Descr, Prop_Bool_Value, Prop_Bool_ListSeqNr, Lnk_Belrobex_Protocol_Property_Containers);
                                                    SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // Integer variant for container properties: the same argument order, with a BIGINT
                // value.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertProtocolPropContIntegerProperty ( 
                                                    IN Prop_Int_Descr NVARCHAR(50), 
                                                    IN Prop_Int_Value BIGINT, 
                                                    IN Prop_Int_ListSeqNr INT, 
                                                    IN Lnk_Belrobex_Protocol_Property_Containers INT, 
                                                    OUT UID INT   )
                BEGIN                                       INSERT INTO Belrobex_Protocol_Property_Container_integer_Properties  
                                                    ( Prop_Int_Descr, Prop_Int_Value, Prop_Int_ListSeqNr, Lnk_Belrobex_Protocol_Property_Containers      )  
                                                    VALUES( Prop_Int_Descr, Prop_Int_Value, Prop_Int_ListSeqNr, Lnk_Belrobex_Protocol_Property_Containers);
                                                    SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // String variant for container properties. The TEXT value and the NVARCHAR(50)
                // description follow the same limits as the other string inserts.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertProtocolPropContStringProperty (
                                                    IN Prop_String_Descr NVARCHAR(50), 
                                                    IN Prop_String_Value TEXT, 
                                                    IN Prop_String_ListSeqNr INT, 
                                                    IN Lnk_Belrobex_Protocol_Property_Containers INT, 
                                                    OUT UID INT   )
                BEGIN                                      INSERT INTO Belrobex_Protocol_Property_Container_String_Properties      
                                                    ( Prop_String_Descr, Prop_String_Value, Prop_String_ListSeqNr, Lnk_Belrobex_Protocol_Property_Containers      )   
                                                    VALUES( Prop_String_Descr, Prop_String_Value, Prop_String_ListSeqNr, Lnk_Belrobex_Protocol_Property_Containers);
                                                    SET UID = (SELECT LAST_INSERT_ID());END";


                oMySqlCommand.ExecuteNonQuery();

                // Creates a property container with a shared flag and four owner ids (service,
                // connection, network element, protocol) and returns its id in ProtProp_Id. The
                // delete procedures find containers through these columns: sp_DeleteService by
                // lnk_Belrobex_Services, the two connection deletes by lnk_Belrobex_Connections,
                // and sp_DeleteProtocol by lnk_Belrobex_Protocols. No association row is written
                // here. sp_InsertBelrobexLTProtocolPropContainersProtocols or the combined
                // procedure below writes that row.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertProtocolPropertyContainer ( 
                                                        IN ProtProp_Shared TINYINT(1), 
                                                        IN Lnk_Belrobex_Services INT, 
                                                        IN Lnk_Belrobex_Connections INT, 
                                                        IN Lnk_Belrobex_Networkelements INT, 
                                                        IN Lnk_Belrobex_Protocols INT, 
                                                        OUT ProtProp_Id INT     )
                BEGIN                          INSERT INTO Belrobex_Protocol_Property_Containers           ( 
                                                        ProtProp_Shared, 
                                                        Lnk_Belrobex_Services, 
                                                        Lnk_Belrobex_Connections, 
                                                        Lnk_Belrobex_Networkelements, 
                                                        Lnk_Belrobex_Protocols                 )       
                                                        VALUES           ( 
                                                        ProtProp_Shared, 
                                                        Lnk_Belrobex_Services, 
                                                        Lnk_Belrobex_Connections, 
                                                        Lnk_Belrobex_Networkelements, 
                                                        Lnk_Belrobex_Protocols                         );    
                                                        SET ProtProp_Id = (SELECT LAST_INSERT_ID()); END";

                oMySqlCommand.ExecuteNonQuery();

                 // Inserts a container and then links it to a protocol in one call. The link row
                 // uses the container id just obtained, and takes its protocol from
                 // Lnk_Belrobex_PropProtocols, not from Lnk_Belrobex_Protocols. The link insert
                 // does not change the ProtProp_Id already returned.
                 oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertProtocolPropertyContainerAndLinkToProtocol (
                                                IN ProtProp_Shared TINYINT(1), 
                                                IN Lnk_Belrobex_Services INT, 
                                                IN Lnk_Belrobex_Connections INT, 
                                                IN Lnk_Belrobex_Networkelements INT, 
                                                IN Lnk_Belrobex_Protocols INT, 
                                                IN Lnk_Belrobex_PropProtocols INT, 
                                                IN lt2_CanChangeProps TINYINT(1), 
                                                OUT ProtProp_Id INT        )
                BEGIN                                      INSERT INTO Belrobex_Protocol_Property_Containers             ( 
                                                ProtProp_Shared, 
                                                Lnk_Belrobex_Services, 
                                                Lnk_Belrobex_Connections, 
                                                Lnk_Belrobex_Networkelements, 
                                                Lnk_Belrobex_Protocols                   )        VALUES      
                                                ( ProtProp_Shared, 
                                                Lnk_Belrobex_Services, 
                                                Lnk_Belrobex_Connections, 
                                                Lnk_Belrobex_Networkelements, 
                                                Lnk_Belrobex_Protocols                           );      
                                                SET ProtProp_Id = (SELECT LAST_INSERT_ID());
                               
                                                INSERT INTO Belrobex_Lt_Protocol_Prop_Containers_Protocols            
                                                ( 	lt2_CanChangeProps, 
                                                Lnk_Belrobex_Protocol_Property_Containers, 
                                                Lnk_Belrobex_Protocols                   )  VALUES            
                                                ( 
                                                lt2_CanChangeProps, 
                                                ProtProp_Id, 
                                                Lnk_Belrobex_PropProtocols       );
                                    END";

                // The combined procedure opens no transaction of its own, so if the second INSERT
                // fails, the container row from the first one stays and the call ends with the
                // error. Calling it does the same as sp_InsertProtocolPropertyContainer followed
                // by sp_InsertBelrobexLTProtocolPropContainersProtocols, except that the
                // association row's own id is not returned.
                oMySqlCommand.ExecuteNonQuery();

                // String variant for protocols, with the same ListSeqNr column as the bool and
                // integer ones. Its CommandText follows the container procedures, but it belongs
                // to the protocol family.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertProtocolStringProperty ( 
                                                        IN Prop_String_Descr NVARCHAR(50), 
                                                        IN Prop_String_Value TEXT,
                                                        IN Prop_String_ListSeqNr INT, 
                                                        IN Lnk_Belrobex_Protocols INT, 
                                                        OUT UID INT  )
                BEGIN       INSERT INTO Belrobex_Protocol_String_Properties  
                                                        ( Prop_String_Descr, Prop_String_Value, Prop_String_ListSeqNr, Lnk_Belrobex_Protocols      )  
                                                        VALUES( Prop_String_Descr, Prop_String_Value, Prop_String_ListSeqNr, Lnk_Belrobex_Protocols);  
                                                        SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // Protocol type properties use Prop_Type_* names for both columns and parameters
                // and are keyed by Lnk_Belrobex_Protocol_Types. They carry no ListSeqNr.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertProtocolTypeBoolProperty ( 
                                                        IN Prop_Type_Bool_Descr NVARCHAR(50), 
                                                        IN Prop_Type_Bool_Value TINYINT(1), 
                                                        IN Lnk_Belrobex_Protocol_Types INT, 
                                                        OUT UID INT   )
                BEGIN                                        INSERT INTO Belrobex_Protocol_Type_Bool_Properties  
                                                        ( Prop_Type_Bool_Descr, Prop_Type_Bool_Value, Lnk_Belrobex_Protocol_Types      ) 
                                                        VALUES( Prop_Type_Bool_Descr, Prop_Type_Bool_Value, Lnk_Belrobex_Protocol_Types);
                                                        SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // Integer variant for protocol types: a BIGINT value with INT type id and INT UID.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertProtocolTypeIntegerProperty ( 
                                                        IN Prop_Type_Int_Descr NVARCHAR(50), 
                                                        IN Prop_Type_Int_Value BIGINT, 
                                                        IN Lnk_Belrobex_Protocol_Types INT, 
                                                        OUT UID INT   )
                BEGIN                                        INSERT INTO Belrobex_Protocol_Type_integer_Properties         
                                                        ( Prop_Type_Int_Descr, Prop_Type_Int_Value, Lnk_Belrobex_Protocol_Types      )         
                                                        VALUES( Prop_Type_Int_Descr, Prop_Type_Int_Value, Lnk_Belrobex_Protocol_Types);
                                                        SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // String variant for protocol types. sp_DeleteProtocolType below removes only the
                // type row, so rows written here are not touched by that procedure.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertProtocolTypeStringProperty ( 
                                                        IN Prop_Type_String_Descr NVARCHAR(50), 
                                                        IN Prop_Type_String_Value TEXT, 
                                                        IN Lnk_Belrobex_Protocol_Types INT, 
                                                        OUT UID INT   )
                BEGIN       INSERT INTO Belrobex_Protocol_Type_String_Properties  
                                                        ( Prop_Type_String_Descr, Prop_Type_String_Value, Lnk_Belrobex_Protocol_Types      )  
                                                        VALUES( Prop_Type_String_Descr, Prop_Type_String_Value, Lnk_Belrobex_Protocol_Types);
                                                        SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // Pseudowire properties are keyed by Lnk_Belrobex_Pseudowires. The bool value is
                // stored as the TINYINT(1) number passed.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertPseudoWireBoolProperty ( 
                                                IN Prop_Bool_Descr NVARCHAR(50), 
                                                IN Prop_Bool_Value TINYINT(1), 
                                                IN Lnk_Belrobex_Pseudowires INT, 
                                                OUT UID INT    )
                BEGIN       INSERT INTO Belrobex_Pseudowire_Bool_Properties     
                                                ( Prop_Bool_Descr, 
                                                Prop_Bool_Value, 
                                                Lnk_Belrobex_Pseudowires      )  VALUES( 
                                                Prop_Bool_Descr, 
                                                Prop_Bool_Value, 
                                                Lnk_Belrobex_Pseudowires);
                                                SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // Integer variant for pseudowires, with the usual BIGINT value and INT ids.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertPseudoWireIntegerProperty ( 
                                                IN Prop_Int_Descr NVARCHAR(50), 
                                                IN Prop_Int_Value BIGINT, 
                                                IN Lnk_Belrobex_Pseudowires INT, 
                                                OUT UID INT    )
                BEGIN       INSERT INTO Belrobex_Pseudowire_integer_Properties         (                                      
                                                        Prop_Int_Descr, Prop_Int_Value, 
                                                Lnk_Belrobex_Pseudowires      )          VALUES( 
                                                Prop_Int_Descr, 
                                                Prop_Int_Value, 
                                                Lnk_Belrobex_Pseudowires);          
                                                SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // String variant for pseudowires, with the same argument order as the two above.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertPseudoWireStringProperty ( 
                                                IN Prop_String_Descr NVARCHAR(50), 
                                                IN Prop_String_Value TEXT, 
                                                IN Lnk_Belrobex_Pseudowires INT, 
                                                OUT UID INT    )
                BEGIN      INSERT INTO Belrobex_Pseudowire_String_Properties         ( 
                                                Prop_String_Descr, 
                                                Prop_String_Value, 
                                                Lnk_Belrobex_Pseudowires      )  VALUES( 
                                                Prop_String_Descr, 
                                                Prop_String_Value, 
                                                Lnk_Belrobex_Pseudowires);        
                                                SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // Service bool and integer properties take no ListSeqNr, but
                // sp_InsertServiceStringProperty does, so its argument list has one more IN
                // parameter than these.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertServiceBoolProperty ( 
                                                        IN Prop_Bool_Descr NVARCHAR(50), 
                                                        IN Prop_Bool_Value TINYINT(1), 
                                                        IN Lnk_Belrobex_Services INT, 
                                                        OUT UID INT  
                                                        )
                BEGIN                                          INSERT INTO Belrobex_Service_Bool_Properties     
                                                            ( 
                                                                Prop_Bool_Descr, 
                                                                Prop_Bool_Value, 
                                                                Lnk_Belrobex_Services      )   
                                                                VALUES( 
                                                                Prop_Bool_Descr, 
                                                                Prop_Bool_Value, 
                                                                Lnk_Belrobex_Services); 
                                                                SET UID = (SELECT LAST_INSERT_ID());
                                                        END";

                oMySqlCommand.ExecuteNonQuery();

                // Properties for a service dependant property, keyed by
                // Lnk_Belrobex_Servicedependantproperty. Note the singular table prefix
                // Servicedependantproperty in all three procedure bodies.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertServiceDependantPropertyBoolProperty ( 
                                                IN Prop_Bool_Descr NVARCHAR(50), 
                                                IN Prop_Bool_Value TINYINT(1), 
                                                IN Lnk_Belrobex_Servicedependantproperty INT, 
                                                OUT UID INT    )
                BEGIN       INSERT INTO Belrobex_Servicedependantproperty_Bool_Properties     
                                                ( Prop_Bool_Descr, 
                                                Prop_Bool_Value, 
                                                Lnk_Belrobex_Servicedependantproperty      )  VALUES( 
                                                Prop_Bool_Descr, 
                                                Prop_Bool_Value, 
                                                Lnk_Belrobex_Servicedependantproperty);  
                                                SET UID = (SELECT LAST_INSERT_ID());END";


                oMySqlCommand.ExecuteNonQuery();

                // Integer variant for the same parent, with a BIGINT value and INT ids.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertServiceDependantPropertyIntegerProperty ( 
                                                IN Prop_Int_Descr NVARCHAR(50), 
                                                IN Prop_Int_Value BIGINT, 
                                                IN Lnk_Belrobex_Servicedependantproperty INT, 
                                                OUT UID INT    )
                BEGIN       INSERT INTO Belrobex_Servicedependantproperty_integer_Properties         ( 
                                                        Prop_Int_Descr, Prop_Int_Value, 
                                                Lnk_Belrobex_Servicedependantproperty      )          VALUES( 
                                                Prop_Int_Descr, 
                                                Prop_Int_Value, 
                                                Lnk_Belrobex_Servicedependantproperty);        
                                                SET UID = (SELECT LAST_INSERT_ID());END";


                oMySqlCommand.ExecuteNonQuery();

                // String variant for the same parent, with no sequence number.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertServiceDependantPropertyStringProperty ( 
                                                IN Prop_String_Descr NVARCHAR(50), 
                                                IN Prop_String_Value TEXT, 
                                                IN Lnk_Belrobex_Servicedependantproperty INT, 
                                                OUT UID INT    )
                BEGIN      INSERT INTO Belrobex_Servicedependantproperty_String_Properties         ( 
                                                Prop_String_Descr, 
                                                Prop_String_Value, 
                                                Lnk_Belrobex_Servicedependantproperty      )  VALUES( 
                                                Prop_String_Descr, 
                                                Prop_String_Value, 
                                                Lnk_Belrobex_Servicedependantproperty);         
                                                SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // Integer variant for services. It has four parameters: description, BIGINT value,
                // service id and UID.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertServiceIntegerProperty ( 
                                                        IN Prop_Int_Descr NVARCHAR(50), 
                                                        IN Prop_Int_Value BIGINT, 
                                                        IN Lnk_Belrobex_Services INT, 
                                                        OUT UID INT  
                                                        )
                BEGIN                                          INSERT INTO Belrobex_Service_integer_Properties     
                                                            ( 
                                                                Prop_Int_Descr, 
                                                                Prop_Int_Value, 
                                                                Lnk_Belrobex_Services      )   
                                                                VALUES( 
                                                                Prop_Int_Descr, 
                                                                Prop_Int_Value, 
                                                                Lnk_Belrobex_Services);      
                                                                SET UID = (SELECT LAST_INSERT_ID());
                                                        END";

                oMySqlCommand.ExecuteNonQuery();

                // The only service property procedure with a ListSeqNr. Argument order is
                // description, value, sequence number, service id, then UID. A caller that reuses
                // the bool or integer argument layout passes too few arguments, and the call
                // fails.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertServiceStringProperty ( 
                                                        IN Prop_String_Descr NVARCHAR(50), 
                                                        IN Prop_String_Value TEXT, 
                                                        IN Prop_String_ListSeqNr INT, 
                                                        IN Lnk_Belrobex_Services INT, 
                                                        OUT UID INT  
                                                        )
                BEGIN                                          INSERT INTO Belrobex_Service_String_Properties     
                                                            ( 
                                                                Prop_String_Descr, 
                                                                Prop_String_Value,
                                                                Prop_String_ListSeqNr,
                                                                Lnk_Belrobex_Services      )   
                                                                VALUES( 
                                                                Prop_String_Descr, 
                                                                Prop_String_Value, 
                                                                Prop_String_ListSeqNr,
                                                                Lnk_Belrobex_Services);   
                                                                SET UID = (SELECT LAST_INSERT_ID());
                                                        END";

                oMySqlCommand.ExecuteNonQuery();

                // Service type properties mirror the protocol type ones: Prop_Type_* names, keyed
                // by Lnk_Belrobex_Service_Types, no ListSeqNr.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertServiceTypeBoolProperty ( 
                                        IN Prop_Type_Bool_Descr NVARCHAR(50), 
                                        IN Prop_Type_Bool_Value TINYINT(1), 
                                        IN Lnk_Belrobex_Service_Types INT, 
                                        OUT UID INT    )
                BEGIN                        INSERT INTO Belrobex_Service_Type_Bool_Properties  
                                        ( Prop_Type_Bool_Descr, Prop_Type_Bool_Value, Lnk_Belrobex_Service_Types      ) 
                                        VALUES( Prop_Type_Bool_Descr, Prop_Type_Bool_Value, Lnk_Belrobex_Service_Types);   
                                        SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // Integer variant for service types, with a BIGINT value.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertServiceTypeIntegerProperty ( 
                                                        IN Prop_Type_Int_Descr NVARCHAR(50), 
                                                        IN Prop_Type_Int_Value BIGINT, 
                                                        IN Lnk_Belrobex_Service_Types INT, 
                                                        OUT UID INT    )
                BEGIN                                            INSERT INTO Belrobex_Service_Type_integer_Properties         
                                                        ( Prop_Type_Int_Descr, Prop_Type_Int_Value, Lnk_Belrobex_Service_Types      )         
                                                        VALUES( Prop_Type_Int_Descr, Prop_Type_Int_Value, Lnk_Belrobex_Service_Types);
                                                        SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // String variant for service types, the last of the property inserts created here.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_InsertServiceTypeStringProperty ( 
                                                        IN Prop_Type_String_Descr NVARCHAR(50), 
                                                        IN Prop_Type_String_Value TEXT, 
                                                        IN Lnk_Belrobex_Service_Types INT, 
                                                        OUT UID INT    )
                BEGIN       INSERT INTO Belrobex_Service_Type_String_Properties  
                                                        ( Prop_Type_String_Descr, Prop_Type_String_Value, Lnk_Belrobex_Service_Types      )  
                                                        VALUES( Prop_Type_String_Descr, Prop_Type_String_Value, Lnk_Belrobex_Service_Types);    
                                                        SET UID = (SELECT LAST_INSERT_ID());END";

                oMySqlCommand.ExecuteNonQuery();

                // Replaces the value of an existing blob property, found by its Prop_Blob_Id. It
                // returns nothing. An id that matches no row changes nothing and raises no error,
                // so a caller cannot tell a missing row from a successful update by the call
                // alone.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE sp_UpdateMeasurementResultBlobProperty ( 
                                                        IN PropBlobId                   BIGINT, 
                                                        IN PropBlobValue                BLOB)
                BEGIN       UPDATE Belrobex_Measurement_Result_Blob_Properties  SET Prop_Blob_Value = PropBlobValue WHERE Prop_Blob_Id = PropBlobId;END";

                oMySqlCommand.ExecuteNonQuery();

                // Keeps belrobex_database_history at its current row count. If the table holds any
                // rows, all of them get the same new uuid(). Only when the table is empty is one
                // row inserted, carrying a uuid and this server's @@server_id. Each call therefore
                // changes the stored guid.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE Sp_UpdateDatabaseHistory( )              
                                        BEGIN      
                                            DECLARE CheckExists int;  
                                            SET CheckExists = 0;  
    
                                            SELECT count(*) INTO CheckExists from belrobex_database_history; 
    
                                            IF (CheckExists > 0) THEN
                
                                                    UPDATE belrobex_database_history SET Database_History_Guid = (select uuid()); 
                  
                                            ELSE 		
                                                INSERT INTO belrobex_database_history( Database_History_Guid, Database_History_ServerId) VALUES (
                                                (select uuid()),
                                                (select @@server_id));
                                            END IF; END";

                // Takes no parameters and returns nothing. Its only effect is on
                // belrobex_database_history, so the new guid has to be read from that table
                // afterwards. CheckExists starts at 0, but count(*) always overwrites it, because
                // a count returns one row even for an empty table.
                oMySqlCommand.ExecuteNonQuery();

                // Copies the newest history row (highest Database_History_Id) into
                // belrobex_database_history_kept. If the kept table already has rows, all of them
                // are overwritten with that guid and server id. Otherwise one row is inserted. If
                // belrobex_database_history is empty, the update sets both columns to NULL, and
                // the insert adds nothing.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE Sp_SafeDatabaseHistory( )
                                        BEGIN      
                                            DECLARE CheckExists int;  
                                            SET CheckExists = 0;  
    
                                            SELECT count(*) INTO CheckExists from belrobex_database_history_kept; 
    
                                            IF (CheckExists > 0) THEN
                
                                                UPDATE belrobex_database_history_kept SET Database_History_Kept_Guid = (select Database_History_Guid from  belrobex_database_history ORDER BY Database_History_Id DESC LIMIT 1), Database_History_Kept_ServerId = (select Database_History_ServerId from  belrobex_database_history ORDER BY Database_History_Id DESC LIMIT 1) ; 
                  
                                            ELSE 		
                                                INSERT INTO belrobex_database_history_kept( Database_History_Kept_Guid, Database_History_Kept_ServerId) select Database_History_Guid, Database_History_ServerId from belrobex_database_history ORDER BY Database_History_Id DESC LIMIT 1; 
                                            END IF; END";

                // Pairs with Sp_UpdateDatabaseHistory: that one writes a fresh guid into
                // belrobex_database_history, and this one copies the newest guid into the kept
                // table. Running this first and the update afterwards leaves the kept table
                // holding the guid from before the update.
                oMySqlCommand.ExecuteNonQuery();

                // Deletes a connection but keeps the LSPs it used; only its
                // belrobex_lt_lsps_connections rows are removed. Pseudowires hang off each
                // connection-service link row, so they are deleted inside the cursor loop before
                // those link rows are deleted. Otherwise the pseudowires would still reference the
                // link rows.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE `sp_DeleteConnection`(IN v_Connection_Id INT)
                    BEGIN

                      /* Belrobex_Lt_Networkelements_Connections */  
                      DELETE FROM belrobex_lt_networkelements_connections WHERE lnk_Belrobex_Connections = v_Connection_Id;
                      /* Belrobex_Lt_Networkelements_Connections END*/  
  
                      LT1: BEGIN
                        /* Belrobex_Lt_Connections_Services */ 
                        DECLARE v_Belrobex_LT1_id INT;
                        DECLARE v_no_more_lt1_rows BOOLEAN;
  
                        DECLARE lt1_cur CURSOR FOR SELECT Belrobex_LT1_id FROM belrobex_lt_connections_services where lnk_Belrobex_Connections = v_Connection_Id;    
                        DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_no_more_lt1_rows = TRUE;
                        OPEN lt1_cur;
    
                        the_loop: LOOP
  
                          FETCH lt1_cur INTO v_Belrobex_LT1_id;
      
                          IF v_no_more_lt1_rows THEN
                              CLOSE lt1_cur;
                              LEAVE the_loop;
                          END IF;
     
                          DELETE FROM belrobex_pseudowires WHERE lnk_Belrobex_LT_Connections_Services = v_Belrobex_LT1_id;
      
                        END LOOP the_loop;
     
                        DELETE FROM belrobex_lt_connections_services WHERE lnk_Belrobex_Connections = v_Connection_Id;
    
                      END LT1;
  
                      /* Belrobex_Protocol_Property_Containers */  
                      DELETE FROM belrobex_protocol_property_containers WHERE lnk_Belrobex_Connections = v_Connection_Id;
                      /* Belrobex_Protocol_Property_Containers END*/  
  
                      DELETE FROM belrobex_lt_lsps_connections WHERE lnk_Belrobex_Connections = v_Connection_Id;
                      DELETE FROM belrobex_connections WHERE Connection_Id = v_Connection_Id;
      
                    END";

                // The cursor loops here and in the other delete procedures share one pattern. The
                // flag is declared without a default, so it starts NULL, which IF treats as false.
                // The CONTINUE HANDLER for NOT FOUND sets it TRUE once FETCH runs past the last
                // row, and the loop then closes the cursor and leaves. Each loop sits in its own
                // labelled BEGIN block, because MySQL requires cursor and handler declarations at
                // the start of a compound statement.
                oMySqlCommand.ExecuteNonQuery();

                // Same as sp_DeleteConnection, except that it also deletes every LSP linked to the
                // connection. For each LSP, its links to all connections, its link-LSP rows and
                // its pseudowires are removed before the LSP row. Dependent rows go before the
                // rows they reference. The remaining belrobex_lt_lsps_connections rows for this
                // connection are cleared before the connection itself.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE `sp_DeleteConnectionWithLsps`(IN v_Connection_Id INT)
                    BEGIN

                      /* Belrobex_Lt_Networkelements_Connections */  
                      DELETE FROM belrobex_lt_networkelements_connections WHERE lnk_Belrobex_Connections = v_Connection_Id;
                      /* Belrobex_Lt_Networkelements_Connections END*/  
  
                      LT1: BEGIN
                        /* Belrobex_Lt_Connections_Services */ 
                        DECLARE v_Belrobex_LT1_id INT;
                        DECLARE v_no_more_lt1_rows BOOLEAN;
  
                        DECLARE lt1_cur CURSOR FOR SELECT Belrobex_LT1_id FROM belrobex_lt_connections_services where lnk_Belrobex_Connections = v_Connection_Id;    
                        DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_no_more_lt1_rows = TRUE;
                        OPEN lt1_cur;
    
                        the_loop: LOOP
  
                          FETCH lt1_cur INTO v_Belrobex_LT1_id;
      
                          IF v_no_more_lt1_rows THEN
                              CLOSE lt1_cur;
                              LEAVE the_loop;
                          END IF;
     
                          DELETE FROM belrobex_pseudowires WHERE lnk_Belrobex_LT_Connections_Services = v_Belrobex_LT1_id;
      
                        END LOOP the_loop;
     
                        DELETE FROM belrobex_lt_connections_services WHERE lnk_Belrobex_Connections = v_Connection_Id;
    
                      END LT1;
  
                      /* Belrobex_Protocol_Property_Containers */  
                      DELETE FROM belrobex_protocol_property_containers WHERE lnk_Belrobex_Connections = v_Connection_Id;
                      /* Belrobex_Protocol_Property_Containers END*/  
  
                      LSP: BEGIN  
                      /* Belrobex_Lsps */ 
                      DECLARE v_ProtProp_id INT;
                      DECLARE v_lsp_id INT;
                      DECLARE v_no_more_lsp_rows BOOLEAN;

                      DECLARE lsps_cur CURSOR FOR SELECT lsp_id FROM belrobex_lsps inner join belrobex_lt_lsps_connections on lnk_Belrobex_Lsps = lsp_id where lnk_Belrobex_Connections = v_Connection_Id;    
                      DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_no_more_lsp_rows = TRUE;
                      OPEN lsps_cur;
  
                      the_loop: LOOP

                        FETCH lsps_cur INTO v_lsp_id;
    
                        IF v_no_more_lsp_rows THEN
                            CLOSE lsps_cur;
                            LEAVE the_loop;
                        END IF;
 
						DELETE FROM belrobex_lt_lsps_connections WHERE lnk_Belrobex_Lsps = v_lsp_id;
                        DELETE FROM belrobex_lt_links_lsps WHERE lnk_Belrobex_Lsps = v_lsp_id;
                        DELETE FROM belrobex_pseudowires where lnk_Belrobex_Lsps = v_lsp_id;
                        DELETE FROM belrobex_lsps where lsp_id = v_lsp_id;
    
                      END LOOP the_loop;
                      END LSP;                      
                      DELETE FROM belrobex_lt_lsps_connections WHERE lnk_Belrobex_Connections = v_Connection_Id;
                      DELETE FROM belrobex_connections WHERE Connection_Id = v_Connection_Id;
      
                    END";

                // sp_DeleteMeasuredModel calls this variant once for each connection whose
                // timestamp matches. Both cursor loops are labelled the_loop, which is allowed
                // because each label lives inside its own BEGIN block. The connection id is an
                // INT, as in sp_DeleteConnection.
                oMySqlCommand.ExecuteNonQuery();

                // Deletes a link after first removing its rows in belrobex_lt_links_lsps, which
                // reference it. The id parameter is BIGINT(20), wider than the INT link ids that
                // sp_DeleteMeasuredModel passes in, so those calls fit without narrowing.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE `sp_DeleteLink`(IN v_Link_Id BIGINT(20))
                    BEGIN

                      /* belrobex_lt_links_lsps */  
                      DELETE FROM belrobex_lt_links_lsps WHERE lnk_Belrobex_Links = v_Link_Id;
                      /* belrobex_lt_links_lsps END*/  
  
                      /* belrobex_links */  
                      DELETE FROM belrobex_links WHERE Link_Id = v_Link_Id;
                      /* belrobex_links END*/    
                    END";

                oMySqlCommand.ExecuteNonQuery();


                // Deletes the rows of several categories whose timestamp column equals
                // v_Timestamp, one row at a time through the matching delete procedure. The order
                // is protocols, protocols again with an identical cursor, protocol types,
                // connections together with their LSPs, links, network elements, services and last
                // service types. Only network elements match by prefix, with LIKE
                // CONCAT(v_Timestamp,'%'). For 'A1', elements stamped 'A1' and 'A1x' go and 'xA1'
                // stays, and any % or _ inside v_Timestamp acts as a wildcard. Service types are
                // selected by their Service_TimeStamp column.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE `sp_DeleteMeasuredModel`(IN v_Timestamp VARCHAR(50))
                BEGIN

                    PROTOCOL: BEGIN
                    /* DELETE PROTOCOL */
                     DECLARE v_protocol_id INT;
                     DECLARE v_no_more_protocol_rows BOOLEAN;

                     DECLARE protocols_cur CURSOR FOR SELECT Protocol_Id FROM belrobex_protocols where Protocol_TimeStamp = v_Timestamp;    
                     DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_no_more_protocol_rows = TRUE;
                     OPEN protocols_cur;
      
                     protocol_loop: LOOP

                        FETCH protocols_cur INTO v_protocol_id;
        
                        IF v_no_more_protocol_rows THEN
                            CLOSE protocols_cur;
                            LEAVE protocol_loop;
                        END IF;
     
                        CALL `sp_DeleteProtocol`(v_protocol_id); 
        
                      END LOOP protocol_loop;    
                    /* END DELETE PROTOCOL */
                    END PROTOCOL;
    
                    PROTOCOL2: BEGIN
                    /* DELETE PROTOCOL */
                     DECLARE v_protocol_id2 INT;
                     DECLARE v_no_more_protocol_rows2 BOOLEAN;

                     DECLARE protocols_cur2 CURSOR FOR SELECT Protocol_Id FROM belrobex_protocols where Protocol_TimeStamp = v_Timestamp;    
                     DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_no_more_protocol_rows2 = TRUE;
                     OPEN protocols_cur2;
      
                     protocol_loop2: LOOP

                        FETCH protocols_cur2 INTO v_protocol_id2;
        
                        IF v_no_more_protocol_rows2 THEN
                            CLOSE protocols_cur2;
                            LEAVE protocol_loop2;
                        END IF;
     
                        CALL `sp_DeleteProtocol`(v_protocol_id2); 
        
                      END LOOP protocol_loop2;    
                    /* END DELETE PROTOCOL */
                    END PROTOCOL2;

                    PROTOCOL_TYPE: BEGIN
                    /* DELETE PROTOCOL TYPE*/
                     DECLARE v_protocol_type_id INT;
                     DECLARE v_no_more_protocol_type_rows BOOLEAN;

                     DECLARE protocol_types_cur CURSOR FOR SELECT Protocol_Type_Id FROM belrobex_protocol_types where Protocol_Type_TimeStamp = v_Timestamp;    
                     DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_no_more_protocol_type_rows = TRUE;
                     OPEN protocol_types_cur;
      
                     protocol_type_loop: LOOP

                        FETCH protocol_types_cur INTO v_protocol_type_id;
        
                        IF v_no_more_protocol_type_rows THEN
                            CLOSE protocol_types_cur;
                            LEAVE protocol_type_loop;
                        END IF;
     
                        CALL `sp_DeleteProtocolType`(v_protocol_type_id); 
        
                      END LOOP protocol_type_loop;
    
                    /* END DELETE PROTOCOL TYPE */
                    END PROTOCOL_TYPE;
    
                    CONNECTIONS: BEGIN
                    /* DELETE CONNECTION*/
                     DECLARE v_connection_id INT;
                     DECLARE v_no_more_connection_rows BOOLEAN;

                     DECLARE connections_cur CURSOR FOR SELECT Connection_Id FROM belrobex_connections where Connection_TimeStamp = v_Timestamp;    
                     DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_no_more_connection_rows = TRUE;
                     OPEN connections_cur;
      
                     connection_loop: LOOP

                        FETCH connections_cur INTO v_connection_id;
        
                        IF v_no_more_connection_rows THEN
                            CLOSE connections_cur;
                            LEAVE connection_loop;
                        END IF;
     
                        CALL `sp_DeleteConnectionWithLsps`(v_connection_id); 
        
                      END LOOP connection_loop;
    
                    /* END DELETE CONNECTION */
                    END CONNECTIONS;
    
                    LINKS: BEGIN
                     DECLARE v_link_id INT;
                     DECLARE v_no_more_link_rows BOOLEAN;

                     DECLARE links_cur CURSOR FOR SELECT Link_Id FROM belrobex_links where Link_TimeStamp = v_Timestamp;    
                     DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_no_more_link_rows = TRUE;
                     OPEN links_cur;
      
                     link_loop: LOOP

                        FETCH links_cur INTO v_link_id;
        
                        IF v_no_more_link_rows THEN
                            CLOSE links_cur;
                            LEAVE link_loop;
                        END IF;
     
                        CALL `sp_DeleteLink`(v_link_id); 
        
                      END LOOP link_loop;
    
                    END LINKS;
    
                    NETWORKELEMENTS: BEGIN
                     DECLARE v_NetworkElement_Id INT;
                     DECLARE v_no_more_ne_rows BOOLEAN;

                     DECLARE ne_cur CURSOR FOR SELECT NetworkElement_Id FROM belrobex_networkelements where NetworkElement_TimeStamp like CONCAT(v_Timestamp,'%');   
                     DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_no_more_ne_rows = TRUE;
                     OPEN ne_cur;
      
                     ne_loop: LOOP

                        FETCH ne_cur INTO v_NetworkElement_Id;
        
                        IF v_no_more_ne_rows THEN
                            CLOSE ne_cur;
                            LEAVE ne_loop;
                        END IF;
     
                            CALL `sp_DeleteNetworkElement`(v_NetworkElement_Id); 
        
                      END LOOP ne_loop;
    
                    END NETWORKELEMENTS;	

                    SERVICES: BEGIN
                     DECLARE v_Service_Id INT;
                     DECLARE v_no_more_services_rows BOOLEAN;

                     DECLARE services_cur CURSOR FOR SELECT Service_Id FROM belrobex_services where Service_TimeStamp = v_Timestamp;    
                     DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_no_more_services_rows = TRUE;
                     OPEN services_cur;
      
                     services_loop: LOOP

                        FETCH services_cur INTO v_Service_Id;
        
                        IF v_no_more_services_rows THEN
                            CLOSE services_cur;
                            LEAVE services_loop;
                        END IF;
     
                            CALL `sp_DeleteService`(v_Service_Id); 
        
                      END LOOP services_loop;
    
                    END SERVICES;	
    
                 SERVICE_TYPE: BEGIN   
                     DECLARE v_service_type_id INT;
                     DECLARE v_no_more_service_type_rows BOOLEAN;

                     DECLARE service_types_cur CURSOR FOR SELECT Service_Type_Id FROM belrobex_service_types where Service_TimeStamp = v_Timestamp;    
                     DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_no_more_service_type_rows = TRUE;
                     OPEN service_types_cur;
      
                     service_type_loop: LOOP

                        FETCH service_types_cur INTO v_service_type_id;
        
                        IF v_no_more_service_type_rows THEN
                            CLOSE service_types_cur;
                            LEAVE service_type_loop;
                        END IF;
     
                        CALL `sp_DeleteServiceType`(v_service_type_id); 
        
                      END LOOP service_type_loop;
   
                    END SERVICE_TYPE;
                END";

                // The CALLs in this body are resolved when it runs, not when it is created, so it
                // can be created before sp_DeleteProtocol, sp_DeleteNetworkElement and the others
                // that follow. A call fails at run time only if one of them is missing then. A
                // nested element tree deeper than sp_DeleteNetworkElement's recursion limit stops
                // this procedure partway, and the categories deleted before that point stay
                // deleted.
                oMySqlCommand.ExecuteNonQuery();


                // Deletes a network element and everything below it, depth first. Each child whose
                // lnk_Belrobex_NetworkElements points here is deleted by a recursive CALL before
                // the element's own rows go. MySQL refuses recursive procedure calls while
                // max_sp_recursion_depth is 0. Setting it to 5 allows a hierarchy up to that
                // nesting, and a deeper chain raises an error partway through. The GLOBAL setting
                // changes the value for every new session on the server, not only this one. Links
                // at either endpoint, service links, connection links and MeasuredOwner references
                // to this element are cleared before the element row is deleted. Those rows point
                // at it, so it cannot go while they remain.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE `sp_DeleteNetworkElement`(IN v_NetworkElement_Id INT)
                                    BEGIN

                                      DECLARE v_Ne_Id INT;
                                      DECLARE v_no_ne_rows BOOLEAN;
                                      
                                      DECLARE ne_cur CURSOR FOR SELECT NetworkElement_Id FROM belrobex_networkelements where lnk_Belrobex_NetworkElements = v_NetworkElement_Id;    
                                      DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_no_ne_rows = TRUE;
    
                                      SET @@GLOBAL.max_sp_recursion_depth = 5;
   								  SET @@session.max_sp_recursion_depth = 5; 
  
                                      OPEN ne_cur;
  
                                      the_outerloop: LOOP
                                        
                                        FETCH ne_cur INTO v_Ne_Id;
    
                                        IF v_no_ne_rows THEN
                                            CLOSE ne_cur;
                                            LEAVE the_outerloop;
                                        END IF;
                                         
                                        CALL `sp_DeleteNetworkElement`(v_Ne_Id);
                                        
                                      END LOOP the_outerloop;
  
                                      /* belrobex_networkelements childs */  
                                      DELETE FROM belrobex_lt_networkelements_services WHERE lnk_Belrobex_NetworkElements in (select NetworkElement_Id  FROM belrobex_networkelements WHERE lnk_Belrobex_NetworkElements = v_NetworkElement_Id);
                                      /* belrobex_networkelements childs  END*/  
  
                                      /* belrobex_links lnk_Belrobex_NetworkElements_Endpoint1 */  
                                      DELETE FROM belrobex_links WHERE lnk_Belrobex_NetworkElements_Endpoint1 = v_NetworkElement_Id;
                                      /* belrobex_links lnk_Belrobex_NetworkElements_Endpoint1 END*/  

                                      /* belrobex_links lnk_Belrobex_NetworkElements_Endpoint2 */  
                                      DELETE FROM belrobex_links WHERE lnk_Belrobex_NetworkElements_Endpoint2 = v_NetworkElement_Id;
                                      /* belrobex_links lnk_Belrobex_NetworkElements_Endpoint2 END*/  

                                      /* belrobex_lt_networkelements_services */  
                                      DELETE FROM belrobex_lt_networkelements_services WHERE lnk_Belrobex_NetworkElements = v_NetworkElement_Id;
                                      /* belrobex_lt_networkelements_services END*/  
    
                                      /* belrobex_lt_networkelements_connections */  
                                      DELETE FROM belrobex_lt_networkelements_connections WHERE lnk_Belrobex_NetworkElements = v_NetworkElement_Id;
                                      /* belrobex_lt_networkelements_connections END*/  
    
                                      /* belrobex_networkelements */  
									  UPDATE belrobex_networkelements SET lnk_Belrobex_NetworkElements_MeasuredOwner = NULL WHERE lnk_Belrobex_NetworkElements_MeasuredOwner = v_NetworkElement_Id;
								      /* belrobex_networkelements END*/  

                                      /* belrobex_networkelements */  
                                      DELETE FROM belrobex_networkelements WHERE NetworkElement_Id = v_NetworkElement_Id;
                                      /* belrobex_networkelements END*/  
   
                                    END";

                // The cursor and handler come before the SET statements because MySQL requires
                // DECLAREs first in a BEGIN block. Each recursive invocation gets its own cursor
                // and its own v_no_ne_rows flag, so a child's exhausted cursor does not end the
                // parent's loop. Setting the GLOBAL variable needs an account allowed to change
                // global system variables. Without that privilege, every call fails at that
                // statement, including calls made from sp_DeleteMeasuredModel.
                oMySqlCommand.ExecuteNonQuery();

                // Removes a protocol together with the property containers it uses. For each
                // container linked through belrobex_lt_protocol_prop_containers_protocols, only
                // this protocol's link row is removed. The container itself is deleted only when
                // no other protocol still links to it, so containers shared with other protocols
                // survive. CheckExists is reset to 0 on each pass, so a count from the previous
                // container cannot carry over. After the loop, containers owned directly through
                // lnk_Belrobex_Protocols, and their link rows, are removed before the protocol row
                // itself.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE `sp_DeleteProtocol`(IN v_Protocol_id INT)
                                    BEGIN

                                      /* PROTOCOLS */  
                                      DECLARE v_Lnk_Belrobex_Protocol_Property_Container INT;
                                      DECLARE v_LT2_id INT; 
                                      DECLARE v_no_more_protocol_rows BOOLEAN;
                                      DECLARE CheckExists int;  
 
                                      DECLARE protocols_cur CURSOR FOR SELECT lnk_Belrobex_Protocol_Property_Containers FROM belrobex_lt_protocol_prop_containers_protocols where lnk_Belrobex_Protocols = v_Protocol_id;    
                                      DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_no_more_protocol_rows = TRUE;
                                      OPEN protocols_cur;
  
                                      the_outerloop: LOOP

                                        SET CheckExists = 0;  
                                        FETCH protocols_cur INTO v_Lnk_Belrobex_Protocol_Property_Container;
    
                                        IF v_no_more_protocol_rows THEN
                                            CLOSE protocols_cur;
                                            LEAVE the_outerloop;
                                        END IF;
 
                                        DELETE FROM belrobex_lt_protocol_prop_containers_protocols WHERE lnk_Belrobex_Protocol_Property_Containers = v_Lnk_Belrobex_Protocol_Property_Container AND lnk_Belrobex_Protocols = v_Protocol_id;
    
                                        SELECT COUNT(*) INTO CheckExists from belrobex_lt_protocol_prop_containers_protocols where lnk_Belrobex_Protocol_Property_Containers = v_Lnk_Belrobex_Protocol_Property_Container;
    
                                        IF (CheckExists = 0) THEN
                                         DELETE FROM belrobex_protocol_property_containers where ProtProp_Id = v_Lnk_Belrobex_Protocol_Property_Container; 
                                        END IF; 
    
                                      END LOOP the_outerloop;
  
                				      DELETE FROM belrobex_lt_protocol_prop_containers_protocols WHERE lnk_Belrobex_Protocol_Property_Containers IN (SELECT ProtProp_Id FROM belrobex_protocol_property_containers where lnk_Belrobex_Protocols = v_Protocol_id);
                                      DELETE FROM belrobex_protocol_property_containers where lnk_Belrobex_Protocols = v_Protocol_id;
                                      DELETE FROM belrobex_protocols WHERE Protocol_Id = v_Protocol_id;
  
                                      /* END PROTOCOLS */  
                                    END";

                // The count is taken right after this protocol's association row is removed, so it
                // counts only other protocols' rows. Example: a container linked to protocols 4
                // and 9, deleted for protocol 4, leaves one row for 9, so CheckExists = 1 and the
                // container stays. Deleting protocol 9 later finds 0 and removes it. SELECT
                // COUNT(*) ... INTO always returns one row, so it never trips the NOT FOUND
                // handler that ends the loop.
                oMySqlCommand.ExecuteNonQuery();

                // Removes only the belrobex_protocol_types row itself. In sp_DeleteMeasuredModel
                // it runs after both protocol passes, so protocols of the same timestamp are
                // already gone when their types are deleted.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE `sp_DeleteProtocolType`(IN v_Protocol_Type_Id INT)
                                    BEGIN
                                        /* PROTOCOL_TYPES */  
                                        DELETE FROM belrobex_protocol_types WHERE Protocol_Type_Id = v_Protocol_Type_Id;
                                        /* END PROTOCOL_TYPES */
                                    END";

                oMySqlCommand.ExecuteNonQuery();

                // Deletes a service so that rows go before the rows they reference. First come the
                // pseudowires on each connection-service association row, then those association
                // rows. Next come the service's network element associations. Then, for each
                // property container owned through lnk_Belrobex_Services, its protocol association
                // rows go, followed by the containers themselves, and last the service row. Both
                // cursor loops reuse the label the_loop, which is allowed because LT1 and LT2 are
                // separate blocks with their own declarations.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE `sp_DeleteService`(IN v_Service_Id INT)
                                    BEGIN 

                                      LT1: BEGIN
                                      /* Belrobex_Lt_Connections_Services */ 
                                      DECLARE v_Belrobex_LT1_id INT;
                                      DECLARE v_no_more_lt1_rows BOOLEAN;

                                      DECLARE lt1_cur CURSOR FOR SELECT Belrobex_LT1_id FROM belrobex_lt_connections_services where lnk_Belrobex_Services = v_Service_Id;    
                                      DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_no_more_lt1_rows = TRUE;
                                      OPEN lt1_cur;
  
                                      the_loop: LOOP

                                        FETCH lt1_cur INTO v_Belrobex_LT1_id;
    
                                        IF v_no_more_lt1_rows THEN
                                            CLOSE lt1_cur;
                                            LEAVE the_loop;
                                        END IF;
   
                                        DELETE FROM belrobex_pseudowires WHERE lnk_Belrobex_LT_Connections_Services = v_Belrobex_LT1_id;
    
                                      END LOOP the_loop;
   
                                      DELETE FROM belrobex_lt_connections_services WHERE lnk_Belrobex_Services = v_Service_Id;
  
                                      END LT1;
  
                                      /* belrobex_lt_networkelements_services */
                                      DELETE FROM belrobex_lt_networkelements_services WHERE lnk_Belrobex_Services = v_Service_Id;
                                      /* belrobex_lt_networkelements_services END*/
  
                                       LT2: BEGIN
                                        /* belrobex_protocol_property_containers */ 
                                        DECLARE v_ProtProp_Id INT;
                                        DECLARE v_no_more_ProtProp_rows BOOLEAN;
  
                                        DECLARE protprop_cur CURSOR FOR SELECT ProtProp_Id FROM belrobex_protocol_property_containers where lnk_Belrobex_Services = v_Service_Id;    
                                        DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_no_more_ProtProp_rows = TRUE;
                                        OPEN protprop_cur;
    
                                        the_loop: LOOP
  
                                          FETCH protprop_cur INTO v_ProtProp_Id;
      
                                          IF v_no_more_ProtProp_rows THEN
                                              CLOSE protprop_cur;
                                              LEAVE the_loop;
                                          END IF;
     
                                          DELETE FROM belrobex_lt_protocol_prop_containers_protocols WHERE lnk_Belrobex_Protocol_Property_Containers = v_ProtProp_Id;
      
                                        END LOOP the_loop;
     
                                        DELETE FROM belrobex_protocol_property_containers WHERE lnk_Belrobex_Services = v_Service_Id;
    
                                      END LT2;
  
                                      /* Belrobex_Services */
                                      DELETE FROM belrobex_services WHERE Service_Id = v_Service_Id;
                                      /* Belrobex_Services END*/
  
                                    END";

                // sp_DeleteMeasuredModel calls this for each service with a matching
                // Service_TimeStamp, after the network elements of that timestamp have been
                // deleted.
                oMySqlCommand.ExecuteNonQuery();

                // Removes only the belrobex_service_types row. In sp_DeleteMeasuredModel it is the
                // last category deleted, after the services of the same timestamp.
                oMySqlCommand.CommandText = @"CREATE PROCEDURE `sp_DeleteServiceType`(IN v_Service_Type_Id INT)
                                    BEGIN 
                                      DELETE FROM belrobex_service_types WHERE Service_Type_Id = v_Service_Type_Id;
                                    END";

                oMySqlCommand.ExecuteNonQuery();

                // Array_String is a comma-separated list of log ids, e.g. "3,7,9", which deletes
                // those three entries. FIND_IN_SET matches whole list items only, so "3" does not
                // match id 30. An empty string deletes nothing. Only belrobex_logging rows are
                // deleted here.
                oMySqlCommand.CommandText = @"CREATE  PROCEDURE `sp_DeleteEventRange`(IN Array_String TEXT)
                                    BEGIN
                                        DELETE FROM belrobex_logging WHERE FIND_IN_SET(Log_Id, Array_String);
                                    END";

                // List items are compared as text without trimming, so in '3, 7' the second item
                // is ' 7' and matches no id, and lists must be sent without spaces. A NULL list
                // makes FIND_IN_SET return NULL, which WHERE treats as false, so nothing is
                // deleted.
                oMySqlCommand.ExecuteNonQuery();


                // Inserts one row into belrobex_logging and returns its id in Log_Id.
                // Log_Parameters is not stored in that row. Instead it is split on '|' and each
                // piece becomes a row in belrobex_logging_parameters linked to Log_Id. Worked
                // example for "a|b|c": @Occurrences starts at 5 - 3 + 1 = 3. Then "a" is inserted,
                // 2 separators remain, and the string becomes "b|c". Then "b" is inserted, 1
                // separator remains, and the string becomes "c". Then "c" is inserted, 0
                // separators remain, and the loop exits. An empty Log_Parameters inserts no
                // parameter rows. The loop stops at the first empty piece, so for "a||c" only "a"
                // is stored. LAST_INSERT_ID is read before any parameter insert, because those
                // inserts would replace it.
                oMySqlCommand.CommandText = @"CREATE  PROCEDURE sp_InsertLogItemAndParams(IN Log_TimeStamp datetime, 
                                   IN Log_LogCode bigint(20), 
                                   IN Log_LogAddress longtext, 
                                   IN Log_Parameters longtext,
                                   IN lnk_Belrobex_User int(11),                                    
                                   IN Log_UserDefined TINYINT(1),
                                   OUT Log_Id bigint(20))
                                        BEGIN                                          

	                                        INSERT INTO belrobex_logging(Log_TimeStamp, Log_LogCode, Log_LogAddress, Log_UserDefined, lnk_Belrobex_User) 
	                                        VALUES (Log_TimeStamp,Log_LogCode,Log_LogAddress,Log_UserDefined,lnk_Belrobex_User);

	                                        SET Log_Id = (SELECT LAST_INSERT_ID()); 
        
                                                IF (Log_Parameters != '') THEN     
        
		                                        SET @String = Log_Parameters;

		                                        SET @Occurrences = LENGTH(@String) - LENGTH(REPLACE(@String, '|', '')) + 1;

		                                        myloop: WHILE (@Occurrences > 0)
		                                        DO 
			                                        SET @myValue = SUBSTRING_INDEX(@String, '|', 1);

			                                        IF (@myValue != '') THEN                    			
				                                        INSERT INTO belrobex_logging_parameters(LogPar_Text, lnk_Belrobex_Logging) VALUES (@myValue, Log_Id);
			                                        ELSE
				                                        LEAVE myloop; 
			                                        END IF;
			                                        SET @Occurrences = LENGTH(@String) - LENGTH(REPLACE(@String, '|', ''));
			                                        IF (@occurrences = 0) THEN 
				                                        LEAVE myloop; 
			                                        END IF;
			                                        SET @String = SUBSTRING(@String,LENGTH(SUBSTRING_INDEX(@String, '|', 1))+2);
		                                        END WHILE;          
	                                        END IF;
                                        END";

                // @String, @Occurrences and @myValue are session user variables, not locals, so
                // they keep their last values on the connection after the call. The check on
                // @occurrences reads the same variable as @Occurrences, because MySQL user
                // variable names are not case sensitive. A NULL Log_Parameters makes the IF
                // condition NULL, which counts as false, so only the log row is stored.
                oMySqlCommand.ExecuteNonQuery();

                // Disposing the command leaves the connection open, so the connection is closed
                // and disposed separately afterwards.
                oMySqlCommand.Dispose();

                // With pooling on, Close returns the connection to the pool. ClearPool right after
                // it drops the pooled connections for this connection string, so the next Open
                // with the same string starts a new session.
                oMySqlConnection.Close();
                MySqlConnection.ClearPool( oMySqlConnection );
                oMySqlConnection.Dispose();
            }
            catch ( Exception ex )
            {
                // The failure is added to the caller's result as a generalExceptionInMethod entry
                // with the method name and the exception message. Nothing is rethrown, so a caller
                // learns of the failure only by checking result.
                result.AddErrorCode( new DBMethodResult( DBErrorCode.generalExceptionInMethod, new object[] { "InsertStoredProcedures", ex.Message } ) );

                // The same message goes to the database trace at Error level, so a failed setup is
                // visible in the log even if the caller ignores result.
                Logging.Write( KnownTracer.Database, TracingLevel.Error, "Error creating database: InsertStoredProcedures {0}", new object[] { ex.Message } );
            }

        }
	}
}
