namespace BELROBEX.ConfigurationDatabaseAccess
{
	using Devart.Data.Linq;
	using Devart.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// Mapping for TABLE: belrobex_pseudowire_string_properties
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_pseudowire_string_properties")]
	public class Belrobex_Pseudowire_String_Property
		: INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Prop_String_Id;
		private string _Prop_String_Descr;
		private string _Prop_String_Value;
		private int _Lnk_Belrobex_PseudoWires;
		private global::Devart.Data.Linq.EntityRef<Belrobex_Pseudowire> _Belrobex_Pseudowire;

		public Belrobex_Pseudowire_String_Property()
		{
			this._Belrobex_Pseudowire = default(global::Devart.Data.Linq.EntityRef<Belrobex_Pseudowire>);
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_String_Id", AutoSync=global::Devart.Data.Linq.Mapping.AutoSync.OnInsert, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public long Prop_String_Id
		{
			get
			{
				return this._Prop_String_Id;
			}
			set
			{
				if ((this._Prop_String_Id != value))
				{
					this.SendPropertyChanging("Prop_String_Id");
					this._Prop_String_Id = value;
					this.SendPropertyChanged("Prop_String_Id");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_String_Descr", DbType="VARCHAR(50) NOT NULL", UpdateCheck=UpdateCheck.Never, CanBeNull=false)]
		public string Prop_String_Descr
		{
			get
			{
				return this._Prop_String_Descr;
			}
			set
			{
				if ((this._Prop_String_Descr != value))
				{
					this.SendPropertyChanging("Prop_String_Descr");
					this._Prop_String_Descr = value;
					this.SendPropertyChanged("Prop_String_Descr");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_String_Value", DbType="VARCHAR(1000) NOT NULL", UpdateCheck=UpdateCheck.Never, CanBeNull=false)]
		public string Prop_String_Value
		{
			get
			{
				return this._Prop_String_Value;
			}
			set
			{
				if ((this._Prop_String_Value != value))
				{
					this.SendPropertyChanging("Prop_String_Value");
					this._Prop_String_Value = value;
					this.SendPropertyChanged("Prop_String_Value");
				}
			}
		}

		/// <summary>
		/// This property implements Foreign Key: lnk_Belrobex_PseudoWires
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Lnk_Belrobex_PseudoWires", Name="lnk_Belrobex_PseudoWires", DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never, CanBeNull=false)]
		public int Lnk_Belrobex_PseudoWires
		{
			get
			{
				return this._Lnk_Belrobex_PseudoWires;
			}
			set
			{
				if ((this._Lnk_Belrobex_PseudoWires != value))
				{
					if (this._Belrobex_Pseudowire.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_PseudoWires");
					this._Lnk_Belrobex_PseudoWires = value;
					this.SendPropertyChanged("Lnk_Belrobex_PseudoWires");
				}
			}
		}

		#region Children 

		/// <summary>
		/// Child Belrobex_Pseudowire_Belrobex_Pseudowire_String_Property, based on Foreign Key lnk_Belrobex_PseudoWires
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Pseudowire_Belrobex_Pseudowire_String_Property", Storage="_Belrobex_Pseudowire", ThisKey="Lnk_Belrobex_PseudoWires", OtherKey="PseudoWire_Id", IsForeignKey=true)]
		public Belrobex_Pseudowire Belrobex_Pseudowire
		{
			get
			{
				return this._Belrobex_Pseudowire.Entity;
			}
			set
			{
				Belrobex_Pseudowire previousValue = this._Belrobex_Pseudowire.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Pseudowire.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Pseudowire");
					if ((previousValue != null))
					{
						this._Belrobex_Pseudowire.Entity = null;
						previousValue.Belrobex_Pseudowire_String_Properties.Remove(this);
					}
					this._Belrobex_Pseudowire.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_PseudoWires = value.PseudoWire_Id;
						value.Belrobex_Pseudowire_String_Properties.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_PseudoWires = default(int);
					}
					this.SendPropertyChanged("Belrobex_Pseudowire");
				}
			}
		}

		#endregion 

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging()
		{
			if ((PropertyChanging != null))
			{
				PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanging(string propertyName)
		{
			if ((PropertyChanging != null))
			{
				PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((PropertyChanged != null))
			{
				PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}

	/// <summary>
	/// Mapping for TABLE: belrobex_pseudowires
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_pseudowires")]
	public class Belrobex_Pseudowire
		: INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _PseudoWire_Id;
		private int _Lnk_Belrobex_Lsps;
		private int? _Lnk_Belrobex_LT_Connections_Services;
		private EntitySet<Belrobex_Pseudowire_Bool_Property> _Belrobex_Pseudowire_Bool_Properties;
		private EntitySet<Belrobex_Pseudowire_Integer_Property> _Belrobex_Pseudowire_Integer_Properties;
		private EntitySet<Belrobex_Pseudowire_String_Property> _Belrobex_Pseudowire_String_Properties;
		private global::Devart.Data.Linq.EntityRef<Belrobex_Lsp> _Belrobex_Lsp;
		private global::Devart.Data.Linq.EntityRef<Belrobex_Lt_Connections_Service> _Belrobex_Lt_Connections_Service;

		public Belrobex_Pseudowire()
		{
			this._Belrobex_Pseudowire_Bool_Properties = new EntitySet<Belrobex_Pseudowire_Bool_Property>(new Action<Belrobex_Pseudowire_Bool_Property>(this.attach_Belrobex_Pseudowire_Bool_Properties), new Action<Belrobex_Pseudowire_Bool_Property>(this.detach_Belrobex_Pseudowire_Bool_Properties));
			this._Belrobex_Pseudowire_Integer_Properties = new EntitySet<Belrobex_Pseudowire_Integer_Property>(new Action<Belrobex_Pseudowire_Integer_Property>(this.attach_Belrobex_Pseudowire_Integer_Properties), new Action<Belrobex_Pseudowire_Integer_Property>(this.detach_Belrobex_Pseudowire_Integer_Properties));
			this._Belrobex_Pseudowire_String_Properties = new EntitySet<Belrobex_Pseudowire_String_Property>(new Action<Belrobex_Pseudowire_String_Property>(this.attach_Belrobex_Pseudowire_String_Properties), new Action<Belrobex_Pseudowire_String_Property>(this.detach_Belrobex_Pseudowire_String_Properties));
			this._Belrobex_Lsp = default(global::Devart.Data.Linq.EntityRef<Belrobex_Lsp>);
			this._Belrobex_Lt_Connections_Service = default(global::Devart.Data.Linq.EntityRef<Belrobex_Lt_Connections_Service>);
		}

		/// <summary>
		/// Serial Number Generator: PseudoWire_Id
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_PseudoWire_Id", AutoSync=global::Devart.Data.Linq.Mapping.AutoSync.OnInsert, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int PseudoWire_Id
		{
			get
			{
				return this._PseudoWire_Id;
			}
			set
			{
				if ((this._PseudoWire_Id != value))
				{
					this.SendPropertyChanging("PseudoWire_Id");
					this._PseudoWire_Id = value;
					this.SendPropertyChanged("PseudoWire_Id");
				}
			}
		}

		/// <summary>
		/// This property implements Foreign Key: lnk_Belrobex_Lsps
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Lnk_Belrobex_Lsps", Name="lnk_Belrobex_Lsps", DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never, CanBeNull=false)]
		public int Lnk_Belrobex_Lsps
		{
			get
			{
				return this._Lnk_Belrobex_Lsps;
			}
			set
			{
				if ((this._Lnk_Belrobex_Lsps != value))
				{
					if (this._Belrobex_Lsp.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Lsps");
					this._Lnk_Belrobex_Lsps = value;
					this.SendPropertyChanged("Lnk_Belrobex_Lsps");
				}
			}
		}

		/// <summary>
		/// This property implements Foreign Key: lnk_Belrobex_LT_Connections_Services
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Lnk_Belrobex_LT_Connections_Services", Name="lnk_Belrobex_LT_Connections_Services", DbType="INT(11) NULL", UpdateCheck=UpdateCheck.Never, CanBeNull=true)]
		public int? Lnk_Belrobex_LT_Connections_Services
		{
			get
			{
				return this._Lnk_Belrobex_LT_Connections_Services;
			}
			set
			{
				if ((this._Lnk_Belrobex_LT_Connections_Services != value))
				{
					if (this._Belrobex_Lt_Connections_Service.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_LT_Connections_Services");
					this._Lnk_Belrobex_LT_Connections_Services = value;
					this.SendPropertyChanged("Lnk_Belrobex_LT_Connections_Services");
				}
			}
		}

		#region Children 

		/// <summary>
		/// Child Belrobex_Pseudowire_Belrobex_Pseudowire_Bool_Property, based on Foreign Key lnk_Belrobex_PseudoWires
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Pseudowire_Belrobex_Pseudowire_Bool_Property", Storage="_Belrobex_Pseudowire_Bool_Properties", ThisKey="PseudoWire_Id", OtherKey="Lnk_Belrobex_PseudoWires", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Pseudowire_Bool_Property> Belrobex_Pseudowire_Bool_Properties
		{
			get
			{
				return this._Belrobex_Pseudowire_Bool_Properties;
			}
			set
			{
				this._Belrobex_Pseudowire_Bool_Properties.Assign(value);
			}
		}

		/// <summary>
		/// Child Belrobex_Pseudowire_Belrobex_Pseudowire_Integer_Property, based on Foreign Key lnk_Belrobex_PseudoWires
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Pseudowire_Belrobex_Pseudowire_Integer_Property", Storage="_Belrobex_Pseudowire_Integer_Properties", ThisKey="PseudoWire_Id", OtherKey="Lnk_Belrobex_PseudoWires", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Pseudowire_Integer_Property> Belrobex_Pseudowire_Integer_Properties
		{
			get
			{
				return this._Belrobex_Pseudowire_Integer_Properties;
			}
			set
			{
				this._Belrobex_Pseudowire_Integer_Properties.Assign(value);
			}
		}

		/// <summary>
		/// Child Belrobex_Pseudowire_Belrobex_Pseudowire_String_Property, based on Foreign Key lnk_Belrobex_PseudoWires
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Pseudowire_Belrobex_Pseudowire_String_Property", Storage="_Belrobex_Pseudowire_String_Properties", ThisKey="PseudoWire_Id", OtherKey="Lnk_Belrobex_PseudoWires", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Pseudowire_String_Property> Belrobex_Pseudowire_String_Properties
		{
			get
			{
				return this._Belrobex_Pseudowire_String_Properties;
			}
			set
			{
				this._Belrobex_Pseudowire_String_Properties.Assign(value);
			}
		}

		/// <summary>
		/// Child Belrobex_Lsp_Belrobex_Pseudowire, based on Foreign Key lnk_Belrobex_Lsps
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Lsp_Belrobex_Pseudowire", Storage="_Belrobex_Lsp", ThisKey="Lnk_Belrobex_Lsps", OtherKey="Lsp_Id", IsForeignKey=true)]
		public Belrobex_Lsp Belrobex_Lsp
		{
			get
			{
				return this._Belrobex_Lsp.Entity;
			}
			set
			{
				Belrobex_Lsp previousValue = this._Belrobex_Lsp.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Lsp.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Lsp");
					if ((previousValue != null))
					{
						this._Belrobex_Lsp.Entity = null;
						previousValue.Belrobex_Pseudowires.Remove(this);
					}
					this._Belrobex_Lsp.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Lsps = value.Lsp_Id;
						value.Belrobex_Pseudowires.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Lsps = default(int);
					}
					this.SendPropertyChanged("Belrobex_Lsp");
				}
			}
		}

		/// <summary>
		/// Child Belrobex_Lt_Connections_Service_Belrobex_Pseudowire, based on Foreign Key lnk_Belrobex_LT_Connections_Services
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Lt_Connections_Service_Belrobex_Pseudowire", Storage="_Belrobex_Lt_Connections_Service", ThisKey="Lnk_Belrobex_LT_Connections_Services", OtherKey="Belrobex_LT1_Id", IsForeignKey=true)]
		public Belrobex_Lt_Connections_Service Belrobex_Lt_Connections_Service
		{
			get
			{
				return this._Belrobex_Lt_Connections_Service.Entity;
			}
			set
			{
				Belrobex_Lt_Connections_Service previousValue = this._Belrobex_Lt_Connections_Service.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Lt_Connections_Service.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Lt_Connections_Service");
					if ((previousValue != null))
					{
						this._Belrobex_Lt_Connections_Service.Entity = null;
						previousValue.Belrobex_Pseudowires.Remove(this);
					}
					this._Belrobex_Lt_Connections_Service.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_LT_Connections_Services = value.Belrobex_LT1_Id;
						value.Belrobex_Pseudowires.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_LT_Connections_Services = default(Nullable<int>);
					}
					this.SendPropertyChanged("Belrobex_Lt_Connections_Service");
				}
			}
		}

		#endregion 

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging()
		{
			if ((PropertyChanging != null))
			{
				PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanging(string propertyName)
		{
			if ((PropertyChanging != null))
			{
				PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((PropertyChanged != null))
			{
				PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		private void attach_Belrobex_Pseudowire_Bool_Properties(Belrobex_Pseudowire_Bool_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Pseudowire_Bool_Properties");
			entity.Belrobex_Pseudowire = this;
		}

		private void detach_Belrobex_Pseudowire_Bool_Properties(Belrobex_Pseudowire_Bool_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Pseudowire_Bool_Properties");
			entity.Belrobex_Pseudowire = null;
		}

		private void attach_Belrobex_Pseudowire_Integer_Properties(Belrobex_Pseudowire_Integer_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Pseudowire_Integer_Properties");
			entity.Belrobex_Pseudowire = this;
		}

		private void detach_Belrobex_Pseudowire_Integer_Properties(Belrobex_Pseudowire_Integer_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Pseudowire_Integer_Properties");
			entity.Belrobex_Pseudowire = null;
		}

		private void attach_Belrobex_Pseudowire_String_Properties(Belrobex_Pseudowire_String_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Pseudowire_String_Properties");
			entity.Belrobex_Pseudowire = this;
		}

		private void detach_Belrobex_Pseudowire_String_Properties(Belrobex_Pseudowire_String_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Pseudowire_String_Properties");
			entity.Belrobex_Pseudowire = null;
		}
	}
}
#pragma warning restore 1591
