/*
 * Maps one row of a property container that can hang under a protocol, a service, a network
 * element and a connection, and that owns link-table rows plus bool, integer and string property
 * rows. Each parent link is held twice: a nullable int key that is written to its column, and an
 * EntityRef that holds the parent object. The navigation setters update both halves and add or
 * remove this object in the parent's own collection. The child collections are EntitySets whose
 * attach and detach callbacks set or clear each child's back-reference, so editing a collection
 * also relinks the child. Every setter does nothing on an equal value; otherwise it raises
 * PropertyChanging, stores the value, then raises PropertyChanged.
 */
#region Using Directives

using System.ComponentModel;
using System;
using System.Collections.Generic;
using Devart.Data.Linq;
using System.Dynamic;
using System.Linq.Expressions;
using System.Xml.Serialization;

#endregion

// ReSharper disable once CheckNamespace
namespace BELROBEX.ConfigurationDatabaseAccess
{
	/// <summary>
	/// Maps one row of belrobex_protocol_property_containers. Each of the four parent links has a
	/// raw key property and a navigation property, and the two are kept in step so the saved key
	/// matches the assigned parent object. Every change is reported through PropertyChanging before
	/// it happens and PropertyChanged after.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_protocol_property_containers")]
	public class Belrobex_Protocol_Property_Container : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Created once and shared by every instance for the parameterless SendPropertyChanging. By
		/// the INotifyPropertyChanging convention, an empty name means any property may be
		/// changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Primary key generated by the database. With AutoSync.OnInsert it stays 0 on a new object
		/// until the insert is submitted and the generated value is read back.
		/// </summary>
		private int _ProtProp_Id;
		
		private bool _ProtProp_Shared;
		
		/// <summary>
		/// The four link keys below use null to mean "no parent of this kind". Each one mirrors one
		/// of the EntityRef fields further down.
		/// </summary>
		private System.Nullable<int> _Lnk_Belrobex_Protocols;
		
		private System.Nullable<int> _Lnk_Belrobex_Services;
		
		private System.Nullable<int> _Lnk_Belrobex_NetworkElements;
		
		private System.Nullable<int> _Lnk_Belrobex_Connections;
		
		/// <summary>
		/// The four child collections are built in the constructor with callbacks bound to this
		/// instance. They are never replaced, only refilled through Assign.
		/// </summary>
		private EntitySet<Belrobex_Lt_Protocol_Prop_Containers_Protocol> _Belrobex_Lt_Protocol_Prop_Containers_Protocols;
		
		private EntitySet<Belrobex_Protocol_Property_Container_Bool_Property> _Belrobex_Protocol_Property_Container_Bool_Properties;
		
		private EntitySet<Belrobex_Protocol_Property_Container_Integer_Property> _Belrobex_Protocol_Property_Container_Integer_Properties;
		
		private EntitySet<Belrobex_Protocol_Property_Container_String_Property> _Belrobex_Protocol_Property_Container_String_Properties;
		
		/// <summary>
		/// A default EntityRef is neither loaded nor assigned, so HasLoadedOrAssignedValue is
		/// false. That is the state in which the raw key setters may still be used.
		/// </summary>
		private EntityRef<Belrobex_Connection> _Belrobex_Connection;
		
		private EntityRef<Belrobex_Networkelement> _Belrobex_Networkelement;
		
		private EntityRef<Belrobex_Protocol> _Belrobex_Protocol;
		
		private EntityRef<Belrobex_Service> _Belrobex_Service;

