/*
 * Maps three tables to change-notifying entities: named integer settings of a measurement,
 * role-named rows linking a measurement to network elements, services, connections or protocols,
 * and binary attachments of a measurement result. Each column setter compares the new value with
 * the stored one and, only on a difference, raises PropertyChanging, writes the field and raises
 * PropertyChanged. Every foreign key pairs with an EntityRef: the reference setter leaves the old
 * parent's collection, joins the new parent's and copies that parent's id into the key field. Once
 * a reference is loaded or assigned its key setter throws, leaving the reference property as the
 * only way to move a row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using Devart;
using Devart.Data;
using Devart.Data.Linq;
using Devart.Data.Linq.Mapping;

namespace BELROBEX.ConfigurationDatabaseAccess{
	/// <summary>
	/// One named integer setting of a measurement, mapped to belrobex_measurement_integer_properties.
	/// Each row belongs to exactly one measurement through lnk_Belrobex_Measurements.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_measurement_integer_properties")]
	public class Belrobex_Measurement_Integer_Property : INotifyPropertyChanging, INotifyPropertyChanged {
		/// <summary>
		/// One static instance used by the parameterless SendPropertyChanging, so that overload
		/// raises the event without allocating new args.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		private long _Prop_Int_Id;

		private string _Prop_Int_Descr;

		private long _Prop_Int_Value;

		/// <summary>
		/// Written both by the Lnk_Belrobex_Measurements setter and by the Belrobex_Measurement
		/// setter, which bypasses that setter's guard.
		/// </summary>
		private long _Lnk_Belrobex_Measurements;

		private EntityRef<Belrobex_Measurement> _Belrobex_Measurement;

		public Belrobex_Measurement_Integer_Property() {
			// Starts the measurement reference empty, so HasLoadedOrAssignedValue is false and
			// Lnk_Belrobex_Measurements can still be set directly; the first load or assignment of
			// Belrobex_Measurement closes that path.
			this._Belrobex_Measurement = default(EntityRef<Belrobex_Measurement>);
		}

		/// <summary>
		/// The database fills this id through AUTO_INCREMENT, and AutoSync.OnInsert copies the
		/// generated value back into _Prop_Int_Id after the insert; a new object holds 0 until
		/// then.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true)]
		public long Prop_Int_Id {
			get {
				return this._Prop_Int_Id;
			}
			set {
				// Assigning the value already held raises no events, so only real changes reach
				// listeners.
				if ((this._Prop_Int_Id != value))
				{
					// Raised before the write, so a PropertyChanging handler still reads the old
					// id.
					this.SendPropertyChanging("Prop_Int_Id");
					this._Prop_Int_Id = value;
					this.SendPropertyChanged("Prop_Int_Id");
				}
			}
		}

		/// <summary>
		/// Up to 50 characters; UpdateCheck.Never leaves this column out of the concurrency check
		/// when a changed row is written back.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Descr", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public string Prop_Int_Descr {
			get {
				return this._Prop_Int_Descr;
			}
			set {
				// String != compares contents, so assigning an equal string held in another
				// instance raises nothing.
				if ((this._Prop_Int_Descr != value))
				{
					this.SendPropertyChanging("Prop_Int_Descr");
					this._Prop_Int_Descr = value;
					this.SendPropertyChanged("Prop_Int_Descr");
				}
			}
		}

		/// <summary>
		/// BIGINT matches long, so the whole long range is stored without conversion.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Value", CanBeNull=false, DbType="BIGINT(20) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public long Prop_Int_Value {
			get {
				return this._Prop_Int_Value;
			}
			set {
				if ((this._Prop_Int_Value != value))
				{
					this.SendPropertyChanging("Prop_Int_Value");
					this._Prop_Int_Value = value;
					this.SendPropertyChanged("Prop_Int_Value");
				}
			}
		}

		/// <summary>
		/// Holds the parent's Measurement_Id. It drops to 0 rather than null when the row is
		/// detached, because the reference setter writes default(long) for this NOT NULL column.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Measurements", Storage="_Lnk_Belrobex_Measurements", CanBeNull=false, DbType="BIGINT(20) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public long Lnk_Belrobex_Measurements {
			get {
				return this._Lnk_Belrobex_Measurements;
			}
			set {
				if ((this._Lnk_Belrobex_Measurements != value))
				{
					// Once the measurement reference has been loaded or assigned, the key may only
					// change through Belrobex_Measurement. A direct change here would leave the key
					// and the entity pointing at different rows, so it throws instead.
					if (this._Belrobex_Measurement.HasLoadedOrAssignedValue)
					{
						throw new ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Measurements");
					this._Lnk_Belrobex_Measurements = value;
					this.SendPropertyChanged("Lnk_Belrobex_Measurements");
				}
			}
		}

		/// <summary>
		/// Sets the parent measurement and keeps both sides in step: the row leaves the old
		/// measurement's Belrobex_Measurement_Integer_Properties, joins the new one's and takes its
		/// Measurement_Id as key. Example: moving from a measurement with id 7 to one with id 9
		/// removes the row from 7's collection, sets the key to 9 and adds it to 9's collection;
		/// assigning null leaves the key at 0.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Measurement_Belrobex_Measurement_Integer_Property", Storage="_Belrobex_Measurement", ThisKey="Lnk_Belrobex_Measurements", OtherKey="Measurement_Id", IsForeignKey=true)]
		public Belrobex_Measurement Belrobex_Measurement {
			get {
				return this._Belrobex_Measurement.Entity;
			}
			set {
				Belrobex_Measurement previousValue = this._Belrobex_Measurement.Entity;
				// Captured before anything changes so the removal below reaches the old parent.
				// The condition also runs the body when the reference was never loaded or
				// assigned, so assigning null then still marks it assigned and resets a key of,
				// say, 15 to 0.
				if (((previousValue != value) 
							|| (this._Belrobex_Measurement.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Measurement");
					if ((previousValue != null))
					{
						// The reference is cleared before Remove, so if the collection's removal
						// calls back into this setter, it meets previousValue null and an assigned
						// reference and does nothing.
						this._Belrobex_Measurement.Entity = null;
						previousValue.Belrobex_Measurement_Integer_Properties.Remove(this);
					}
					this._Belrobex_Measurement.Entity = value;
					if ((value != null))
					{
						// Writes the field, not the Lnk_Belrobex_Measurements property: that
						// setter would throw now that the reference is assigned, and no key change
						// events are raised here.
						this._Lnk_Belrobex_Measurements = value.Measurement_Id;
						// Added only after the entity and key are set, so a callback from Add that
						// assigns this same measurement finds previousValue equal to value and
						// stops.
						value.Belrobex_Measurement_Integer_Properties.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Measurements = default(long);
					}
					this.SendPropertyChanged("Belrobex_Measurement");
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises PropertyChanging with the shared static args rather than a new instance; with no
		/// subscriber nothing is raised.
		/// </summary>
		protected virtual void SendPropertyChanging() {
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		/// <summary>
		/// Builds fresh args naming the property on each call; the setters above use this overload.
		/// </summary>
		protected virtual void SendPropertyChanging(String propertyName) {
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Same null check as the changing overloads, raised after the field already holds the new
		/// value.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName) {
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	/// <summary>
	/// One row links a measurement, under Role_Name, to an optional network element, service,
	/// connection and protocol. The measurement key is a required long; the other four keys are
	/// nullable ints, each paired with its own EntityRef, so one row can sit in up to five parent
	/// collections at once.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_measurement_linked_elements")]
	public class Belrobex_Measurement_Linked_Element : INotifyPropertyChanging, INotifyPropertyChanged {
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		private long _Measurement_Link_Id;

		private string _Role_Name;

		private long _Lnk_Belrobex_Measurements;

		private Nullable<int> _Lnk_Belrobex_NetworkElements;

		private Nullable<int> _Lnk_Belrobex_Services;

		private Nullable<int> _Lnk_Belrobex_Connections;

		private Nullable<int> _Lnk_Belrobex_Protocols;

		private EntityRef<Belrobex_Connection> _Belrobex_Connection;

		private EntityRef<Belrobex_Measurement> _Belrobex_Measurement;

		private EntityRef<Belrobex_Networkelement> _Belrobex_Networkelement;

		private EntityRef<Belrobex_Protocol> _Belrobex_Protocol;

		private EntityRef<Belrobex_Service> _Belrobex_Service;

		/// <summary>
		/// All five references start empty, so each of the five keys can be set directly until its
		/// own reference is loaded or assigned; the guards are independent of each other.
		/// </summary>
		public Belrobex_Measurement_Linked_Element() {
			this._Belrobex_Connection = default(EntityRef<Belrobex_Connection>);
			this._Belrobex_Measurement = default(EntityRef<Belrobex_Measurement>);
			this._Belrobex_Networkelement = default(EntityRef<Belrobex_Networkelement>);
			this._Belrobex_Protocol = default(EntityRef<Belrobex_Protocol>);
			this._Belrobex_Service = default(EntityRef<Belrobex_Service>);
		}

		/// <summary>
		/// Generated by AUTO_INCREMENT and copied back by AutoSync.OnInsert, as for the other
		/// primary keys in these classes.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Measurement_Link_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true)]
		public long Measurement_Link_Id {
			get {
				return this._Measurement_Link_Id;
			}
			set {
				if ((this._Measurement_Link_Id != value))
				{
					this.SendPropertyChanging("Measurement_Link_Id");
					this._Measurement_Link_Id = value;
					this.SendPropertyChanged("Measurement_Link_Id");
				}
			}
		}

		/// <summary>
		/// Required text of up to 50 characters; the setter itself checks neither null nor length.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Role_Name", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public string Role_Name {
			get {
				return this._Role_Name;
			}
			set {
				if ((this._Role_Name != value))
				{
					this.SendPropertyChanging("Role_Name");
					this._Role_Name = value;
					this.SendPropertyChanged("Role_Name");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Measurements", Storage="_Lnk_Belrobex_Measurements", CanBeNull=false, DbType="BIGINT(20) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public long Lnk_Belrobex_Measurements {
			get {
				return this._Lnk_Belrobex_Measurements;
			}
			set {
				if ((this._Lnk_Belrobex_Measurements != value))
				{
					// Same rule as for the integer property: once the measurement reference is
					// loaded or assigned, change the key only through Belrobex_Measurement.
					if (this._Belrobex_Measurement.HasLoadedOrAssignedValue)
					{
						throw new ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Measurements");
					this._Lnk_Belrobex_Measurements = value;
					this.SendPropertyChanged("Lnk_Belrobex_Measurements");
				}
			}
		}

		/// <summary>
		/// Null means no network element is linked. Nullable != treats null and a value as
		/// different, so clearing 5 to null raises both events while null to null raises none.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_NetworkElements", Storage="_Lnk_Belrobex_NetworkElements", DbType="INT(11) NULL", UpdateCheck=UpdateCheck.Never)]
		public Nullable<int> Lnk_Belrobex_NetworkElements {
			get {
				return this._Lnk_Belrobex_NetworkElements;
			}
			set {
				if ((this._Lnk_Belrobex_NetworkElements != value))
				{
					// Once Belrobex_Networkelement is loaded or assigned, this key changes only
					// through that property, including clearing it to null.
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

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Services", Storage="_Lnk_Belrobex_Services", DbType="INT(11) NULL", UpdateCheck=UpdateCheck.Never)]
		public Nullable<int> Lnk_Belrobex_Services {
			get {
				return this._Lnk_Belrobex_Services;
			}
			set {
				if ((this._Lnk_Belrobex_Services != value))
				{
					// Same guard for the service reference, so Lnk_Belrobex_Services and
					// Belrobex_Service cannot point at different rows.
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

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Connections", Storage="_Lnk_Belrobex_Connections", DbType="INT(11) NULL", UpdateCheck=UpdateCheck.Never)]
		public Nullable<int> Lnk_Belrobex_Connections {
			get {
				return this._Lnk_Belrobex_Connections;
			}
			set {
				if ((this._Lnk_Belrobex_Connections != value))
				{
					// Guard for the connection reference; after Belrobex_Connection is loaded or
					// assigned, set that property instead.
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

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Protocols", Storage="_Lnk_Belrobex_Protocols", DbType="INT(11) NULL", UpdateCheck=UpdateCheck.Never)]
		public Nullable<int> Lnk_Belrobex_Protocols {
			get {
				return this._Lnk_Belrobex_Protocols;
			}
			set {
				if ((this._Lnk_Belrobex_Protocols != value))
				{
					// Guard for the protocol reference, matching the other link keys.
					if (this._Belrobex_Protocol.HasLoadedOrAssignedValue)
					{
						throw new ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Protocols");
					this._Lnk_Belrobex_Protocols = value;
					this.SendPropertyChanged("Lnk_Belrobex_Protocols");
				}
			}
		}

		/// <summary>
		/// Follows the same steps as Belrobex_Measurement below. Detaching resets this key to null
		/// rather than 0, because the column allows NULL.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Connection_Belrobex_Measurement_Linked_Element", Storage="_Belrobex_Connection", ThisKey="Lnk_Belrobex_Connections", OtherKey="Connection_Id", IsForeignKey=true)]
		public Belrobex_Connection Belrobex_Connection {
			get {
				return this._Belrobex_Connection.Entity;
			}
			set {
				Belrobex_Connection previousValue = this._Belrobex_Connection.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Connection.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Connection");
					if ((previousValue != null))
					{
						this._Belrobex_Connection.Entity = null;
						previousValue.Belrobex_Measurement_Linked_Elements.Remove(this);
					}
					this._Belrobex_Connection.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Connections = value.Connection_Id;
						value.Belrobex_Measurement_Linked_Elements.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Connections = default(Nullable<int>);
					}
					this.SendPropertyChanged("Belrobex_Connection");
				}
			}
		}

		/// <summary>
		/// Unlike the four optional targets, detaching the measurement resets the key to 0, not
		/// null, because Lnk_Belrobex_Measurements is a NOT NULL long.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Measurement_Belrobex_Measurement_Linked_Element", Storage="_Belrobex_Measurement", ThisKey="Lnk_Belrobex_Measurements", OtherKey="Measurement_Id", IsForeignKey=true)]
		public Belrobex_Measurement Belrobex_Measurement {
			get {
				return this._Belrobex_Measurement.Entity;
			}
			set {
				Belrobex_Measurement previousValue = this._Belrobex_Measurement.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Measurement.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Measurement");
					if ((previousValue != null))
					{
						this._Belrobex_Measurement.Entity = null;
						previousValue.Belrobex_Measurement_Linked_Elements.Remove(this);
					}
					this._Belrobex_Measurement.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Measurements = value.Measurement_Id;
						value.Belrobex_Measurement_Linked_Elements.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Measurements = default(long);
					}
					this.SendPropertyChanged("Belrobex_Measurement");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Measurement_Linked_Element", Storage="_Belrobex_Networkelement", ThisKey="Lnk_Belrobex_NetworkElements", OtherKey="NetworkElement_Id", IsForeignKey=true)]
		public Belrobex_Networkelement Belrobex_Networkelement {
			get {
				return this._Belrobex_Networkelement.Entity;
			}
			set {
				Belrobex_Networkelement previousValue = this._Belrobex_Networkelement.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Networkelement.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Networkelement");
					if ((previousValue != null))
					{
						// Example: switching from network element 3 to element 4 first removes
						// this row from element 3's collection, then sets the key to 4 and adds
						// the row to element 4's.
						this._Belrobex_Networkelement.Entity = null;
						previousValue.Belrobex_Measurement_Linked_Elements.Remove(this);
					}
					this._Belrobex_Networkelement.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_NetworkElements = value.NetworkElement_Id;
						value.Belrobex_Measurement_Linked_Elements.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_NetworkElements = default(Nullable<int>);
					}
					this.SendPropertyChanged("Belrobex_Networkelement");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Protocol_Belrobex_Measurement_Linked_Element", Storage="_Belrobex_Protocol", ThisKey="Lnk_Belrobex_Protocols", OtherKey="Protocol_Id", IsForeignKey=true)]
		public Belrobex_Protocol Belrobex_Protocol {
			get {
				return this._Belrobex_Protocol.Entity;
			}
			set {
				Belrobex_Protocol previousValue = this._Belrobex_Protocol.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Protocol.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Protocol");
					if ((previousValue != null))
					{
						this._Belrobex_Protocol.Entity = null;
						// Only the protocol side changes here; the measurement, service,
						// connection and network element links of the row keep their entities and
						// keys.
						previousValue.Belrobex_Measurement_Linked_Elements.Remove(this);
					}
					this._Belrobex_Protocol.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Protocols = value.Protocol_Id;
						value.Belrobex_Measurement_Linked_Elements.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Protocols = default(Nullable<int>);
					}
					this.SendPropertyChanged("Belrobex_Protocol");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Service_Belrobex_Measurement_Linked_Element", Storage="_Belrobex_Service", ThisKey="Lnk_Belrobex_Services", OtherKey="Service_Id", IsForeignKey=true)]
		public Belrobex_Service Belrobex_Service {
			get {
				return this._Belrobex_Service.Entity;
			}
			set {
				Belrobex_Service previousValue = this._Belrobex_Service.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Service.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Service");
					if ((previousValue != null))
					{
						this._Belrobex_Service.Entity = null;
						previousValue.Belrobex_Measurement_Linked_Elements.Remove(this);
					}
					this._Belrobex_Service.Entity = value;
					if ((value != null))
					{
						// Service_Id is written straight into the nullable field, so
						// Lnk_Belrobex_Services gets a value and no key change events fire.
						this._Lnk_Belrobex_Services = value.Service_Id;
						value.Belrobex_Measurement_Linked_Elements.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Services = default(Nullable<int>);
					}
					this.SendPropertyChanged("Belrobex_Service");
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging() {
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanging(String propertyName) {
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		protected virtual void SendPropertyChanged(String propertyName) {
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	/// <summary>
	/// One binary attachment of a measurement result, stored as LONGBLOB and linked to the result
	/// through lnk_Belrobex_Measurement_Results.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_measurement_result_blob_properties")]
	public class Belrobex_Measurement_Result_Blob_Property : INotifyPropertyChanging, INotifyPropertyChanged {
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		private long _Prop_Blob_Id;

		private string _Prop_Blob_Descr;

		/// <summary>
		/// Holds the array reference as given; the class makes no copy, so changes made to that
		/// array elsewhere show through this property.
		/// </summary>
		private byte[] _Prop_Blob_Value;

		private string _Prop_Blob_Row_Id;

		private long _Lnk_Belrobex_Measurement_Results;

		private EntityRef<Belrobex_Measurement_Result> _Belrobex_Measurement_Result;

		public Belrobex_Measurement_Result_Blob_Property() {
			this._Belrobex_Measurement_Result = default(EntityRef<Belrobex_Measurement_Result>);
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Blob_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true)]
		public long Prop_Blob_Id {
			get {
				return this._Prop_Blob_Id;
			}
			set {
				if ((this._Prop_Blob_Id != value))
				{
					this.SendPropertyChanging("Prop_Blob_Id");
					this._Prop_Blob_Id = value;
					this.SendPropertyChanged("Prop_Blob_Id");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Blob_Descr", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public string Prop_Blob_Descr {
			get {
				return this._Prop_Blob_Descr;
			}
			set {
				if ((this._Prop_Blob_Descr != value))
				{
					this.SendPropertyChanging("Prop_Blob_Descr");
					this._Prop_Blob_Descr = value;
					this.SendPropertyChanged("Prop_Blob_Descr");
				}
			}
		}

		/// <summary>
		/// LONGBLOB column with no size check in the class; UpdateCheck.Never keeps the bytes out
		/// of the concurrency comparison on update.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Blob_Value", CanBeNull=false, DbType="LONGBLOB NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public byte[] Prop_Blob_Value {
			get {
				return this._Prop_Blob_Value;
			}
			set {
				// != on byte[] compares references: a new array with identical bytes still raises
				// both events, while editing the current array in place raises none and the field
				// keeps that same array.
				if ((this._Prop_Blob_Value != value))
				{
					this.SendPropertyChanging("Prop_Blob_Value");
					this._Prop_Blob_Value = value;
					this.SendPropertyChanged("Prop_Blob_Value");
				}
			}
		}

		/// <summary>
		/// A separate VARCHAR(50) text value, unrelated to the generated Prop_Blob_Id key; the
		/// class sets no rule for its content.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Blob_Row_Id", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public string Prop_Blob_Row_Id {
			get {
				return this._Prop_Blob_Row_Id;
			}
			set {
				if ((this._Prop_Blob_Row_Id != value))
				{
					this.SendPropertyChanging("Prop_Blob_Row_Id");
					this._Prop_Blob_Row_Id = value;
					this.SendPropertyChanged("Prop_Blob_Row_Id");
				}
			}
		}

		/// <summary>
		/// Holds the parent's Result_Id, and 0 once the row is detached from its result.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Measurement_Results", Storage="_Lnk_Belrobex_Measurement_Results", CanBeNull=false, DbType="BIGINT(20) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public long Lnk_Belrobex_Measurement_Results {
			get {
				return this._Lnk_Belrobex_Measurement_Results;
			}
			set {
				if ((this._Lnk_Belrobex_Measurement_Results != value))
				{
					// Once the result reference is loaded or assigned, this key changes only
					// through Belrobex_Measurement_Result.
					if (this._Belrobex_Measurement_Result.HasLoadedOrAssignedValue)
					{
						throw new ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Measurement_Results");
					this._Lnk_Belrobex_Measurement_Results = value;
					this.SendPropertyChanged("Lnk_Belrobex_Measurement_Results");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Measurement_Result_Belrobex_Measurement_Result_Blob_Property", Storage="_Belrobex_Measurement_Result", ThisKey="Lnk_Belrobex_Measurement_Results", OtherKey="Result_Id", IsForeignKey=true)]
		public Belrobex_Measurement_Result Belrobex_Measurement_Result {
			get {
				return this._Belrobex_Measurement_Result.Entity;
			}
			set {
				// Read first so the old result's collection can be left before the new one is
				// joined; the condition also runs the body on a never-loaded reference.
				Belrobex_Measurement_Result previousValue = this._Belrobex_Measurement_Result.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Measurement_Result.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Measurement_Result");
					if ((previousValue != null))
					{
						// Cleared before Remove for the same reason as in the other association
						// setters: a callback into this setter then finds nothing to do.
						this._Belrobex_Measurement_Result.Entity = null;
						previousValue.Belrobex_Measurement_Result_Blob_Properties.Remove(this);
					}
					this._Belrobex_Measurement_Result.Entity = value;
					if ((value != null))
					{
						// The key follows the result's Result_Id, so a result with id 42 gives
						// Lnk_Belrobex_Measurement_Results = 42 before this row joins its collection.
						this._Lnk_Belrobex_Measurement_Results = value.Result_Id;
						value.Belrobex_Measurement_Result_Blob_Properties.Add(this);
					}
					else
					{
						// A detached blob keeps key 0, since the column cannot hold null.
						this._Lnk_Belrobex_Measurement_Results = default(long);
					}
					this.SendPropertyChanged("Belrobex_Measurement_Result");
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging() {
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanging(String propertyName) {
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Raised last in each setter, after the field and any collection membership have been
		/// updated.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName) {
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
