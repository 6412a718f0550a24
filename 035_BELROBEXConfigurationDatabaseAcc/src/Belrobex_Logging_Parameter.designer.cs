namespace BELROBEX.ConfigurationDatabaseAccess
{
	using Devart.Data.Linq;
	using Devart.Data.Linq.Mapping;
	using System;
	using System.ComponentModel;
	using System.Linq.Expressions;

	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_logging_parameters")]
	public class Belrobex_Logging_Parameter : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private long _LogPar_Id;
		private string _LogPar_Text;
		private long _Lnk_Belrobex_Logging;
		private EntityRef<Belrobex_Logging> _Belrobex_Logging;
		public Belrobex_Logging_Parameter()
		{
			_Belrobex_Logging = default(EntityRef<Belrobex_Logging>);
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_LogPar_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public long LogPar_Id
		{
			get
			{
				return this._LogPar_Id;
			}
			set
			{
				if ((this._LogPar_Id != value))
				{
					this.SendPropertyChanging("LogPar_Id");
					this._LogPar_Id = value;
					this.SendPropertyChanged("LogPar_Id");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_LogPar_Text", CanBeNull=false, DbType="LONGTEXT NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public string LogPar_Text
		{
			get
			{
				return this._LogPar_Text;
			}
			set
			{
				if ((this._LogPar_Text != value))
				{
					this.SendPropertyChanging("LogPar_Text");
					this._LogPar_Text = value;
					this.SendPropertyChanged("LogPar_Text");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Logging", Storage="_Lnk_Belrobex_Logging", CanBeNull=false, DbType="BIGINT(20) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public long Lnk_Belrobex_Logging
		{
			get
			{
				return this._Lnk_Belrobex_Logging;
			}
			set
			{
				if ((this._Lnk_Belrobex_Logging != value))
				{
					if (this._Belrobex_Logging.HasLoadedOrAssignedValue)
					{
						throw new Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Logging");
					this._Lnk_Belrobex_Logging = value;
					this.SendPropertyChanged("Lnk_Belrobex_Logging");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Logging_Belrobex_Logging_Parameter", Storage="_Belrobex_Logging", ThisKey="Lnk_Belrobex_Logging", OtherKey="Log_Id", IsForeignKey=true)]
		public Belrobex_Logging Belrobex_Logging
		{
			get
			{
				return this._Belrobex_Logging.Entity;
			}
			set
			{
				Belrobex_Logging previousValue = this._Belrobex_Logging.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Logging.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Logging");
					if ((previousValue != null))
					{
						this._Belrobex_Logging.Entity = null;
						previousValue.Belrobex_Logging_Parameters.Remove(this);
					}
					this._Belrobex_Logging.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Logging = value.Log_Id;
						value.Belrobex_Logging_Parameters.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Logging = default(long);
					}
					this.SendPropertyChanged("Belrobex_Logging");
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
