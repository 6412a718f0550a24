/*
 * Maps three database tables onto objects that Devart's LINQ layer can track and save: components,
 * and the yes/no and numeric properties that belong to connections. Each column property keeps its
 * value in a private field and raises PropertyChanging before the store and PropertyChanged after
 * it, which is how the change tracker learns what to update. A relation is kept consistent from
 * both ends. A reference setter copies the parent's key into the raw key field and moves this
 * object between the parents' collections. The component's collections call attach and detach
 * handlers that set each child's back reference.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using Devart.Data.Linq;
using Devart.Data.Linq.Mapping;


namespace BELROBEX.ConfigurationDatabaseAccess
{
	/// <summary>
	/// Auto generated entity class for Table "Belrobex_Components".
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_components")]
	public class Belrobex_Component : INotifyPropertyChanging, INotifyPropertyChanged {

		/// <summary>
		/// Field values mirror one row of belrobex_components. Every mapped setter raises
		/// PropertyChanging before the store and PropertyChanged after it, and only when the value
		/// really differs, so change tracking sees just real edits. The shared empty-name args
		/// object is reused, so no new args object is made per call.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);

		private int _Comp_Id;

		private string _Comp_Name;

		private int _Comp_WCF_Port;

		private string _Comp_WCF_ClientEndPointName;

		private bool _Comp_CanBeRevived;

		private string _Comp_StartupArgs;

		private bool _Comp_CriticalProcess;

		/// <summary>
		/// Raw key of the component type. The Belrobex_Component_Type setter keeps it equal to that
		/// type's Component_Type_Id and resets it to 0 when the reference is cleared.
		/// </summary>
		private int _Lnk_Belrobex_Comp_Types;

		/// <summary>
		/// Raw key of the owning daemon. The Belrobex_Daemon setter keeps it equal to Daemon_Id in
		/// the same way.
		/// </summary>
		private int _Lnk_Belrobex_Daemons;

		/// <summary>
		/// Holds the setting rows whose Lnk_Belrobex_Components equals this Comp_Id. The
		/// constructor creates it with attach and detach callbacks. The other four EntitySet fields
		/// work the same way.
		/// </summary>
		private EntitySet<Belrobex_Component_Setting> _Belrobex_Component_Settings;

		/// <summary>
		/// Single parent reference. It starts as default, with no loaded or assigned value, so the
		/// raw key can still be set directly until the reference is loaded or assigned.
		/// </summary>
		private EntityRef<Belrobex_Component_Type> _Belrobex_Component_Type;

		private EntityRef<Belrobex_Daemon> _Belrobex_Daemon;

		private EntitySet<Belrobex_Group> _Belrobex_Groups;

		private EntitySet<Belrobex_Link> _Belrobex_Links;

		private EntitySet<Belrobex_Networkelement> _Belrobex_Networkelements;

		private EntitySet<Belrobex_Scheduleaction> _Belrobex_Scheduleactions;

		/// <summary>
		/// Each collection gets a callback pair. Adding a child to a collection points that child's
		/// Belrobex_Component at this object, and removing it sets that reference to null, so code
		/// can build relations through either end.
		/// </summary>
		public Belrobex_Component() {
			this._Belrobex_Component_Settings = new EntitySet<Belrobex_Component_Setting>(new Action<Belrobex_Component_Setting>(this.attach_Belrobex_Component_Settings), new Action<Belrobex_Component_Setting>(this.detach_Belrobex_Component_Settings));
			this._Belrobex_Component_Type = default(EntityRef<Belrobex_Component_Type>);
			this._Belrobex_Daemon = default(EntityRef<Belrobex_Daemon>);
			this._Belrobex_Groups = new EntitySet<Belrobex_Group>(new Action<Belrobex_Group>(this.attach_Belrobex_Groups), new Action<Belrobex_Group>(this.detach_Belrobex_Groups));
			this._Belrobex_Links = new EntitySet<Belrobex_Link>(new Action<Belrobex_Link>(this.attach_Belrobex_Links), new Action<Belrobex_Link>(this.detach_Belrobex_Links));
			this._Belrobex_Networkelements = new EntitySet<Belrobex_Networkelement>(new Action<Belrobex_Networkelement>(this.attach_Belrobex_Networkelements), new Action<Belrobex_Networkelement>(this.detach_Belrobex_Networkelements));
			this._Belrobex_Scheduleactions = new EntitySet<Belrobex_Scheduleaction>(new Action<Belrobex_Scheduleaction>(this.attach_Belrobex_Scheduleactions), new Action<Belrobex_Scheduleaction>(this.detach_Belrobex_Scheduleactions));
		}
		/// <summary>
		/// The database generates the key on insert. AutoSync.Always reads the value back into
		/// _Comp_Id, so a new object keeps 0, or whatever was set, until it is submitted.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Comp_Id", AutoSync=global::Devart.Data.Linq.Mapping.AutoSync.Always, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true, CanBeNull=false)]
		public int Comp_Id {
			get {
				return this._Comp_Id;
			}
			set {
				// C# string and int comparison here is by value. Assigning the current value
				// raises no events and leaves the object unchanged for tracking.
				if ((this._Comp_Id != value)) {
					this.SendPropertyChanging("Comp_Id");
					this._Comp_Id = value;
					this.SendPropertyChanged("Comp_Id");
				}
			}
		}
		/// <summary>
		/// UpdateCheck.Never leaves this column out of the optimistic concurrency comparison when
		/// an update is sent. Every non-key column in this file is mapped the same way.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Comp_Name", DbType="LONGTEXT NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public string Comp_Name {
			get {
				return this._Comp_Name;
			}
			set {
				if ((this._Comp_Name != value)) {
					this.SendPropertyChanging("Comp_Name");
					this._Comp_Name = value;
					this.SendPropertyChanged("Comp_Name");
				}
			}
		}
		/// <summary>
		/// NOT NULL INT column; the setter accepts any int and does no range check on the port.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Comp_WCF_Port", DbType="INT(11) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public int Comp_WCF_Port {
			get {
				return this._Comp_WCF_Port;
			}
			set {
				if ((this._Comp_WCF_Port != value)) {
					this.SendPropertyChanging("Comp_WCF_Port");
					this._Comp_WCF_Port = value;
					this.SendPropertyChanged("Comp_WCF_Port");
				}
			}
		}
		/// <summary>
		/// The mapping declares at most 50 characters and NOT NULL. The setter checks neither the
		/// length nor null, so those rules are met only when the row is written.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Comp_WCF_ClientEndPointName", DbType="VARCHAR(50) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public string Comp_WCF_ClientEndPointName {
			get {
				return this._Comp_WCF_ClientEndPointName;
			}
			set {
				if ((this._Comp_WCF_ClientEndPointName != value)) {
					this.SendPropertyChanging("Comp_WCF_ClientEndPointName");
					this._Comp_WCF_ClientEndPointName = value;
					this.SendPropertyChanged("Comp_WCF_ClientEndPointName");
				}
			}
		}
		/// <summary>
		/// TINYINT(1) is exposed as bool. The same mapping is used for Comp_CriticalProcess.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Comp_CanBeRevived", DbType="TINYINT(1) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public bool Comp_CanBeRevived {
			get {
				return this._Comp_CanBeRevived;
			}
			set {
				if ((this._Comp_CanBeRevived != value)) {
					this.SendPropertyChanging("Comp_CanBeRevived");
					this._Comp_CanBeRevived = value;
					this.SendPropertyChanged("Comp_CanBeRevived");
				}
			}
		}
		/// <summary>
		/// This is the one component column without CanBeNull=false, so null is an allowed value
		/// and is stored as SQL NULL.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Comp_StartupArgs", DbType="VARCHAR(50) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public string Comp_StartupArgs {
			get {
				return this._Comp_StartupArgs;
			}
			set {
				if ((this._Comp_StartupArgs != value)) {
					this.SendPropertyChanging("Comp_StartupArgs");
					this._Comp_StartupArgs = value;
					this.SendPropertyChanged("Comp_StartupArgs");
				}
			}
		}
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Comp_CriticalProcess", DbType="TINYINT(1) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public bool Comp_CriticalProcess {
			get {
				return this._Comp_CriticalProcess;
			}
			set {
				if ((this._Comp_CriticalProcess != value)) {
					this.SendPropertyChanging("Comp_CriticalProcess");
					this._Comp_CriticalProcess = value;
					this.SendPropertyChanged("Comp_CriticalProcess");
				}
			}
		}
		/// <summary>
		/// Name maps the property to the lowercase column lnk_Belrobex_Comp_Types. Reads and writes
		/// go through Storage, the private field.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Comp_Types", Storage="_Lnk_Belrobex_Comp_Types", DbType="INT(11) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public int Lnk_Belrobex_Comp_Types {
			get {
				return this._Lnk_Belrobex_Comp_Types;
			}
			set {
				if ((this._Lnk_Belrobex_Comp_Types != value)) {
					// Once the Belrobex_Component_Type reference is loaded or assigned, the raw
					// key cannot change on its own, because it would then disagree with the
					// referenced object. Change the relation through the Belrobex_Component_Type
					// property instead, which also updates this key.
					if (this._Belrobex_Component_Type.HasLoadedOrAssignedValue) {
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Comp_Types");
					this._Lnk_Belrobex_Comp_Types = value;
					this.SendPropertyChanged("Lnk_Belrobex_Comp_Types");
				}
			}
		}
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Daemons", Storage="_Lnk_Belrobex_Daemons", DbType="INT(11) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public int Lnk_Belrobex_Daemons {
			get {
				return this._Lnk_Belrobex_Daemons;
			}
			set {
				if ((this._Lnk_Belrobex_Daemons != value)) {
					// Same rule as the type key: when the Belrobex_Daemon reference is loaded or
					// assigned, change the relation through the Belrobex_Daemon property.
					if (this._Belrobex_Daemon.HasLoadedOrAssignedValue) {
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Daemons");
					this._Lnk_Belrobex_Daemons = value;
					this.SendPropertyChanged("Lnk_Belrobex_Daemons");
				}
			}
		}
		/// <summary>
		/// The children are the settings whose Lnk_Belrobex_Components matches Comp_Id. The CASCADE
		/// delete rule is recorded for this association, and for links and schedule actions.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Component_Belrobex_Component_Setting", Storage="_Belrobex_Component_Settings", ThisKey="Comp_Id", OtherKey="Lnk_Belrobex_Components", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Component_Setting> Belrobex_Component_Settings {
			get {
				return this._Belrobex_Component_Settings;
			}
			set {
				// Assign replaces the contents of the existing set and does not swap the set
				// object. The attach and detach callbacks set up in the constructor therefore stay
				// in force for the items added or removed.
				this._Belrobex_Component_Settings.Assign(value);
			}
		}
		/// <summary>
		/// IsForeignKey marks this side as the holder of the key: Lnk_Belrobex_Comp_Types points at
		/// the type's Component_Type_Id.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Component_Type_Belrobex_Component", Storage="_Belrobex_Component_Type", ThisKey="Lnk_Belrobex_Comp_Types", OtherKey="Component_Type_Id", IsForeignKey=true)]
		public Belrobex_Component_Type Belrobex_Component_Type {
			get {
				return this._Belrobex_Component_Type.Entity;
			}
			set {
				Belrobex_Component_Type previousValue = this._Belrobex_Component_Type.Entity;
				// The body also runs when the value is unchanged but nothing was loaded or
				// assigned yet. Even assigning null then marks the reference as assigned, and
				// after that a direct change of the raw key throws.
				if (((previousValue != value) 
							|| (this._Belrobex_Component_Type.HasLoadedOrAssignedValue == false))) {
					this.SendPropertyChanging("Belrobex_Component_Type");
					if ((previousValue != null)) {
						// The reference is cleared before the Remove. If the old parent's
						// collection calls back into this setter, that nested call finds null on
						// both sides with an assigned value and returns without doing anything, so
						// the two setters do not recurse.
						this._Belrobex_Component_Type.Entity = null;
						previousValue.Belrobex_Components.Remove(this);
					}
					this._Belrobex_Component_Type.Entity = value;
					if ((value != null)) {
						// The key is written to the field, not through Lnk_Belrobex_Comp_Types,
						// because that property would throw once the reference holds a value. For
						// example, assigning a type whose Component_Type_Id is 7 sets the key to
						// 7.
						this._Lnk_Belrobex_Comp_Types = value.Component_Type_Id;
						// If Add calls back into this setter, the nested call sees the same object
						// already assigned and stops.
						value.Belrobex_Components.Add(this);
					}
					else {
						// Clearing the reference sets the key to 0. The NOT NULL column then gets
						// 0 unless a new reference or key is set before saving.
						this._Lnk_Belrobex_Comp_Types = default(int);
					}
					this.SendPropertyChanged("Belrobex_Component_Type");
				}
			}
		}
		/// <summary>
		/// Same two-way pattern as the type reference, with Lnk_Belrobex_Daemons following the
		/// daemon's Daemon_Id.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Daemon_Belrobex_Component", Storage="_Belrobex_Daemon", ThisKey="Lnk_Belrobex_Daemons", OtherKey="Daemon_Id", IsForeignKey=true)]
		public Belrobex_Daemon Belrobex_Daemon {
			get {
				return this._Belrobex_Daemon.Entity;
			}
			set {
				// Same steps as the type setter: clear the reference, leave the old daemon's
				// collection, assign, copy the key or reset it to 0, then join the new daemon's
				// collection.
				Belrobex_Daemon previousValue = this._Belrobex_Daemon.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Daemon.HasLoadedOrAssignedValue == false))) {
					this.SendPropertyChanging("Belrobex_Daemon");
					if ((previousValue != null)) {
						this._Belrobex_Daemon.Entity = null;
						previousValue.Belrobex_Components.Remove(this);
					}
					this._Belrobex_Daemon.Entity = value;
					if ((value != null)) {
						this._Lnk_Belrobex_Daemons = value.Daemon_Id;
						value.Belrobex_Components.Add(this);
					}
					else {
						this._Lnk_Belrobex_Daemons = default(int);
					}
					this.SendPropertyChanged("Belrobex_Daemon");
				}
			}
		}
		/// <summary>
		/// Groups use the NO ACTION delete rule, unlike settings, links and schedule actions, which
		/// use CASCADE.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Component_Belrobex_Group", Storage="_Belrobex_Groups", ThisKey="Comp_Id", OtherKey="Lnk_Belrobex_Components", DeleteRule="NO ACTION")]
		public EntitySet<Belrobex_Group> Belrobex_Groups {
			get {
				return this._Belrobex_Groups;
			}
			set {
				// Same Assign behaviour as the settings collection; the callbacks of the existing
				// set handle every item added or removed.
				this._Belrobex_Groups.Assign(value);
			}
		}
		/// <summary>
		/// Link rows keyed by Lnk_Belrobex_Components against Comp_Id, with the CASCADE delete
		/// rule.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Component_Belrobex_Link", Storage="_Belrobex_Links", ThisKey="Comp_Id", OtherKey="Lnk_Belrobex_Components", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Link> Belrobex_Links {
			get {
				return this._Belrobex_Links;
			}
			set {
				this._Belrobex_Links.Assign(value);
			}
		}
		/// <summary>
		/// Network elements keyed by Lnk_Belrobex_Components against Comp_Id, with the NO ACTION
		/// delete rule.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Component_Belrobex_Networkelement", Storage="_Belrobex_Networkelements", ThisKey="Comp_Id", OtherKey="Lnk_Belrobex_Components", DeleteRule="NO ACTION")]
		public EntitySet<Belrobex_Networkelement> Belrobex_Networkelements {
			get {
				return this._Belrobex_Networkelements;
			}
			set {
				this._Belrobex_Networkelements.Assign(value);
			}
		}
		/// <summary>
		/// Schedule actions keyed by Lnk_Belrobex_Components against Comp_Id, with the CASCADE
		/// delete rule.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Component_Belrobex_Scheduleaction", Storage="_Belrobex_Scheduleactions", ThisKey="Comp_Id", OtherKey="Lnk_Belrobex_Components", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Scheduleaction> Belrobex_Scheduleactions {
			get {
				return this._Belrobex_Scheduleactions;
			}
			set {
				this._Belrobex_Scheduleactions.Assign(value);
			}
		}

		/// <summary>
		/// Raised by the column setters, the reference setters and the attach and detach handlers,
		/// before any field changes.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;

		/// <summary>
		/// Raised after a column or reference change is stored. The attach and detach handlers do
		/// not raise it.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// This overload passes the shared args object, whose property name is empty. By the
		/// INotifyPropertyChanging convention an empty name stands for the object as a whole rather
		/// than one member.
		/// </summary>
		protected virtual void SendPropertyChanging() {
			// The handler is copied to a local first, so an unsubscribe between the null check and
			// the call cannot cause a call on null.
			PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null)) {
				handler(this, emptyChangingEventArgs);
			}
		}

		/// <summary>
		/// Makes a new args object on each call, carrying the changed property's name.
		/// </summary>
		protected virtual void SendPropertyChanging(string propertyName) {
			PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null)) {
				handler(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Only a named overload exists for the after-change event. It uses the same local copy
		/// before the null check.
		/// </summary>
		protected virtual void SendPropertyChanged(string propertyName) {
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if ((handler != null)) {
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Called by the settings EntitySet when an entity is added. It announces the collection
		/// change, then sets the child's back reference so the child's key and reference follow
		/// this component.
		/// </summary>
		private void attach_Belrobex_Component_Settings(Belrobex_Component_Setting entity) {
			this.SendPropertyChanging("Belrobex_Component_Settings");
			entity.Belrobex_Component = this;
		}

		/// <summary>
		/// Called when a setting leaves the collection. Setting the child's reference to null lets
		/// the child's own setter clear its link to this component.
		/// </summary>
		private void detach_Belrobex_Component_Settings(Belrobex_Component_Setting entity) {
			this.SendPropertyChanging("Belrobex_Component_Settings");
			entity.Belrobex_Component = null;
		}

		/// <summary>
		/// Group counterpart of the settings attach handler: it announces the change and points the
		/// group at this component.
		/// </summary>
		private void attach_Belrobex_Groups(Belrobex_Group entity) {
			this.SendPropertyChanging("Belrobex_Groups");
			entity.Belrobex_Component = this;
		}

		/// <summary>
		/// Sets the removed group's reference to null after announcing the collection change.
		/// </summary>
		private void detach_Belrobex_Groups(Belrobex_Group entity) {
			this.SendPropertyChanging("Belrobex_Groups");
			entity.Belrobex_Component = null;
		}

		/// <summary>
		/// Link counterpart: it announces the change and points the link at this component.
		/// </summary>
		private void attach_Belrobex_Links(Belrobex_Link entity) {
			this.SendPropertyChanging("Belrobex_Links");
			entity.Belrobex_Component = this;
		}

		/// <summary>
		/// Sets the removed link's reference to null after announcing the collection change.
		/// </summary>
		private void detach_Belrobex_Links(Belrobex_Link entity) {
			this.SendPropertyChanging("Belrobex_Links");
			entity.Belrobex_Component = null;
		}

		/// <summary>
		/// Network element counterpart: it announces the change and points the element at this
		/// component.
		/// </summary>
		private void attach_Belrobex_Networkelements(Belrobex_Networkelement entity) {
			this.SendPropertyChanging("Belrobex_Networkelements");
			entity.Belrobex_Component = this;
		}

		/// <summary>
		/// Sets the removed network element's reference to null after announcing the collection
		/// change.
		/// </summary>
		private void detach_Belrobex_Networkelements(Belrobex_Networkelement entity) {
			this.SendPropertyChanging("Belrobex_Networkelements");
			entity.Belrobex_Component = null;
		}

		/// <summary>
		/// Schedule action counterpart: it announces the change and points the action at this
		/// component.
		/// </summary>
		private void attach_Belrobex_Scheduleactions(Belrobex_Scheduleaction entity) {
			this.SendPropertyChanging("Belrobex_Scheduleactions");
			entity.Belrobex_Component = this;
		}

		/// <summary>
		/// Sets the removed schedule action's reference to null after announcing the collection
		/// change.
		/// </summary>
		private void detach_Belrobex_Scheduleactions(Belrobex_Scheduleaction entity) {
			this.SendPropertyChanging("Belrobex_Scheduleactions");
			entity.Belrobex_Component = null;
		}
	}

	/// <summary>
	/// Auto generated entity class for Table "Belrobex_Connection_Bool_Properties".
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_connection_bool_properties")]
	public class Belrobex_Connection_Bool_Property : INotifyPropertyChanging, INotifyPropertyChanged {

		/// <summary>
		/// Row of belrobex_connection_bool_properties: one named yes/no value that belongs to one
		/// connection. TINYINT(1) maps to bool.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);

		/// <summary>
		/// 64-bit key generated by the database (BIGINT AUTO_INCREMENT). It is read back after
		/// insert in the same way as the component key.
		/// </summary>
		private long _Prop_Bool_Id;

		private string _Prop_Bool_Descr;

		/// <summary>
		/// TINYINT(1) in the table, exposed as bool.
		/// </summary>
		private bool _Prop_Bool_Value;

		/// <summary>
		/// Key of the owning connection. The Belrobex_Connection setter keeps it equal to
		/// Connection_Id.
		/// </summary>
		private int _Lnk_Belrobex_Connections;

		private EntityRef<Belrobex_Connection> _Belrobex_Connection;

		/// <summary>
		/// There are no child collections here; only the parent reference is started empty.
		/// </summary>
		public Belrobex_Connection_Bool_Property() {
			this._Belrobex_Connection = default(EntityRef<Belrobex_Connection>);
		}
		/// <summary>
		/// IsDbGenerated with AutoSync.Always: the value set before insert is replaced by the one
		/// the database assigns.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Id", AutoSync=global::Devart.Data.Linq.Mapping.AutoSync.Always, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true, CanBeNull=false)]
		public long Prop_Bool_Id {
			get {
				return this._Prop_Bool_Id;
			}
			set {
				if ((this._Prop_Bool_Id != value)) {
					this.SendPropertyChanging("Prop_Bool_Id");
					this._Prop_Bool_Id = value;
					this.SendPropertyChanged("Prop_Bool_Id");
				}
			}
		}
		/// <summary>
		/// NOT NULL and at most 50 characters in the mapping; the setter does not check either.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Descr", DbType="VARCHAR(50) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public string Prop_Bool_Descr {
			get {
				return this._Prop_Bool_Descr;
			}
			set {
				if ((this._Prop_Bool_Descr != value)) {
					this.SendPropertyChanging("Prop_Bool_Descr");
					this._Prop_Bool_Descr = value;
					this.SendPropertyChanged("Prop_Bool_Descr");
				}
			}
		}
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Value", DbType="TINYINT(1) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public bool Prop_Bool_Value {
			get {
				return this._Prop_Bool_Value;
			}
			set {
				if ((this._Prop_Bool_Value != value)) {
					this.SendPropertyChanging("Prop_Bool_Value");
					this._Prop_Bool_Value = value;
					this.SendPropertyChanged("Prop_Bool_Value");
				}
			}
		}
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Connections", Storage="_Lnk_Belrobex_Connections", DbType="INT(11) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public int Lnk_Belrobex_Connections {
			get {
				return this._Lnk_Belrobex_Connections;
			}
			set {
				if ((this._Lnk_Belrobex_Connections != value)) {
					// When the connection reference is loaded or assigned, change the relation
					// through the Belrobex_Connection property. Setting the key alone would make
					// it disagree with the reference.
					if (this._Belrobex_Connection.HasLoadedOrAssignedValue) {
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Connections");
					this._Lnk_Belrobex_Connections = value;
					this.SendPropertyChanged("Lnk_Belrobex_Connections");
				}
			}
		}
		/// <summary>
		/// This side holds the key. Lnk_Belrobex_Connections refers to the connection's
		/// Connection_Id.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Connection_Belrobex_Connection_Bool_Property", Storage="_Belrobex_Connection", ThisKey="Lnk_Belrobex_Connections", OtherKey="Connection_Id", IsForeignKey=true)]
		public Belrobex_Connection Belrobex_Connection {
			get {
				return this._Belrobex_Connection.Entity;
			}
			set {
				Belrobex_Connection previousValue = this._Belrobex_Connection.Entity;
				// Runs on a real change, or on the first assignment even if the value is equal,
				// which marks the reference as assigned.
				if (((previousValue != value) 
							|| (this._Belrobex_Connection.HasLoadedOrAssignedValue == false))) {
					this.SendPropertyChanging("Belrobex_Connection");
					if ((previousValue != null)) {
						// The reference is cleared first, so a callback from the old connection's
						// yes/no collection finds nothing left to undo.
						this._Belrobex_Connection.Entity = null;
						previousValue.Belrobex_Connection_Bool_Properties.Remove(this);
					}
					this._Belrobex_Connection.Entity = value;
					if ((value != null)) {
						// Copies the connection's Connection_Id into the key field directly,
						// bypassing the guarded key setter.
						this._Lnk_Belrobex_Connections = value.Connection_Id;
						value.Belrobex_Connection_Bool_Properties.Add(this);
					}
					else {
						// Clearing the connection sets the key to 0.
						this._Lnk_Belrobex_Connections = default(int);
					}
					this.SendPropertyChanged("Belrobex_Connection");
				}
			}
		}

		/// <summary>
		/// Raised before each change made through the setters.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Sends the shared args with an empty property name; the named overload below is the one
		/// the setters use.
		/// </summary>
		protected virtual void SendPropertyChanging() {
			PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null)) {
				handler(this, emptyChangingEventArgs);
			}
		}

		/// <summary>
		/// New args per call, carrying the property name.
		/// </summary>
		protected virtual void SendPropertyChanging(string propertyName) {
			PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null)) {
				handler(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Local copy, then null check, then the call.
		/// </summary>
		protected virtual void SendPropertyChanged(string propertyName) {
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if ((handler != null)) {
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	/// <summary>
	/// Auto generated entity class for Table "Belrobex_Connection_Integer_Properties".
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_connection_integer_properties")]
	public class Belrobex_Connection_Integer_Property : INotifyPropertyChanging, INotifyPropertyChanged {

		/// <summary>
		/// Row of belrobex_connection_integer_properties: one named numeric value of one
		/// connection. It follows the same rules as the yes/no properties.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);

		/// <summary>
		/// 64-bit key generated by the database, with the same AutoSync behaviour as the other
		/// keys.
		/// </summary>
		private long _Prop_Int_Id;

		private string _Prop_Int_Descr;

		/// <summary>
		/// BIGINT(20) maps to long, so the value can use the full Int64 range.
		/// </summary>
		private long _Prop_Int_Value;

		/// <summary>
		/// Key of the owning connection, kept equal to Connection_Id by the reference setter.
		/// </summary>
		private int _Lnk_Belrobex_Connections;

		private EntityRef<Belrobex_Connection> _Belrobex_Connection;

		/// <summary>
		/// Only the parent reference needs setting up; this entity has no collections.
		/// </summary>
		public Belrobex_Connection_Integer_Property() {
			this._Belrobex_Connection = default(EntityRef<Belrobex_Connection>);
		}
		/// <summary>
		/// The value is generated by the database and read back after submit.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Id", AutoSync=global::Devart.Data.Linq.Mapping.AutoSync.Always, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true, CanBeNull=false)]
		public long Prop_Int_Id {
			get {
				return this._Prop_Int_Id;
			}
			set {
				if ((this._Prop_Int_Id != value)) {
					this.SendPropertyChanging("Prop_Int_Id");
					this._Prop_Int_Id = value;
					this.SendPropertyChanged("Prop_Int_Id");
				}
			}
		}
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Descr", DbType="VARCHAR(50) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public string Prop_Int_Descr {
			get {
				return this._Prop_Int_Descr;
			}
			set {
				if ((this._Prop_Int_Descr != value)) {
					this.SendPropertyChanging("Prop_Int_Descr");
					this._Prop_Int_Descr = value;
					this.SendPropertyChanged("Prop_Int_Descr");
				}
			}
		}
		/// <summary>
		/// NOT NULL numeric value; a setter call that repeats the current value raises no events.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Value", DbType="BIGINT(20) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public long Prop_Int_Value {
			get {
				return this._Prop_Int_Value;
			}
			set {
				if ((this._Prop_Int_Value != value)) {
					this.SendPropertyChanging("Prop_Int_Value");
					this._Prop_Int_Value = value;
					this.SendPropertyChanged("Prop_Int_Value");
				}
			}
		}
		/// <summary>
		/// Maps to column lnk_Belrobex_Connections. It can be set directly only while the
		/// connection reference is neither loaded nor assigned.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Connections", Storage="_Lnk_Belrobex_Connections", DbType="INT(11) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public int Lnk_Belrobex_Connections {
			get {
				return this._Lnk_Belrobex_Connections;
			}
			set {
				if ((this._Lnk_Belrobex_Connections != value)) {
					// When the connection reference is loaded or assigned, use the
					// Belrobex_Connection property. The raw key then cannot be changed.
					if (this._Belrobex_Connection.HasLoadedOrAssignedValue) {
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Connections");
					this._Lnk_Belrobex_Connections = value;
					this.SendPropertyChanged("Lnk_Belrobex_Connections");
				}
			}
		}
		/// <summary>
		/// Same key pairing as the yes/no properties, but this object is listed in the connection's
		/// Belrobex_Connection_Integer_Properties.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Connection_Belrobex_Connection_Integer_Property", Storage="_Belrobex_Connection", ThisKey="Lnk_Belrobex_Connections", OtherKey="Connection_Id", IsForeignKey=true)]
		public Belrobex_Connection Belrobex_Connection {
			get {
				return this._Belrobex_Connection.Entity;
			}
			set {
				// Same order of steps as the yes/no property setter, applied to the integer
				// property collection.
				Belrobex_Connection previousValue = this._Belrobex_Connection.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Connection.HasLoadedOrAssignedValue == false))) {
					this.SendPropertyChanging("Belrobex_Connection");
					if ((previousValue != null)) {
						this._Belrobex_Connection.Entity = null;
						// The reference is cleared before the Remove, so any callback from the old
						// connection's collection sees no change and stops.
						previousValue.Belrobex_Connection_Integer_Properties.Remove(this);
					}
					this._Belrobex_Connection.Entity = value;
					if ((value != null)) {
						// For example, assigning a connection whose Connection_Id is 12 stores 12
						// here before this object joins that connection's collection.
						this._Lnk_Belrobex_Connections = value.Connection_Id;
						value.Belrobex_Connection_Integer_Properties.Add(this);
					}
					else {
						// With no connection assigned, the key falls back to 0.
						this._Lnk_Belrobex_Connections = default(int);
					}
					this.SendPropertyChanged("Belrobex_Connection");
				}
			}
		}

		/// <summary>
		/// Raised before each change made through the setters.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Same shared empty-name args as the other entity classes.
		/// </summary>
		protected virtual void SendPropertyChanging() {
			PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null)) {
				handler(this, emptyChangingEventArgs);
			}
		}

		/// <summary>
		/// Named overload, used by every setter in this class.
		/// </summary>
		protected virtual void SendPropertyChanging(string propertyName) {
			PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null)) {
				handler(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Raised after the store, only from the setters that passed the change check.
		/// </summary>
		protected virtual void SendPropertyChanged(string propertyName) {
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if ((handler != null)) {
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
