/*
 * Maps three MySQL tables (protocols, true/false settings of pseudowires and whole-number settings
 * of pseudowires) to entity classes for Devart's LINQ mapper. Each property setter compares the
 * new value with the stored one and, only when they differ, raises PropertyChanging, writes the
 * field and raises PropertyChanged, so listeners see every real change and nothing else. A
 * protocol keeps its child rows in EntitySet collections whose attach and detach callbacks keep
 * each child's parent reference in step with the set. Each parent link is held twice, as an
 * integer key column and as an EntityRef: setting the reference moves the entity from the old
 * parent's collection to the new one and copies the key, and once the reference is loaded or
 * assigned the key setter refuses direct changes.
 */
namespace BELROBEX.ConfigurationDatabaseAccess
{
  #region Entities

	/// <summary>
	/// Table          : 'belrobex_protocols'<br />
	/// Primary Key    : 'Protocol_Id'<br />
	/// Column         : 'Protocol_Id'    : int(11), not null, Identity (AutoIncrement)<br />
	/// Column         : 'Protocol_TimeStamp' : varchar(50), null<br />
	/// Column         : 'lnk_Belrobex_Protocol_Types' : int(11), not null
	/// </summary>
	[Devart.Data.Linq.Mapping.Table(Name="belrobex_protocols")]
	public class Belrobex_Protocol : System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// Builds every child collection with a pair of callbacks: the set calls the first when an
		/// entity is added and the second when one is removed, so membership and the child's parent
		/// reference change together.
		/// </summary>
		public Belrobex_Protocol()
		{
			// Link rows joining this protocol to property containers, matched on
			// Lnk_Belrobex_Protocols in the child table.
			this._Belrobex_Lt_Protocol_Prop_Containers_Protocols = new Devart.Data.Linq.EntitySet<Belrobex_Lt_Protocol_Prop_Containers_Protocol>(
					new System.Action<Belrobex_Lt_Protocol_Prop_Containers_Protocol>(this.attach_Belrobex_Lt_Protocol_Prop_Containers_Protocols),
					new System.Action<Belrobex_Lt_Protocol_Prop_Containers_Protocol>(this.detach_Belrobex_Lt_Protocol_Prop_Containers_Protocols));
			this._Belrobex_Lt_Reports_Links = new Devart.Data.Linq.EntitySet<Belrobex_Lt_Reports_Link>(
					new System.Action<Belrobex_Lt_Reports_Link>(this.attach_Belrobex_Lt_Reports_Links),
					new System.Action<Belrobex_Lt_Reports_Link>(this.detach_Belrobex_Lt_Reports_Links));
			this._Belrobex_Measurement_Linked_Elements = new Devart.Data.Linq.EntitySet<Belrobex_Measurement_Linked_Element>(
					new System.Action<Belrobex_Measurement_Linked_Element>(this.attach_Belrobex_Measurement_Linked_Elements),
					new System.Action<Belrobex_Measurement_Linked_Element>(this.detach_Belrobex_Measurement_Linked_Elements));
			this._Belrobex_Protocol_Bool_Properties = new Devart.Data.Linq.EntitySet<Belrobex_Protocol_Bool_Property>(
					new System.Action<Belrobex_Protocol_Bool_Property>(this.attach_Belrobex_Protocol_Bool_Properties),
					new System.Action<Belrobex_Protocol_Bool_Property>(this.detach_Belrobex_Protocol_Bool_Properties));
			this._Belrobex_Protocol_Integer_Properties = new Devart.Data.Linq.EntitySet<Belrobex_Protocol_Integer_Property>(
					new System.Action<Belrobex_Protocol_Integer_Property>(this.attach_Belrobex_Protocol_Integer_Properties),
					new System.Action<Belrobex_Protocol_Integer_Property>(this.detach_Belrobex_Protocol_Integer_Properties));
			this._Belrobex_Protocol_Property_Containers = new Devart.Data.Linq.EntitySet<Belrobex_Protocol_Property_Container>(
					new System.Action<Belrobex_Protocol_Property_Container>(this.attach_Belrobex_Protocol_Property_Containers),
					new System.Action<Belrobex_Protocol_Property_Container>(this.detach_Belrobex_Protocol_Property_Containers));
			this._Belrobex_Protocol_String_Properties = new Devart.Data.Linq.EntitySet<Belrobex_Protocol_String_Property>(
					new System.Action<Belrobex_Protocol_String_Property>(this.attach_Belrobex_Protocol_String_Properties),
					new System.Action<Belrobex_Protocol_String_Property>(this.detach_Belrobex_Protocol_String_Properties));
			// A default EntityRef holds no entity and reports no loaded or assigned value. Until
			// the reference is used, Lnk_Belrobex_Protocol_Types can be set directly.
			this._Belrobex_Protocol_Type = default(Devart.Data.Linq.EntityRef<Belrobex_Protocol_Type>);
			// The collections and the reference are separate fields, so their order here has no
			// effect on each other.
			this._Belrobex_Servicedependantproperties = new Devart.Data.Linq.EntitySet<Belrobex_Servicedependantproperty>(
					new System.Action<Belrobex_Servicedependantproperty>(this.attach_Belrobex_Servicedependantproperties),
					new System.Action<Belrobex_Servicedependantproperty>(this.detach_Belrobex_Servicedependantproperties));
		}
		
