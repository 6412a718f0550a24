#pragma warning disable 1591

namespace BELROBEX.ConfigurationDatabaseAccess
{
	using System.Data;
	using System.Collections.Generic;
	using Devart.Data.Linq;
	using Devart.Data.Linq.Mapping;
	using System;
	using System.ComponentModel;
	
	
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_northbound_counters")]
	public class Belrobex_Northbound_Counter : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Northbound_Counter_Id;
		
		private string _Northbound_Counter_Table_Name;
		
		private string _Northbound_Counter_Prop_Name;
		
		private string _Northbound_Counter_Row_Id;
		
		private string _Northbound_Counter_Descr;
		
		private int _Lnk_Belrobex_NetworkElements;
		
		private EntityRef<Belrobex_Networkelement> _Belrobex_Networkelement;

        public Belrobex_Northbound_Counter()
		{
			_Belrobex_Networkelement = default(EntityRef<Belrobex_Networkelement>);
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Northbound_Counter_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public int Northbound_Counter_Id
		{
			get
			{
				return this._Northbound_Counter_Id;
			}
			set
			{
				if ((this._Northbound_Counter_Id != value))
				{
					this.SendPropertyChanging("Northbound_Counter_Id");
					this._Northbound_Counter_Id = value;
					this.SendPropertyChanged("Northbound_Counter_Id");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Northbound_Counter_Table_Name", DbType="VARCHAR(100) NULL", UpdateCheck=UpdateCheck.Never)]
		public string Northbound_Counter_Table_Name
		{
			get
			{
				return this._Northbound_Counter_Table_Name;
			}
			set
			{
				if ((this._Northbound_Counter_Table_Name != value))
				{
					this.SendPropertyChanging("Northbound_Counter_Table_Name");
					this._Northbound_Counter_Table_Name = value;
					this.SendPropertyChanged("Northbound_Counter_Table_Name");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Northbound_Counter_Prop_Name", CanBeNull=false, DbType="VARCHAR(100) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public string Northbound_Counter_Prop_Name
		{
			get
			{
				return this._Northbound_Counter_Prop_Name;
			}
			set
			{
				if ((this._Northbound_Counter_Prop_Name != value))
				{
					this.SendPropertyChanging("Northbound_Counter_Prop_Name");
					this._Northbound_Counter_Prop_Name = value;
					this.SendPropertyChanged("Northbound_Counter_Prop_Name");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Northbound_Counter_Row_Id", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public string Northbound_Counter_Row_Id
		{
			get
			{
				return this._Northbound_Counter_Row_Id;
			}
			set
			{
				if ((this._Northbound_Counter_Row_Id != value))
				{
					this.SendPropertyChanging("Northbound_Counter_Row_Id");
					this._Northbound_Counter_Row_Id = value;
					this.SendPropertyChanged("Northbound_Counter_Row_Id");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Northbound_Counter_Descr", CanBeNull=false, DbType="LONGTEXT NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public string Northbound_Counter_Descr
		{
			get
			{
				return this._Northbound_Counter_Descr;
			}
			set
			{
				if ((this._Northbound_Counter_Descr != value))
				{
					this.SendPropertyChanging("Northbound_Counter_Descr");
					this._Northbound_Counter_Descr = value;
					this.SendPropertyChanged("Northbound_Counter_Descr");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_NetworkElements", Storage="_Lnk_Belrobex_NetworkElements", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Lnk_Belrobex_NetworkElements
		{
			get
			{
				return this._Lnk_Belrobex_NetworkElements;
			}
			set
			{
				if ((this._Lnk_Belrobex_NetworkElements != value))
				{
					if (this._Belrobex_Networkelement.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_NetworkElements");
					this._Lnk_Belrobex_NetworkElements = value;
					this.SendPropertyChanged("Lnk_Belrobex_NetworkElements");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Northbound_Counter", Storage="_Belrobex_Networkelement", ThisKey="Lnk_Belrobex_NetworkElements", OtherKey="NetworkElement_Id", IsForeignKey=true)]
		public Belrobex_Networkelement Belrobex_Networkelement
		{
			get
			{
				return this._Belrobex_Networkelement.Entity;
			}
			set
			{
				var previousValue = this._Belrobex_Networkelement.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Networkelement.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Networkelement");
					if ((previousValue != null))
					{
						this._Belrobex_Networkelement.Entity = null;
						previousValue.Belrobex_Northbound_Counters.Remove(this);
					}
					this._Belrobex_Networkelement.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_NetworkElements = value.NetworkElement_Id;
						value.Belrobex_Northbound_Counters.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_NetworkElements = default(int);
					}
					this.SendPropertyChanged("Belrobex_Networkelement");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging() {
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanging(String propertyName) {
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName) {
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
	
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_protocol_bool_properties")]
	public class Belrobex_Protocol_Bool_Property : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Prop_Bool_Id;
		
		private string _Prop_Bool_Descr;
		
		private bool _Prop_Bool_Value;
		
		private int _Prop_Bool_ListSeqNr;
		
		private int _Lnk_Belrobex_Protocols;
		
		private EntityRef<Belrobex_Protocol> _Belrobex_Protocol;

        public Belrobex_Protocol_Bool_Property()
		{
			_Belrobex_Protocol = default(EntityRef<Belrobex_Protocol>);
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public long Prop_Bool_Id
		{
			get
			{
				return this._Prop_Bool_Id;
			}
			set
			{
				if ((this._Prop_Bool_Id != value))
				{
					this.SendPropertyChanging("Prop_Bool_Id");
					this._Prop_Bool_Id = value;
					this.SendPropertyChanged("Prop_Bool_Id");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Descr", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public string Prop_Bool_Descr
		{
			get
			{
				return this._Prop_Bool_Descr;
			}
			set
			{
				if ((this._Prop_Bool_Descr != value))
				{
					this.SendPropertyChanging("Prop_Bool_Descr");
					this._Prop_Bool_Descr = value;
					this.SendPropertyChanged("Prop_Bool_Descr");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Value", CanBeNull=false, DbType="TINYINT(1) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Prop_Bool_Value
		{
			get
			{
				return this._Prop_Bool_Value;
			}
			set
			{
				if ((this._Prop_Bool_Value != value))
				{
					this.SendPropertyChanging("Prop_Bool_Value");
					this._Prop_Bool_Value = value;
					this.SendPropertyChanged("Prop_Bool_Value");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_ListSeqNr", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Prop_Bool_ListSeqNr
		{
			get
			{
				return this._Prop_Bool_ListSeqNr;
			}
			set
			{
				if ((this._Prop_Bool_ListSeqNr != value))
				{
					this.SendPropertyChanging("Prop_Bool_ListSeqNr");
					this._Prop_Bool_ListSeqNr = value;
					this.SendPropertyChanged("Prop_Bool_ListSeqNr");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Protocols", Storage="_Lnk_Belrobex_Protocols", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Lnk_Belrobex_Protocols
		{
			get
			{
				return this._Lnk_Belrobex_Protocols;
			}
			set
			{
				if ((this._Lnk_Belrobex_Protocols != value))
				{
					if (this._Belrobex_Protocol.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Protocols");
					this._Lnk_Belrobex_Protocols = value;
					this.SendPropertyChanged("Lnk_Belrobex_Protocols");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Protocol_Belrobex_Protocol_Bool_Property", Storage="_Belrobex_Protocol", ThisKey="Lnk_Belrobex_Protocols", OtherKey="Protocol_Id", IsForeignKey=true)]
		public Belrobex_Protocol Belrobex_Protocol
		{
			get
			{
				return this._Belrobex_Protocol.Entity;
			}
			set
			{
				var previousValue = this._Belrobex_Protocol.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Protocol.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Protocol");
					if ((previousValue != null))
					{
						this._Belrobex_Protocol.Entity = null;
						previousValue.Belrobex_Protocol_Bool_Properties.Remove(this);
					}
					this._Belrobex_Protocol.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Protocols = value.Protocol_Id;
						value.Belrobex_Protocol_Bool_Properties.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Protocols = default(int);
					}
					this.SendPropertyChanged("Belrobex_Protocol");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging() {
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanging(String propertyName) {
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName) {
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
	
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_protocol_integer_properties")]
	public class Belrobex_Protocol_Integer_Property : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Prop_Int_Id;
		
		private string _Prop_Int_Descr;
		
		private long _Prop_Int_Value;
		
		private int _Prop_Int_ListSeqNr;
		
		private int _Lnk_Belrobex_Protocols;
		
		private EntityRef<Belrobex_Protocol> _Belrobex_Protocol;

        public Belrobex_Protocol_Integer_Property()
		{
			_Belrobex_Protocol = default(EntityRef<Belrobex_Protocol>);
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public long Prop_Int_Id
		{
			get
			{
				return this._Prop_Int_Id;
			}
			set
			{
				if ((this._Prop_Int_Id != value))
				{
					this.SendPropertyChanging("Prop_Int_Id");
					this._Prop_Int_Id = value;
					this.SendPropertyChanged("Prop_Int_Id");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Descr", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public string Prop_Int_Descr
		{
			get
			{
				return this._Prop_Int_Descr;
			}
			set
			{
				if ((this._Prop_Int_Descr != value))
				{
					this.SendPropertyChanging("Prop_Int_Descr");
					this._Prop_Int_Descr = value;
					this.SendPropertyChanged("Prop_Int_Descr");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Value", CanBeNull=false, DbType="BIGINT(20) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public long Prop_Int_Value
		{
			get
			{
				return this._Prop_Int_Value;
			}
			set
			{
				if ((this._Prop_Int_Value != value))
				{
					this.SendPropertyChanging("Prop_Int_Value");
					this._Prop_Int_Value = value;
					this.SendPropertyChanged("Prop_Int_Value");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_ListSeqNr", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Prop_Int_ListSeqNr
		{
			get
			{
				return this._Prop_Int_ListSeqNr;
			}
			set
			{
				if ((this._Prop_Int_ListSeqNr != value))
				{
					this.SendPropertyChanging("Prop_Int_ListSeqNr");
					this._Prop_Int_ListSeqNr = value;
					this.SendPropertyChanged("Prop_Int_ListSeqNr");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Protocols", Storage="_Lnk_Belrobex_Protocols", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Lnk_Belrobex_Protocols
		{
			get
			{
				return this._Lnk_Belrobex_Protocols;
			}
			set
			{
				if ((this._Lnk_Belrobex_Protocols != value))
				{
					if (this._Belrobex_Protocol.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Protocols");
					this._Lnk_Belrobex_Protocols = value;
					this.SendPropertyChanged("Lnk_Belrobex_Protocols");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Protocol_Belrobex_Protocol_Integer_Property", Storage="_Belrobex_Protocol", ThisKey="Lnk_Belrobex_Protocols", OtherKey="Protocol_Id", IsForeignKey=true)]
		public Belrobex_Protocol Belrobex_Protocol
		{
			get
			{
				return this._Belrobex_Protocol.Entity;
			}
			set
			{
				var previousValue = this._Belrobex_Protocol.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Protocol.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Protocol");
					if ((previousValue != null))
					{
						this._Belrobex_Protocol.Entity = null;
						previousValue.Belrobex_Protocol_Integer_Properties.Remove(this);
					}
					this._Belrobex_Protocol.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Protocols = value.Protocol_Id;
						value.Belrobex_Protocol_Integer_Properties.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Protocols = default(int);
					}
					this.SendPropertyChanged("Belrobex_Protocol");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging() {
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanging(String propertyName) {
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName) {
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
	
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_protocol_property_container_bool_properties")]
	public class Belrobex_Protocol_Property_Container_Bool_Property : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Prop_Bool_Id;
		
		private string _Prop_Bool_Descr;
		
		private bool _Prop_Bool_Value;
		
		private int _Prop_Bool_ListSeqNr;
		
		private int _Lnk_Belrobex_Protocol_Property_Containers;
		
		private EntityRef<Belrobex_Protocol_Property_Container> _Belrobex_Protocol_Property_Container;

        public Belrobex_Protocol_Property_Container_Bool_Property()
		{
			_Belrobex_Protocol_Property_Container = default(EntityRef<Belrobex_Protocol_Property_Container>);
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public long Prop_Bool_Id
		{
			get
			{
				return this._Prop_Bool_Id;
			}
			set
			{
				if ((this._Prop_Bool_Id != value))
				{
					this.SendPropertyChanging("Prop_Bool_Id");
					this._Prop_Bool_Id = value;
					this.SendPropertyChanged("Prop_Bool_Id");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Descr", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public string Prop_Bool_Descr
		{
			get
			{
				return this._Prop_Bool_Descr;
			}
			set
			{
				if ((this._Prop_Bool_Descr != value))
				{
					this.SendPropertyChanging("Prop_Bool_Descr");
					this._Prop_Bool_Descr = value;
					this.SendPropertyChanged("Prop_Bool_Descr");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Value", CanBeNull=false, DbType="TINYINT(1) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Prop_Bool_Value
		{
			get
			{
				return this._Prop_Bool_Value;
			}
			set
			{
				if ((this._Prop_Bool_Value != value))
				{
					this.SendPropertyChanging("Prop_Bool_Value");
					this._Prop_Bool_Value = value;
					this.SendPropertyChanged("Prop_Bool_Value");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_ListSeqNr", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Prop_Bool_ListSeqNr
		{
			get
			{
				return this._Prop_Bool_ListSeqNr;
			}
			set
			{
				if ((this._Prop_Bool_ListSeqNr != value))
				{
					this.SendPropertyChanging("Prop_Bool_ListSeqNr");
					this._Prop_Bool_ListSeqNr = value;
					this.SendPropertyChanged("Prop_Bool_ListSeqNr");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Protocol_Property_Containers", Storage="_Lnk_Belrobex_Protocol_Property_Containers", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Lnk_Belrobex_Protocol_Property_Containers
		{
			get
			{
				return this._Lnk_Belrobex_Protocol_Property_Containers;
			}
			set
			{
				if ((this._Lnk_Belrobex_Protocol_Property_Containers != value))
				{
					if (this._Belrobex_Protocol_Property_Container.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Protocol_Property_Containers");
					this._Lnk_Belrobex_Protocol_Property_Containers = value;
					this.SendPropertyChanged("Lnk_Belrobex_Protocol_Property_Containers");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Protocol_Property_Container_Belrobex_Protocol_Property_Container_Bool_Property", Storage="_Belrobex_Protocol_Property_Container", ThisKey="Lnk_Belrobex_Protocol_Property_Containers", OtherKey="ProtProp_Id", IsForeignKey=true)]
		public Belrobex_Protocol_Property_Container Belrobex_Protocol_Property_Container
		{
			get
			{
				return this._Belrobex_Protocol_Property_Container.Entity;
			}
			set
			{
				var previousValue = this._Belrobex_Protocol_Property_Container.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Protocol_Property_Container.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Protocol_Property_Container");
					if ((previousValue != null))
					{
						this._Belrobex_Protocol_Property_Container.Entity = null;
						previousValue.Belrobex_Protocol_Property_Container_Bool_Properties.Remove(this);
					}
					this._Belrobex_Protocol_Property_Container.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Protocol_Property_Containers = value.ProtProp_Id;
						value.Belrobex_Protocol_Property_Container_Bool_Properties.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Protocol_Property_Containers = default(int);
					}
					this.SendPropertyChanged("Belrobex_Protocol_Property_Container");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging() {
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanging(String propertyName) {
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName) {
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
#pragma warning restore 1591