		/// <summary>
		/// Wires each EntitySet to this object's attach and detach methods, so a child added to or
		/// removed from a collection has its back-reference set or cleared. The four parent
		/// references start empty.
		/// </summary>
		public Belrobex_Protocol_Property_Container()
		{
			this._Belrobex_Lt_Protocol_Prop_Containers_Protocols = new EntitySet<Belrobex_Lt_Protocol_Prop_Containers_Protocol>(new Action<Belrobex_Lt_Protocol_Prop_Containers_Protocol>(this.attach_Belrobex_Lt_Protocol_Prop_Containers_Protocols), new Action<Belrobex_Lt_Protocol_Prop_Containers_Protocol>(this.detach_Belrobex_Lt_Protocol_Prop_Containers_Protocols));
			this._Belrobex_Protocol_Property_Container_Bool_Properties = new EntitySet<Belrobex_Protocol_Property_Container_Bool_Property>(new Action<Belrobex_Protocol_Property_Container_Bool_Property>(this.attach_Belrobex_Protocol_Property_Container_Bool_Properties), new Action<Belrobex_Protocol_Property_Container_Bool_Property>(this.detach_Belrobex_Protocol_Property_Container_Bool_Properties));
			this._Belrobex_Protocol_Property_Container_Integer_Properties = new EntitySet<Belrobex_Protocol_Property_Container_Integer_Property>(new Action<Belrobex_Protocol_Property_Container_Integer_Property>(this.attach_Belrobex_Protocol_Property_Container_Integer_Properties), new Action<Belrobex_Protocol_Property_Container_Integer_Property>(this.detach_Belrobex_Protocol_Property_Container_Integer_Properties));
			this._Belrobex_Protocol_Property_Container_String_Properties = new EntitySet<Belrobex_Protocol_Property_Container_String_Property>(new Action<Belrobex_Protocol_Property_Container_String_Property>(this.attach_Belrobex_Protocol_Property_Container_String_Properties), new Action<Belrobex_Protocol_Property_Container_String_Property>(this.detach_Belrobex_Protocol_Property_Container_String_Properties));
			this._Belrobex_Connection = default(EntityRef<Belrobex_Connection>);
			this._Belrobex_Networkelement = default(EntityRef<Belrobex_Networkelement>);
			this._Belrobex_Protocol = default(EntityRef<Belrobex_Protocol>);
			this._Belrobex_Service = default(EntityRef<Belrobex_Service>);
		}
		