		/// <summary>
		/// The mapper reads and writes this field through Storage, so loading a row fills it
		/// without raising change events.
		/// </summary>
		private int _Protocol_Id;
		
		/// <summary>
		/// The database assigns the value (AUTO_INCREMENT) and AutoSync.OnInsert reads it back
		/// after the insert, so a new protocol holds 0 until it is submitted.
		/// </summary>
		[Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Protocol_Id", AutoSync = Devart.Data.Linq.Mapping.AutoSync.OnInsert, CanBeNull=false, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public int Protocol_Id
		{
			get { return this._Protocol_Id; }
			set
			{
				// Assigning the current value returns here silently: no events and no write.
				if ((this._Protocol_Id != value))
				{
					// Changing is raised while the field still holds the old value, so a listener
					// can record what it was before the write.
					this.SendPropertyChanging("Protocol_Id");
					this._Protocol_Id = value;
					this.SendPropertyChanged("Protocol_Id");
				}
			}
		}
		
		/// <summary>
		/// Free-form text of up to 50 characters; the column allows null, and null is the value
		/// after construction.
		/// </summary>
		private string _Protocol_TimeStamp;
		
		/// <summary>
		/// UpdateCheck.Never leaves this column out of the optimistic concurrency comparison when a
		/// row is updated.
		/// </summary>
		[Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Protocol_TimeStamp", DbType="VARCHAR(50) NULL", UpdateCheck = Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public string Protocol_TimeStamp
		{
			get { return this._Protocol_TimeStamp; }
			set
			{
				// String != compares contents, so an equal string in another instance changes
				// nothing, while null and an empty string count as different.
				if ((this._Protocol_TimeStamp != value))
				{
					this.SendPropertyChanging("Protocol_TimeStamp");
					this._Protocol_TimeStamp = value;
					this.SendPropertyChanged("Protocol_TimeStamp");
				}
			}
		}
		
		/// <summary>
		/// Key of the protocol type row; it stays 0 after construction until set directly or
		/// through Belrobex_Protocol_Type.
		/// </summary>
		private int _Lnk_Belrobex_Protocol_Types;
		
		[Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Protocol_Types", Storage="_Lnk_Belrobex_Protocol_Types", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck = Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public int Lnk_Belrobex_Protocol_Types
		{
			get { return this._Lnk_Belrobex_Protocol_Types; }
			set
			{
				if ((this._Lnk_Belrobex_Protocol_Types != value))
				{
					// Once the Belrobex_Protocol_Type reference is loaded or assigned, the raw key
					// cannot be changed on its own, because the key and the reference would
					// disagree. Change the link through Belrobex_Protocol_Type instead. Setting an
					// equal value never gets here, because of the test above.
					if (this._Belrobex_Protocol_Type.HasLoadedOrAssignedValue)
					{
						throw new Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Protocol_Types");
					this._Lnk_Belrobex_Protocol_Types = value;
					this.SendPropertyChanged("Lnk_Belrobex_Protocol_Types");
				}
			}
		}
		
		private Devart.Data.Linq.EntitySet<Belrobex_Lt_Protocol_Prop_Containers_Protocol> _Belrobex_Lt_Protocol_Prop_Containers_Protocols;
		
		/// <summary>
		/// The mapping records NO ACTION for this link, unlike the CASCADE rule of the reports
		/// links and the bool, integer and string property sets.
		/// </summary>
		[Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Protocol_Belrobex_Lt_Protocol_Prop_Containers_Protocol", Storage="_Belrobex_Lt_Protocol_Prop_Containers_Protocols", ThisKey="Protocol_Id", OtherKey="Lnk_Belrobex_Protocols", DeleteRule="NO ACTION")]
		public Devart.Data.Linq.EntitySet<Belrobex_Lt_Protocol_Prop_Containers_Protocol> Belrobex_Lt_Protocol_Prop_Containers_Protocols
		{
			get { return this._Belrobex_Lt_Protocol_Prop_Containers_Protocols; }
			// Assign replaces the contents of the existing set rather than the field, so the
			// instance built in the constructor, with its callbacks, stays in place.
			set { this._Belrobex_Lt_Protocol_Prop_Containers_Protocols.Assign(value); }
		}
		
		private Devart.Data.Linq.EntitySet<Belrobex_Lt_Reports_Link> _Belrobex_Lt_Reports_Links;
		
		/// <summary>
		/// CASCADE here marks report links as rows that go with their protocol when it is deleted.
		/// </summary>
		[Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Protocol_Belrobex_Lt_Reports_Link", Storage="_Belrobex_Lt_Reports_Links", ThisKey="Protocol_Id", OtherKey="Lnk_Belrobex_Protocols", DeleteRule="CASCADE")]
		public Devart.Data.Linq.EntitySet<Belrobex_Lt_Reports_Link> Belrobex_Lt_Reports_Links
		{
			get { return this._Belrobex_Lt_Reports_Links; }
			set { this._Belrobex_Lt_Reports_Links.Assign(value); }
		}
		
		private Devart.Data.Linq.EntitySet<Belrobex_Measurement_Linked_Element> _Belrobex_Measurement_Linked_Elements;
		
		[Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Protocol_Belrobex_Measurement_Linked_Element", Storage="_Belrobex_Measurement_Linked_Elements", ThisKey="Protocol_Id", OtherKey="Lnk_Belrobex_Protocols", DeleteRule="NO ACTION")]
		public Devart.Data.Linq.EntitySet<Belrobex_Measurement_Linked_Element> Belrobex_Measurement_Linked_Elements
		{
			get { return this._Belrobex_Measurement_Linked_Elements; }
			set { this._Belrobex_Measurement_Linked_Elements.Assign(value); }
		}
		
		private Devart.Data.Linq.EntitySet<Belrobex_Protocol_Bool_Property> _Belrobex_Protocol_Bool_Properties;
		
		/// <summary>
		/// Bool property rows of this protocol, joined by their Lnk_Belrobex_Protocols column to
		/// Protocol_Id.
		/// </summary>
		[Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Protocol_Belrobex_Protocol_Bool_Property", Storage="_Belrobex_Protocol_Bool_Properties", ThisKey="Protocol_Id", OtherKey="Lnk_Belrobex_Protocols", DeleteRule="CASCADE")]
		public Devart.Data.Linq.EntitySet<Belrobex_Protocol_Bool_Property> Belrobex_Protocol_Bool_Properties
		{
			get { return this._Belrobex_Protocol_Bool_Properties; }
			set { this._Belrobex_Protocol_Bool_Properties.Assign(value); }
		}
		
		private Devart.Data.Linq.EntitySet<Belrobex_Protocol_Integer_Property> _Belrobex_Protocol_Integer_Properties;
		
		[Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Protocol_Belrobex_Protocol_Integer_Property", Storage="_Belrobex_Protocol_Integer_Properties", ThisKey="Protocol_Id", OtherKey="Lnk_Belrobex_Protocols", DeleteRule="CASCADE")]
		public Devart.Data.Linq.EntitySet<Belrobex_Protocol_Integer_Property> Belrobex_Protocol_Integer_Properties
		{
			get { return this._Belrobex_Protocol_Integer_Properties; }
			set { this._Belrobex_Protocol_Integer_Properties.Assign(value); }
		}
		
		private Devart.Data.Linq.EntitySet<Belrobex_Protocol_Property_Container> _Belrobex_Protocol_Property_Containers;
		
		[Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Protocol_Belrobex_Protocol_Property_Container", Storage="_Belrobex_Protocol_Property_Containers", ThisKey="Protocol_Id", OtherKey="Lnk_Belrobex_Protocols", DeleteRule="NO ACTION")]
		public Devart.Data.Linq.EntitySet<Belrobex_Protocol_Property_Container> Belrobex_Protocol_Property_Containers
		{
			get { return this._Belrobex_Protocol_Property_Containers; }
			set { this._Belrobex_Protocol_Property_Containers.Assign(value); }
		}
		
		private Devart.Data.Linq.EntitySet<Belrobex_Protocol_String_Property> _Belrobex_Protocol_String_Properties;
		
		[Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Protocol_Belrobex_Protocol_String_Property", Storage="_Belrobex_Protocol_String_Properties", ThisKey="Protocol_Id", OtherKey="Lnk_Belrobex_Protocols", DeleteRule="CASCADE")]
		public Devart.Data.Linq.EntitySet<Belrobex_Protocol_String_Property> Belrobex_Protocol_String_Properties
		{
			get { return this._Belrobex_Protocol_String_Properties; }
			set { this._Belrobex_Protocol_String_Properties.Assign(value); }
		}
		
		/// <summary>
		/// Parent side of the link held in Lnk_Belrobex_Protocol_Types.
		/// </summary>
		private Devart.Data.Linq.EntityRef<Belrobex_Protocol_Type> _Belrobex_Protocol_Type;
		
		/// <summary>
		/// IsForeignKey=true marks this class as the side that holds the key:
		/// Lnk_Belrobex_Protocol_Types here must equal Protocol_Type_Id of the referenced row.
		/// </summary>
		[Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Protocol_Type_Belrobex_Protocol", Storage="_Belrobex_Protocol_Type", ThisKey="Lnk_Belrobex_Protocol_Types", OtherKey="Protocol_Type_Id", IsForeignKey=true)]
		public Belrobex_Protocol_Type Belrobex_Protocol_Type
		{
			get { return this._Belrobex_Protocol_Type.Entity; }
			set
			{
				Belrobex_Protocol_Type previousValue = this._Belrobex_Protocol_Type.Entity;
				// The second test lets a first assignment through even when it equals the current
				// value. Example: on a new protocol with the key set to 5, assigning null finds
				// previousValue null but nothing assigned yet, so it runs, marks the reference as
				// assigned and sets the key to 0; a later direct change of the key then throws.
				if (((previousValue != value) 
							|| (this._Belrobex_Protocol_Type.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Protocol_Type");
					if ((previousValue != null))
					{
						// Entity is cleared before the old parent's collection is told, so if that
						// removal leads back into this setter with null, the test above finds
						// nothing to change and stops.
						this._Belrobex_Protocol_Type.Entity = null;
						previousValue.Belrobex_Protocols.Remove(this);
					}
					// Writing Entity marks the reference as assigned, which from now on makes the
					// Lnk_Belrobex_Protocol_Types setter throw on a change.
					this._Belrobex_Protocol_Type.Entity = value;
					if ((value != null))
					{
						// The key is written to the field, not through the
						// Lnk_Belrobex_Protocol_Types setter, because that setter would throw now
						// that the reference is assigned.
						this._Lnk_Belrobex_Protocol_Types = value.Protocol_Type_Id;
						// Entity already holds the new parent, so if Add calls back into this
						// setter with the same object, the test above ends that call without
						// repeating the work.
						value.Belrobex_Protocols.Add(this);
					}
					else
					{
						// An int key cannot hold null, so clearing the reference sets the key to
						// 0.
						this._Lnk_Belrobex_Protocol_Types = default(int);
					}
					this.SendPropertyChanged("Belrobex_Protocol_Type");
				}
			}
		}
		
		private Devart.Data.Linq.EntitySet<Belrobex_Servicedependantproperty> _Belrobex_Servicedependantproperties;
		
		/// <summary>
		/// NO ACTION again: service-dependent property rows are not marked to go with their
		/// protocol on delete.
		/// </summary>
		[Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Protocol_Belrobex_Servicedependantproperty", Storage="_Belrobex_Servicedependantproperties", ThisKey="Protocol_Id", OtherKey="Lnk_Belrobex_Protocols", DeleteRule="NO ACTION")]
		public Devart.Data.Linq.EntitySet<Belrobex_Servicedependantproperty> Belrobex_Servicedependantproperties
		{
			get { return this._Belrobex_Servicedependantproperties; }
			set { this._Belrobex_Servicedependantproperties.Assign(value); }
		}
		
		/// <summary>
		/// Raised by every setter before a field changes and by each attach and detach callback
		/// before the matching collection changes.
		/// </summary>
		public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after a field changes. The collection callbacks raise only PropertyChanging.
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Variant with no name; it passes the shared args whose property name is the empty string.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			// The handler is copied to a local first, so a subscriber removed between the null
			// test and the call cannot cause a null dereference.
			System.ComponentModel.PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null))
			{
				handler(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanging(string propertyName)
		{
			// Builds a new args object on each call, carrying the name of the changing property.
			System.ComponentModel.PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null))
			{
				handler(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
			}
		}

		protected virtual void SendPropertyChanged(string propertyName)
		{
			System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
			if ((handler != null))
			{
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Runs when a link row is added to this protocol's set: raises Changing under the
		/// collection's name, then points the row's parent reference at this protocol.
		/// </summary>
		private void attach_Belrobex_Lt_Protocol_Prop_Containers_Protocols(Belrobex_Lt_Protocol_Prop_Containers_Protocol entity)
		{
			this.SendPropertyChanging("Belrobex_Lt_Protocol_Prop_Containers_Protocols");
			entity.Belrobex_Protocol = this;
		}
		
		/// <summary>
		/// Runs when a link row is removed from the set: raises Changing under the collection's
		/// name, then clears the row's parent reference.
		/// </summary>
		private void detach_Belrobex_Lt_Protocol_Prop_Containers_Protocols(Belrobex_Lt_Protocol_Prop_Containers_Protocol entity)
		{
			this.SendPropertyChanging("Belrobex_Lt_Protocol_Prop_Containers_Protocols");
			entity.Belrobex_Protocol = null;
		}
		
		/// <summary>
		/// Same attach step for report links; each callback raises Changing under the name of its
		/// own collection.
		/// </summary>
		private void attach_Belrobex_Lt_Reports_Links(Belrobex_Lt_Reports_Link entity)
		{
			this.SendPropertyChanging("Belrobex_Lt_Reports_Links");
			entity.Belrobex_Protocol = this;
		}
		
		private void detach_Belrobex_Lt_Reports_Links(Belrobex_Lt_Reports_Link entity)
		{
			this.SendPropertyChanging("Belrobex_Lt_Reports_Links");
			entity.Belrobex_Protocol = null;
		}
		
		/// <summary>
		/// Same attach step for measurement linked elements.
		/// </summary>
		private void attach_Belrobex_Measurement_Linked_Elements(Belrobex_Measurement_Linked_Element entity)
		{
			this.SendPropertyChanging("Belrobex_Measurement_Linked_Elements");
			entity.Belrobex_Protocol = this;
		}
		
		private void detach_Belrobex_Measurement_Linked_Elements(Belrobex_Measurement_Linked_Element entity)
		{
			this.SendPropertyChanging("Belrobex_Measurement_Linked_Elements");
			entity.Belrobex_Protocol = null;
		}
		
		/// <summary>
		/// Same attach step for bool properties.
		/// </summary>
		private void attach_Belrobex_Protocol_Bool_Properties(Belrobex_Protocol_Bool_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Protocol_Bool_Properties");
			entity.Belrobex_Protocol = this;
		}
		
		private void detach_Belrobex_Protocol_Bool_Properties(Belrobex_Protocol_Bool_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Protocol_Bool_Properties");
			entity.Belrobex_Protocol = null;
		}
		
		/// <summary>
		/// Same attach step for integer properties.
		/// </summary>
		private void attach_Belrobex_Protocol_Integer_Properties(Belrobex_Protocol_Integer_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Protocol_Integer_Properties");
			entity.Belrobex_Protocol = this;
		}
		
		private void detach_Belrobex_Protocol_Integer_Properties(Belrobex_Protocol_Integer_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Protocol_Integer_Properties");
			entity.Belrobex_Protocol = null;
		}
		
		/// <summary>
		/// Same attach step for property containers.
		/// </summary>
		private void attach_Belrobex_Protocol_Property_Containers(Belrobex_Protocol_Property_Container entity)
		{
			this.SendPropertyChanging("Belrobex_Protocol_Property_Containers");
			entity.Belrobex_Protocol = this;
		}
		
		private void detach_Belrobex_Protocol_Property_Containers(Belrobex_Protocol_Property_Container entity)
		{
			this.SendPropertyChanging("Belrobex_Protocol_Property_Containers");
			entity.Belrobex_Protocol = null;
		}
		
		/// <summary>
		/// Same attach step for string properties.
		/// </summary>
		private void attach_Belrobex_Protocol_String_Properties(Belrobex_Protocol_String_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Protocol_String_Properties");
			entity.Belrobex_Protocol = this;
		}
		
		private void detach_Belrobex_Protocol_String_Properties(Belrobex_Protocol_String_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Protocol_String_Properties");
			entity.Belrobex_Protocol = null;
		}
		
		/// <summary>
		/// Same attach step for service-dependent properties.
		/// </summary>
		private void attach_Belrobex_Servicedependantproperties(Belrobex_Servicedependantproperty entity)
		{
			this.SendPropertyChanging("Belrobex_Servicedependantproperties");
			entity.Belrobex_Protocol = this;
		}
		
		/// <summary>
		/// Same detach step for service-dependent properties: clearing the row's parent reference
		/// ends the row's link to this protocol.
		/// </summary>
		private void detach_Belrobex_Servicedependantproperties(Belrobex_Servicedependantproperty entity)
		{
			this.SendPropertyChanging("Belrobex_Servicedependantproperties");
			entity.Belrobex_Protocol = null;
		}
		
		/// <summary>
		/// One static instance serves every parameterless SendPropertyChanging call, so that
		/// overload allocates nothing.
		/// </summary>
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);
	}
	
	/// <summary>
	/// Table          : 'belrobex_pseudowire_bool_properties'<br />
	/// Primary Key    : 'Prop_Bool_Id'<br />
	/// Column         : 'Prop_Bool_Id'    : bigint(20), not null, Identity (AutoIncrement)<br />
	/// Column         : 'Prop_Bool_Descr' : varchar(50), not null<br />
	/// Column         : 'Prop_Bool_Value' : tinyint(1), not null<br />
	/// Column         : 'lnk_Belrobex_PseudoWires' : int(11), not null
	/// </summary>
	[Devart.Data.Linq.Mapping.Table(Name="belrobex_pseudowire_bool_properties")]
	public class Belrobex_Pseudowire_Bool_Property : System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// Creates a true/false setting with no pseudowire reference. Lnk_Belrobex_PseudoWires can
		/// be set directly only until Belrobex_Pseudowire is loaded or assigned.
		/// </summary>
		public Belrobex_Pseudowire_Bool_Property()
		{
			this._Belrobex_Pseudowire = default(Devart.Data.Linq.EntityRef<Belrobex_Pseudowire>);
		}
		
		/// <summary>
		/// Database-generated BIGINT key, hence long rather than int; it is 0 on a new setting
		/// until the insert syncs it back.
		/// </summary>
		private long _Prop_Bool_Id;
		
		[Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Id", AutoSync = Devart.Data.Linq.Mapping.AutoSync.OnInsert, CanBeNull=false, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public long Prop_Bool_Id
		{
			get { return this._Prop_Bool_Id; }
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
		
		/// <summary>
		/// Name of the setting, up to 50 characters; CanBeNull=false marks the column as NOT NULL,
		/// though the field starts as null.
		/// </summary>
		private string _Prop_Bool_Descr;
		
		[Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Descr", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", UpdateCheck = Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public string Prop_Bool_Descr
		{
			get { return this._Prop_Bool_Descr; }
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
		
		/// <summary>
		/// Stored as TINYINT(1); false after construction.
		/// </summary>
		private bool _Prop_Bool_Value;
		
		[Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Value", CanBeNull=false, DbType="TINYINT(1) NOT NULL", UpdateCheck = Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public bool Prop_Bool_Value
		{
			get { return this._Prop_Bool_Value; }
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
		
		/// <summary>
		/// Key of the pseudowire row; INT(11), so int while this row's own key is long.
		/// </summary>
		private int _Lnk_Belrobex_PseudoWires;
		
		[Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_PseudoWires", Storage="_Lnk_Belrobex_PseudoWires", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck = Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public int Lnk_Belrobex_PseudoWires
		{
			get { return this._Lnk_Belrobex_PseudoWires; }
			set
			{
				if ((this._Lnk_Belrobex_PseudoWires != value))
				{
					// The same rule as for protocols applies: once Belrobex_Pseudowire is loaded
					// or assigned, change the parent through that property, not through this key.
					if (this._Belrobex_Pseudowire.HasLoadedOrAssignedValue)
					{
						throw new Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_PseudoWires");
					this._Lnk_Belrobex_PseudoWires = value;
					this.SendPropertyChanged("Lnk_Belrobex_PseudoWires");
				}
			}
		}
		
		private Devart.Data.Linq.EntityRef<Belrobex_Pseudowire> _Belrobex_Pseudowire;
		
		/// <summary>
		/// This class holds the key: Lnk_Belrobex_PseudoWires must match PseudoWire_Id of the
		/// referenced pseudowire.
		/// </summary>
		[Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Pseudowire_Belrobex_Pseudowire_Bool_Property", Storage="_Belrobex_Pseudowire", ThisKey="Lnk_Belrobex_PseudoWires", OtherKey="PseudoWire_Id", IsForeignKey=true)]
		public Belrobex_Pseudowire Belrobex_Pseudowire
		{
			get { return this._Belrobex_Pseudowire.Entity; }
			set
			{
				Belrobex_Pseudowire previousValue = this._Belrobex_Pseudowire.Entity;
				// As for protocol types: proceeds on a different entity or on the first
				// assignment, even of null.
				if (((previousValue != value) 
							|| (this._Belrobex_Pseudowire.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Pseudowire");
					if ((previousValue != null))
					{
						// Cleared first so that a callback from the old parent's Remove finds
						// nothing left to change.
						this._Belrobex_Pseudowire.Entity = null;
						// The old parent's collection of bool settings drops this row.
						previousValue.Belrobex_Pseudowire_Bool_Properties.Remove(this);
					}
					this._Belrobex_Pseudowire.Entity = value;
					if ((value != null))
					{
						// Written to the field because the Lnk_Belrobex_PseudoWires setter would
						// now throw.
						this._Lnk_Belrobex_PseudoWires = value.PseudoWire_Id;
						// Entity is already set, so a callback from Add with this same pseudowire
						// stops at the test above.
						value.Belrobex_Pseudowire_Bool_Properties.Add(this);
					}
					else
					{
						// With no pseudowire the key falls back to 0.
						this._Lnk_Belrobex_PseudoWires = default(int);
					}
					this.SendPropertyChanged("Belrobex_Pseudowire");
				}
			}
		}
		
		public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			System.ComponentModel.PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null))
			{
				// Passes the shared args with an empty property name.
				handler(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanging(string propertyName)
		{
			// The local copy guards against the event being emptied between test and call.
			System.ComponentModel.PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null))
			{
				handler(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
			}
		}

		protected virtual void SendPropertyChanged(string propertyName)
		{
			System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
			if ((handler != null))
			{
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Shared by all instances of this class; it carries no per-object state.
		/// </summary>
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);
	}
	
	/// <summary>
	/// Table          : 'belrobex_pseudowire_integer_properties'<br />
	/// Primary Key    : 'Prop_Int_Id'<br />
	/// Column         : 'Prop_Int_Id'     : bigint(20), not null, Identity (AutoIncrement)<br />
	/// Column         : 'Prop_Int_Descr'  : varchar(50), not null<br />
	/// Column         : 'Prop_Int_Value'  : bigint(20), not null<br />
	/// Column         : 'lnk_Belrobex_PseudoWires' : int(11), not null
	/// </summary>
	[Devart.Data.Linq.Mapping.Table(Name="belrobex_pseudowire_integer_properties")]
	public class Belrobex_Pseudowire_Integer_Property : System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// Starts with an empty pseudowire reference, so Lnk_Belrobex_PseudoWires can be set
		/// directly until Belrobex_Pseudowire is loaded or assigned.
		/// </summary>
		public Belrobex_Pseudowire_Integer_Property()
		{
			this._Belrobex_Pseudowire = default(Devart.Data.Linq.EntityRef<Belrobex_Pseudowire>);
		}
		
		/// <summary>
		/// Database-generated BIGINT key, synced back after insert; 0 before that.
		/// </summary>
		private long _Prop_Int_Id;
		
		[Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Id", AutoSync = Devart.Data.Linq.Mapping.AutoSync.OnInsert, CanBeNull=false, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public long Prop_Int_Id
		{
			get { return this._Prop_Int_Id; }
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
		
		/// <summary>
		/// Name of the setting, up to 50 characters; the field starts as null though the column is
		/// NOT NULL.
		/// </summary>
		private string _Prop_Int_Descr;
		
		[Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Descr", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", UpdateCheck = Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public string Prop_Int_Descr
		{
			get { return this._Prop_Int_Descr; }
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
		
		/// <summary>
		/// Value of the setting as BIGINT, so long covers its full range; 0 after construction.
		/// </summary>
		private long _Prop_Int_Value;
		
		/// <summary>
		/// UpdateCheck.Never keeps the value out of the concurrency check, so updates do not
		/// compare it with the database's current value.
		/// </summary>
		[Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Value", CanBeNull=false, DbType="BIGINT(20) NOT NULL", UpdateCheck = Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public long Prop_Int_Value
		{
			get { return this._Prop_Int_Value; }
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
		
		/// <summary>
		/// Key of the owning pseudowire; 0 until set.
		/// </summary>
		private int _Lnk_Belrobex_PseudoWires;
		
		[Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_PseudoWires", Storage="_Lnk_Belrobex_PseudoWires", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck = Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public int Lnk_Belrobex_PseudoWires
		{
			get { return this._Lnk_Belrobex_PseudoWires; }
			set
			{
				if ((this._Lnk_Belrobex_PseudoWires != value))
				{
					// Once Belrobex_Pseudowire is loaded or assigned, this key can only change
					// through that property.
					if (this._Belrobex_Pseudowire.HasLoadedOrAssignedValue)
					{
						throw new Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_PseudoWires");
					this._Lnk_Belrobex_PseudoWires = value;
					this.SendPropertyChanged("Lnk_Belrobex_PseudoWires");
				}
			}
		}
		
		private Devart.Data.Linq.EntityRef<Belrobex_Pseudowire> _Belrobex_Pseudowire;
		
		/// <summary>
		/// Links this setting to its pseudowire, matching Lnk_Belrobex_PseudoWires to
		/// PseudoWire_Id.
		/// </summary>
		[Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Pseudowire_Belrobex_Pseudowire_Integer_Property", Storage="_Belrobex_Pseudowire", ThisKey="Lnk_Belrobex_PseudoWires", OtherKey="PseudoWire_Id", IsForeignKey=true)]
		public Belrobex_Pseudowire Belrobex_Pseudowire
		{
			get { return this._Belrobex_Pseudowire.Entity; }
			set
			{
				Belrobex_Pseudowire previousValue = this._Belrobex_Pseudowire.Entity;
				// Runs for a different pseudowire or for the first assignment, including null on a
				// fresh object.
				if (((previousValue != value) 
							|| (this._Belrobex_Pseudowire.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Pseudowire");
					if ((previousValue != null))
					{
						// Cleared before the old parent is told, so a callback from that Remove
						// stops at the test above.
						this._Belrobex_Pseudowire.Entity = null;
						// The setting leaves the old pseudowire's collection of integer settings.
						previousValue.Belrobex_Pseudowire_Integer_Properties.Remove(this);
					}
					this._Belrobex_Pseudowire.Entity = value;
					if ((value != null))
					{
						// Copies the new parent's id into the key field, bypassing the setter that
						// would throw now.
						this._Lnk_Belrobex_PseudoWires = value.PseudoWire_Id;
						// Adds this setting to the new pseudowire's collection after Entity is
						// set, so a callback from the add makes no second change.
						value.Belrobex_Pseudowire_Integer_Properties.Add(this);
					}
					else
					{
						// Key reset to 0 when the pseudowire reference is cleared.
						this._Lnk_Belrobex_PseudoWires = default(int);
					}
					this.SendPropertyChanged("Belrobex_Pseudowire");
				}
			}
		}
		
		public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			System.ComponentModel.PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null))
			{
				handler(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanging(string propertyName)
		{
			// Local copy of the handler, so a concurrent unsubscribe cannot leave a null delegate
			// to call.
			System.ComponentModel.PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null))
			{
				handler(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
			}
		}

		protected virtual void SendPropertyChanged(string propertyName)
		{
			System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
			if ((handler != null))
			{
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Single shared args object with an empty property name, used by the parameterless
		/// SendPropertyChanging.
		/// </summary>
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);
	}

  #endregion
}
