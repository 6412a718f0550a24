/*
 * Maps one row of belrobex_lt_networkelements_connections, which pairs a Belrobex_Connection with
 * a Belrobex_Networkelement through two integer foreign keys beside a database-generated key.
 * Association setters keep each raw key equal to the assigned entity's id and move this row
 * between the two sides' Belrobex_Lt_Networkelements_Connections collections. Raw key setters
 * throw once the matching reference holds a value. Notifications bracket every real write:
 * listeners see the old value on PropertyChanging and the new one on PropertyChanged.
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
	
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_lt_networkelements_connections")]
	public class Belrobex_Lt_Networkelements_Connection : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Database-assigned key; it is 0 on a new object until insert, when AutoSync.OnInsert
		/// copies the generated value back.
		/// </summary>
		private int _Belrobex_LT3_Id;
		
		private int _Lnk_Belrobex_NetworkElements;
		
		private int _Lnk_Belrobex_Connections;
		
		private EntityRef<Belrobex_Connection> _Belrobex_Connection;
		
		private EntityRef<Belrobex_Networkelement> _Belrobex_Networkelement;
		
		public Belrobex_Lt_Networkelements_Connection()
		{
			// Default EntityRefs hold no entity and count as neither loaded nor assigned, which is
			// what lets the raw key setters below run on a fresh object.
			this._Belrobex_Connection = default(EntityRef<Belrobex_Connection>);
			this._Belrobex_Networkelement = default(EntityRef<Belrobex_Networkelement>);
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="Belrobex_LT3_id", Storage="_Belrobex_LT3_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true)]
		public int Belrobex_LT3_Id
		{
			get
			{
				return this._Belrobex_LT3_Id;
			}
			set
			{
				if ((this._Belrobex_LT3_Id != value))
				{
					this.SendPropertyChanging("Belrobex_LT3_Id");
					this._Belrobex_LT3_Id = value;
					this.SendPropertyChanged("Belrobex_LT3_Id");
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never keeps this column out of the concurrency check on update.
		/// </summary>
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
					// Throws when the network element reference is loaded or assigned, because
					// only the int would change and key and entity would then point at different
					// rows.
					if (this._Belrobex_Networkelement.HasLoadedOrAssignedValue)
					{
						throw new ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_NetworkElements");
					this._Lnk_Belrobex_NetworkElements = value;
					this.SendPropertyChanged("Lnk_Belrobex_NetworkElements");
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
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Connection_Belrobex_Lt_Networkelements_Connection", Storage="_Belrobex_Connection", ThisKey="Lnk_Belrobex_Connections", OtherKey="Connection_Id", IsForeignKey=true)]
		public Belrobex_Connection Belrobex_Connection
		{
			get
			{
				return this._Belrobex_Connection.Entity;
			}
			set
			{
				Belrobex_Connection previousValue = this._Belrobex_Connection.Entity;
				// Also runs when the reference has never been loaded or assigned, so an explicit
				// null is recorded as assigned and sets the key to 0.
				if (((previousValue != value) 
							|| (this._Belrobex_Connection.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Connection");
					if ((previousValue != null))
					{
						// The old connection is detached first; the field is nulled before Remove,
						// so a callback that sets this property to null finds nothing to do.
						this._Belrobex_Connection.Entity = null;
						previousValue.Belrobex_Lt_Networkelements_Connections.Remove(this);
					}
					this._Belrobex_Connection.Entity = value;
					if ((value != null))
					{
						// The id is copied into the field: for example, Connection_Id 7 gives
						// Lnk_Belrobex_Connections 7. The property setter would throw here because
						// the reference now has a value.
						this._Lnk_Belrobex_Connections = value.Connection_Id;
						value.Belrobex_Lt_Networkelements_Connections.Add(this);
					}
					else
					{
						// Removing the association leaves the key at 0 rather than at its old id.
						this._Lnk_Belrobex_Connections = default(int);
					}
					this.SendPropertyChanged("Belrobex_Connection");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Lt_Networkelements_Connection", Storage="_Belrobex_Networkelement", ThisKey="Lnk_Belrobex_NetworkElements", OtherKey="NetworkElement_Id", IsForeignKey=true)]
		public Belrobex_Networkelement Belrobex_Networkelement
		{
			get
			{
				return this._Belrobex_Networkelement.Entity;
			}
			set
			{
				Belrobex_Networkelement previousValue = this._Belrobex_Networkelement.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Networkelement.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Networkelement");
					if ((previousValue != null))
					{
						this._Belrobex_Networkelement.Entity = null;
						previousValue.Belrobex_Lt_Networkelements_Connections.Remove(this);
					}
					this._Belrobex_Networkelement.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_NetworkElements = value.NetworkElement_Id;
						// The row is added only after the reference and key are set, so the
						// element's collection and any attach callback see this row already
						// pointing at it.
						value.Belrobex_Lt_Networkelements_Connections.Add(this);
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
		
		/// <summary>
		/// Uses the shared empty-name args and names no property.
		/// </summary>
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
		
		/// <summary>
		/// Raised after the field is written; with no subscribers nothing happens.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// One instance per type, reused by every parameterless SendPropertyChanging call.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
	}
}
