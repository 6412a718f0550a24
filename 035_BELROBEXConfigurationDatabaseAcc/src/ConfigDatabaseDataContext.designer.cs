using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using BELROBEX.Common;
using Devart.Data.Linq;
using Devart.Data.Linq.Mapping;
using Devart.Data.MySql.Linq;
using Devart.Data.MySql.Linq.Provider;
using Quavanex.Linq;
using Microsoft.Win32;
using System.Timers;
using BELROBEX.CommonDatabaseAccess;

namespace BELROBEX.ConfigurationDatabaseAccess
{
	[global::Devart.Data.Linq.Mapping.ProviderAttribute(typeof(global::Devart.Data.MySql.Linq.Provider.MySqlDataProvider))]
	[global::Devart.Data.Linq.Mapping.DatabaseAttribute(Name="xtran")]
	public class ConfigDatabaseDataContext : DataContext
	{

        private Timer redundancyTimer = new Timer();
        private object redundancyLock = new object();
        private bool storedProcedureExecuted = false;

        public bool StoredProcedureExecuted
        {
            get
            {
                lock (redundancyLock)
                    return storedProcedureExecuted;
            }
            set
            {
                lock (redundancyLock)
                    storedProcedureExecuted = value;
            }
        }

        public override void SubmitChanges()
        {
            if (((object)this as TxcareDataContext).SetDatabaseGuid)
            {
                lock (redundancyLock)
                {
                    if (redundancyTimer.Enabled)
                    {
                        redundancyTimer.Enabled = false;
                        redundancyTimer.Enabled = true;
                    }
                    else if (this.GetChangeSet().All.Any() || StoredProcedureExecuted)
                    {
                        if(CacheManager.ServersStarting && ShouldThrowCacheException())
                        {
                            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Database cache got disabled ! {0}", Environment.StackTrace);
                            Debugger.Launch();
                        }

                        CacheManager.DisableCache();
                        redundancyTimer.Interval = 1000; //Set to 1 second
                        redundancyTimer.Elapsed += RedundancyTimer_Elapsed;
                        redundancyTimer.Enabled = true;
                    }
                }
            }

            base.SubmitChanges();
        }

        private bool ShouldThrowCacheException()
        {
            bool value = true;
            RegistryKey rkRegistryKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DRAVATRO Systems\TXCare");
            if (rkRegistryKey != null)
            {
                string throwCacheException = string.Empty;
                throwCacheException = rkRegistryKey.GetValue("ThrowCacheException", throwCacheException).ToString();
                bool.TryParse(throwCacheException, out value);
            }
            return value;
        }

        private void RedundancyTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock (redundancyLock)
            {
                redundancyTimer.Enabled = false;
                redundancyTimer.Elapsed -= RedundancyTimer_Elapsed;

                CommonDbAccess common = new CommonDbAccess();
                common.SetReplicationGuids(false);
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "SubmitChanges: SetReplicationGuids executed");

