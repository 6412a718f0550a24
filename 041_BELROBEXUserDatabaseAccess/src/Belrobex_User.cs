/*
 * Maps the belrobex_user table as an entity for the Devart.Data.Linq data context. Scalar columns
 * use compare-then-notify setters. The two optional foreign keys, provider and group, can only be
 * changed directly until their reference is loaded or assigned. Assigning
 * Belrobex_Authentication_Provider or Belrobex_Group copies the referenced id into the key field
 * and moves this user between the old and new Belrobex_Users sets. The two child sets call back
 * into each child's Belrobex_User on add and remove, so filling a user's Belrobex_Loggings or
 * Belrobex_User_Layouts also updates each child's own reference.
 */
using Devart.Data.Linq; using Devart.Data.Linq.Mapping; using System; using System.Collections.Generic; using System.ComponentModel; using System.Data; using System.Diagnostics;
namespace BELROBEX.UserDatabaseAccess
{
	/// <summary>
	/// Row of belrobex_user. It owns its log entries and saved layouts, both of which cascade on
	/// delete, and can refer to one authentication provider and one group. Setters raise change
	/// events only when the value differs.
	/// </summary>
	[Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_user")]
	public class Belrobex_User : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// Entries copy this value into their Lnk_Belrobex_User when Belrobex_Logging.Belrobex_User
		/// is assigned. If the id changes later, their keys are not rewritten by this class.
		/// </summary>
		private int _User_Id;
		private string _User_Name;
		private string _User_FirstName;
		private string _User_LastName;
		/// <summary>
		/// A nullable string of up to 256 characters. This class only stores it and reports changes
		/// to it.
		/// </summary>
		private string _User_Password;
		/// <summary>
		/// Null when no provider is linked. The Belrobex_Authentication_Provider setter rewrites
		/// this field directly.
		/// </summary>
		private System.Nullable<int> _Lnk_Authentication_Provider;
		private string _User_Culture;
		private string _User_SessionId;
		private string _User_LoginMessage;
		/// <summary>
		/// TINYINT(1) flags map to bool?, which gives three states: true, false and null for an
		/// empty column.
		/// </summary>
		private System.Nullable<bool> _User_LoginMessage_Enabled;
		private System.Nullable<bool> _User_Blocked;
		/// <summary>
		/// The setter stores any int, negative values included, with no range check.
		/// </summary>
		private System.Nullable<int> _User_LogonAttempts;
		private System.Nullable<bool> _User_Deleted_Ind;
		/// <summary>
		/// Null when no group is linked. The Belrobex_Group setter rewrites this field directly.
		/// </summary>
		private System.Nullable<int> _Lnk_Group_Id;
		private EntitySet<Belrobex_Logging> _Belrobex_Loggings;
		private EntityRef<Belrobex_Authentication_Provider> _Belrobex_Authentication_Provider;
		private EntityRef<Belrobex_Group> _Belrobex_Group;
		private EntitySet<Belrobex_User_Layout> _Belrobex_User_Layouts;
		public Belrobex_User()
		{
			// On add and remove, both sets call back so that each child's Belrobex_User follows
			// the set it is in. The two references start empty and unloaded.
			this._Belrobex_Loggings = new EntitySet<Belrobex_Logging>(new Action<Belrobex_Logging>(this.attach_Belrobex_Loggings), new Action<Belrobex_Logging>(this.detach_Belrobex_Loggings));
			this._Belrobex_Authentication_Provider = default(EntityRef<Belrobex_Authentication_Provider>);
			this._Belrobex_Group = default(EntityRef<Belrobex_Group>);
			this._Belrobex_User_Layouts = new EntitySet<Belrobex_User_Layout>(new Action<Belrobex_User_Layout>(this.attach_Belrobex_User_Layouts), new Action<Belrobex_User_Layout>(this.detach_Belrobex_User_Layouts));
		}
		/// <summary>
		/// IsDbGenerated together with AutoSync.OnInsert means the number comes from AUTO_INCREMENT
		/// and is copied back after insert.
		/// </summary>
		[Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_User_Id",AutoSync=Devart.Data.Linq.Mapping.AutoSync.OnInsert,CanBeNull=false,DbType="INT(11) NOT NULL AUTO_INCREMENT",IsPrimaryKey=true,IsDbGenerated=true)]
		public int User_Id
		{
			get
			{
				return this._User_Id;
			}
			set
			{
				if ((this._User_Id != value))
				{
					this.SendPropertyChanging("User_Id");
					this._User_Id = value;
					this.SendPropertyChanged("User_Id");
				}
			}
		}
		/// <summary>
		/// User_Name is the only required text column (CanBeNull = false). Every other string here
		/// accepts null.
		/// </summary>
		[Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_User_Name",UpdateCheck=UpdateCheck.Never,DbType="VARCHAR(200) NOT NULL",CanBeNull=false)]
		public string User_Name
		{
			get
			{
				return this._User_Name;
			}
			set
			{
				if ((this._User_Name != value))
				{
					this.SendPropertyChanging("User_Name");
					this._User_Name = value;
					this.SendPropertyChanged("User_Name");
				}
			}
		}
		[Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_User_FirstName",UpdateCheck=UpdateCheck.Never,DbType="VARCHAR(200) NULL")]
		public string User_FirstName
		{
			get
			{
				return this._User_FirstName;
			}
			set
			{
				if ((this._User_FirstName != value))
				{
					this.SendPropertyChanging("User_FirstName");
					this._User_FirstName = value;
					this.SendPropertyChanged("User_FirstName");
				}
			}
		}
		[Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_User_LastName",UpdateCheck=UpdateCheck.Never,DbType="VARCHAR(200) NULL")]
		public string User_LastName
		{
			get
			{
				return this._User_LastName;
			}
			set
			{
				if ((this._User_LastName != value))
				{
					this.SendPropertyChanging("User_LastName");
					this._User_LastName = value;
					this.SendPropertyChanged("User_LastName");
				}
			}
		}
		[Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_User_Password",UpdateCheck=UpdateCheck.Never,DbType="VARCHAR(256) NULL")]
		public string User_Password
		{
			get
			{
				return this._User_Password;
			}
			set
			{
				if ((this._User_Password != value))
				{
					this.SendPropertyChanging("User_Password");
					this._User_Password = value;
					this.SendPropertyChanged("User_Password");
				}
			}
		}
		/// <summary>
		/// Maps the lowercase column lnk_Authentication_Provider.
		/// </summary>
		[Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Authentication_Provider",Storage="_Lnk_Authentication_Provider",UpdateCheck=UpdateCheck.Never,DbType="INT(11) NULL")]
		public System.Nullable<int> Lnk_Authentication_Provider
		{
			get
			{
				return this._Lnk_Authentication_Provider;
			}
			set
			{
				// Nullable compare: writing null over null, or 4 over 4, returns before the guard,
				// so an unchanged key never throws.
				if ((this._Lnk_Authentication_Provider != value))
				{
					// Once the provider reference is loaded or assigned, this key may only change
					// through Belrobex_Authentication_Provider, so key and object stay consistent.
					if (this._Belrobex_Authentication_Provider.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Authentication_Provider");
					this._Lnk_Authentication_Provider = value;
					this.SendPropertyChanged("Lnk_Authentication_Provider");
				}
			}
		}
		/// <summary>
		/// CHAR(15) NULL: at most 15 characters, and null is allowed.
		/// </summary>
		[Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_User_Culture",UpdateCheck=UpdateCheck.Never,DbType="CHAR(15) NULL")]
		public string User_Culture
		{
			get
			{
				return this._User_Culture;
			}
			set
			{
				if ((this._User_Culture != value))
				{
					this.SendPropertyChanging("User_Culture");
					this._User_Culture = value;
					this.SendPropertyChanged("User_Culture");
				}
			}
		}
		[Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_User_SessionId",UpdateCheck=UpdateCheck.Never,DbType="VARCHAR(64) NULL")]
		public string User_SessionId
		{
			get
			{
				return this._User_SessionId;
			}
			set
			{
				if ((this._User_SessionId != value))
				{
					this.SendPropertyChanging("User_SessionId");
					this._User_SessionId = value;
					this.SendPropertyChanged("User_SessionId");
				}
			}
		}
		[Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_User_LoginMessage",UpdateCheck=UpdateCheck.Never,DbType="VARCHAR(600) NULL")]
		public string User_LoginMessage
		{
			get
			{
				return this._User_LoginMessage;
			}
			set
			{
				if ((this._User_LoginMessage != value))
				{
					this.SendPropertyChanging("User_LoginMessage");
					this._User_LoginMessage = value;
					this.SendPropertyChanged("User_LoginMessage");
				}
			}
		}
		[Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_User_LoginMessage_Enabled",UpdateCheck=UpdateCheck.Never,DbType="TINYINT(1) NULL")]
		public System.Nullable<bool> User_LoginMessage_Enabled
		{
			get
			{
				return this._User_LoginMessage_Enabled;
			}
			set
			{
				if ((this._User_LoginMessage_Enabled != value))
				{
					this.SendPropertyChanging("User_LoginMessage_Enabled");
					this._User_LoginMessage_Enabled = value;
					this.SendPropertyChanged("User_LoginMessage_Enabled");
				}
			}
		}
		[Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_User_Blocked",UpdateCheck=UpdateCheck.Never,DbType="TINYINT(1) NULL")]
		public System.Nullable<bool> User_Blocked
		{
			get
			{
				return this._User_Blocked;
			}
			set
			{
				if ((this._User_Blocked != value))
				{
					this.SendPropertyChanging("User_Blocked");
					this._User_Blocked = value;
					this.SendPropertyChanged("User_Blocked");
				}
			}
		}
		/// <summary>
		/// Nullable counter with no bounds enforced in this class.
		/// </summary>
		[Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_User_LogonAttempts",UpdateCheck=UpdateCheck.Never,DbType="INT(11) NULL")]
		public System.Nullable<int> User_LogonAttempts
		{
			get
			{
				return this._User_LogonAttempts;
			}
			set
			{
				if ((this._User_LogonAttempts != value))
				{
					this.SendPropertyChanging("User_LogonAttempts");
					this._User_LogonAttempts = value;
					this.SendPropertyChanged("User_LogonAttempts");
				}
			}
		}
		[Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_User_Deleted_Ind",UpdateCheck=UpdateCheck.Never,DbType="TINYINT(1) NULL")]
		public System.Nullable<bool> User_Deleted_Ind
		{
			get
			{
				return this._User_Deleted_Ind;
			}
			set
			{
				if ((this._User_Deleted_Ind != value))
				{
					this.SendPropertyChanging("User_Deleted_Ind");
					this._User_Deleted_Ind = value;
					this.SendPropertyChanged("User_Deleted_Ind");
				}
			}
		}
		[Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Group_Id",Storage="_Lnk_Group_Id",UpdateCheck=UpdateCheck.Never,DbType="INT(11) NULL")]
		public System.Nullable<int> Lnk_Group_Id
		{
			get
			{
				return this._Lnk_Group_Id;
			}
			set
			{
				if ((this._Lnk_Group_Id != value))
				{
					// Same rule for the group key: once the reference is loaded or assigned,
					// change it through Belrobex_Group.
					if (this._Belrobex_Group.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Group_Id");
					this._Lnk_Group_Id = value;
					this.SendPropertyChanged("Lnk_Group_Id");
				}
			}
		}
		/// <summary>
		/// Joins User_Id to each entry's Lnk_Belrobex_User. The setter goes through Assign, so the
		/// set created in the constructor and its callbacks stay in place.
		/// </summary>
		[Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_User_Belrobex_Logging",Storage="_Belrobex_Loggings",ThisKey="User_Id",OtherKey="Lnk_Belrobex_User",DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Logging> Belrobex_Loggings
		{
			get
			{
				return this._Belrobex_Loggings;
			}
			set
			{
				this._Belrobex_Loggings.Assign(value);
			}
		}
		[Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Authentication_Provider_Belrobex_User",Storage="_Belrobex_Authentication_Provider",ThisKey="Lnk_Authentication_Provider",OtherKey="Provider_Id",IsForeignKey= true)]
		public Belrobex_Authentication_Provider Belrobex_Authentication_Provider
		{
			get
			{
				return this._Belrobex_Authentication_Provider.Entity;
			}
			set
			{
				Belrobex_Authentication_Provider previousValue = this._Belrobex_Authentication_Provider.Entity;
				// The HasLoadedOrAssignedValue test lets a first assignment of null through. That
				// marks the reference as assigned, and from then on a differing direct write to
				// Lnk_Authentication_Provider throws.
				if (((previousValue != value) || (this._Belrobex_Authentication_Provider.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Authentication_Provider");
					if ((previousValue != null))
					{
						this._Belrobex_Authentication_Provider.Entity = null;
						// The field is cleared before Remove so that any nested assignment of null
						// back into this property finds previousValue already null and stops at
						// the test above.
						previousValue.Belrobex_Users.Remove(this);
					}
					this._Belrobex_Authentication_Provider.Entity = value;
					if ((value != null))
					{
						// Example: a provider with Provider_Id 2 sets the key to 2. Writing the
						// field instead of the property avoids the key setter's guard, which would
						// throw now that the reference is assigned.
						this._Lnk_Authentication_Provider = value.Provider_Id;
						value.Belrobex_Users.Add(this);
					}
					else
					{
						// With no provider the key returns to null, which the INT(11) NULL column
						// allows.
						this._Lnk_Authentication_Provider = default(Nullable<int>);
					}
					this.SendPropertyChanged("Belrobex_Authentication_Provider");
				}
			}
		}
		[Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Group_Belrobex_User",Storage="_Belrobex_Group",ThisKey="Lnk_Group_Id",OtherKey="Group_Id",IsForeignKey= true)]
		public Belrobex_Group Belrobex_Group
		{
			get
			{
				return this._Belrobex_Group.Entity;
			}
			set
			{
				Belrobex_Group previousValue = this._Belrobex_Group.Entity;
				// Same pattern as the provider. Moving from group 1 to group 4 removes this user
				// from group 1's Belrobex_Users, sets Lnk_Group_Id to 4 and adds the user to group
				// 4's set, all between one Changing and one Changed event.
				if (((previousValue != value) || (this._Belrobex_Group.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Group");
					if ((previousValue != null))
					{
						this._Belrobex_Group.Entity = null;
						previousValue.Belrobex_Users.Remove(this);
					}
					this._Belrobex_Group.Entity = value;
					if ((value != null))
					{
						this._Lnk_Group_Id = value.Group_Id;
						value.Belrobex_Users.Add(this);
					}
					else
					{
						this._Lnk_Group_Id = default(Nullable<int>);
					}
					this.SendPropertyChanged("Belrobex_Group");
				}
			}
		}
		/// <summary>
		/// Joins User_Id to each layout's Lnk_User and is marked CASCADE, like the log entries.
		/// </summary>
		[Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_User_Belrobex_User_Layout",Storage="_Belrobex_User_Layouts",ThisKey="User_Id",OtherKey="Lnk_User",DeleteRule="CASCADE")]
		public EntitySet<Belrobex_User_Layout> Belrobex_User_Layouts
		{
			get
			{
				return this._Belrobex_User_Layouts;
			}
			set
			{
				this._Belrobex_User_Layouts.Assign(value);
			}
		}
		public event PropertyChangingEventHandler PropertyChanging;
		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		protected virtual void SendPropertyChanging(string propertyName)
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		/// <summary>
		/// Raised last in each setter, after the field and any key have been written, so handlers
		/// see the final state.
		/// </summary>
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		/// <summary>
		/// Runs when an entry is added to Belrobex_Loggings. Reassigning the entry's Belrobex_User
		/// removes it from its previous user's set and copies this User_Id into its key. If the
		/// entry already points here, that setter returns at once.
		/// </summary>
		private void attach_Belrobex_Loggings(Belrobex_Logging entity)
		{
			this.SendPropertyChanging("Belrobex_Loggings");
			entity.Belrobex_User = this;
		}
		/// <summary>
		/// Runs when an entry is removed from the set. Setting its user to null clears its
		/// Lnk_Belrobex_User to null but does not delete the entry.
		/// </summary>
		private void detach_Belrobex_Loggings(Belrobex_Logging entity)
		{
			this.SendPropertyChanging("Belrobex_Loggings");
			entity.Belrobex_User = null;
		}
		/// <summary>
		/// Runs when a layout is added to Belrobex_User_Layouts. It raises Changing under the set's
		/// name, then assigns this user as the layout's Belrobex_User.
		/// </summary>
		private void attach_Belrobex_User_Layouts(Belrobex_User_Layout entity)
		{
			this.SendPropertyChanging("Belrobex_User_Layouts");
			entity.Belrobex_User = this;
		}
		/// <summary>
		/// Runs when a layout is removed from the set, and assigns null to that layout's
		/// Belrobex_User.
		/// </summary>
		private void detach_Belrobex_User_Layouts(Belrobex_User_Layout entity)
		{
			this.SendPropertyChanging("Belrobex_User_Layouts");
			entity.Belrobex_User = null;
		}
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
	}
}
