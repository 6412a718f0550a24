#pragma warning disable 1591

namespace BELROBEX.UserDatabaseAccess
{
	using Devart.Data.Linq.Mapping;
	using Devart.Data.Linq;
	using System.Data;
	using System.Reflection;
	using System.Linq.Expressions;

	[global::Devart.Data.Linq.Mapping.ProviderAttribute(typeof(global::Devart.Data.MySql.Linq.Provider.MySqlDataProvider))]
	[global::Devart.Data.Linq.Mapping.DatabaseAttribute(Name="elmeno_users")]
	public partial class UserDatabaseDataContext : Devart.Data.Linq.DataContext
	{
		public static Devart.Data.Linq.CompiledQueryCache compiledQueryCache = Devart.Data.Linq.CompiledQueryCache.RegisterDataContext(typeof(UserDatabaseDataContext));
		private static Devart.Data.Linq.Mapping.MappingSource mappingSource = new Devart.Data.Linq.Mapping.AttributeMappingSource();

		#region Extensibility Method Definitions
		partial void OnCreated();
		#endregion
		public UserDatabaseDataContext() : 
				base("User Id=root;Password=your_password;Host=127.0.0.1;Database=elmeno_users;Persist Security Info=True", mappingSource)
		{
			OnCreated();
		}

		public UserDatabaseDataContext(Devart.Data.Linq.Mapping.MappingSource mappingSource) : 
				base("User Id=root;Password=your_password;Host=127.0.0.1;Database=elmeno_users;Persist Security Info=True", mappingSource)
		{
			OnCreated();
		}

		public UserDatabaseDataContext(string connection) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}

		public UserDatabaseDataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}

		public UserDatabaseDataContext(string connection, Devart.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}

		public UserDatabaseDataContext(System.Data.IDbConnection connection, Devart.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}

		public Devart.Data.Linq.Table<Databaseinfo> Databaseinfos
		{
			get
			{
				return this.GetTable<Databaseinfo>();
			}
		}

		public Devart.Data.Linq.Table<Belrobex_Authentication_Provider> Belrobex_Authentication_Providers
		{
			get
			{
				return this.GetTable<Belrobex_Authentication_Provider>();
			}
		}

		public Devart.Data.Linq.Table<Belrobex_Database_History> Belrobex_Database_Histories
		{
			get
			{
				return this.GetTable<Belrobex_Database_History>();
			}
		}

		public Devart.Data.Linq.Table<Belrobex_Database_History_Kept> Belrobex_Database_History_Kepts
		{
			get
			{
				return this.GetTable<Belrobex_Database_History_Kept>();
			}
		}

		public Devart.Data.Linq.Table<Belrobex_Group> Belrobex_Groups
		{
			get
			{
				return this.GetTable<Belrobex_Group>();
			}
		}

		public Devart.Data.Linq.Table<Belrobex_Group_Right> Belrobex_Group_Rights
		{
			get
			{
				return this.GetTable<Belrobex_Group_Right>();
			}
		}

		public Devart.Data.Linq.Table<Belrobex_Logging> Belrobex_Loggings
		{
			get
			{
				return this.GetTable<Belrobex_Logging>();
			}
		}

		public Devart.Data.Linq.Table<Belrobex_Logging_Parameter> Belrobex_Logging_Parameters
		{
			get
			{
				return this.GetTable<Belrobex_Logging_Parameter>();
			}
		}

		public Devart.Data.Linq.Table<Belrobex_Setting> Belrobex_Settings
		{
			get
			{
				return this.GetTable<Belrobex_Setting>();
			}
		}
		public Devart.Data.Linq.Table<Belrobex_User> Belrobex_Users
		{
			get
			{
				return this.GetTable<Belrobex_User>();
			}
		}

		public Devart.Data.Linq.Table<Belrobex_User_Layout> Belrobex_User_Layouts
		{
			get
			{
				return this.GetTable<Belrobex_User_Layout>();
			}
		}

		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="Sp_SafeDatabaseHistory")]
		public void Sp_SafeDatabaseHistory()
		{
			((Devart.Data.Linq.DataContext)(this)).ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())));
		}

		[global::Devart.Data.Linq.Mapping.FunctionAttribute(Name="Sp_UpdateDatabaseHistory")]
		public void Sp_UpdateDatabaseHistory()
		{
			((Devart.Data.Linq.DataContext)(this)).ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())));
		}
	}
}
#pragma warning restore 1591
