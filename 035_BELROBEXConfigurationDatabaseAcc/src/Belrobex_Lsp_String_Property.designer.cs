namespace BELROBEX.ConfigurationDatabaseAccess
{
	using Devart.Data.Linq;
	using Devart.Data.Linq.Mapping;
	using System;
	using System.ComponentModel;
	using System.Linq.Expressions;

	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_lsp_string_properties")]
	public class Belrobex_Lsp_String_Property : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private long _Prop_String_Id;
		private string _Prop_String_Descr;
		private string _Prop_String_Value;
		private int _Lnk_Belrobex_Lsps;
		private EntityRef<Belrobex_Lsp> _Belrobex_Lsp;
		public Belrobex_Lsp_String_Property()
		{
			_Belrobex_Lsp = default(EntityRef<Belrobex_Lsp>);
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_String_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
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
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_String_Descr", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_String_Value", CanBeNull=false, DbType="VARCHAR(1000) NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Lsps", Storage="_Lnk_Belrobex_Lsps", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
						throw new Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Lsps");
					this._Lnk_Belrobex_Lsps = value;
					this.SendPropertyChanged("Lnk_Belrobex_Lsps");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Lsp_Belrobex_Lsp_String_Property", Storage="_Belrobex_Lsp", ThisKey="Lnk_Belrobex_Lsps", OtherKey="Lsp_Id", IsForeignKey=true)]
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
						previousValue.Belrobex_Lsp_String_Properties.Remove(this);
					}
					this._Belrobex_Lsp.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Lsps = value.Lsp_Id;
						value.Belrobex_Lsp_String_Properties.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Lsps = default(int);
					}
					this.SendPropertyChanged("Belrobex_Lsp");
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
