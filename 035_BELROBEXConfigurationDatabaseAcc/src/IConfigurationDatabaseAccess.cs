/*
 * Maps three tables, belrobex_services, belrobex_vlans and userlog, to LinqConnect entity classes
 * that keep column values in private fields. A scalar setter does nothing when the value is equal;
 * otherwise it raises PropertyChanging, writes, then raises PropertyChanged. Belrobex_Service and
 * Belrobex_Vlan keep both ends of their relation in step. Assigning Belrobex_Vlan.Belrobex_Service
 * moves the VLAN from the old service's Belrobex_Vlans set to the new one's, and adding to or
 * removing from that set calls back into the same property. Foreign-key id setters throw once
 * their reference is loaded or assigned, so links must then change through the object properties,
 * while Userlog stands alone with no relations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Data;

namespace BELROBEX.ConfigurationDatabaseAccess
{
	/// <summary>
	/// A row of belrobex_services. LinqConnect sees edits only through the change events, so mapped
	/// values must be written through the properties, not the fields.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_services")]
	public class Belrobex_Service : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared empty-name args, built once and reused by the parameterless SendPropertyChanging,
		/// so that overload allocates nothing per call.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Service_Id;
		
		private string _Service_TimeStamp;
		
		/// <summary>
		/// Raw foreign key to the service type. The Belrobex_Service_Type setter keeps it equal to
		/// that type's Service_Type_Id by writing this field directly, which bypasses the throw
		/// guard in the property.
		/// </summary>
		private int _Lnk_Belrobex_Service_Types;
		
		/// <summary>
		/// One-to-many child collections. Each is created once in the constructor with its
		/// attach/detach callbacks, and its property setter refills the same instance through
		/// Assign instead of replacing it.
		/// </summary>
		private Devart.Data.Linq.EntitySet<Belrobex_Extlantermination> _Belrobex_Extlanterminations;
		
		private Devart.Data.Linq.EntitySet<Belrobex_Lt_Connections_Service> _Belrobex_Lt_Connections_Services;
		
		private Devart.Data.Linq.EntitySet<Belrobex_Lt_Networkelements_Service> _Belrobex_Lt_Networkelements_Services;
		
		private Devart.Data.Linq.EntitySet<Belrobex_Lt_Reports_Link> _Belrobex_Lt_Reports_Links;
		
		private Devart.Data.Linq.EntitySet<Belrobex_Measurement_Linked_Element> _Belrobex_Measurement_Linked_Elements;
		
		private Devart.Data.Linq.EntitySet<Belrobex_Protocol_Property_Container> _Belrobex_Protocol_Property_Containers;
		
		private Devart.Data.Linq.EntitySet<Belrobex_Service_Bool_Property> _Belrobex_Service_Bool_Properties;
		
		private Devart.Data.Linq.EntitySet<Belrobex_Service_Integer_Property> _Belrobex_Service_Integer_Properties;
		
		private Devart.Data.Linq.EntitySet<Belrobex_Service_String_Property> _Belrobex_Service_String_Properties;
		
		/// <summary>
		/// Many-to-one reference to the service type; its HasLoadedOrAssignedValue flag decides
		/// whether Lnk_Belrobex_Service_Types may still be written directly.
		/// </summary>
		private Devart.Data.Linq.EntityRef<Belrobex_Service_Type> _Belrobex_Service_Type;
		
		private Devart.Data.Linq.EntitySet<Belrobex_Vlan> _Belrobex_Vlans;
		
		public Belrobex_Service()
		{
			// Each set gets attach/detach callbacks, so adding or removing an item also sets or
			// clears that item's Belrobex_Service reference.
			this._Belrobex_Extlanterminations = new Devart.Data.Linq.EntitySet<Belrobex_Extlantermination>(new Action<Belrobex_Extlantermination>(this.attach_Belrobex_Extlanterminations), new Action<Belrobex_Extlantermination>(this.detach_Belrobex_Extlanterminations));
			this._Belrobex_Lt_Connections_Services = new Devart.Data.Linq.EntitySet<Belrobex_Lt_Connections_Service>(new Action<Belrobex_Lt_Connections_Service>(this.attach_Belrobex_Lt_Connections_Services), new Action<Belrobex_Lt_Connections_Service>(this.detach_Belrobex_Lt_Connections_Services));
			this._Belrobex_Lt_Networkelements_Services = new Devart.Data.Linq.EntitySet<Belrobex_Lt_Networkelements_Service>(new Action<Belrobex_Lt_Networkelements_Service>(this.attach_Belrobex_Lt_Networkelements_Services), new Action<Belrobex_Lt_Networkelements_Service>(this.detach_Belrobex_Lt_Networkelements_Services));
			this._Belrobex_Lt_Reports_Links = new Devart.Data.Linq.EntitySet<Belrobex_Lt_Reports_Link>(new Action<Belrobex_Lt_Reports_Link>(this.attach_Belrobex_Lt_Reports_Links), new Action<Belrobex_Lt_Reports_Link>(this.detach_Belrobex_Lt_Reports_Links));
			this._Belrobex_Measurement_Linked_Elements = new Devart.Data.Linq.EntitySet<Belrobex_Measurement_Linked_Element>(new Action<Belrobex_Measurement_Linked_Element>(this.attach_Belrobex_Measurement_Linked_Elements), new Action<Belrobex_Measurement_Linked_Element>(this.detach_Belrobex_Measurement_Linked_Elements));
			this._Belrobex_Protocol_Property_Containers = new Devart.Data.Linq.EntitySet<Belrobex_Protocol_Property_Container>(new Action<Belrobex_Protocol_Property_Container>(this.attach_Belrobex_Protocol_Property_Containers), new Action<Belrobex_Protocol_Property_Container>(this.detach_Belrobex_Protocol_Property_Containers));
			this._Belrobex_Service_Bool_Properties = new Devart.Data.Linq.EntitySet<Belrobex_Service_Bool_Property>(new Action<Belrobex_Service_Bool_Property>(this.attach_Belrobex_Service_Bool_Properties), new Action<Belrobex_Service_Bool_Property>(this.detach_Belrobex_Service_Bool_Properties));
			this._Belrobex_Service_Integer_Properties = new Devart.Data.Linq.EntitySet<Belrobex_Service_Integer_Property>(new Action<Belrobex_Service_Integer_Property>(this.attach_Belrobex_Service_Integer_Properties), new Action<Belrobex_Service_Integer_Property>(this.detach_Belrobex_Service_Integer_Properties));
			this._Belrobex_Service_String_Properties = new Devart.Data.Linq.EntitySet<Belrobex_Service_String_Property>(new Action<Belrobex_Service_String_Property>(this.attach_Belrobex_Service_String_Properties), new Action<Belrobex_Service_String_Property>(this.detach_Belrobex_Service_String_Properties));
			// The default EntityRef holds no loaded or assigned type, which is what keeps
			// Lnk_Belrobex_Service_Types writable on a new object.
			this._Belrobex_Service_Type = default(Devart.Data.Linq.EntityRef<Belrobex_Service_Type>);
			this._Belrobex_Vlans = new Devart.Data.Linq.EntitySet<Belrobex_Vlan>(new Action<Belrobex_Vlan>(this.attach_Belrobex_Vlans), new Action<Belrobex_Vlan>(this.detach_Belrobex_Vlans));
		}
		
		/// <summary>
		/// Database-generated primary key: the insert leaves it to the database, and
		/// AutoSync.OnInsert copies the new value back afterwards, so a new unsaved service reads
		/// 0.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Service_Id", AutoSync=global::Devart.Data.Linq.Mapping.AutoSync.OnInsert, CanBeNull=false, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public int Service_Id
		{
			get
			{
				return this._Service_Id;
			}
			set
			{
				// An equal value returns without any event, so the row is not reported as edited.
				// Changing fires before the write and Changed after it, the order the change
				// tracker needs to see the old value first.
				if ((this._Service_Id != value))
				{
					this.SendPropertyChanging("Service_Id");
					this._Service_Id = value;
					this.SendPropertyChanged("Service_Id");
				}
			}
		}
		
		/// <summary>
		/// Kept as text rather than a date type. UpdateCheck.Never leaves it out of the concurrency
		/// check on update, as on every non-key column in this file.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Service_TimeStamp", DbType="VARCHAR(50) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public string Service_TimeStamp
		{
			get
			{
				return this._Service_TimeStamp;
			}
			set
			{
				// String != compares contents, so assigning an equal but distinct string instance
				// raises no events.
				if ((this._Service_TimeStamp != value))
				{
					this.SendPropertyChanging("Service_TimeStamp");
					this._Service_TimeStamp = value;
					this.SendPropertyChanged("Service_TimeStamp");
				}
			}
		}
		
		/// <summary>
		/// Name points the mapping at the lowercase column lnk_Belrobex_Service_Types while the
		/// property keeps its capitalised name.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Service_Types", Storage="_Lnk_Belrobex_Service_Types", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public int Lnk_Belrobex_Service_Types
		{
			get
			{
				return this._Lnk_Belrobex_Service_Types;
			}
			set
			{
				if ((this._Lnk_Belrobex_Service_Types != value))
				{
					// Once the type reference is loaded or assigned, the key can only change
					// through Belrobex_Service_Type. Writing the raw id here would let key and
					// object disagree, so it throws instead.
					if (this._Belrobex_Service_Type.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Service_Types");
					this._Lnk_Belrobex_Service_Types = value;
					this.SendPropertyChanged("Lnk_Belrobex_Service_Types");
				}
			}
		}
		
		/// <summary>
		/// Children join on their Lnk_Belrobex_Services equal to this Service_Id. Of the ten child
		/// sets, the reports links and the bool, integer and string property sets carry DeleteRule
		/// CASCADE; the rest carry NO ACTION.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Service_Belrobex_Extlantermination", Storage="_Belrobex_Extlanterminations", ThisKey="Service_Id", OtherKey="Lnk_Belrobex_Services", DeleteRule="NO ACTION")]
		public Devart.Data.Linq.EntitySet<Belrobex_Extlantermination> Belrobex_Extlanterminations
		{
			get
			{
				return this._Belrobex_Extlanterminations;
			}
			// Assign refills the existing set from value instead of swapping the instance, so the
			// attach and detach callbacks still run and each item's back-reference follows.
			set
			{
				this._Belrobex_Extlanterminations.Assign(value);
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Service_Belrobex_Lt_Connections_Service", Storage="_Belrobex_Lt_Connections_Services", ThisKey="Service_Id", OtherKey="Lnk_Belrobex_Services", DeleteRule="NO ACTION")]
		public Devart.Data.Linq.EntitySet<Belrobex_Lt_Connections_Service> Belrobex_Lt_Connections_Services
		{
			get
			{
				return this._Belrobex_Lt_Connections_Services;
			}
			set
			{
				this._Belrobex_Lt_Connections_Services.Assign(value);
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Service_Belrobex_Lt_Networkelements_Service", Storage="_Belrobex_Lt_Networkelements_Services", ThisKey="Service_Id", OtherKey="Lnk_Belrobex_Services", DeleteRule="NO ACTION")]
		public Devart.Data.Linq.EntitySet<Belrobex_Lt_Networkelements_Service> Belrobex_Lt_Networkelements_Services
		{
			get
			{
				return this._Belrobex_Lt_Networkelements_Services;
			}
			set
			{
				this._Belrobex_Lt_Networkelements_Services.Assign(value);
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Service_Belrobex_Lt_Reports_Link", Storage="_Belrobex_Lt_Reports_Links", ThisKey="Service_Id", OtherKey="Lnk_Belrobex_Services", DeleteRule="CASCADE")]
		public Devart.Data.Linq.EntitySet<Belrobex_Lt_Reports_Link> Belrobex_Lt_Reports_Links
		{
			get
			{
				return this._Belrobex_Lt_Reports_Links;
			}
			set
			{
				this._Belrobex_Lt_Reports_Links.Assign(value);
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Service_Belrobex_Measurement_Linked_Element", Storage="_Belrobex_Measurement_Linked_Elements", ThisKey="Service_Id", OtherKey="Lnk_Belrobex_Services", DeleteRule="NO ACTION")]
		public Devart.Data.Linq.EntitySet<Belrobex_Measurement_Linked_Element> Belrobex_Measurement_Linked_Elements
		{
			get
			{
				return this._Belrobex_Measurement_Linked_Elements;
			}
			set
			{
				this._Belrobex_Measurement_Linked_Elements.Assign(value);
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Service_Belrobex_Protocol_Property_Container", Storage="_Belrobex_Protocol_Property_Containers", ThisKey="Service_Id", OtherKey="Lnk_Belrobex_Services", DeleteRule="NO ACTION")]
		public Devart.Data.Linq.EntitySet<Belrobex_Protocol_Property_Container> Belrobex_Protocol_Property_Containers
		{
			get
			{
				return this._Belrobex_Protocol_Property_Containers;
			}
			set
			{
				this._Belrobex_Protocol_Property_Containers.Assign(value);
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Service_Belrobex_Service_Bool_Property", Storage="_Belrobex_Service_Bool_Properties", ThisKey="Service_Id", OtherKey="Lnk_Belrobex_Services", DeleteRule="CASCADE")]
		public Devart.Data.Linq.EntitySet<Belrobex_Service_Bool_Property> Belrobex_Service_Bool_Properties
		{
			get
			{
				return this._Belrobex_Service_Bool_Properties;
			}
			set
			{
				this._Belrobex_Service_Bool_Properties.Assign(value);
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Service_Belrobex_Service_Integer_Property", Storage="_Belrobex_Service_Integer_Properties", ThisKey="Service_Id", OtherKey="Lnk_Belrobex_Services", DeleteRule="CASCADE")]
		public Devart.Data.Linq.EntitySet<Belrobex_Service_Integer_Property> Belrobex_Service_Integer_Properties
		{
			get
			{
				return this._Belrobex_Service_Integer_Properties;
			}
			set
			{
				this._Belrobex_Service_Integer_Properties.Assign(value);
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Service_Belrobex_Service_String_Property", Storage="_Belrobex_Service_String_Properties", ThisKey="Service_Id", OtherKey="Lnk_Belrobex_Services", DeleteRule="CASCADE")]
		public Devart.Data.Linq.EntitySet<Belrobex_Service_String_Property> Belrobex_Service_String_Properties
		{
			get
			{
				return this._Belrobex_Service_String_Properties;
			}
			set
			{
				this._Belrobex_Service_String_Properties.Assign(value);
			}
		}
		
		/// <summary>
		/// IsForeignKey marks this side as holding the key: Lnk_Belrobex_Service_Types here must
		/// match Service_Type_Id on the type row.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Service_Type_Belrobex_Service", Storage="_Belrobex_Service_Type", ThisKey="Lnk_Belrobex_Service_Types", OtherKey="Service_Type_Id", IsForeignKey=true)]
		public Belrobex_Service_Type Belrobex_Service_Type
		{
			get
			{
				return this._Belrobex_Service_Type.Entity;
			}
			set
			{
				Belrobex_Service_Type previousValue = this._Belrobex_Service_Type.Entity;
				// Also runs when the same object is assigned again while nothing is loaded or
				// assigned yet, so the first assignment always stores the reference and sets the
				// flag.
				if (((previousValue != value) 
							|| (this._Belrobex_Service_Type.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Service_Type");
					// Unlinks from the old type first, in both the stored reference and that
					// type's Belrobex_Services set, before linking the new one, so the service
					// never sits in two types' sets.
					if ((previousValue != null))
					{
						this._Belrobex_Service_Type.Entity = null;
						previousValue.Belrobex_Services.Remove(this);
					}
					this._Belrobex_Service_Type.Entity = value;
					if ((value != null))
					{
						// Written to the field, not the property, because the property would now
						// throw with a reference stored. For example, a type with Service_Type_Id
						// 7 leaves this key at 7.
						this._Lnk_Belrobex_Service_Types = value.Service_Type_Id;
						value.Belrobex_Services.Add(this);
					}
					else
					{
						// A null type resets the NOT NULL key to 0 rather than leaving the old id
						// behind.
						this._Lnk_Belrobex_Service_Types = default(int);
					}
					this.SendPropertyChanged("Belrobex_Service_Type");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Service_Belrobex_Vlan", Storage="_Belrobex_Vlans", ThisKey="Service_Id", OtherKey="Lnk_Belrobex_Services", DeleteRule="NO ACTION")]
		public Devart.Data.Linq.EntitySet<Belrobex_Vlan> Belrobex_Vlans
		{
			get
			{
				return this._Belrobex_Vlans;
			}
			set
			{
				this._Belrobex_Vlans.Assign(value);
			}
		}
		
		/// <summary>
		/// With no subscriber on these events, the Send helpers below return without raising
		/// anything.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raises the shared empty-name args, reporting a change without naming a property; the
		/// setters and callbacks here always pass a name instead.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A new args object is made per call to carry the name, and nothing is raised when no
		/// handler is attached.
		/// </summary>
		protected virtual void SendPropertyChanging(String propertyName)
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Called after the field is written, so handlers read the new value.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Raises Changing under the set's name on this service, then assigns the child's
		/// Belrobex_Service. That setter writes the child's key and links it here. This side raises
		/// no Changed event.
		/// </summary>
		private void attach_Belrobex_Extlanterminations(Belrobex_Extlantermination entity)
		{
			this.SendPropertyChanging("Belrobex_Extlanterminations");
			entity.Belrobex_Service = this;
		}
		
		/// <summary>
		/// Runs on removal. Clearing the item's reference also resets its key; for a Belrobex_Vlan
		/// that key is nullable and becomes null.
		/// </summary>
		private void detach_Belrobex_Extlanterminations(Belrobex_Extlantermination entity)
		{
			this.SendPropertyChanging("Belrobex_Extlanterminations");
			entity.Belrobex_Service = null;
		}
		
		/// <summary>
		/// The remaining attach/detach pairs repeat these two steps for their own child type and
		/// set name.
		/// </summary>
		private void attach_Belrobex_Lt_Connections_Services(Belrobex_Lt_Connections_Service entity)
		{
			this.SendPropertyChanging("Belrobex_Lt_Connections_Services");
			entity.Belrobex_Service = this;
		}
		
		private void detach_Belrobex_Lt_Connections_Services(Belrobex_Lt_Connections_Service entity)
		{
			this.SendPropertyChanging("Belrobex_Lt_Connections_Services");
			entity.Belrobex_Service = null;
		}
		
		private void attach_Belrobex_Lt_Networkelements_Services(Belrobex_Lt_Networkelements_Service entity)
		{
			this.SendPropertyChanging("Belrobex_Lt_Networkelements_Services");
			entity.Belrobex_Service = this;
		}
		
		private void detach_Belrobex_Lt_Networkelements_Services(Belrobex_Lt_Networkelements_Service entity)
		{
			this.SendPropertyChanging("Belrobex_Lt_Networkelements_Services");
			entity.Belrobex_Service = null;
		}
		
		private void attach_Belrobex_Lt_Reports_Links(Belrobex_Lt_Reports_Link entity)
		{
			this.SendPropertyChanging("Belrobex_Lt_Reports_Links");
			entity.Belrobex_Service = this;
		}
		
		private void detach_Belrobex_Lt_Reports_Links(Belrobex_Lt_Reports_Link entity)
		{
			this.SendPropertyChanging("Belrobex_Lt_Reports_Links");
			entity.Belrobex_Service = null;
		}
		
		private void attach_Belrobex_Measurement_Linked_Elements(Belrobex_Measurement_Linked_Element entity)
		{
			this.SendPropertyChanging("Belrobex_Measurement_Linked_Elements");
			entity.Belrobex_Service = this;
		}
		
		private void detach_Belrobex_Measurement_Linked_Elements(Belrobex_Measurement_Linked_Element entity)
		{
			this.SendPropertyChanging("Belrobex_Measurement_Linked_Elements");
			entity.Belrobex_Service = null;
		}
		
		private void attach_Belrobex_Protocol_Property_Containers(Belrobex_Protocol_Property_Container entity)
		{
			this.SendPropertyChanging("Belrobex_Protocol_Property_Containers");
			entity.Belrobex_Service = this;
		}
		
		private void detach_Belrobex_Protocol_Property_Containers(Belrobex_Protocol_Property_Container entity)
		{
			this.SendPropertyChanging("Belrobex_Protocol_Property_Containers");
			entity.Belrobex_Service = null;
		}
		
		private void attach_Belrobex_Service_Bool_Properties(Belrobex_Service_Bool_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Service_Bool_Properties");
			entity.Belrobex_Service = this;
		}
		
		private void detach_Belrobex_Service_Bool_Properties(Belrobex_Service_Bool_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Service_Bool_Properties");
			entity.Belrobex_Service = null;
		}
		
		private void attach_Belrobex_Service_Integer_Properties(Belrobex_Service_Integer_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Service_Integer_Properties");
			entity.Belrobex_Service = this;
		}
		
		private void detach_Belrobex_Service_Integer_Properties(Belrobex_Service_Integer_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Service_Integer_Properties");
			entity.Belrobex_Service = null;
		}
		
		private void attach_Belrobex_Service_String_Properties(Belrobex_Service_String_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Service_String_Properties");
			entity.Belrobex_Service = this;
		}
		
		private void detach_Belrobex_Service_String_Properties(Belrobex_Service_String_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Service_String_Properties");
			entity.Belrobex_Service = null;
		}
		
		/// <summary>
		/// Traced for a VLAN added to service 12's set: this runs, and the VLAN's setter unlinks
		/// any earlier service, stores service 12, copies 12 into Lnk_Belrobex_Services and calls
		/// Add on this same set again.
		/// </summary>
		private void attach_Belrobex_Vlans(Belrobex_Vlan entity)
		{
			this.SendPropertyChanging("Belrobex_Vlans");
			entity.Belrobex_Service = this;
		}
		
		/// <summary>
		/// On removal from service 12, the VLAN's setter clears its reference and then calls Remove
		/// on this set again before its events finish.
		/// </summary>
		private void detach_Belrobex_Vlans(Belrobex_Vlan entity)
		{
			this.SendPropertyChanging("Belrobex_Vlans");
			entity.Belrobex_Service = null;
		}
	}

	/// <summary>
	/// A row of belrobex_vlans. Each VLAN must reference a network element (NOT NULL key) and may
	/// reference a service (nullable key).
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_vlans")]
	public class Belrobex_Vlan : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Each entity class keeps its own static copy of these args; nothing is shared between
		/// classes.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Vlan_Id;
		
		/// <summary>
		/// Vlan_Vid, Vlan_Iftable_Row and Vlan_IfMPLStable_Row back plain NOT NULL int columns. No
		/// range check is made, and a new VLAN holds 0 in each until set.
		/// </summary>
		private int _Vlan_Vid;
		
		private int _Vlan_Iftable_Row;
		
		private int _Vlan_IfMPLStable_Row;
		
		private int _Lnk_Belrobex_NetworkElements;
		
		/// <summary>
		/// Null, not 0, is the no-service value. The setter's != is the lifted comparison, so null
		/// to null is no change while null to 5 is one.
		/// </summary>
		private System.Nullable<int> _Lnk_Belrobex_Services;
		
		/// <summary>
		/// These two references gate their key setters through HasLoadedOrAssignedValue, each
		/// independently of the other.
		/// </summary>
		private Devart.Data.Linq.EntityRef<Belrobex_Networkelement> _Belrobex_Networkelement;
		
		private Devart.Data.Linq.EntityRef<Belrobex_Service> _Belrobex_Service;
		
		/// <summary>
		/// A new VLAN starts unlinked on both sides; assigning either reference adds it to that
		/// parent's Belrobex_Vlans set.
		/// </summary>
		public Belrobex_Vlan()
		{
			this._Belrobex_Networkelement = default(Devart.Data.Linq.EntityRef<Belrobex_Networkelement>);
			this._Belrobex_Service = default(Devart.Data.Linq.EntityRef<Belrobex_Service>);
		}
		
		/// <summary>
		/// Generated by the database and copied back on insert, as with Service_Id.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Vlan_Id", AutoSync=global::Devart.Data.Linq.Mapping.AutoSync.OnInsert, CanBeNull=false, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public int Vlan_Id
		{
			get
			{
				return this._Vlan_Id;
			}
			set
			{
				if ((this._Vlan_Id != value))
				{
					this.SendPropertyChanging("Vlan_Id");
					this._Vlan_Id = value;
					this.SendPropertyChanged("Vlan_Id");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Vlan_Vid", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public int Vlan_Vid
		{
			get
			{
				return this._Vlan_Vid;
			}
			set
			{
				if ((this._Vlan_Vid != value))
				{
					this.SendPropertyChanging("Vlan_Vid");
					this._Vlan_Vid = value;
					this.SendPropertyChanged("Vlan_Vid");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Vlan_Iftable_Row", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public int Vlan_Iftable_Row
		{
			get
			{
				return this._Vlan_Iftable_Row;
			}
			set
			{
				if ((this._Vlan_Iftable_Row != value))
				{
					this.SendPropertyChanging("Vlan_Iftable_Row");
					this._Vlan_Iftable_Row = value;
					this.SendPropertyChanged("Vlan_Iftable_Row");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Vlan_IfMPLStable_Row", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public int Vlan_IfMPLStable_Row
		{
			get
			{
				return this._Vlan_IfMPLStable_Row;
			}
			set
			{
				if ((this._Vlan_IfMPLStable_Row != value))
				{
					this.SendPropertyChanging("Vlan_IfMPLStable_Row");
					this._Vlan_IfMPLStable_Row = value;
					this.SendPropertyChanged("Vlan_IfMPLStable_Row");
				}
			}
		}
		
		/// <summary>
		/// NOT NULL foreign key to the network element, mapped to the lowercase column
		/// lnk_Belrobex_NetworkElements.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_NetworkElements", Storage="_Lnk_Belrobex_NetworkElements", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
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
					// Same guard as the service key: after the network element reference is loaded
					// or assigned, change it through Belrobex_Networkelement.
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
					// After the service reference is loaded or assigned, writing the id directly
					// throws; assign Belrobex_Service instead.
					if (this._Belrobex_Service.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Services");
					this._Lnk_Belrobex_Services = value;
					this.SendPropertyChanged("Lnk_Belrobex_Services");
				}
			}
		}
		
		/// <summary>
		/// Lnk_Belrobex_NetworkElements matches NetworkElement_Id on the parent, and the setter
		/// below relies on that parent exposing a Belrobex_Vlans set.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Vlan", Storage="_Belrobex_Networkelement", ThisKey="Lnk_Belrobex_NetworkElements", OtherKey="NetworkElement_Id", IsForeignKey=true)]
		public Belrobex_Networkelement Belrobex_Networkelement
		{
			get
			{
				return this._Belrobex_Networkelement.Entity;
			}
			set
			{
				Belrobex_Networkelement previousValue = this._Belrobex_Networkelement.Entity;
				// Cleared before Remove and set before Add, as in Belrobex_Service below, so a
				// callback re-entering this setter finds the value already in place.
				if (((previousValue != value) 
							|| (this._Belrobex_Networkelement.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Networkelement");
					if ((previousValue != null))
					{
						this._Belrobex_Networkelement.Entity = null;
						previousValue.Belrobex_Vlans.Remove(this);
					}
					this._Belrobex_Networkelement.Entity = value;
					if ((value != null))
					{
						// A direct field write, since the key property would throw once Entity is
						// set. For example, network element 3 gives key 3.
						this._Lnk_Belrobex_NetworkElements = value.NetworkElement_Id;
						value.Belrobex_Vlans.Add(this);
					}
					else
					{
						// Clearing the network element sets the NOT NULL key to 0, not null.
						this._Lnk_Belrobex_NetworkElements = default(int);
					}
					this.SendPropertyChanged("Belrobex_Networkelement");
				}
			}
		}
		
		/// <summary>
		/// Optional end of the relation: Lnk_Belrobex_Services joins Service_Id. The association
		/// name equals that on Belrobex_Service.Belrobex_Vlans, which pairs the two ends.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Service_Belrobex_Vlan", Storage="_Belrobex_Service", ThisKey="Lnk_Belrobex_Services", OtherKey="Service_Id", IsForeignKey=true)]
		public Belrobex_Service Belrobex_Service
		{
			get
			{
				return this._Belrobex_Service.Entity;
			}
			set
			{
				// Clearing the stored service before calling Remove matters.
				// Belrobex_Service.detach_Belrobex_Vlans sets this property to null again, and
				// that nested call finds null already stored with a value assigned, so it returns
				// without raising events or touching collections.
				Belrobex_Service previousValue = this._Belrobex_Service.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Service.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Service");
					if ((previousValue != null))
					{
						this._Belrobex_Service.Entity = null;
						previousValue.Belrobex_Vlans.Remove(this);
					}
					this._Belrobex_Service.Entity = value;
					if ((value != null))
					{
						// Copies Service_Id as it is now; for a service not yet inserted, that is
						// still 0.
						this._Lnk_Belrobex_Services = value.Service_Id;
						value.Belrobex_Vlans.Add(this);
					}
					else
					{
						// No service means a null key, matching the nullable column.
						this._Lnk_Belrobex_Services = default(Nullable<int>);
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
		
		protected virtual void SendPropertyChanging(String propertyName)
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// The same raise helpers as in Belrobex_Service; each class carries its own copy.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	/// <summary>
	/// Row of userlog: a generated 64-bit id plus time and text columns, with no links to other
	/// tables.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="userlog")]
	public class Userlog : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _LogId;
		
		/// <summary>
		/// The time is held as text in a VARCHAR(50) NOT NULL column, and nothing here checks its
		/// format.
		/// </summary>
		private string _LogTime;
		
		private string _LogText;
		
		public Userlog()
		{
		}
		
		/// <summary>
		/// BIGINT key, hence long rather than int. It is generated and copied back on insert like
		/// the other ids, so a new entry reads 0 until saved.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_LogId", AutoSync=global::Devart.Data.Linq.Mapping.AutoSync.OnInsert, CanBeNull=false, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public long LogId
		{
			get
			{
				return this._LogId;
			}
			set
			{
				if ((this._LogId != value))
				{
					this.SendPropertyChanging("LogId");
					this._LogId = value;
					this.SendPropertyChanged("LogId");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_LogTime", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public string LogTime
		{
			get
			{
				return this._LogTime;
			}
			set
			{
				if ((this._LogTime != value))
				{
					this.SendPropertyChanging("LogTime");
					this._LogTime = value;
					this.SendPropertyChanged("LogTime");
				}
			}
		}
		
		/// <summary>
		/// LONGTEXT holds long log text, and UpdateCheck.Never keeps this large column out of
		/// update comparisons.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_LogText", CanBeNull=false, DbType="LONGTEXT NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public string LogText
		{
			get
			{
				return this._LogText;
			}
			set
			{
				if ((this._LogText != value))
				{
					this.SendPropertyChanging("LogText");
					this._LogText = value;
					this.SendPropertyChanged("LogText");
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
		
		/// <summary>
		/// Raised after the field changes, pairing with the Changing raised before it in each
		/// setter.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