                StoredProcedureExecuted = false;
            }          
        }

		public static Devart.Data.Linq.CompiledQueryCache compiledQueryCache = Devart.Data.Linq.CompiledQueryCache.RegisterDataContext(typeof(ConfigDatabaseDataContext));
		
		private static Devart.Data.Linq.Mapping.MappingSource mappingSource = new Devart.Data.Linq.Mapping.AttributeMappingSource();
		
		public ConfigDatabaseDataContext() : 
            base("User Id=root;Password=PLACEHOLDER_PASSWORD;Host=127.0.0.1;Database=xtran;Persist Security Info=True", mappingSource)
        {
		}
		
		public ConfigDatabaseDataContext(global::Devart.Data.Linq.Mapping.MappingSource mappingSource) : 
            base("User Id=root;Password=PLACEHOLDER_PASSWORD;Host=127.0.0.1;Database=xtran;Persist Security Info=True", mappingSource)
        {
		}
		
		public ConfigDatabaseDataContext(string connection) : 
            base(connection, mappingSource)
        {
		}
		
		public ConfigDatabaseDataContext(System.Data.IDbConnection connection) : 
            base(connection, mappingSource)
        {
		}
		
        public ConfigDatabaseDataContext(string connection, global::Devart.Data.Linq.Mapping.MappingSource mappingSource)
			: base(connection, mappingSource)
        {
		}
		
		public ConfigDatabaseDataContext(System.Data.IDbConnection connection, global::Devart.Data.Linq.Mapping.MappingSource mappingSource)
			: base(connection, mappingSource)
        {
		}
		
		public global::Devart.Data.Linq.Table<Databaseinfo> Databaseinfos
		{
			get
			{
				return this.GetTable<Databaseinfo>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Eventlog> Eventlogs
		{
			get
			{
				return this.GetTable<Eventlog>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Accessexternallan_Bool_Property> Belrobex_Accessexternallan_Bool_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Accessexternallan_Bool_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Accessexternallan_Integer_Property> Belrobex_Accessexternallan_Integer_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Accessexternallan_Integer_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Accessexternallan_String_Property> Belrobex_Accessexternallan_String_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Accessexternallan_String_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Accessexternallan> Belrobex_Accessexternallans
		{
			get
			{
				return this.GetTable<Belrobex_Accessexternallan>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Component_Setting> Belrobex_Component_Settings
		{
			get
			{
				return this.GetTable<Belrobex_Component_Setting>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Component_Type> Belrobex_Component_Types
		{
			get
			{
				return this.GetTable<Belrobex_Component_Type>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Component> Belrobex_Components
		{
			get
			{
				return this.GetTable<Belrobex_Component>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Connection_Bool_Property> Belrobex_Connection_Bool_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Connection_Bool_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Connection_Integer_Property> Belrobex_Connection_Integer_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Connection_Integer_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Connection_String_Property> Belrobex_Connection_String_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Connection_String_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Connection> Belrobex_Connections
		{
			get
			{
				return this.GetTable<Belrobex_Connection>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Daemon> Belrobex_Daemons
		{
			get
			{
				return this.GetTable<Belrobex_Daemon>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Database_History> Belrobex_Database_Histories
		{
			get
			{
				return this.GetTable<Belrobex_Database_History>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Database_History_Kept> Belrobex_Database_History_Kepts
		{
			get
			{
				return this.GetTable<Belrobex_Database_History_Kept>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Extlantermination_Bool_Property> Belrobex_Extlantermination_Bool_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Extlantermination_Bool_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Extlantermination_Integer_Property> Belrobex_Extlantermination_Integer_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Extlantermination_Integer_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Extlantermination_String_Property> Belrobex_Extlantermination_String_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Extlantermination_String_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Extlantermination> Belrobex_Extlanterminations
		{
			get
			{
				return this.GetTable<Belrobex_Extlantermination>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Feature_Toggle> Belrobex_Feature_Toggles
		{
			get
			{
				return this.GetTable<Belrobex_Feature_Toggle>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Group> Belrobex_Groups
		{
			get
			{
				return this.GetTable<Belrobex_Group>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Group_Bool_Property> Belrobex_Group_Bool_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Group_Bool_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Group_Integer_Property> Belrobex_Group_Integer_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Group_Integer_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Group_Node> Belrobex_Group_Nodes
		{
			get
			{
				return this.GetTable<Belrobex_Group_Node>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Group_String_Property> Belrobex_Group_String_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Group_String_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Gui_Setting> Belrobex_Gui_Settings
		{
			get
			{
				return this.GetTable<Belrobex_Gui_Setting>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Gui_Viewgroup> Belrobex_Gui_Viewgroups
		{
			get
			{
				return this.GetTable<Belrobex_Gui_Viewgroup>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Gui_Viewlinkbend> Belrobex_Gui_Viewlinkbends
		{
			get
			{
				return this.GetTable<Belrobex_Gui_Viewlinkbend>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Gui_Viewlink> Belrobex_Gui_Viewlinks
		{
			get
			{
				return this.GetTable<Belrobex_Gui_Viewlink>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Gui_Viewnode> Belrobex_Gui_Viewnodes
		{
			get
			{
				return this.GetTable<Belrobex_Gui_Viewnode>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Gui_View> Belrobex_Gui_Views
		{
			get
			{
				return this.GetTable<Belrobex_Gui_View>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_License> Belrobex_Licenses
		{
			get
			{
				return this.GetTable<Belrobex_License>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Link_Bool_Property> Belrobex_Link_Bool_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Link_Bool_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Link_Integer_Property> Belrobex_Link_Integer_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Link_Integer_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Link_String_Property> Belrobex_Link_String_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Link_String_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Link> Belrobex_Links
		{
			get
			{
				return this.GetTable<Belrobex_Link>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Logging> Belrobex_Loggings
		{
			get
			{
				return this.GetTable<Belrobex_Logging>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Logging_Parameter> Belrobex_Logging_Parameters
		{
			get
			{
				return this.GetTable<Belrobex_Logging_Parameter>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Lsp_Bool_Property> Belrobex_Lsp_Bool_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Lsp_Bool_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Lsp_Integer_Property> Belrobex_Lsp_Integer_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Lsp_Integer_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Lsp_String_Property> Belrobex_Lsp_String_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Lsp_String_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Lsp> Belrobex_Lsps
		{
			get
			{
				return this.GetTable<Belrobex_Lsp>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Lt_Connections_Service> Belrobex_Lt_Connections_Services
		{
			get
			{
				return this.GetTable<Belrobex_Lt_Connections_Service>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Lt_Groups_Group> Belrobex_Lt_Groups_Groups
		{
			get
			{
				return this.GetTable<Belrobex_Lt_Groups_Group>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Lt_Links_Lsp> Belrobex_Lt_Links_Lsps
		{
			get
			{
				return this.GetTable<Belrobex_Lt_Links_Lsp>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Lt_Links_Lsps_Bool_Property> Belrobex_Lt_Links_Lsps_Bool_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Lt_Links_Lsps_Bool_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Lt_Links_Lsps_Integer_Property> Belrobex_Lt_Links_Lsps_Integer_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Lt_Links_Lsps_Integer_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Lt_Links_Lsps_String_Property> Belrobex_Lt_Links_Lsps_String_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Lt_Links_Lsps_String_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Lt_Lsps_Connection> Belrobex_Lt_Lsps_Connections
		{
			get
			{
				return this.GetTable<Belrobex_Lt_Lsps_Connection>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Lt_Networkelements_Connection> Belrobex_Lt_Networkelements_Connections
		{
			get
			{
				return this.GetTable<Belrobex_Lt_Networkelements_Connection>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Lt_Networkelements_Service> Belrobex_Lt_Networkelements_Services
		{
			get
			{
				return this.GetTable<Belrobex_Lt_Networkelements_Service>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Lt_Networkelements_Services_Bool_Property> Belrobex_Lt_Networkelements_Services_Bool_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Lt_Networkelements_Services_Bool_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Lt_Networkelements_Services_Integer_Property> Belrobex_Lt_Networkelements_Services_Integer_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Lt_Networkelements_Services_Integer_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Lt_Networkelements_Services_String_Property> Belrobex_Lt_Networkelements_Services_String_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Lt_Networkelements_Services_String_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Lt_Protocol_Prop_Containers_Protocol> Belrobex_Lt_Protocol_Prop_Containers_Protocols
		{
			get
			{
				return this.GetTable<Belrobex_Lt_Protocol_Prop_Containers_Protocol>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Lt_Reports_Link> Belrobex_Lt_Reports_Links
		{
			get
			{
				return this.GetTable<Belrobex_Lt_Reports_Link>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Masterbootdaemon> Belrobex_Masterbootdaemons
		{
			get
			{
				return this.GetTable<Belrobex_Masterbootdaemon>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Measurement_Bool_Property> Belrobex_Measurement_Bool_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Measurement_Bool_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Measurement_Integer_Property> Belrobex_Measurement_Integer_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Measurement_Integer_Property>();
			}
		}

        public global::Devart.Data.Linq.Table<Belrobex_Measurement_Linked_Element> Belrobex_Measurement_Linked_Elements
        {
            get
            {
                return this.GetTable<Belrobex_Measurement_Linked_Element>();
            }
        }

        public global::Devart.Data.Linq.Table<Belrobex_Measurement_Result_Blob_Property> Belrobex_Measurement_Result_Blob_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Measurement_Result_Blob_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Measurement_Result_Bool_Property> Belrobex_Measurement_Result_Bool_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Measurement_Result_Bool_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Measurement_Result_Integer_Property> Belrobex_Measurement_Result_Integer_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Measurement_Result_Integer_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Measurement_Result_String_Property> Belrobex_Measurement_Result_String_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Measurement_Result_String_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Measurement_Result> Belrobex_Measurement_Results
		{
			get
			{
				return this.GetTable<Belrobex_Measurement_Result>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Measurement_String_Property> Belrobex_Measurement_String_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Measurement_String_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Measurement> Belrobex_Measurements
		{
			get
			{
				return this.GetTable<Belrobex_Measurement>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Networkelement_Addresstype> Belrobex_Networkelement_Addresstypes
		{
			get
			{
				return this.GetTable<Belrobex_Networkelement_Addresstype>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Networkelement_Bool_Property> Belrobex_Networkelement_Bool_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Networkelement_Bool_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Networkelement_Integer_Property> Belrobex_Networkelement_Integer_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Networkelement_Integer_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Networkelement_String_Property> Belrobex_Networkelement_String_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Networkelement_String_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Networkelement_Type> Belrobex_Networkelement_Types
		{
			get
			{
				return this.GetTable<Belrobex_Networkelement_Type>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Networkelement> Belrobex_Networkelements
		{
			get
			{
				return this.GetTable<Belrobex_Networkelement>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Northbound_Counter> Belrobex_Northbound_Counters
		{
			get
			{
				return this.GetTable<Belrobex_Northbound_Counter>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Protocol_Bool_Property> Belrobex_Protocol_Bool_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Protocol_Bool_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Protocol_Integer_Property> Belrobex_Protocol_Integer_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Protocol_Integer_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Protocol_Property_Container_Bool_Property> Belrobex_Protocol_Property_Container_Bool_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Protocol_Property_Container_Bool_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Protocol_Property_Container_Integer_Property> Belrobex_Protocol_Property_Container_Integer_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Protocol_Property_Container_Integer_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Protocol_Property_Container_String_Property> Belrobex_Protocol_Property_Container_String_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Protocol_Property_Container_String_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Protocol_Property_Container> Belrobex_Protocol_Property_Containers
		{
			get
			{
				return this.GetTable<Belrobex_Protocol_Property_Container>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Protocol_String_Property> Belrobex_Protocol_String_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Protocol_String_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Protocol_Type_Bool_Property> Belrobex_Protocol_Type_Bool_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Protocol_Type_Bool_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Protocol_Type_Integer_Property> Belrobex_Protocol_Type_Integer_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Protocol_Type_Integer_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Protocol_Type_String_Property> Belrobex_Protocol_Type_String_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Protocol_Type_String_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Protocol_Type> Belrobex_Protocol_Types
		{
			get
			{
				return this.GetTable<Belrobex_Protocol_Type>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Protocol> Belrobex_Protocols
		{
			get
			{
				return this.GetTable<Belrobex_Protocol>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Pseudowire_Bool_Property> Belrobex_Pseudowire_Bool_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Pseudowire_Bool_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Pseudowire_Integer_Property> Belrobex_Pseudowire_Integer_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Pseudowire_Integer_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Pseudowire_String_Property> Belrobex_Pseudowire_String_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Pseudowire_String_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Pseudowire> Belrobex_Pseudowires
		{
			get
			{
				return this.GetTable<Belrobex_Pseudowire>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Report> Belrobex_Reports
		{
			get
			{
				return this.GetTable<Belrobex_Report>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Scheduleaction> Belrobex_Scheduleactions
		{
			get
			{
				return this.GetTable<Belrobex_Scheduleaction>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Schedule> Belrobex_Schedules
		{
			get
			{
				return this.GetTable<Belrobex_Schedule>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Service_Bool_Property> Belrobex_Service_Bool_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Service_Bool_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Service_Integer_Property> Belrobex_Service_Integer_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Service_Integer_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Service_String_Property> Belrobex_Service_String_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Service_String_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Service_Type_Bool_Property> Belrobex_Service_Type_Bool_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Service_Type_Bool_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Service_Type_Integer_Property> Belrobex_Service_Type_Integer_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Service_Type_Integer_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Service_Type_String_Property> Belrobex_Service_Type_String_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Service_Type_String_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Service_Type> Belrobex_Service_Types
		{
			get
			{
				return this.GetTable<Belrobex_Service_Type>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Servicedependantproperty> Belrobex_Servicedependantproperties
		{
			get
			{
				return this.GetTable<Belrobex_Servicedependantproperty>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Servicedependantproperty_Bool_Property> Belrobex_Servicedependantproperty_Bool_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Servicedependantproperty_Bool_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Servicedependantproperty_Integer_Property> Belrobex_Servicedependantproperty_Integer_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Servicedependantproperty_Integer_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Servicedependantproperty_String_Property> Belrobex_Servicedependantproperty_String_Properties
		{
			get
			{
				return this.GetTable<Belrobex_Servicedependantproperty_String_Property>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Service> Belrobex_Services
		{
			get
			{
				return this.GetTable<Belrobex_Service>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Belrobex_Vlan> Belrobex_Vlans
		{
			get
			{
				return this.GetTable<Belrobex_Vlan>();
			}
		}
		
		public global::Devart.Data.Linq.Table<Userlog> Userlogs
		{
			get
			{
				return this.GetTable<Userlog>();
			}
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_DeleteConnection")]
		public void Sp_DeleteConnection([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="v_Connection_Id", DbType="INT(10)")] System.Nullable<int> v_Connection_Id)
		{
			ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), v_Connection_Id);
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_DeleteConnectionWithLsps")]
		public void Sp_DeleteConnectionWithLsp([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="v_Connection_Id", DbType="INT(10)")] System.Nullable<int> v_Connection_Id)
		{
			ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), v_Connection_Id);
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_DeleteEventRange")]
		public void Sp_DeleteEventRange([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Array_String", DbType="TEXT")] string Array_String)
		{
			ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Array_String);
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_DeleteLink")]
		public void Sp_DeleteLink([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="v_Link_Id", DbType="BIGINT(19)")] System.Nullable<long> v_Link_Id)
		{
			ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), v_Link_Id);
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_DeleteMeasuredModel")]
		public void Sp_DeleteMeasuredModel([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="v_Timestamp", DbType="VARCHAR(50)")] string v_Timestamp)
		{
			ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), v_Timestamp);
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_DeleteNetworkElement")]
		public void Sp_DeleteNetworkElement([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="v_NetworkElement_Id", DbType="INT(10)")] System.Nullable<int> v_NetworkElement_Id)
		{
			ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), v_NetworkElement_Id);
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_DeleteProtocol")]
		public void Sp_DeleteProtocol([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="v_Protocol_id", DbType="INT(10)")] System.Nullable<int> v_Protocol_id)
		{
			ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), v_Protocol_id);
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_DeleteProtocolType")]
		public void Sp_DeleteProtocolType([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="v_Protocol_Type_Id", DbType="INT(10)")] System.Nullable<int> v_Protocol_Type_Id)
		{
			ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), v_Protocol_Type_Id);
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_DeleteService")]
		public void Sp_DeleteService([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="v_Service_Id", DbType="INT(10)")] System.Nullable<int> v_Service_Id)
		{
			ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), v_Service_Id);
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_DeleteServiceType")]
		public void Sp_DeleteServiceType([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="v_Service_Type_Id", DbType="INT(10)")] System.Nullable<int> v_Service_Type_Id)
		{
			ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), v_Service_Type_Id);
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_GetNetworkElementData")]
		public void Sp_GetNetworkElementData([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Id", DbType="INT(10)")] System.Nullable<int> Id, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="ParentLink", DbType="INT(10)")] out System.Nullable<int> ParentLink, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Number", DbType="INT(10)")] out System.Nullable<int> Number, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Name", DbType="TEXT")] out string Name, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="TimeStamp", DbType="VARCHAR(50)")] out string TimeStamp, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="AddressType_Descr", DbType="VARCHAR(50)")] out string AddressType_Descr)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Id, null, null, null, null, null);
			ParentLink = ((System.Nullable<int>)(result.GetParameterValue(1)));
			Number = ((System.Nullable<int>)(result.GetParameterValue(2)));
			Name = ((string)(result.GetParameterValue(3)));
			TimeStamp = ((string)(result.GetParameterValue(4)));
			AddressType_Descr = ((string)(result.GetParameterValue(5)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertAccesExternalLanStringProperty")]
		public void Sp_InsertAccesExternalLanStringProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Descr", DbType="VARCHAR(50)")] string Prop_String_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Value", DbType="TEXT")] string Prop_String_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Accessexternallans", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Accessexternallans, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_String_Descr, Prop_String_Value, Lnk_Belrobex_Accessexternallans, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertAccessExternalLanBoolProperty")]
		public void Sp_InsertAccessExternalLanBoolProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Descr", DbType="VARCHAR(50)")] string Prop_Bool_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Value", DbType="TINYINT(3)")] System.Nullable<sbyte> Prop_Bool_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Accessexternallans", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Accessexternallans, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Bool_Descr, Prop_Bool_Value, Lnk_Belrobex_Accessexternallans, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertAccessExternalLanIntegerProperty")]
		public void Sp_InsertAccessExternalLanIntegerProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Descr", DbType="VARCHAR(50)")] string Prop_Int_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Value", DbType="BIGINT(19)")] System.Nullable<long> Prop_Int_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Accessexternallans", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Accessexternallans, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Int_Descr, Prop_Int_Value, Lnk_Belrobex_Accessexternallans, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertConnectionBoolProperty")]
		public void Sp_InsertConnectionBoolProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Descr", DbType="VARCHAR(50)")] string Prop_Bool_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Value", DbType="TINYINT(3)")] System.Nullable<sbyte> Prop_Bool_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Connections", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Connections, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Bool_Descr, Prop_Bool_Value, Lnk_Belrobex_Connections, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertConnectionIntegerProperty")]
		public void Sp_InsertConnectionIntegerProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Descr", DbType="VARCHAR(50)")] string Prop_Int_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Value", DbType="BIGINT(19)")] System.Nullable<long> Prop_Int_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Connections", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Connections, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Int_Descr, Prop_Int_Value, Lnk_Belrobex_Connections, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertConnectionStringProperty")]
		public void Sp_InsertConnectionStringProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Descr", DbType="VARCHAR(50)")] string Prop_String_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Value", DbType="TEXT")] string Prop_String_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Connections", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Connections, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_String_Descr, Prop_String_Value, Lnk_Belrobex_Connections, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertExtLanTerminationBoolProperty")]
		public void Sp_InsertExtLanTerminationBoolProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Descr", DbType="VARCHAR(50)")] string Prop_Bool_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Value", DbType="TINYINT(3)")] System.Nullable<sbyte> Prop_Bool_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Extlanterminations", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Extlanterminations, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Bool_Descr, Prop_Bool_Value, Lnk_Belrobex_Extlanterminations, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertExtLanTerminationIntegerProperty")]
		public void Sp_InsertExtLanTerminationIntegerProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Descr", DbType="VARCHAR(50)")] string Prop_Int_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Value", DbType="BIGINT(19)")] System.Nullable<long> Prop_Int_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Extlanterminations", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Extlanterminations, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Int_Descr, Prop_Int_Value, Lnk_Belrobex_Extlanterminations, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertExtLanTerminationStringProperty")]
		public void Sp_InsertExtLanTerminationStringProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Descr", DbType="VARCHAR(50)")] string Prop_String_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Value", DbType="TEXT")] string Prop_String_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Extlanterminations", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Extlanterminations, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_String_Descr, Prop_String_Value, Lnk_Belrobex_Extlanterminations, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertGroupBoolProperty")]
		public void Sp_InsertGroupBoolProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Descr", DbType="VARCHAR(50)")] string Prop_Bool_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Value", DbType="TINYINT(3)")] System.Nullable<sbyte> Prop_Bool_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Group", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Group, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Bool_Descr, Prop_Bool_Value, Lnk_Belrobex_Group, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertGroupIntegerProperty")]
		public void Sp_InsertGroupIntegerProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Descr", DbType="VARCHAR(50)")] string Prop_Int_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Value", DbType="BIGINT(19)")] System.Nullable<long> Prop_Int_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Group", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Group, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Int_Descr, Prop_Int_Value, Lnk_Belrobex_Group, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertGroupStringProperty")]
		public void Sp_InsertGroupStringProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Descr", DbType="VARCHAR(50)")] string Prop_String_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Value", DbType="TEXT")] string Prop_String_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Group", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Group, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_String_Descr, Prop_String_Value, Lnk_Belrobex_Group, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertLinkBoolProperty")]
		public void Sp_InsertLinkBoolProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Descr", DbType="VARCHAR(50)")] string Prop_Bool_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Value", DbType="TINYINT(3)")] System.Nullable<sbyte> Prop_Bool_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Links", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Links, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Bool_Descr, Prop_Bool_Value, Lnk_Belrobex_Links, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertLinkIntegerProperty")]
		public void Sp_InsertLinkIntegerProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Descr", DbType="VARCHAR(50)")] string Prop_Int_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Value", DbType="BIGINT(19)")] System.Nullable<long> Prop_Int_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Links", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Links, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Int_Descr, Prop_Int_Value, Lnk_Belrobex_Links, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertLinkStringProperty")]
		public void Sp_InsertLinkStringProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Descr", DbType="VARCHAR(50)")] string Prop_String_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Value", DbType="TEXT")] string Prop_String_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Links", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Links, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_String_Descr, Prop_String_Value, Lnk_Belrobex_Links, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertLogItemAndParams")]
		public void Sp_InsertLogItemAndParam([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Log_TimeStamp", DbType="DATETIME")] System.Nullable<System.DateTime> Log_TimeStamp, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Log_LogCode", DbType="BIGINT(19)")] System.Nullable<long> Log_LogCode, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Log_LogAddress", DbType="LONGTEXT")] string Log_LogAddress, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Log_Parameters", DbType="LONGTEXT")] string Log_Parameters, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="lnk_Belrobex_User", DbType="INT(10)")] System.Nullable<int> lnk_Belrobex_User, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Log_UserDefined", DbType="TINYINT(3)")] System.Nullable<sbyte> Log_UserDefined, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Log_Id", DbType="BIGINT(19)")] out System.Nullable<long> Log_Id)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Log_TimeStamp, Log_LogCode, Log_LogAddress, Log_Parameters, lnk_Belrobex_User, Log_UserDefined, null);
			Log_Id = ((System.Nullable<long>)(result.GetParameterValue(6)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertLspBoolProperty")]
		public void Sp_InsertLspBoolProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Descr", DbType="VARCHAR(50)")] string Prop_Bool_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Value", DbType="TINYINT(3)")] System.Nullable<sbyte> Prop_Bool_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Lsps", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Lsps, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Bool_Descr, Prop_Bool_Value, Lnk_Belrobex_Lsps, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertLspIntegerProperty")]
		public void Sp_InsertLspIntegerProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Descr", DbType="VARCHAR(50)")] string Prop_Int_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Value", DbType="BIGINT(19)")] System.Nullable<long> Prop_Int_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Lsps", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Lsps, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Int_Descr, Prop_Int_Value, Lnk_Belrobex_Lsps, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertLspStringProperty")]
		public void Sp_InsertLspStringProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Descr", DbType="VARCHAR(50)")] string Prop_String_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Value", DbType="TEXT")] string Prop_String_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Lsps", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Lsps, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_String_Descr, Prop_String_Value, Lnk_Belrobex_Lsps, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertLTLinksLspsBoolProperty")]
		public void Sp_InsertLTLinksLspsBoolProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Descr", DbType="VARCHAR(50)")] string Prop_Bool_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Value", DbType="TINYINT(3)")] System.Nullable<sbyte> Prop_Bool_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Lt_Links_Lsps", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Lt_Links_Lsps, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Bool_Descr, Prop_Bool_Value, Lnk_Belrobex_Lt_Links_Lsps, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertLTLinksLspsIntegerProperty")]
		public void Sp_InsertLTLinksLspsIntegerProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Descr", DbType="VARCHAR(50)")] string Prop_Int_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Value", DbType="BIGINT(19)")] System.Nullable<long> Prop_Int_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Lt_Links_Lsps", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Lt_Links_Lsps, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Int_Descr, Prop_Int_Value, Lnk_Belrobex_Lt_Links_Lsps, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertLTLinksLspsStringProperty")]
		public void Sp_InsertLTLinksLspsStringProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Descr", DbType="VARCHAR(50)")] string Prop_String_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Value", DbType="TEXT")] string Prop_String_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Lt_Links_Lsps", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Lt_Links_Lsps, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_String_Descr, Prop_String_Value, Lnk_Belrobex_Lt_Links_Lsps, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertLTServicesNetworkElementBoolProperty")]
		public void Sp_InsertLTServicesNetworkElementBoolProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Descr", DbType="VARCHAR(50)")] string Prop_Bool_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Value", DbType="TINYINT(3)")] System.Nullable<sbyte> Prop_Bool_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_ListSeqNr", DbType="INT(10)")] System.Nullable<int> Prop_Bool_ListSeqNr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Lt_Networkelements_Services", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Lt_Networkelements_Services, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Bool_Descr, Prop_Bool_Value, Prop_Bool_ListSeqNr, Lnk_Belrobex_Lt_Networkelements_Services, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(4)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertLTServicesNetworkElementsIntegerProperty")]
		public void Sp_InsertLTServicesNetworkElementsIntegerProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Descr", DbType="VARCHAR(50)")] string Prop_Int_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Value", DbType="BIGINT(19)")] System.Nullable<long> Prop_Int_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_ListSeqNr", DbType="INT(10)")] System.Nullable<int> Prop_Int_ListSeqNr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Lt_Networkelements_Services", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Lt_Networkelements_Services, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Int_Descr, Prop_Int_Value, Prop_Int_ListSeqNr, Lnk_Belrobex_Lt_Networkelements_Services, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(4)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertLTServicesNetworkElementsStringProperty")]
		public void Sp_InsertLTServicesNetworkElementsStringProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Descr", DbType="VARCHAR(50)")] string Prop_String_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Value", DbType="TEXT")] string Prop_String_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_ListSeqNr", DbType="INT(10)")] System.Nullable<int> Prop_String_ListSeqNr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Lt_Networkelements_Services", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Lt_Networkelements_Services, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_String_Descr, Prop_String_Value, Prop_String_ListSeqNr, Lnk_Belrobex_Lt_Networkelements_Services, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(4)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertMeasurementBoolProperty")]
		public void Sp_InsertMeasurementBoolProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Descr", DbType="VARCHAR(50)")] string Prop_Bool_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Value", DbType="TINYINT(3)")] System.Nullable<sbyte> Prop_Bool_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Measurements", DbType="BIGINT(19)")] System.Nullable<long> Lnk_Belrobex_Measurements, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="BIGINT(19)")] out System.Nullable<long> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Bool_Descr, Prop_Bool_Value, Lnk_Belrobex_Measurements, null);
			UID = ((System.Nullable<long>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertMeasurementIntegerProperty")]
		public void Sp_InsertMeasurementIntegerProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Descr", DbType="VARCHAR(50)")] string Prop_Int_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Value", DbType="BIGINT(19)")] System.Nullable<long> Prop_Int_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Measurements", DbType="BIGINT(19)")] System.Nullable<long> Lnk_Belrobex_Measurements, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="BIGINT(19)")] out System.Nullable<long> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Int_Descr, Prop_Int_Value, Lnk_Belrobex_Measurements, null);
			UID = ((System.Nullable<long>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertMeasurementResultBlobProperty")]
		public void Sp_InsertMeasurementResultBlobProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Blob_Descr", DbType="VARCHAR(50)")] string Prop_Blob_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Blob_Value", DbType="BLOB")] byte[] Prop_Blob_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Blob_Row_Id", DbType="VARCHAR(50)")] string Prop_Blob_Row_Id, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Measurement_Results", DbType="BIGINT(19)")] System.Nullable<long> Lnk_Belrobex_Measurement_Results, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="BIGINT(19)")] out System.Nullable<long> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Blob_Descr, Prop_Blob_Value, Prop_Blob_Row_Id, Lnk_Belrobex_Measurement_Results, null);
			UID = ((System.Nullable<long>)(result.GetParameterValue(4)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertMeasurementResultBoolProperty")]
		public void Sp_InsertMeasurementResultBoolProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Descr", DbType="VARCHAR(50)")] string Prop_Bool_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Value", DbType="TINYINT(3)")] System.Nullable<sbyte> Prop_Bool_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Row_Id", DbType="VARCHAR(50)")] string Prop_Bool_Row_Id, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Measurement_Results", DbType="BIGINT(19)")] System.Nullable<long> Lnk_Belrobex_Measurement_Results, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="BIGINT(19)")] out System.Nullable<long> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Bool_Descr, Prop_Bool_Value, Prop_Bool_Row_Id, Lnk_Belrobex_Measurement_Results, null);
			UID = ((System.Nullable<long>)(result.GetParameterValue(4)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertMeasurementResultIntegerProperty")]
		public void Sp_InsertMeasurementResultIntegerProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Descr", DbType="VARCHAR(50)")] string Prop_Int_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Value", DbType="BIGINT(19)")] System.Nullable<long> Prop_Int_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Row_Id", DbType="VARCHAR(50)")] string Prop_Int_Row_Id, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Measurement_Results", DbType="BIGINT(19)")] System.Nullable<long> Lnk_Belrobex_Measurement_Results, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="BIGINT(19)")] out System.Nullable<long> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Int_Descr, Prop_Int_Value, Prop_Int_Row_Id, Lnk_Belrobex_Measurement_Results, null);
			UID = ((System.Nullable<long>)(result.GetParameterValue(4)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertMeasurementResultStringProperty")]
		public void Sp_InsertMeasurementResultStringProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Descr", DbType="VARCHAR(50)")] string Prop_String_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Value", DbType="TEXT")] string Prop_String_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Row_Id", DbType="VARCHAR(50)")] string Prop_String_Row_Id, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Measurement_Results", DbType="BIGINT(19)")] System.Nullable<long> Lnk_Belrobex_Measurement_Results, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="BIGINT(19)")] out System.Nullable<long> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_String_Descr, Prop_String_Value, Prop_String_Row_Id, Lnk_Belrobex_Measurement_Results, null);
			UID = ((System.Nullable<long>)(result.GetParameterValue(4)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertMeasurementStringProperty")]
		public void Sp_InsertMeasurementStringProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Descr", DbType="VARCHAR(50)")] string Prop_String_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Value", DbType="TEXT")] string Prop_String_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Measurements", DbType="BIGINT(19)")] System.Nullable<long> Lnk_Belrobex_Measurements, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="BIGINT(19)")] out System.Nullable<long> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_String_Descr, Prop_String_Value, Lnk_Belrobex_Measurements, null);
			UID = ((System.Nullable<long>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertNetworkElement")]
		public void Sp_InsertNetworkElement([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="NetworkElement_XtranId", DbType="INT(10)")] System.Nullable<int> NetworkElement_XtranId, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="NetworkElement_Number", DbType="INT(10)")] System.Nullable<int> NetworkElement_Number, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="NetworkElement_Name", DbType="TEXT")] string NetworkElement_Name, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="NetworkElement_TimeStamp", DbType="VARCHAR(50)")] string NetworkElement_TimeStamp, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Networkelements", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Networkelements, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Networkelements_MeasuredOwner", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Networkelements_MeasuredOwner, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="NetworkElementTypeDescription", DbType="VARCHAR(50)")] string NetworkElementTypeDescription, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Components", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Components, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="NetworkElementId", DbType="INT(10)")] out System.Nullable<int> NetworkElementId, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="NetworkElementTypeId", DbType="INT(10)")] out System.Nullable<int> NetworkElementTypeId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), NetworkElement_XtranId, NetworkElement_Number, NetworkElement_Name, NetworkElement_TimeStamp, Lnk_Belrobex_Networkelements, Lnk_Belrobex_Networkelements_MeasuredOwner, NetworkElementTypeDescription, Lnk_Belrobex_Components, null, null);
			NetworkElementId = ((System.Nullable<int>)(result.GetParameterValue(8)));
			NetworkElementTypeId = ((System.Nullable<int>)(result.GetParameterValue(9)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertNetworkElementBoolProperty")]
		public void Sp_InsertNetworkElementBoolProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Descr", DbType="VARCHAR(50)")] string Prop_Bool_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Value", DbType="TINYINT(3)")] System.Nullable<sbyte> Prop_Bool_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Valid", DbType="TINYINT(3)")] System.Nullable<sbyte> Prop_Bool_Valid, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Row_Id", DbType="VARCHAR(50)")] string Prop_Bool_Row_Id, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Networkelements", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Networkelements, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Bool_Descr, Prop_Bool_Value, Prop_Bool_Valid, Prop_Bool_Row_Id, Lnk_Belrobex_Networkelements, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(5)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertNetworkElementIntegerProperty")]
		public void Sp_InsertNetworkElementIntegerProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Descr", DbType="VARCHAR(50)")] string Prop_Int_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Value", DbType="BIGINT(19)")] System.Nullable<long> Prop_Int_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Valid", DbType="TINYINT(3)")] System.Nullable<sbyte> Prop_Int_Valid, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Row_Id", DbType="VARCHAR(50)")] string Prop_Int_Row_Id, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Networkelements", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Networkelements, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Int_Descr, Prop_Int_Value, Prop_Int_Valid, Prop_Int_Row_Id, Lnk_Belrobex_Networkelements, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(5)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertNetworkElementStringProperty")]
		public void Sp_InsertNetworkElementStringProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Descr", DbType="VARCHAR(50)")] string Prop_String_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Value", DbType="TEXT")] string Prop_String_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Valid", DbType="TINYINT(3)")] System.Nullable<sbyte> Prop_String_Valid, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Row_Id", DbType="VARCHAR(50)")] string Prop_String_Row_Id, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Networkelements", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Networkelements, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_String_Descr, Prop_String_Value, Prop_String_Valid, Prop_String_Row_Id, Lnk_Belrobex_Networkelements, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(5)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertBelrobexLTProtocolPropContainersProtocols")]
		public void Sp_InsertBelrobexLTProtocolPropContainersProtocol([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="lt2_CanChangeProps", DbType="TINYINT(3)")] System.Nullable<sbyte> lt2_CanChangeProps, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Protocol_Property_Containers", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Protocol_Property_Containers, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Protocols", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Protocols, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Belrobex_LT2_id", DbType="INT(10)")] out System.Nullable<int> Belrobex_LT2_id)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), lt2_CanChangeProps, Lnk_Belrobex_Protocol_Property_Containers, Lnk_Belrobex_Protocols, null);
			Belrobex_LT2_id = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertProtocolBoolProperty")]
		public void Sp_InsertProtocolBoolProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Descr", DbType="VARCHAR(50)")] string Prop_Bool_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Value", DbType="TINYINT(3)")] System.Nullable<sbyte> Prop_Bool_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_ListSeqNr", DbType="INT(10)")] System.Nullable<int> Prop_Bool_ListSeqNr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Protocols", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Protocols, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Bool_Descr, Prop_Bool_Value, Prop_Bool_ListSeqNr, Lnk_Belrobex_Protocols, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(4)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertProtocolIntegerProperty")]
		public void Sp_InsertProtocolIntegerProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Descr", DbType="VARCHAR(50)")] string Prop_Int_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Value", DbType="BIGINT(19)")] System.Nullable<long> Prop_Int_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_ListSeqNr", DbType="INT(10)")] System.Nullable<int> Prop_Int_ListSeqNr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Protocols", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Protocols, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Int_Descr, Prop_Int_Value, Prop_Int_ListSeqNr, Lnk_Belrobex_Protocols, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(4)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertProtocolPropContBoolProperty")]
		public void Sp_InsertProtocolPropContBoolProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Descr", DbType="VARCHAR(50)")] string Prop_Bool_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Value", DbType="TINYINT(3)")] System.Nullable<sbyte> Prop_Bool_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_ListSeqNr", DbType="INT(10)")] System.Nullable<int> Prop_Bool_ListSeqNr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Protocol_Property_Containers", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Protocol_Property_Containers, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Bool_Descr, Prop_Bool_Value, Prop_Bool_ListSeqNr, Lnk_Belrobex_Protocol_Property_Containers, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(4)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertProtocolPropContIntegerProperty")]
		public void Sp_InsertProtocolPropContIntegerProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Descr", DbType="VARCHAR(50)")] string Prop_Int_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Value", DbType="BIGINT(19)")] System.Nullable<long> Prop_Int_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_ListSeqNr", DbType="INT(10)")] System.Nullable<int> Prop_Int_ListSeqNr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Protocol_Property_Containers", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Protocol_Property_Containers, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Int_Descr, Prop_Int_Value, Prop_Int_ListSeqNr, Lnk_Belrobex_Protocol_Property_Containers, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(4)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertProtocolPropContStringProperty")]
		public void Sp_InsertProtocolPropContStringProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Descr", DbType="VARCHAR(50)")] string Prop_String_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Value", DbType="TEXT")] string Prop_String_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_ListSeqNr", DbType="INT(10)")] System.Nullable<int> Prop_String_ListSeqNr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Protocol_Property_Containers", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Protocol_Property_Containers, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_String_Descr, Prop_String_Value, Prop_String_ListSeqNr, Lnk_Belrobex_Protocol_Property_Containers, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(4)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertProtocolPropertyContainer")]
		public void Sp_InsertProtocolPropertyContainer([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="ProtProp_Shared", DbType="TINYINT(3)")] System.Nullable<sbyte> ProtProp_Shared, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Services", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Services, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Connections", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Connections, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Networkelements", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Networkelements, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Protocols", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Protocols, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="ProtProp_Id", DbType="INT(10)")] out System.Nullable<int> ProtProp_Id)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), ProtProp_Shared, Lnk_Belrobex_Services, Lnk_Belrobex_Connections, Lnk_Belrobex_Networkelements, Lnk_Belrobex_Protocols, null);
			ProtProp_Id = ((System.Nullable<int>)(result.GetParameterValue(5)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertProtocolPropertyContainerAndLinkToProtocol")]
		public void Sp_InsertProtocolPropertyContainerAndLinkToProtocol([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="ProtProp_Shared", DbType="TINYINT(3)")] System.Nullable<sbyte> ProtProp_Shared, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Services", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Services, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Connections", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Connections, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Networkelements", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Networkelements, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Protocols", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Protocols, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_PropProtocols", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_PropProtocols, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="lt2_CanChangeProps", DbType="TINYINT(3)")] System.Nullable<sbyte> lt2_CanChangeProps, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="ProtProp_Id", DbType="INT(10)")] out System.Nullable<int> ProtProp_Id)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), ProtProp_Shared, Lnk_Belrobex_Services, Lnk_Belrobex_Connections, Lnk_Belrobex_Networkelements, Lnk_Belrobex_Protocols, Lnk_Belrobex_PropProtocols, lt2_CanChangeProps, null);
			ProtProp_Id = ((System.Nullable<int>)(result.GetParameterValue(7)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertProtocolStringProperty")]
		public void Sp_InsertProtocolStringProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Descr", DbType="VARCHAR(50)")] string Prop_String_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Value", DbType="TEXT")] string Prop_String_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_ListSeqNr", DbType="INT(10)")] System.Nullable<int> Prop_String_ListSeqNr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Protocols", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Protocols, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_String_Descr, Prop_String_Value, Prop_String_ListSeqNr, Lnk_Belrobex_Protocols, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(4)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertProtocolTypeBoolProperty")]
		public void Sp_InsertProtocolTypeBoolProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Type_Bool_Descr", DbType="VARCHAR(50)")] string Prop_Type_Bool_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Type_Bool_Value", DbType="TINYINT(3)")] System.Nullable<sbyte> Prop_Type_Bool_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Protocol_Types", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Protocol_Types, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Type_Bool_Descr, Prop_Type_Bool_Value, Lnk_Belrobex_Protocol_Types, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertProtocolTypeIntegerProperty")]
		public void Sp_InsertProtocolTypeIntegerProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Type_Int_Descr", DbType="VARCHAR(50)")] string Prop_Type_Int_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Type_Int_Value", DbType="BIGINT(19)")] System.Nullable<long> Prop_Type_Int_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Protocol_Types", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Protocol_Types, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Type_Int_Descr, Prop_Type_Int_Value, Lnk_Belrobex_Protocol_Types, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertProtocolTypeStringProperty")]
		public void Sp_InsertProtocolTypeStringProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Type_String_Descr", DbType="VARCHAR(50)")] string Prop_Type_String_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Type_String_Value", DbType="TEXT")] string Prop_Type_String_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Protocol_Types", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Protocol_Types, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Type_String_Descr, Prop_Type_String_Value, Lnk_Belrobex_Protocol_Types, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertPseudoWireBoolProperty")]
		public void Sp_InsertPseudoWireBoolProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Descr", DbType="VARCHAR(50)")] string Prop_Bool_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Value", DbType="TINYINT(3)")] System.Nullable<sbyte> Prop_Bool_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Pseudowires", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Pseudowires, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Bool_Descr, Prop_Bool_Value, Lnk_Belrobex_Pseudowires, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertPseudoWireIntegerProperty")]
		public void Sp_InsertPseudoWireIntegerProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Descr", DbType="VARCHAR(50)")] string Prop_Int_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Value", DbType="BIGINT(19)")] System.Nullable<long> Prop_Int_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Pseudowires", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Pseudowires, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Int_Descr, Prop_Int_Value, Lnk_Belrobex_Pseudowires, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertPseudoWireStringProperty")]
		public void Sp_InsertPseudoWireStringProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Descr", DbType="VARCHAR(50)")] string Prop_String_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Value", DbType="TEXT")] string Prop_String_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Pseudowires", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Pseudowires, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_String_Descr, Prop_String_Value, Lnk_Belrobex_Pseudowires, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertServiceBoolProperty")]
		public void Sp_InsertServiceBoolProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Descr", DbType="VARCHAR(50)")] string Prop_Bool_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Value", DbType="TINYINT(3)")] System.Nullable<sbyte> Prop_Bool_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Services", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Services, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Bool_Descr, Prop_Bool_Value, Lnk_Belrobex_Services, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertServiceDependantPropertyBoolProperty")]
		public void Sp_InsertServiceDependantPropertyBoolProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Descr", DbType="VARCHAR(50)")] string Prop_Bool_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Bool_Value", DbType="TINYINT(3)")] System.Nullable<sbyte> Prop_Bool_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Servicedependantproperty", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Servicedependantproperty, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Bool_Descr, Prop_Bool_Value, Lnk_Belrobex_Servicedependantproperty, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertServiceDependantPropertyIntegerProperty")]
		public void Sp_InsertServiceDependantPropertyIntegerProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Descr", DbType="VARCHAR(50)")] string Prop_Int_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Value", DbType="BIGINT(19)")] System.Nullable<long> Prop_Int_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Servicedependantproperty", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Servicedependantproperty, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Int_Descr, Prop_Int_Value, Lnk_Belrobex_Servicedependantproperty, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertServiceDependantPropertyStringProperty")]
		public void Sp_InsertServiceDependantPropertyStringProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Descr", DbType="VARCHAR(50)")] string Prop_String_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Value", DbType="TEXT")] string Prop_String_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Servicedependantproperty", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Servicedependantproperty, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_String_Descr, Prop_String_Value, Lnk_Belrobex_Servicedependantproperty, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertServiceIntegerProperty")]
		public void Sp_InsertServiceIntegerProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Descr", DbType="VARCHAR(50)")] string Prop_Int_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Int_Value", DbType="BIGINT(19)")] System.Nullable<long> Prop_Int_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Services", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Services, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Int_Descr, Prop_Int_Value, Lnk_Belrobex_Services, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertServiceStringProperty")]
		public void Sp_InsertServiceStringProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Descr", DbType="VARCHAR(50)")] string Prop_String_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_Value", DbType="TEXT")] string Prop_String_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_String_ListSeqNr", DbType="INT(10)")] System.Nullable<int> Prop_String_ListSeqNr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Services", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Services, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_String_Descr, Prop_String_Value, Prop_String_ListSeqNr, Lnk_Belrobex_Services, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(4)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertServiceTypeBoolProperty")]
		public void Sp_InsertServiceTypeBoolProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Type_Bool_Descr", DbType="VARCHAR(50)")] string Prop_Type_Bool_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Type_Bool_Value", DbType="TINYINT(3)")] System.Nullable<sbyte> Prop_Type_Bool_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Service_Types", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Service_Types, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Type_Bool_Descr, Prop_Type_Bool_Value, Lnk_Belrobex_Service_Types, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertServiceTypeIntegerProperty")]
		public void Sp_InsertServiceTypeIntegerProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Type_Int_Descr", DbType="VARCHAR(50)")] string Prop_Type_Int_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Type_Int_Value", DbType="BIGINT(19)")] System.Nullable<long> Prop_Type_Int_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Service_Types", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Service_Types, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Type_Int_Descr, Prop_Type_Int_Value, Lnk_Belrobex_Service_Types, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_InsertServiceTypeStringProperty")]
		public void Sp_InsertServiceTypeStringProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Type_String_Descr", DbType="VARCHAR(50)")] string Prop_Type_String_Descr, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Prop_Type_String_Value", DbType="TEXT")] string Prop_Type_String_Value, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="Lnk_Belrobex_Service_Types", DbType="INT(10)")] System.Nullable<int> Lnk_Belrobex_Service_Types, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="UID", DbType="INT(10)")] out System.Nullable<int> UID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), Prop_Type_String_Descr, Prop_Type_String_Value, Lnk_Belrobex_Service_Types, null);
			UID = ((System.Nullable<int>)(result.GetParameterValue(3)));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="Sp_SafeDatabaseHistory")]
		public void Sp_SafeDatabaseHistory()
		{
			ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="Sp_UpdateDatabaseHistory")]
		public void Sp_UpdateDatabaseHistory()
		{
			ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())));
		}
		
		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="sp_UpdateMeasurementResultBlobProperty")]
		public void Sp_UpdateMeasurementResultBlobProperty([global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="PropBlobId", DbType="BIGINT(19)")] System.Nullable<long> PropBlobId, [global::Devart.Data.Linq.Mapping.ParameterAttribute(Name="PropBlobValue", DbType="BLOB")] byte[] PropBlobValue)
		{
			ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), PropBlobId, PropBlobValue);
		}
	}
}
#pragma warning restore 1591