		/// <summary>
		/// Like every scalar setter here, it changes nothing and raises no events when the new
		/// value equals the stored one.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_ProtProp_Id", AutoSync=global::Devart.Data.Linq.Mapping.AutoSync.OnInsert, CanBeNull=false, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true)]
		public int ProtProp_Id
		{
			get
			{
				return this._ProtProp_Id;
			}
			set
			{
				if ((this._ProtProp_Id != value))
				{
					this.SendPropertyChanging("ProtProp_Id");
					this._ProtProp_Id = value;
					this.SendPropertyChanged("ProtProp_Id");
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never leaves this column out of the optimistic concurrency check when an
		/// update is submitted. The same holds for the four link columns.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_ProtProp_Shared", DbType="TINYINT(1) NOT NULL", CanBeNull=false, UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public bool ProtProp_Shared
		{
			get
			{
				return this._ProtProp_Shared;
			}
			set
			{
				if ((this._ProtProp_Shared != value))
				{
					this.SendPropertyChanging("ProtProp_Shared");
					this._ProtProp_Shared = value;
					this.SendPropertyChanged("ProtProp_Shared");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Protocols", Storage="_Lnk_Belrobex_Protocols", DbType="INT(11) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public System.Nullable<int> Lnk_Belrobex_Protocols
		{
			get
			{
				return this._Lnk_Belrobex_Protocols;
			}
			set
			{
				// The nullable comparison is lifted, so null against null counts as equal and
				// returns without events, while null against 5 counts as different.
				if ((this._Lnk_Belrobex_Protocols != value))
				{
					// Once Belrobex_Protocol is loaded or assigned, the raw key can no longer be
					// set directly, because it would then disagree with the object. Change the
					// link through Belrobex_Protocol instead. The other three link keys follow the
					// same rule.
					if (this._Belrobex_Protocol.HasLoadedOrAssignedValue)
					{
						throw new Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Protocols");
					this._Lnk_Belrobex_Protocols = value;
					this.SendPropertyChanged("Lnk_Belrobex_Protocols");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Services", Storage="_Lnk_Belrobex_Services", DbType="INT(11) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public System.Nullable<int> Lnk_Belrobex_Services
		{
			get
			{
				return this._Lnk_Belrobex_Services;
			}
			set
			{
				if ((this._Lnk_Belrobex_Services != value))
				{
					// This also throws after Belrobex_Service has been set to null, because that
					// assignment marks the reference as assigned. From then on the key can only
					// change through the navigation property.
					if (this._Belrobex_Service.HasLoadedOrAssignedValue)
					{
						throw new Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Services");
					this._Lnk_Belrobex_Services = value;
					this.SendPropertyChanged("Lnk_Belrobex_Services");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_NetworkElements", Storage="_Lnk_Belrobex_NetworkElements", DbType="INT(11) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public System.Nullable<int> Lnk_Belrobex_NetworkElements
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
						throw new Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_NetworkElements");
					this._Lnk_Belrobex_NetworkElements = value;
					this.SendPropertyChanged("Lnk_Belrobex_NetworkElements");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Connections", Storage="_Lnk_Belrobex_Connections", DbType="INT(11) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public System.Nullable<int> Lnk_Belrobex_Connections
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
						throw new Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Connections");
					this._Lnk_Belrobex_Connections = value;
					this.SendPropertyChanged("Lnk_Belrobex_Connections");
				}
			}
		}
		
		/// <summary>
		/// Selects rows whose Lnk_Belrobex_Protocol_Property_Containers equals ProtProp_Id. This
		/// link table is mapped with DeleteRule NO ACTION, while the three property collections
		/// below use CASCADE.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Protocol_Property_Container_Belrobex_Lt_Protocol_Prop_Containers_Protocol", Storage="_Belrobex_Lt_Protocol_Prop_Containers_Protocols", ThisKey="ProtProp_Id", OtherKey="Lnk_Belrobex_Protocol_Property_Containers", DeleteRule="NO ACTION")]
		public EntitySet<Belrobex_Lt_Protocol_Prop_Containers_Protocol> Belrobex_Lt_Protocol_Prop_Containers_Protocols
		{
			get
			{
				return this._Belrobex_Lt_Protocol_Prop_Containers_Protocols;
			}
			set
			{
				// Assign refills the existing set instead of replacing the field, so the attach
				// and detach callbacks stay wired. Each child that is removed goes through detach
				// and each child that is added goes through attach.
				this._Belrobex_Lt_Protocol_Prop_Containers_Protocols.Assign(value);
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Protocol_Property_Container_Belrobex_Protocol_Property_Container_Bool_Property", Storage="_Belrobex_Protocol_Property_Container_Bool_Properties", ThisKey="ProtProp_Id", OtherKey="Lnk_Belrobex_Protocol_Property_Containers", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Protocol_Property_Container_Bool_Property> Belrobex_Protocol_Property_Container_Bool_Properties
		{
			get
			{
				return this._Belrobex_Protocol_Property_Container_Bool_Properties;
			}
			set
			{
				this._Belrobex_Protocol_Property_Container_Bool_Properties.Assign(value);
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Protocol_Property_Container_Belrobex_Protocol_Property_Container_Integer_Property", Storage="_Belrobex_Protocol_Property_Container_Integer_Properties", ThisKey="ProtProp_Id", OtherKey="Lnk_Belrobex_Protocol_Property_Containers", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Protocol_Property_Container_Integer_Property> Belrobex_Protocol_Property_Container_Integer_Properties
		{
			get
			{
				return this._Belrobex_Protocol_Property_Container_Integer_Properties;
			}
			set
			{
				this._Belrobex_Protocol_Property_Container_Integer_Properties.Assign(value);
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Protocol_Property_Container_Belrobex_Protocol_Property_Container_String_Property", Storage="_Belrobex_Protocol_Property_Container_String_Properties", ThisKey="ProtProp_Id", OtherKey="Lnk_Belrobex_Protocol_Property_Containers", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Protocol_Property_Container_String_Property> Belrobex_Protocol_Property_Container_String_Properties
		{
			get
			{
				return this._Belrobex_Protocol_Property_Container_String_Properties;
			}
			set
			{
				this._Belrobex_Protocol_Property_Container_String_Properties.Assign(value);
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Connection_Belrobex_Protocol_Property_Container", Storage="_Belrobex_Connection", ThisKey="Lnk_Belrobex_Connections", OtherKey="Connection_Id", IsForeignKey=true)]
		public Belrobex_Connection Belrobex_Connection
		{
			get
			{
				return this._Belrobex_Connection.Entity;
			}
			set
			{
				Belrobex_Connection previousValue = this._Belrobex_Connection.Entity;
				// The second test lets the body run even when the values match but the reference
				// is still untouched. For example, assigning null to a fresh object: previousValue
				// and value are both null, but HasLoadedOrAssignedValue is false, so the reference
				// becomes assigned and the key is set to null.
				if (((previousValue != value) 
							|| (this._Belrobex_Connection.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Connection");
					// The reference is cleared before Remove is called on the old parent. If that
					// parent's removal calls back into this setter with null, previousValue is
					// then null and the reference is assigned, so the call returns without doing
					// anything more.
					if ((previousValue != null))
					{
						this._Belrobex_Connection.Entity = null;
						previousValue.Belrobex_Protocol_Property_Containers.Remove(this);
					}
					this._Belrobex_Connection.Entity = value;
					if ((value != null))
					{
						// The key field is written directly, bypassing the
						// Lnk_Belrobex_Connections setter, which would throw now that the
						// reference is assigned. If the parent's Add calls back into this setter,
						// the reference already equals value and nothing more happens.
						this._Lnk_Belrobex_Connections = value.Connection_Id;
						value.Belrobex_Protocol_Property_Containers.Add(this);
					}
					else
					{
						// Unlinking also clears the key, so the column is saved as NULL rather
						// than keeping the old connection's id.
						this._Lnk_Belrobex_Connections = default(Nullable<int>);
					}
					this.SendPropertyChanged("Belrobex_Connection");
				}
			}
		}
		
		/// <summary>
		/// Same sequence as Belrobex_Connection: clear, detach from the old parent, write the key
		/// field directly, attach to the new parent.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Protocol_Property_Container", Storage="_Belrobex_Networkelement", ThisKey="Lnk_Belrobex_NetworkElements", OtherKey="NetworkElement_Id", IsForeignKey=true)]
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
						previousValue.Belrobex_Protocol_Property_Containers.Remove(this);
					}
					this._Belrobex_Networkelement.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_NetworkElements = value.NetworkElement_Id;
						value.Belrobex_Protocol_Property_Containers.Add(this);
					}
					else
					{
						// As with the connection, clearing the network element nulls its key
						// column.
						this._Lnk_Belrobex_NetworkElements = default(Nullable<int>);
					}
					this.SendPropertyChanged("Belrobex_Networkelement");
				}
			}
		}
		
		/// <summary>
		/// Same sequence as Belrobex_Connection, keeping Lnk_Belrobex_Protocols in step with the
		/// assigned protocol.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Protocol_Belrobex_Protocol_Property_Container", Storage="_Belrobex_Protocol", ThisKey="Lnk_Belrobex_Protocols", OtherKey="Protocol_Id", IsForeignKey=true)]
		public Belrobex_Protocol Belrobex_Protocol
		{
			get
			{
				return this._Belrobex_Protocol.Entity;
			}
			set
			{
				Belrobex_Protocol previousValue = this._Belrobex_Protocol.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Protocol.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Protocol");
					if ((previousValue != null))
					{
						this._Belrobex_Protocol.Entity = null;
						previousValue.Belrobex_Protocol_Property_Containers.Remove(this);
					}
					this._Belrobex_Protocol.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Protocols = value.Protocol_Id;
						value.Belrobex_Protocol_Property_Containers.Add(this);
					}
					else
					{
						// Setting Belrobex_Protocol to null leaves Lnk_Belrobex_Protocols null
						// and, from then on, locked against direct assignment.
						this._Lnk_Belrobex_Protocols = default(Nullable<int>);
					}
					this.SendPropertyChanged("Belrobex_Protocol");
				}
			}
		}
		
		/// <summary>
		/// Same sequence as Belrobex_Connection, keeping Lnk_Belrobex_Services in step with the
		/// assigned service.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Service_Belrobex_Protocol_Property_Container", Storage="_Belrobex_Service", ThisKey="Lnk_Belrobex_Services", OtherKey="Service_Id", IsForeignKey=true)]
		public Belrobex_Service Belrobex_Service
		{
			get
			{
				return this._Belrobex_Service.Entity;
			}
			set
			{
				Belrobex_Service previousValue = this._Belrobex_Service.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Service.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Service");
					if ((previousValue != null))
					{
						this._Belrobex_Service.Entity = null;
						previousValue.Belrobex_Protocol_Property_Containers.Remove(this);
					}
					this._Belrobex_Service.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Services = value.Service_Id;
						value.Belrobex_Protocol_Property_Containers.Add(this);
					}
					else
					{
						// Clearing the service nulls Lnk_Belrobex_Services in the same way.
						this._Lnk_Belrobex_Services = default(Nullable<int>);
					}
					this.SendPropertyChanged("Belrobex_Service");
				}
			}
		}
		
		/// <summary>
		/// Raised by every setter and by the collection callbacks while the old value is still in
		/// place.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raises PropertyChanging with the shared empty-name args instead of naming a single
		/// property.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Allocates new args on each call. It does nothing when no handler is subscribed.
		/// </summary>
		protected virtual void SendPropertyChanging(String propertyName)
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Only scalar and reference setters raise this. The attach and detach callbacks raise only
		/// PropertyChanging for their collection's name.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Called by the EntitySet when a child is added. It sets the child's navigation property
		/// to this container, which lets the child record its new parent.
		/// </summary>
		private void attach_Belrobex_Lt_Protocol_Prop_Containers_Protocols(Belrobex_Lt_Protocol_Prop_Containers_Protocol entity)
		{
			this.SendPropertyChanging("Belrobex_Lt_Protocol_Prop_Containers_Protocols");
			entity.Belrobex_Protocol_Property_Container = this;
		}
		
		/// <summary>
		/// Called by the EntitySet when a child is removed. It sets the child's navigation property
		/// to null, unlinking the child from this container.
		/// </summary>
		private void detach_Belrobex_Lt_Protocol_Prop_Containers_Protocols(Belrobex_Lt_Protocol_Prop_Containers_Protocol entity)
		{
			this.SendPropertyChanging("Belrobex_Lt_Protocol_Prop_Containers_Protocols");
			entity.Belrobex_Protocol_Property_Container = null;
		}
		
		/// <summary>
		/// The bool, integer and string property callbacks below follow the same pattern as the
		/// link-table pair above, each raising PropertyChanging under its own collection name.
		/// </summary>
		private void attach_Belrobex_Protocol_Property_Container_Bool_Properties(Belrobex_Protocol_Property_Container_Bool_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Protocol_Property_Container_Bool_Properties");
			entity.Belrobex_Protocol_Property_Container = this;
		}
		
		private void detach_Belrobex_Protocol_Property_Container_Bool_Properties(Belrobex_Protocol_Property_Container_Bool_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Protocol_Property_Container_Bool_Properties");
			entity.Belrobex_Protocol_Property_Container = null;
		}
		
		private void attach_Belrobex_Protocol_Property_Container_Integer_Properties(Belrobex_Protocol_Property_Container_Integer_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Protocol_Property_Container_Integer_Properties");
			entity.Belrobex_Protocol_Property_Container = this;
		}
		
		private void detach_Belrobex_Protocol_Property_Container_Integer_Properties(Belrobex_Protocol_Property_Container_Integer_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Protocol_Property_Container_Integer_Properties");
			entity.Belrobex_Protocol_Property_Container = null;
		}
		
		private void attach_Belrobex_Protocol_Property_Container_String_Properties(Belrobex_Protocol_Property_Container_String_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Protocol_Property_Container_String_Properties");
			entity.Belrobex_Protocol_Property_Container = this;
		}
		
		private void detach_Belrobex_Protocol_Property_Container_String_Properties(Belrobex_Protocol_Property_Container_String_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Protocol_Property_Container_String_Properties");
			entity.Belrobex_Protocol_Property_Container = null;
		}
	}
}
