using System;

namespace BELROBEX.ConfigurationDatabaseAccess
{
	using Devart.Data.MySql;
	using Devart.Data.MySql.Linq;
	using Devart.Data.Linq;
	using Devart.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;


	/// <summary>
	/// Entity class representing the entity set belrobex_service_bool_properties
	/// 
	/// </summary>
	[TableAttribute(Name=@"belrobex_service_bool_properties")]
	public class Belrobex_Service_Bool_Property: INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		// Primary key property
		private long _Prop_Bool_Id;

		// Field for Prop_Bool_Descr property
		private string _Prop_Bool_Descr;

		// Field for Prop_Bool_Value property
		private bool _Prop_Bool_Value;

		// Lnk to Belrobex_Services foreign key property
		private int _Lnk_Belrobex_Services;

		
		// Association property
		private EntityRef<Belrobex_Service> _Belrobex_Service;
		
		public Belrobex_Service_Bool_Property()
		{
			// One true/false setting of a single service, stored as a row of
			// belrobex_service_bool_properties. The default reference starts neither loaded nor
			// assigned, so Lnk_Belrobex_Services can be set freely until a parent object is
			// assigned or loaded.
			_Belrobex_Service = default(EntityRef<Belrobex_Service>);
		}

		// Database column mapping
		[ColumnAttribute(Storage=@"_Prop_Bool_Id", AutoSync=AutoSync.OnInsert, DbType=@"BIGINT(20) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true, CanBeNull=false)]
		public long Prop_Bool_Id
		{
			get
			{
				return this._Prop_Bool_Id;
			}
			set
			{
				// MySQL generates this key, and it is read back on insert (AutoSync.OnInsert). A
				// new entity holds 0 until it is submitted. Like every setter here, assigning an
				// unchanged value raises no events.
				if (this._Prop_Bool_Id != value)
				{
					this.SendPropertyChanging("Prop_Bool_Id");
					this._Prop_Bool_Id = value;
					this.SendPropertyChanged("Prop_Bool_Id");
				}
			}
		}

		// Database column mapping
		[ColumnAttribute(Storage=@"_Prop_Bool_Descr", DbType=@"VARCHAR(50) NOT NULL", UpdateCheck=UpdateCheck.Never, CanBeNull=false)]
		public string Prop_Bool_Descr
		{
			// This column is not compared during updates (UpdateCheck.Never), so a concurrent edit
			// of the same row is overwritten rather than reported. The same holds for every
			// non-key column in these classes.
			get
			{
				return this._Prop_Bool_Descr;
			}
			set
			{
				// Strings compare by value here, so assigning equal text raises no events. Null
				// and text over 50 characters are not checked in this class.
				if (this._Prop_Bool_Descr != value)
				{
					this.SendPropertyChanging("Prop_Bool_Descr");
					this._Prop_Bool_Descr = value;
					this.SendPropertyChanged("Prop_Bool_Descr");
				}
			}
		}

		// Database column mapping
		[ColumnAttribute(Storage=@"_Prop_Bool_Value", DbType=@"TINYINT(1) NOT NULL", UpdateCheck=UpdateCheck.Never, CanBeNull=false)]
		public bool Prop_Bool_Value
		{
			get
			{
				return this._Prop_Bool_Value;
			}
			set
			{
				// The bool is stored in a TINYINT(1) column.
				if (this._Prop_Bool_Value != value)
				{
					this.SendPropertyChanging("Prop_Bool_Value");
					this._Prop_Bool_Value = value;
					this.SendPropertyChanged("Prop_Bool_Value");
				}
			}
		}

		// Database column mapping
		[ColumnAttribute(Storage=@"_Lnk_Belrobex_Services", Name=@"lnk_Belrobex_Services", DbType=@"INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never, CanBeNull=false)]
		public int Lnk_Belrobex_Services
		{
			// The property maps to the column lnk_Belrobex_Services, spelled with a lower-case l.
			get
			{
				return this._Lnk_Belrobex_Services;
			}
			set
			{
				if (this._Lnk_Belrobex_Services != value)
				{
					// Once the parent reference has been loaded or assigned, the key may only
					// change through the Belrobex_Service property. Changing the raw number here
					// would leave the key and the referenced object out of step, so the setter
					// throws instead.
					if (this._Belrobex_Service.HasLoadedOrAssignedValue)
					{
						throw new ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Services");
					this._Lnk_Belrobex_Services = value;
					this.SendPropertyChanged("Lnk_Belrobex_Services");
				}
			}
		}

		// Defines an entity's parent relationship 
		[AssociationAttribute(Name=@"Belrobex_Service_Belrobex_Service_Bool_Property", Storage=@"_Belrobex_Service", ThisKey=@"Lnk_Belrobex_Services", OtherKey=@"Service_Id", IsForeignKey=true)]
		public Belrobex_Service Belrobex_Service
		{
			get
			{
				return this._Belrobex_Service.Entity;
			}
			set
			{
				// Reading Entity may load the parent on first access. A loaded parent then counts
				// for the check in the Lnk_Belrobex_Services setter.
				Belrobex_Service previousValue = this._Belrobex_Service.Entity;
				// The second test makes even a same-value assignment count when the reference was
				// never loaded or assigned. For example, setting null on a new entity marks the
				// reference as assigned, and from then on Lnk_Belrobex_Services is locked.
				if (((previousValue != value) 
							|| (this._Belrobex_Service.HasLoadedOrAssignedValue == false)))
				{
					// The changing event fires before any field moves, so the change tracker can
					// record the old state. The changed event fires only after both the reference
					// and the key are updated.
					this.SendPropertyChanging("Belrobex_Service");
					if ((previousValue != null))
					{
						// The reference is cleared before the old parent's collection drops this
						// entity. If that removal calls back into this setter with null, it finds
						// the reference already null and assigned and does nothing, so the calls
						// cannot loop.
						this._Belrobex_Service.Entity = null;
						previousValue.Belrobex_Service_Bool_Properties.Remove(this);
					}
					// The new parent is stored before Add for the same reason. A call back with
					// the same parent sees previousValue equal to value and stops.
					this._Belrobex_Service.Entity = value;
					if ((value != null))
					{
						// The key field is written directly, not through Lnk_Belrobex_Services,
						// whose setter would throw now that the reference is assigned. Only the
						// Belrobex_Service change events are raised for this key change.
						this._Lnk_Belrobex_Services = value.Service_Id;
						value.Belrobex_Service_Bool_Properties.Add(this);
					}
					else
					{
						// With no parent the key falls back to 0. The column is NOT NULL, so 0 is
						// what gets saved unless another parent is assigned before submit.
						this._Lnk_Belrobex_Services = default(int);
					}
					this.SendPropertyChanged("Belrobex_Service");
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raises PropertyChanging with an empty property name, reusing one static args object
		/// shared by all instances.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Nothing is raised when no handler is attached.
		/// </summary>
		protected virtual void SendPropertyChanging(string propertyName)
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
		
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	/// <summary>
	/// Entity class representing the entity set belrobex_service_integer_properties
	/// 
	/// </summary>
	[TableAttribute(Name=@"belrobex_service_integer_properties")]
	public class Belrobex_Service_Integer_Property: INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		// Primary key property
		private long _Prop_Int_Id;

		// Field for Prop_Int_Descr property
		private string _Prop_Int_Descr;

		// Field for Prop_Int_Value property
		private long _Prop_Int_Value;

		// Lnk to Belrobex_Services foreign key property
		private int _Lnk_Belrobex_Services;

		
		// Association property
		private EntityRef<Belrobex_Service> _Belrobex_Service;
		
		/// <summary>
		/// One integer setting of a single service, with the same rules as
		/// Belrobex_Service_Bool_Property. The value is a 64-bit BIGINT(20), while the parent key
		/// stays a 32-bit INT(11).
		/// </summary>
		public Belrobex_Service_Integer_Property()
		{
			_Belrobex_Service = default(EntityRef<Belrobex_Service>);
		}

		// Database column mapping
		[ColumnAttribute(Storage=@"_Prop_Int_Id", AutoSync=AutoSync.OnInsert, DbType=@"BIGINT(20) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true, CanBeNull=false)]
		public long Prop_Int_Id
		{
			get
			{
				return this._Prop_Int_Id;
			}
			set
			{
				if (this._Prop_Int_Id != value)
				{
					this.SendPropertyChanging("Prop_Int_Id");
					this._Prop_Int_Id = value;
					this.SendPropertyChanged("Prop_Int_Id");
				}
			}
		}

		// Database column mapping
		[ColumnAttribute(Storage=@"_Prop_Int_Descr", DbType=@"VARCHAR(50) NOT NULL", UpdateCheck=UpdateCheck.Never, CanBeNull=false)]
		public string Prop_Int_Descr
		{
			get
			{
				return this._Prop_Int_Descr;
			}
			set
			{
				if (this._Prop_Int_Descr != value)
				{
					this.SendPropertyChanging("Prop_Int_Descr");
					this._Prop_Int_Descr = value;
					this.SendPropertyChanged("Prop_Int_Descr");
				}
			}
		}

		// Database column mapping
		[ColumnAttribute(Storage=@"_Prop_Int_Value", DbType=@"BIGINT(20) NOT NULL", UpdateCheck=UpdateCheck.Never, CanBeNull=false)]
		public long Prop_Int_Value
		{
			get
			{
				return this._Prop_Int_Value;
			}
			set
			{
				// Any long fits the BIGINT(20) column, and no range check is made.
				if (this._Prop_Int_Value != value)
				{
					this.SendPropertyChanging("Prop_Int_Value");
					this._Prop_Int_Value = value;
					this.SendPropertyChanged("Prop_Int_Value");
				}
			}
		}

		// Database column mapping
		[ColumnAttribute(Storage=@"_Lnk_Belrobex_Services", Name=@"lnk_Belrobex_Services", DbType=@"INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never, CanBeNull=false)]
		public int Lnk_Belrobex_Services
		{
			get
			{
				return this._Lnk_Belrobex_Services;
			}
			set
			{
				if (this._Lnk_Belrobex_Services != value)
				{
					// The key is locked here as in the bool setting: after the parent reference is
					// loaded or assigned, change it only through Belrobex_Service.
					if (this._Belrobex_Service.HasLoadedOrAssignedValue)
					{
						throw new ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Services");
					this._Lnk_Belrobex_Services = value;
					this.SendPropertyChanged("Lnk_Belrobex_Services");
				}
			}
		}

		// Defines an entity's parent relationship 
		[AssociationAttribute(Name=@"Belrobex_Service_Belrobex_Service_Integer_Property", Storage=@"_Belrobex_Service", ThisKey=@"Lnk_Belrobex_Services", OtherKey=@"Service_Id", IsForeignKey=true)]
		public Belrobex_Service Belrobex_Service
		{
			get
			{
				return this._Belrobex_Service.Entity;
			}
			set
			{
				Belrobex_Service previousValue = this._Belrobex_Service.Entity;
				// The steps run in the same order as in the bool setting: clear, remove from the
				// old parent, store, then add to the new one. Any callback from the collections
				// stops on the equality test.
				if (((previousValue != value) 
							|| (this._Belrobex_Service.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Service");
					if ((previousValue != null))
					{
						this._Belrobex_Service.Entity = null;
						previousValue.Belrobex_Service_Integer_Properties.Remove(this);
					}
					this._Belrobex_Service.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Services = value.Service_Id;
						value.Belrobex_Service_Integer_Properties.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Services = default(int);
					}
					this.SendPropertyChanged("Belrobex_Service");
				}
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
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
		
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	/// <summary>
	/// Entity class representing the entity set belrobex_service_string_properties
	/// 
	/// </summary>
	[TableAttribute(Name=@"belrobex_service_string_properties")]
	public class Belrobex_Service_String_Property: INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		// Primary key property
		private long _Prop_String_Id;

		// Field for Prop_String_Descr property
		private string _Prop_String_Descr;

		// Field for Prop_String_Value property
		private string _Prop_String_Value;

		// Field for Prop_String_ListSeqNr property
		private Nullable<int> _Prop_String_ListSeqNr;

		// Lnk to Belrobex_Services foreign key property
		private int _Lnk_Belrobex_Services;

		
		// Association property
		private EntityRef<Belrobex_Service> _Belrobex_Service;
		
		/// <summary>
		/// One text setting of a single service. Prop_String_ListSeqNr is the only nullable column
		/// among these entities.
		/// </summary>
		public Belrobex_Service_String_Property()
		{
			_Belrobex_Service = default(EntityRef<Belrobex_Service>);
		}

		// Database column mapping
		[ColumnAttribute(Storage=@"_Prop_String_Id", AutoSync=AutoSync.OnInsert, DbType=@"BIGINT(20) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true, CanBeNull=false)]
		public long Prop_String_Id
		{
			get
			{
				return this._Prop_String_Id;
			}
			set
			{
				if (this._Prop_String_Id != value)
				{
					this.SendPropertyChanging("Prop_String_Id");
					this._Prop_String_Id = value;
					this.SendPropertyChanged("Prop_String_Id");
				}
			}
		}

		// Database column mapping
		[ColumnAttribute(Storage=@"_Prop_String_Descr", DbType=@"VARCHAR(50) NOT NULL", UpdateCheck=UpdateCheck.Never, CanBeNull=false)]
		public string Prop_String_Descr
		{
			get
			{
				return this._Prop_String_Descr;
			}
			set
			{
				if (this._Prop_String_Descr != value)
				{
					this.SendPropertyChanging("Prop_String_Descr");
					this._Prop_String_Descr = value;
					this.SendPropertyChanged("Prop_String_Descr");
				}
			}
		}

		// Database column mapping
		[ColumnAttribute(Storage=@"_Prop_String_Value", DbType=@"VARCHAR(1000) NOT NULL", UpdateCheck=UpdateCheck.Never, CanBeNull=false)]
		public string Prop_String_Value
		{
			get
			{
				return this._Prop_String_Value;
			}
			set
			{
				// The 1000-character limit comes from the column, not from this setter.
				if (this._Prop_String_Value != value)
				{
					this.SendPropertyChanging("Prop_String_Value");
					this._Prop_String_Value = value;
					this.SendPropertyChanged("Prop_String_Value");
				}
			}
		}

		// Database column mapping
		[ColumnAttribute(Storage=@"_Prop_String_ListSeqNr", DbType=@"INT(11) NULL", UpdateCheck=UpdateCheck.Never, CanBeNull=true)]
		public Nullable<int> Prop_String_ListSeqNr
		{
			get
			{
				return this._Prop_String_ListSeqNr;
			}
			set
			{
				// Nullable comparison treats null as equal to null, but null and 0 differ, so
				// switching between them raises events.
				if (this._Prop_String_ListSeqNr != value)
				{
					this.SendPropertyChanging("Prop_String_ListSeqNr");
					this._Prop_String_ListSeqNr = value;
					this.SendPropertyChanged("Prop_String_ListSeqNr");
				}
			}
		}

		// Database column mapping
		[ColumnAttribute(Storage=@"_Lnk_Belrobex_Services", Name=@"lnk_Belrobex_Services", DbType=@"INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never, CanBeNull=false)]
		public int Lnk_Belrobex_Services
		{
			get
			{
				return this._Lnk_Belrobex_Services;
			}
			set
			{
				if (this._Lnk_Belrobex_Services != value)
				{
					// The key is locked here as well once the parent reference is loaded or
					// assigned. Change it through Belrobex_Service.
					if (this._Belrobex_Service.HasLoadedOrAssignedValue)
					{
						throw new ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Services");
					this._Lnk_Belrobex_Services = value;
					this.SendPropertyChanged("Lnk_Belrobex_Services");
				}
			}
		}

		// Defines an entity's parent relationship 
		[AssociationAttribute(Name=@"Belrobex_Service_Belrobex_Service_String_Property", Storage=@"_Belrobex_Service", ThisKey=@"Lnk_Belrobex_Services", OtherKey=@"Service_Id", IsForeignKey=true)]
		public Belrobex_Service Belrobex_Service
		{
			get
			{
				return this._Belrobex_Service.Entity;
			}
			set
			{
				Belrobex_Service previousValue = this._Belrobex_Service.Entity;
				// The same clear, remove, store, add order keeps the reference, the key and both
				// parents' collections consistent without looping.
				if (((previousValue != value) 
							|| (this._Belrobex_Service.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Service");
					if ((previousValue != null))
					{
						this._Belrobex_Service.Entity = null;
						previousValue.Belrobex_Service_String_Properties.Remove(this);
					}
					this._Belrobex_Service.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Services = value.Service_Id;
						value.Belrobex_Service_String_Properties.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Services = default(int);
					}
					this.SendPropertyChanged("Belrobex_Service");
				}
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
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
		
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	/// <summary>
	/// Entity class representing the entity set belrobex_service_type_bool_properties
	/// 
	/// </summary>
	[TableAttribute(Name=@"belrobex_service_type_bool_properties")]
	public class Belrobex_Service_Type_Bool_Property: INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		// Primary key property
		private long _Prop_Type_Bool_Id;

		// Field for Prop_Type_Bool_Descr property
		private string _Prop_Type_Bool_Descr;

		// Field for Prop_Type_Bool_Value property
		private bool _Prop_Type_Bool_Value;

		// Lnk to Belrobex_Service_Types foreign key property
		private int _Lnk_Belrobex_Service_Types;

		
		// Association property
		private EntityRef<Belrobex_Service_Type> _Belrobex_Service_Type;
		
		/// <summary>
		/// One true/false setting of a service type. Its parent is Belrobex_Service_Type, keyed by
		/// Service_Type_Id through lnk_Belrobex_Service_Types.
		/// </summary>
		public Belrobex_Service_Type_Bool_Property()
		{
			_Belrobex_Service_Type = default(EntityRef<Belrobex_Service_Type>);
		}

		// Database column mapping
		[ColumnAttribute(Storage=@"_Prop_Type_Bool_Id", AutoSync=AutoSync.OnInsert, DbType=@"BIGINT(20) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true, CanBeNull=false)]
		public long Prop_Type_Bool_Id
		{
			get
			{
				return this._Prop_Type_Bool_Id;
			}
			set
			{
				if (this._Prop_Type_Bool_Id != value)
				{
					this.SendPropertyChanging("Prop_Type_Bool_Id");
					this._Prop_Type_Bool_Id = value;
					this.SendPropertyChanged("Prop_Type_Bool_Id");
				}
			}
		}

		// Database column mapping
		[ColumnAttribute(Storage=@"_Prop_Type_Bool_Descr", DbType=@"VARCHAR(50) NOT NULL", UpdateCheck=UpdateCheck.Never, CanBeNull=false)]
		public string Prop_Type_Bool_Descr
		{
			get
			{
				return this._Prop_Type_Bool_Descr;
			}
			set
			{
				if (this._Prop_Type_Bool_Descr != value)
				{
					this.SendPropertyChanging("Prop_Type_Bool_Descr");
					this._Prop_Type_Bool_Descr = value;
					this.SendPropertyChanged("Prop_Type_Bool_Descr");
				}
			}
		}

		// Database column mapping
		[ColumnAttribute(Storage=@"_Prop_Type_Bool_Value", DbType=@"TINYINT(1) NOT NULL", UpdateCheck=UpdateCheck.Never, CanBeNull=false)]
		public bool Prop_Type_Bool_Value
		{
			get
			{
				return this._Prop_Type_Bool_Value;
			}
			set
			{
				if (this._Prop_Type_Bool_Value != value)
				{
					this.SendPropertyChanging("Prop_Type_Bool_Value");
					this._Prop_Type_Bool_Value = value;
					this.SendPropertyChanged("Prop_Type_Bool_Value");
				}
			}
		}

		// Database column mapping
		[ColumnAttribute(Storage=@"_Lnk_Belrobex_Service_Types", Name=@"lnk_Belrobex_Service_Types", DbType=@"INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never, CanBeNull=false)]
		public int Lnk_Belrobex_Service_Types
		{
			get
			{
				return this._Lnk_Belrobex_Service_Types;
			}
			set
			{
				if (this._Lnk_Belrobex_Service_Types != value)
				{
					// Once the service type reference is loaded or assigned, the key may only
					// change through the Belrobex_Service_Type property.
					if (this._Belrobex_Service_Type.HasLoadedOrAssignedValue)
					{
						throw new ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Service_Types");
					this._Lnk_Belrobex_Service_Types = value;
					this.SendPropertyChanged("Lnk_Belrobex_Service_Types");
				}
			}
		}

		// Defines an entity's parent relationship 
		[AssociationAttribute(Name=@"Belrobex_Service_Type_Belrobex_Service_Type_Bool_Property", Storage=@"_Belrobex_Service_Type", ThisKey=@"Lnk_Belrobex_Service_Types", OtherKey=@"Service_Type_Id", IsForeignKey=true)]
		public Belrobex_Service_Type Belrobex_Service_Type
		{
			get
			{
				return this._Belrobex_Service_Type.Entity;
			}
			set
			{
				Belrobex_Service_Type previousValue = this._Belrobex_Service_Type.Entity;
				// An unloaded reference still counts an assignment of the same value, and that
				// assignment then locks Lnk_Belrobex_Service_Types.
				if (((previousValue != value) 
							|| (this._Belrobex_Service_Type.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Service_Type");
					if ((previousValue != null))
					{
						this._Belrobex_Service_Type.Entity = null;
						previousValue.Belrobex_Service_Type_Bool_Properties.Remove(this);
					}
					this._Belrobex_Service_Type.Entity = value;
					if ((value != null))
					{
						// The key field is written directly because its setter would throw once
						// the reference is assigned.
						this._Lnk_Belrobex_Service_Types = value.Service_Type_Id;
						value.Belrobex_Service_Type_Bool_Properties.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Service_Types = default(int);
					}
					this.SendPropertyChanged("Belrobex_Service_Type");
				}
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
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
		
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	/// <summary>
	/// Entity class representing the entity set belrobex_service_type_integer_properties
	/// 
	/// </summary>
	[TableAttribute(Name=@"belrobex_service_type_integer_properties")]
	public class Belrobex_Service_Type_Integer_Property: INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		// Primary key property
		private long _Prop_Type_Int_Id;

		// Field for Prop_Type_Int_Descr property
		private string _Prop_Type_Int_Descr;

		// Field for Prop_Type_Int_Value property
		private long _Prop_Type_Int_Value;

		// Lnk to Belrobex_Service_Types foreign key property
		private int _Lnk_Belrobex_Service_Types;

		
		// Association property
		private EntityRef<Belrobex_Service_Type> _Belrobex_Service_Type;
		
		/// <summary>
		/// One 64-bit integer setting of a service type, with the same rules as the bool setting of
		/// a service type.
		/// </summary>
		public Belrobex_Service_Type_Integer_Property()
		{
			_Belrobex_Service_Type = default(EntityRef<Belrobex_Service_Type>);
		}

		// Database column mapping
		[ColumnAttribute(Storage=@"_Prop_Type_Int_Id", AutoSync=AutoSync.OnInsert, DbType=@"BIGINT(20) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true, CanBeNull=false)]
		public long Prop_Type_Int_Id
		{
			get
			{
				return this._Prop_Type_Int_Id;
			}
			set
			{
				if (this._Prop_Type_Int_Id != value)
				{
					this.SendPropertyChanging("Prop_Type_Int_Id");
					this._Prop_Type_Int_Id = value;
					this.SendPropertyChanged("Prop_Type_Int_Id");
				}
			}
		}

		// Database column mapping
		[ColumnAttribute(Storage=@"_Prop_Type_Int_Descr", DbType=@"VARCHAR(50) NOT NULL", UpdateCheck=UpdateCheck.Never, CanBeNull=false)]
		public string Prop_Type_Int_Descr
		{
			get
			{
				return this._Prop_Type_Int_Descr;
			}
			set
			{
				if (this._Prop_Type_Int_Descr != value)
				{
					this.SendPropertyChanging("Prop_Type_Int_Descr");
					this._Prop_Type_Int_Descr = value;
					this.SendPropertyChanged("Prop_Type_Int_Descr");
				}
			}
		}

		// Database column mapping
		[ColumnAttribute(Storage=@"_Prop_Type_Int_Value", DbType=@"BIGINT(20) NOT NULL", UpdateCheck=UpdateCheck.Never, CanBeNull=false)]
		public long Prop_Type_Int_Value
		{
			get
			{
				return this._Prop_Type_Int_Value;
			}
			set
			{
				if (this._Prop_Type_Int_Value != value)
				{
					this.SendPropertyChanging("Prop_Type_Int_Value");
					this._Prop_Type_Int_Value = value;
					this.SendPropertyChanged("Prop_Type_Int_Value");
				}
			}
		}

		// Database column mapping
		[ColumnAttribute(Storage=@"_Lnk_Belrobex_Service_Types", Name=@"lnk_Belrobex_Service_Types", DbType=@"INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never, CanBeNull=false)]
		public int Lnk_Belrobex_Service_Types
		{
			get
			{
				return this._Lnk_Belrobex_Service_Types;
			}
			set
			{
				if (this._Lnk_Belrobex_Service_Types != value)
				{
					// The key is locked as in the other settings once the service type reference
					// is loaded or assigned.
					if (this._Belrobex_Service_Type.HasLoadedOrAssignedValue)
					{
						throw new ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Service_Types");
					this._Lnk_Belrobex_Service_Types = value;
					this.SendPropertyChanged("Lnk_Belrobex_Service_Types");
				}
			}
		}

		// Defines an entity's parent relationship 
		[AssociationAttribute(Name=@"Belrobex_Service_Type_Belrobex_Service_Type_Integer_Property", Storage=@"_Belrobex_Service_Type", ThisKey=@"Lnk_Belrobex_Service_Types", OtherKey=@"Service_Type_Id", IsForeignKey=true)]
		public Belrobex_Service_Type Belrobex_Service_Type
		{
			get
			{
				return this._Belrobex_Service_Type.Entity;
			}
			set
			{
				Belrobex_Service_Type previousValue = this._Belrobex_Service_Type.Entity;
				// The order is the same as in the bool setting of a service type: the old parent
				// is detached before the new one is attached.
				if (((previousValue != value) 
							|| (this._Belrobex_Service_Type.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Service_Type");
					if ((previousValue != null))
					{
						this._Belrobex_Service_Type.Entity = null;
						previousValue.Belrobex_Service_Type_Integer_Properties.Remove(this);
					}
					this._Belrobex_Service_Type.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Service_Types = value.Service_Type_Id;
						value.Belrobex_Service_Type_Integer_Properties.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Service_Types = default(int);
					}
					this.SendPropertyChanged("Belrobex_Service_Type");
				}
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
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
		
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
