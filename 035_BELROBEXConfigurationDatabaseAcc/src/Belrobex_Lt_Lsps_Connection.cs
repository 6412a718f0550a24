/*
 * Maps one row of belrobex_lt_lsps_connections, which joins a Belrobex_Connection row to a
 * Belrobex_Lsp row through two integer foreign keys and has its own database-generated key. Each
 * foreign key appears twice: as a raw int property and as an association property backed by an
 * EntityRef. Setting an association copies the target's id into the raw field and keeps the
 * target's Belrobex_Lt_Lsps_Connections collection in step. Setting a raw key is refused once its
 * association is loaded or assigned.
 */
namespace BELROBEX.ConfigurationDatabaseAccess
{
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Data.Common;
	using System.Linq.Expressions;
	using Devart.Data.Linq;
	using Devart.Data.Linq.Mapping;
	using System.Collections.Generic;
	
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_lt_lsps_connections")]
	public class Belrobex_Lt_Lsps_Connection : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Raw key that matches Belrobex_Connection.Connection_Id; the association setter writes
		/// this field directly, so that path skips this property's guard and events.
		/// </summary>
		private int _Lnk_Belrobex_Connections;
		
		/// <summary>
		/// Stays 0 on a new object until insert, when the database assigns the key and
		/// AutoSync.OnInsert copies it back here.
		/// </summary>
		private int _Belrobex_LT7_Id;
		
		private int _Lnk_Belrobex_Lsps;
		
		private EntityRef<Belrobex_Connection> _Belrobex_Connection;
		
		private EntityRef<Belrobex_Lsp> _Belrobex_Lsp;
		
		public Belrobex_Lt_Lsps_Connection()
		{
			// A default EntityRef holds no entity and reports no loaded or assigned value, so both
			// raw keys can be set freely on a fresh object.
			this._Belrobex_Connection = default(EntityRef<Belrobex_Connection>);
			this._Belrobex_Lsp = default(EntityRef<Belrobex_Lsp>);
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Connections", Storage="_Lnk_Belrobex_Connections", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Lnk_Belrobex_Connections
		{
			get
			{
				return this._Lnk_Belrobex_Connections;
			}
			set
			{
				if ((this._Lnk_Belrobex_Connections != value))
				{
					// Changing only the int after the reference is loaded or assigned would make
					// key and entity disagree, so the caller must go through Belrobex_Connection
					// instead.
					if (this._Belrobex_Connection.HasLoadedOrAssignedValue)
					{
						throw new ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Connections");
					this._Lnk_Belrobex_Connections = value;
					this.SendPropertyChanged("Lnk_Belrobex_Connections");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="Belrobex_LT7_id", Storage="_Belrobex_LT7_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true)]
		public int Belrobex_LT7_Id
		{
			get
			{
				return this._Belrobex_LT7_Id;
			}
			set
			{
				if ((this._Belrobex_LT7_Id != value))
				{
					this.SendPropertyChanging("Belrobex_LT7_Id");
					this._Belrobex_LT7_Id = value;
					this.SendPropertyChanged("Belrobex_LT7_Id");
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
						throw new ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Lsps");
					this._Lnk_Belrobex_Lsps = value;
					this.SendPropertyChanged("Lnk_Belrobex_Lsps");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Connection_Belrobex_Lt_Lsps_Connection", Storage="_Belrobex_Connection", ThisKey="Lnk_Belrobex_Connections", OtherKey="Connection_Id", IsForeignKey=true)]
		public Belrobex_Connection Belrobex_Connection
		{
			get
			{
				return this._Belrobex_Connection.Entity;
			}
			set
			{
				Belrobex_Connection previousValue = this._Belrobex_Connection.Entity;
				// The second test lets an assignment of null to a never-touched reference still
				// run, which marks the reference as assigned and sets the key to 0.
				if (((previousValue != value) 
							|| (this._Belrobex_Connection.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Connection");
					if ((previousValue != null))
					{
						// The reference is cleared before Remove, so a detach callback that
						// assigns null back here finds null equal to null on an assigned reference
						// and stops instead of recursing.
						this._Belrobex_Connection.Entity = null;
						previousValue.Belrobex_Lt_Lsps_Connections.Remove(this);
					}
					// The entity is set before Add, so an attach callback that assigns this same
					// entity back finds no change.
					this._Belrobex_Connection.Entity = value;
					if ((value != null))
					{
						// For example, a connection with Connection_Id 42 sets
						// Lnk_Belrobex_Connections to 42; the field is written directly because
						// the property would now throw.
						this._Lnk_Belrobex_Connections = value.Connection_Id;
						value.Belrobex_Lt_Lsps_Connections.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Connections = default(int);
					}
					this.SendPropertyChanged("Belrobex_Connection");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Lsp_Belrobex_Lt_Lsps_Connection", Storage="_Belrobex_Lsp", ThisKey="Lnk_Belrobex_Lsps", OtherKey="Lsp_Id", IsForeignKey=true)]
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
						previousValue.Belrobex_Lt_Lsps_Connections.Remove(this);
					}
					this._Belrobex_Lsp.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Lsps = value.Lsp_Id;
						value.Belrobex_Lt_Lsps_Connections.Add(this);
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
		
		/// <summary>
		/// Handlers run synchronously inside the setter before the field is written, so an
		/// exception from a handler leaves the old value in place.
		/// </summary>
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
