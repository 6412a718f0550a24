/*
 * Maps one connection-service link row for Devart LINQ and keeps each raw foreign key in step with
 * its entity reference. Setting a reference removes the row from the old parent's collection,
 * copies the new parent's id into the key and adds the row to the new parent's collection. Once a
 * reference is loaded or assigned, its raw key can no longer be changed directly. Every setter
 * raises PropertyChanging before the write and PropertyChanged after it, and does so only when the
 * value differs. Pseudowires are held in an EntitySet whose attach and detach callbacks keep each
 * pseudowire's back-reference pointing at this row.
 */
namespace BELROBEX.ConfigurationDatabaseAccess
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data.Common;
	using System.Data;
	using Devart.Data.Linq;
	using Devart.Data.Linq.Mapping;
	
	
	/// <summary>
	/// Maps one row of belrobex_lt_connections_services, which links a connection to a service. Both
	/// keys are NOT NULL, and pseudowires refer back to this row through Belrobex_LT1_Id.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_lt_connections_services")]
	public class Belrobex_Lt_Connections_Service : INotifyPropertyChanging, INotifyPropertyChanged
	{		
		/// <summary>
		/// One shared instance serves the parameterless SendPropertyChanging, since its empty name
		/// carries no per-call data.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Stays 0 until an insert, when AutoSync.OnInsert reads the database-generated value back
		/// into it.
		/// </summary>
		private int _Belrobex_LT1_Id;
		
		/// <summary>
		/// Raw key of the linked service; while Belrobex_Service is set, it equals that service's
		/// Service_Id.
		/// </summary>
		private int _Lnk_Belrobex_Services;
		
		/// <summary>
		/// Raw key of the linked connection; while Belrobex_Connection is set, it equals that
		/// connection's Connection_Id.
		/// </summary>
		private int _Lnk_Belrobex_Connections;
		
		/// <summary>
		/// A default EntityRef holds nothing loaded or assigned, so the raw key stays writable
		/// until the reference is touched.
		/// </summary>
		private EntityRef<Belrobex_Connection> _Belrobex_Connection;
		
		private EntityRef<Belrobex_Service> _Belrobex_Service;
		
		private EntitySet<Belrobex_Pseudowire> _Belrobex_Pseudowires;
		
		public Belrobex_Lt_Connections_Service()
		{
			this._Belrobex_Connection = default(EntityRef<Belrobex_Connection>);
			this._Belrobex_Service = default(EntityRef<Belrobex_Service>);
			// Passing the callbacks here makes every Add or Remove on the set update that
			// pseudowire's back-reference.
			this._Belrobex_Pseudowires = new EntitySet<Belrobex_Pseudowire>(new Action<Belrobex_Pseudowire>(this.attach_Belrobex_Pseudowires), new Action<Belrobex_Pseudowire>(this.detach_Belrobex_Pseudowires));
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="Belrobex_LT1_id", Storage="_Belrobex_LT1_Id", AutoSync=AutoSync.OnInsert, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int Belrobex_LT1_Id
		{
			get
			{
				return this._Belrobex_LT1_Id;
			}
			set
			{
				// Assigning an equal id raises no events.
				if ((this._Belrobex_LT1_Id != value))
				{
					this.SendPropertyChanging("Belrobex_LT1_Id");
					this._Belrobex_LT1_Id = value;
					this.SendPropertyChanged("Belrobex_LT1_Id");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Services", Storage="_Lnk_Belrobex_Services", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Lnk_Belrobex_Services
		{
			get
			{
				return this._Lnk_Belrobex_Services;
			}
			set
			{
				if ((this._Lnk_Belrobex_Services != value))
				{
					// Once the Belrobex_Service reference is loaded or assigned, it owns the key, and
					// writing a different raw id throws. Writing the same id passes because of the
					// check above.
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
					// The connection reference owns this key in the same way the service reference
					// owns Lnk_Belrobex_Services.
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
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Connection_Belrobex_Lt_Connections_Service", Storage="_Belrobex_Connection", ThisKey="Lnk_Belrobex_Connections", OtherKey="Connection_Id", IsForeignKey=true)]
		public Belrobex_Connection Belrobex_Connection
		{
			get
			{
				return this._Belrobex_Connection.Entity;
			}
			set
			{
				Belrobex_Connection previousValue = this._Belrobex_Connection.Entity;
				// The second test lets a first assignment run even when both values are null:
				// setting null on an untouched reference still marks it assigned and forces the
				// key to 0.
				if (((previousValue != value) 
							|| (this._Belrobex_Connection.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Connection");
					if ((previousValue != null))
					{
						// The reference is cleared before Remove. A call back into this setter
						// with null then finds previousValue already null on an assigned
						// reference, so it does nothing.
						this._Belrobex_Connection.Entity = null;
						previousValue.Belrobex_Lt_Connections_Services.Remove(this);
					}
					this._Belrobex_Connection.Entity = value;
					if ((value != null))
					{
						// The key is copied from the entity: a connection with Connection_Id 42
						// gives lnk_Belrobex_Connections 42. It is set before Add, so the connection's
						// callback already sees the key.
						this._Lnk_Belrobex_Connections = value.Connection_Id;
						value.Belrobex_Lt_Connections_Services.Add(this);
					}
					else
					{
						// With no connection the key falls back to 0, although the column is NOT
						// NULL.
						this._Lnk_Belrobex_Connections = default(int);
					}
					this.SendPropertyChanged("Belrobex_Connection");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Service_Belrobex_Lt_Connections_Service", Storage="_Belrobex_Service", ThisKey="Lnk_Belrobex_Services", OtherKey="Service_Id", IsForeignKey=true)]
		public Belrobex_Service Belrobex_Service
		{
			get
			{
				return this._Belrobex_Service.Entity;
			}
			set
			{
				Belrobex_Service previousValue = this._Belrobex_Service.Entity;
				// Same guard as the connection setter. The service reference and
				// Lnk_Belrobex_Services change together, and the key is set before Add.
				if (((previousValue != value) 
							|| (this._Belrobex_Service.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Service");
					if ((previousValue != null))
					{
						this._Belrobex_Service.Entity = null;
						previousValue.Belrobex_Lt_Connections_Services.Remove(this);
					}
					this._Belrobex_Service.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Services = value.Service_Id;
						value.Belrobex_Lt_Connections_Services.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Services = default(int);
					}
					this.SendPropertyChanged("Belrobex_Service");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Lt_Connections_Service_Belrobex_Pseudowire", Storage="_Belrobex_Pseudowires", ThisKey="Belrobex_LT1_Id", OtherKey="Lnk_Belrobex_LT_Connections_Services", DeleteRule="NO ACTION")]
		public EntitySet<Belrobex_Pseudowire> Belrobex_Pseudowires
		{
			get
			{
				return this._Belrobex_Pseudowires;
			}
			set
			{
				// Assign replaces the set's contents but keeps the same set object, so the
				// callbacks from the constructor stay attached.
				this._Belrobex_Pseudowires.Assign(value);
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				// An empty property name in the args means the change is not tied to one property.
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanging(string propertyName)
		{
			if ((this.PropertyChanging != null))
			{
				// Raised only when a handler is attached; a new args object is built for each
				// call.
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#region Attach/Detach Children
		
		/// <summary>
		/// Adding a pseudowire here moves its Belrobex_Lt_Connections_Service reference to this row.
		/// Removing it sets that reference to null.
		/// </summary>
		private void attach_Belrobex_Pseudowires(Belrobex_Pseudowire entity)
		{
			// Only a changing notice is raised for the collection; no PropertyChanged follows it.
			this.SendPropertyChanging("Belrobex_Pseudowires");
			entity.Belrobex_Lt_Connections_Service = this;
		}
		
		private void detach_Belrobex_Pseudowires(Belrobex_Pseudowire entity)
		{
			this.SendPropertyChanging("Belrobex_Pseudowires");
			entity.Belrobex_Lt_Connections_Service = null;
		}
		#endregion
	}
}
