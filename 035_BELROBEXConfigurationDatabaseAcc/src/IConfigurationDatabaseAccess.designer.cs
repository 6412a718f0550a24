namespace BELROBEX.ConfigurationDatabaseAccess
{
	using Devart.Data.Linq;
	using Devart.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;
	
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_servicedependantproperty_bool_properties")]
	public class Belrobex_Servicedependantproperty_Bool_Property : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private long _Prop_Bool_Id;
		
		private string _Prop_Bool_Descr;
		
		private bool _Prop_Bool_Value;
		
		private int _Lnk_Belrobex_ServiceDependantProperty;

        private EntityRef<Belrobex_Servicedependantproperty> _Belrobex_Servicedependantproperty;

        public Belrobex_Servicedependantproperty_Bool_Property()
		{
            this._Belrobex_Servicedependantproperty = default(EntityRef<Belrobex_Servicedependantproperty>);
        }
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Id", AutoSync=global::Devart.Data.Linq.Mapping.AutoSync.OnInsert, CanBeNull=false, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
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
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Descr", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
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
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Value", CanBeNull=false, DbType="TINYINT(1) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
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
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_ServiceDependantProperty", Storage="_Lnk_Belrobex_ServiceDependantProperty", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public int Lnk_Belrobex_ServiceDependantProperty
		{
			get
			{
				return this._Lnk_Belrobex_ServiceDependantProperty;
			}
			set
			{
				if ((this._Lnk_Belrobex_ServiceDependantProperty != value))
				{
					if (this._Belrobex_Servicedependantproperty.HasLoadedOrAssignedValue)
					{
						throw new Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_ServiceDependantProperty");
					this._Lnk_Belrobex_ServiceDependantProperty = value;
					this.SendPropertyChanged("Lnk_Belrobex_ServiceDependantProperty");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Servicedependantproperty_Belrobex_Servicedependantproperty_Bool_Property", Storage="_Belrobex_Servicedependantproperty", ThisKey="Lnk_Belrobex_ServiceDependantProperty", OtherKey="ServiceDepProp_Id", IsForeignKey=true)]
		public Belrobex_Servicedependantproperty Belrobex_Servicedependantproperty
		{
			get
			{
				return this._Belrobex_Servicedependantproperty.Entity;
			}
			set
			{
				Belrobex_Servicedependantproperty previousValue = this._Belrobex_Servicedependantproperty.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Servicedependantproperty.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Servicedependantproperty");
					if ((previousValue != null))
					{
						this._Belrobex_Servicedependantproperty.Entity = ((Belrobex_Servicedependantproperty)(null));
						previousValue.Belrobex_Servicedependantproperty_Bool_Properties.Remove(this);
					}
					this._Belrobex_Servicedependantproperty.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_ServiceDependantProperty = value.ServiceDepProp_Id;
						value.Belrobex_Servicedependantproperty_Bool_Properties.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_ServiceDependantProperty = default(int);
					}
					this.SendPropertyChanged("Belrobex_Servicedependantproperty");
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
		
		protected virtual void SendPropertyChanging(String propertyName)
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
	}
	
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_servicedependantproperty_integer_properties")]
	public class Belrobex_Servicedependantproperty_Integer_Property : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private long _Prop_Int_Id;
		
		private string _Prop_Int_Descr;
		
		private long _Prop_Int_Value;
		
		private int _Lnk_Belrobex_ServiceDependantProperty;

        private EntityRef<Belrobex_Servicedependantproperty> _Belrobex_Servicedependantproperty;
		
		public Belrobex_Servicedependantproperty_Integer_Property()
		{
            this._Belrobex_Servicedependantproperty = default(EntityRef<Belrobex_Servicedependantproperty>);
        }
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Id", AutoSync=global::Devart.Data.Linq.Mapping.AutoSync.OnInsert, CanBeNull=false, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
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
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Descr", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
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
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Value", CanBeNull=false, DbType="BIGINT(20) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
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
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_ServiceDependantProperty", Storage="_Lnk_Belrobex_ServiceDependantProperty", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public int Lnk_Belrobex_ServiceDependantProperty
		{
			get
			{
				return this._Lnk_Belrobex_ServiceDependantProperty;
			}
			set
			{
				if ((this._Lnk_Belrobex_ServiceDependantProperty != value))
				{
					if (this._Belrobex_Servicedependantproperty.HasLoadedOrAssignedValue)
					{
						throw new Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_ServiceDependantProperty");
					this._Lnk_Belrobex_ServiceDependantProperty = value;
					this.SendPropertyChanged("Lnk_Belrobex_ServiceDependantProperty");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Servicedependantproperty_Belrobex_Servicedependantproperty_Integer_Property", Storage="_Belrobex_Servicedependantproperty", ThisKey="Lnk_Belrobex_ServiceDependantProperty", OtherKey="ServiceDepProp_Id", IsForeignKey=true)]
		public Belrobex_Servicedependantproperty Belrobex_Servicedependantproperty
		{
			get
			{
				return this._Belrobex_Servicedependantproperty.Entity;
			}
			set
			{
				Belrobex_Servicedependantproperty previousValue = this._Belrobex_Servicedependantproperty.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Servicedependantproperty.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Servicedependantproperty");
					if ((previousValue != null))
					{
						this._Belrobex_Servicedependantproperty.Entity = ((Belrobex_Servicedependantproperty)(null));
						previousValue.Belrobex_Servicedependantproperty_Integer_Properties.Remove(this);
					}
					this._Belrobex_Servicedependantproperty.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_ServiceDependantProperty = value.ServiceDepProp_Id;
						value.Belrobex_Servicedependantproperty_Integer_Properties.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_ServiceDependantProperty = default(int);
					}
					this.SendPropertyChanged("Belrobex_Servicedependantproperty");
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
		
		protected virtual void SendPropertyChanging(String propertyName)
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
	}
	
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_servicedependantproperty_string_properties")]
	public class Belrobex_Servicedependantproperty_String_Property : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private long _Prop_String_Id;
		
		private string _Prop_String_Descr;
		
		private string _Prop_String_Value;
		
		private int _Lnk_Belrobex_ServiceDependantProperty;

        private EntityRef<Belrobex_Servicedependantproperty> _Belrobex_Servicedependantproperty;

        public Belrobex_Servicedependantproperty_String_Property()
		{
            this._Belrobex_Servicedependantproperty = default(EntityRef<Belrobex_Servicedependantproperty>);
        }
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_String_Id", AutoSync=global::Devart.Data.Linq.Mapping.AutoSync.OnInsert, CanBeNull=false, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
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
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_String_Descr", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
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
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_String_Value", CanBeNull=false, DbType="VARCHAR(1000) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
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
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_ServiceDependantProperty", Storage="_Lnk_Belrobex_ServiceDependantProperty", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public int Lnk_Belrobex_ServiceDependantProperty
		{
			get
			{
				return this._Lnk_Belrobex_ServiceDependantProperty;
			}
			set
			{
				if ((this._Lnk_Belrobex_ServiceDependantProperty != value))
				{
					if (this._Belrobex_Servicedependantproperty.HasLoadedOrAssignedValue)
					{
						throw new Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_ServiceDependantProperty");
					this._Lnk_Belrobex_ServiceDependantProperty = value;
					this.SendPropertyChanged("Lnk_Belrobex_ServiceDependantProperty");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Servicedependantproperty_Belrobex_Servicedependantproperty_String_Property", Storage="_Belrobex_Servicedependantproperty", ThisKey="Lnk_Belrobex_ServiceDependantProperty", OtherKey="ServiceDepProp_Id", IsForeignKey=true)]
		public Belrobex_Servicedependantproperty Belrobex_Servicedependantproperty
		{
			get
			{
				return this._Belrobex_Servicedependantproperty.Entity;
			}
			set
			{
				Belrobex_Servicedependantproperty previousValue = this._Belrobex_Servicedependantproperty.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Servicedependantproperty.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Servicedependantproperty");
					if ((previousValue != null))
					{
						this._Belrobex_Servicedependantproperty.Entity = ((Belrobex_Servicedependantproperty)(null));
						previousValue.Belrobex_Servicedependantproperty_String_Properties.Remove(this);
					}
					this._Belrobex_Servicedependantproperty.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_ServiceDependantProperty = value.ServiceDepProp_Id;
						value.Belrobex_Servicedependantproperty_String_Properties.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_ServiceDependantProperty = default(int);
					}
					this.SendPropertyChanged("Belrobex_Servicedependantproperty");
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
		
		protected virtual void SendPropertyChanging(String propertyName)
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
	}
}
#pragma warning restore 1591
