#pragma warning disable 1591

namespace BELROBEX.UserDatabaseAccess
{
	using System.Data.Common;
	using System.Linq.Expressions;
	using System.Runtime.CompilerServices;
	using System.ComponentModel;
	using Devart.Data.Linq;
	using Devart.Data.Linq.Mapping;
	using System;
	using System.Collections.Generic;
	using Devart.Data.MySql.Linq;


	/// <summary>
	/// Provides a strongly-typed table of Databaseinfo.
	/// </summary>
	[Table(Name="databaseinfo")]
	public class Databaseinfo : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private string _DatabaseVersion;

		public Databaseinfo()
		{
		}

		[Column(Storage="_DatabaseVersion", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", IsPrimaryKey=true)]
		public string DatabaseVersion
		{
			get
			{
				return this._DatabaseVersion;
			}
			set
			{
				if ((this._DatabaseVersion != value))
				{
					this.SendPropertyChanging("DatabaseVersion");
					this._DatabaseVersion = value;
					this.SendPropertyChanged("DatabaseVersion");
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging()
		{
			PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null))
			{
				handler(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanging(string propertyName)
		{
			PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null))
			{
				handler(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		protected virtual void SendPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if ((handler != null))
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	/// <summary>
	/// Provides a strongly-typed table of Belrobex_Authentication_Provider.
	/// </summary>
	[Table(Name="belrobex_authentication_providers")]
	public class Belrobex_Authentication_Provider : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private int _Provider_Id;

		private string _Provider_Name;

		private string _Provider_Type;

		private string _Provider_Data;

		private EntitySet<Belrobex_User> _Belrobex_Users;

		public Belrobex_Authentication_Provider()
		{
			this._Belrobex_Users = new EntitySet<Belrobex_User>(new Action<Belrobex_User>(this.attach_Belrobex_Users), new Action<Belrobex_User>(this.detach_Belrobex_Users));
		}

		[Column(Storage="_Provider_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public int Provider_Id
		{
			get
			{
				return this._Provider_Id;
			}
			set
			{
				if ((this._Provider_Id != value))
				{
					this.SendPropertyChanging("Provider_Id");
					this._Provider_Id = value;
					this.SendPropertyChanged("Provider_Id");
				}
			}
		}

		[Column(Storage="_Provider_Name", CanBeNull=false, DbType="VARCHAR(45) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public string Provider_Name
		{
			get
			{
				return this._Provider_Name;
			}
			set
			{
				if ((this._Provider_Name != value))
				{
					this.SendPropertyChanging("Provider_Name");
					this._Provider_Name = value;
					this.SendPropertyChanged("Provider_Name");
				}
			}
		}

		[Column(Storage="_Provider_Type", CanBeNull=false, DbType="VARCHAR(45) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public string Provider_Type
		{
			get
			{
				return this._Provider_Type;
			}
			set
			{
				if ((this._Provider_Type != value))
				{
					this.SendPropertyChanging("Provider_Type");
					this._Provider_Type = value;
					this.SendPropertyChanged("Provider_Type");
				}
			}
		}

		[Column(Storage="_Provider_Data", CanBeNull=false, DbType="VARCHAR(1000) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public string Provider_Data
		{
			get
			{
				return this._Provider_Data;
			}
			set
			{
				if ((this._Provider_Data != value))
				{
					this.SendPropertyChanging("Provider_Data");
					this._Provider_Data = value;
					this.SendPropertyChanged("Provider_Data");
				}
			}
		}

		[Association(Name="Belrobex_Authentication_Provider_Belrobex_User", Storage="_Belrobex_Users", ThisKey="Provider_Id", OtherKey="Lnk_Authentication_Provider", DeleteRule="SET NULL")]
		public EntitySet<Belrobex_User> Belrobex_Users
		{
			get
			{
				return this._Belrobex_Users;
			}
			set
			{
				this._Belrobex_Users.Assign(value);
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging()
		{
			PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null))
			{
				handler(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanging(string propertyName)
		{
			PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null))
			{
				handler(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		protected virtual void SendPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if ((handler != null))
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		private void attach_Belrobex_Users(Belrobex_User entity)
		{
			this.SendPropertyChanging("Belrobex_Users");
			entity.Belrobex_Authentication_Provider = this;
		}

		private void detach_Belrobex_Users(Belrobex_User entity)
		{
			this.SendPropertyChanging("Belrobex_Users");
			entity.Belrobex_Authentication_Provider = null;
		}
	}

	/// <summary>
	/// Provides a strongly-typed table of Belrobex_Database_History.
	/// </summary>
	[Table(Name="belrobex_database_history")]
	public class Belrobex_Database_History : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private int _Database_History_Id;

		private string _Database_History_Guid;

		private int _Database_History_ServerId;

		public Belrobex_Database_History()
		{
		}

		[Column(Storage="_Database_History_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public int Database_History_Id
		{
			get
			{
				return this._Database_History_Id;
			}
			set
			{
				if ((this._Database_History_Id != value))
				{
					this.SendPropertyChanging("Database_History_Id");
					this._Database_History_Id = value;
					this.SendPropertyChanged("Database_History_Id");
				}
			}
		}

		[Column(Storage="_Database_History_Guid", CanBeNull=false, DbType="VARCHAR(64) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public string Database_History_Guid
		{
			get
			{
				return this._Database_History_Guid;
			}
			set
			{
				if ((this._Database_History_Guid != value))
				{
					this.SendPropertyChanging("Database_History_Guid");
					this._Database_History_Guid = value;
					this.SendPropertyChanged("Database_History_Guid");
				}
			}
		}

		[Column(Storage="_Database_History_ServerId", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Database_History_ServerId
		{
			get
			{
				return this._Database_History_ServerId;
			}
			set
			{
				if ((this._Database_History_ServerId != value))
				{
					this.SendPropertyChanging("Database_History_ServerId");
					this._Database_History_ServerId = value;
					this.SendPropertyChanged("Database_History_ServerId");
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging()
		{
			PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null))
			{
				handler(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanging(string propertyName)
		{
			PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null))
			{
				handler(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		protected virtual void SendPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if ((handler != null))
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	/// <summary>
	/// Provides a strongly-typed table of Belrobex_Database_History_Kept.
	/// </summary>
	[Table(Name="belrobex_database_history_kept")]
	public class Belrobex_Database_History_Kept : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private int _Database_History_Kept_Id;

		private string _Database_History_Kept_Guid;

		private int _Database_History_Kept_ServerId;

		public Belrobex_Database_History_Kept()
		{
		}

		[Column(Storage="_Database_History_Kept_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public int Database_History_Kept_Id
		{
			get
			{
				return this._Database_History_Kept_Id;
			}
			set
			{
				if ((this._Database_History_Kept_Id != value))
				{
					this.SendPropertyChanging("Database_History_Kept_Id");
					this._Database_History_Kept_Id = value;
					this.SendPropertyChanged("Database_History_Kept_Id");
				}
			}
		}

		[Column(Storage="_Database_History_Kept_Guid", CanBeNull=false, DbType="VARCHAR(64) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public string Database_History_Kept_Guid
		{
			get
			{
				return this._Database_History_Kept_Guid;
			}
			set
			{
				if ((this._Database_History_Kept_Guid != value))
				{
					this.SendPropertyChanging("Database_History_Kept_Guid");
					this._Database_History_Kept_Guid = value;
					this.SendPropertyChanged("Database_History_Kept_Guid");
				}
			}
		}

		[Column(Storage="_Database_History_Kept_ServerId", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Database_History_Kept_ServerId
		{
			get
			{
				return this._Database_History_Kept_ServerId;
			}
			set
			{
				if ((this._Database_History_Kept_ServerId != value))
				{
					this.SendPropertyChanging("Database_History_Kept_ServerId");
					this._Database_History_Kept_ServerId = value;
					this.SendPropertyChanged("Database_History_Kept_ServerId");
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging()
		{
			PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null))
			{
				handler(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanging(string propertyName)
		{
			PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null))
			{
				handler(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		protected virtual void SendPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if ((handler != null))
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	/// <summary>
	/// Provides a strongly-typed table of Belrobex_Group.
	/// </summary>
	[Table(Name="belrobex_group")]
	public class Belrobex_Group : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private int _Group_Id;

		private string _Group_Name;

		private bool _Group_Admin;

		private Nullable<bool> _Group_LoginMessage_Enabled;

		private string _Group_LoginMessage;

		private EntitySet<Belrobex_Group_Right> _Belrobex_Group_Rights;

		private EntitySet<Belrobex_User> _Belrobex_Users;

		public Belrobex_Group()
		{
			this._Belrobex_Group_Rights = new EntitySet<Belrobex_Group_Right>(new Action<Belrobex_Group_Right>(this.attach_Belrobex_Group_Rights), new Action<Belrobex_Group_Right>(this.detach_Belrobex_Group_Rights));
			this._Belrobex_Users = new EntitySet<Belrobex_User>(new Action<Belrobex_User>(this.attach_Belrobex_Users), new Action<Belrobex_User>(this.detach_Belrobex_Users));
		}

		[Column(Storage="_Group_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public int Group_Id
		{
			get
			{
				return this._Group_Id;
			}
			set
			{
				if ((this._Group_Id != value))
				{
					this.SendPropertyChanging("Group_Id");
					this._Group_Id = value;
					this.SendPropertyChanged("Group_Id");
				}
			}
		}

		[Column(Storage="_Group_Name", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public string Group_Name
		{
			get
			{
				return this._Group_Name;
			}
			set
			{
				if ((this._Group_Name != value))
				{
					this.SendPropertyChanging("Group_Name");
					this._Group_Name = value;
					this.SendPropertyChanged("Group_Name");
				}
			}
		}

		[Column(Storage="_Group_Admin", CanBeNull=false, DbType="TINYINT(1) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Group_Admin
		{
			get
			{
				return this._Group_Admin;
			}
			set
			{
				if ((this._Group_Admin != value))
				{
					this.SendPropertyChanging("Group_Admin");
					this._Group_Admin = value;
					this.SendPropertyChanged("Group_Admin");
				}
			}
		}

		[Column(Storage="_Group_LoginMessage_Enabled", DbType="TINYINT(1) NULL", UpdateCheck=UpdateCheck.Never)]
		public Nullable<bool> Group_LoginMessage_Enabled
		{
			get
			{
				return this._Group_LoginMessage_Enabled;
			}
			set
			{
				if ((this._Group_LoginMessage_Enabled != value))
				{
					this.SendPropertyChanging("Group_LoginMessage_Enabled");
					this._Group_LoginMessage_Enabled = value;
					this.SendPropertyChanged("Group_LoginMessage_Enabled");
				}
			}
		}

		[Column(Storage="_Group_LoginMessage", DbType="VARCHAR(600) NULL", UpdateCheck=UpdateCheck.Never)]
		public string Group_LoginMessage
		{
			get
			{
				return this._Group_LoginMessage;
			}
			set
			{
				if ((this._Group_LoginMessage != value))
				{
					this.SendPropertyChanging("Group_LoginMessage");
					this._Group_LoginMessage = value;
					this.SendPropertyChanged("Group_LoginMessage");
				}
			}
		}

		[Association(Name="Belrobex_Group_Belrobex_Group_Right", Storage="_Belrobex_Group_Rights", ThisKey="Group_Id", OtherKey="Lnk_Group_Id", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Group_Right> Belrobex_Group_Rights
		{
			get
			{
				return this._Belrobex_Group_Rights;
			}
			set
			{
				this._Belrobex_Group_Rights.Assign(value);
			}
		}

		[Association(Name="Belrobex_Group_Belrobex_User", Storage="_Belrobex_Users", ThisKey="Group_Id", OtherKey="Lnk_Group_Id", DeleteRule="NO ACTION")]
		public EntitySet<Belrobex_User> Belrobex_Users
		{
			get
			{
				return this._Belrobex_Users;
			}
			set
			{
				this._Belrobex_Users.Assign(value);
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging()
		{
			PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null))
			{
				handler(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanging(string propertyName)
		{
			PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null))
			{
				handler(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		protected virtual void SendPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if ((handler != null))
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		private void attach_Belrobex_Group_Rights(Belrobex_Group_Right entity)
		{
			this.SendPropertyChanging("Belrobex_Group_Rights");
			entity.Belrobex_Group = this;
		}

		private void detach_Belrobex_Group_Rights(Belrobex_Group_Right entity)
		{
			this.SendPropertyChanging("Belrobex_Group_Rights");
			entity.Belrobex_Group = null;
		}

		private void attach_Belrobex_Users(Belrobex_User entity)
		{
			this.SendPropertyChanging("Belrobex_Users");
			entity.Belrobex_Group = this;
		}

		private void detach_Belrobex_Users(Belrobex_User entity)
		{
			this.SendPropertyChanging("Belrobex_Users");
			entity.Belrobex_Group = null;
		}
	}

	/// <summary>
	/// Provides a strongly-typed table of Belrobex_Group_Right.
	/// </summary>
	[Table(Name="belrobex_group_right")]
	public class Belrobex_Group_Right : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private int _Group_Right_Id;

		private int _Right_Code;

		private int _Lnk_Group_Id;

		private EntityRef<Belrobex_Group> _Belrobex_Group;

		public Belrobex_Group_Right()
		{
			this._Belrobex_Group = default(EntityRef<Belrobex_Group>);
		}

		[Column(Storage="_Group_Right_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public int Group_Right_Id
		{
			get
			{
				return this._Group_Right_Id;
			}
			set
			{
				if ((this._Group_Right_Id != value))
				{
					this.SendPropertyChanging("Group_Right_Id");
					this._Group_Right_Id = value;
					this.SendPropertyChanged("Group_Right_Id");
				}
			}
		}

		[Column(Storage="_Right_Code", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Right_Code
		{
			get
			{
				return this._Right_Code;
			}
			set
			{
				if ((this._Right_Code != value))
				{
					this.SendPropertyChanging("Right_Code");
					this._Right_Code = value;
					this.SendPropertyChanged("Right_Code");
				}
			}
		}

		[Column(Name="lnk_Group_Id", Storage="_Lnk_Group_Id", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Lnk_Group_Id
		{
			get
			{
				return this._Lnk_Group_Id;
			}
			set
			{
				if ((this._Lnk_Group_Id != value))
				{
					if (this._Belrobex_Group.HasLoadedOrAssignedValue)
					{
						throw new ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Group_Id");
					this._Lnk_Group_Id = value;
					this.SendPropertyChanged("Lnk_Group_Id");
				}
			}
		}

		[Association(Name="Belrobex_Group_Belrobex_Group_Right", Storage="_Belrobex_Group", ThisKey="Lnk_Group_Id", OtherKey="Group_Id", IsForeignKey=true)]
		public Belrobex_Group Belrobex_Group
		{
			get
			{
				return this._Belrobex_Group.Entity;
			}
			set
			{
				Belrobex_Group previousValue = this._Belrobex_Group.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Group.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Group");
					if ((previousValue != null))
					{
						this._Belrobex_Group.Entity = null;
						previousValue.Belrobex_Group_Rights.Remove(this);
					}
					this._Belrobex_Group.Entity = value;
					if ((value != null))
					{
						this._Lnk_Group_Id = value.Group_Id;
						value.Belrobex_Group_Rights.Add(this);
					}
					else
					{
						this._Lnk_Group_Id = default(int);
					}
					this.SendPropertyChanged("Belrobex_Group");
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging()
		{
			PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null))
			{
				handler(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanging(string propertyName)
		{
			PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null))
			{
				handler(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		protected virtual void SendPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if ((handler != null))
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}

#pragma warning restore 1591
