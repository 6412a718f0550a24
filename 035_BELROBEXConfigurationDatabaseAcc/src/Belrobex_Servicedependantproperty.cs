/*
 * Maps a row of the service dependant properties table to an object for the Devart LINQ provider:
 * a generated int key, three nullable foreign keys to a network element, an external LAN
 * termination and a protocol, and three child sets of bool, integer and string properties. Each of
 * the three references keeps its Lnk_ key in step: assigning one copies the parent's id into the
 * key and adds this object to that parent's Belrobex_Servicedependantproperties set, while
 * assigning null sets the key to null. The child sets are built in the constructor with attach and
 * detach handlers that set or clear each child's Belrobex_Servicedependantproperty, so Add and
 * Remove on a set also update the child. Every change raises PropertyChanging before the write and
 * PropertyChanged after it.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using Devart.Data.Linq;
using Devart.Data.Linq.Mapping;

namespace BELROBEX.ConfigurationDatabaseAccess {
	/// <summary>
	/// The type Belrobex_Servicedependantproperty.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_servicedependantproperties")]
	public class Belrobex_Servicedependantproperty : INotifyPropertyChanging, INotifyPropertyChanged 
    {
		/// <summary>
		/// Allocated once and shared by every instance, so the parameterless SendPropertyChanging
		/// needs no new arguments per call.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// Property _ServiceDepProp_Id.
        /// </summary>
		private int _ServiceDepProp_Id;

        /// <summary>
        /// Property _Lnk_Belrobex_NetworkElements.
        /// </summary>
        private Nullable<int> _Lnk_Belrobex_NetworkElements;

        /// <summary>
        /// Property _Lnk_Belrobex_ExtLanTerminations.
        /// </summary>
        private Nullable<int> _Lnk_Belrobex_ExtLanTerminations;

        /// <summary>
        /// Property _Lnk_Belrobex_Protocols.
        /// </summary>
        private Nullable<int> _Lnk_Belrobex_Protocols;

        /// <summary>
        /// Property _Belrobex_Extlantermination.
        /// </summary>
        private EntityRef<Belrobex_Extlantermination> _Belrobex_Extlantermination;

        /// <summary>
        /// Property _Belrobex_Networkelement.
        /// </summary>
        private EntityRef<Belrobex_Networkelement> _Belrobex_Networkelement;

        /// <summary>
        /// Property _Belrobex_Protocol.
        /// </summary>
        private EntityRef<Belrobex_Protocol> _Belrobex_Protocol;

        /// <summary>
        /// Property _Belrobex_Servicedependantproperty_Bool_Properties.
        /// </summary>
        private EntitySet<Belrobex_Servicedependantproperty_Bool_Property> _Belrobex_Servicedependantproperty_Bool_Properties;

        /// <summary>
        /// Property _Belrobex_Servicedependantproperty_Integer_Properties.
        /// </summary>
        private EntitySet<Belrobex_Servicedependantproperty_Integer_Property> _Belrobex_Servicedependantproperty_Integer_Properties;

        /// <summary>
        /// Property _Belrobex_Servicedependantproperty_String_Properties.
        /// </summary>
        private EntitySet<Belrobex_Servicedependantproperty_String_Property> _Belrobex_Servicedependantproperty_String_Properties;


        /// <summary>
        /// Initializes a new instance of the <see cref="Belrobex_Servicedependantproperty"/> class.
        /// </summary>
        public Belrobex_Servicedependantproperty() 
        {
			// Default EntityRefs start with nothing loaded or assigned, so each of the three Lnk_
			// keys can be set directly until its matching reference is assigned or loaded.
			this._Belrobex_Extlantermination = default(EntityRef<Belrobex_Extlantermination>);
			this._Belrobex_Networkelement = default(EntityRef<Belrobex_Networkelement>);
			this._Belrobex_Protocol = default(EntityRef<Belrobex_Protocol>);
			// Each EntitySet gets this object's attach and detach handlers, so adding a child sets
			// its back reference to this object and removing one clears it; without them a child's
			// side of the link would not follow the set.
			this._Belrobex_Servicedependantproperty_Bool_Properties = new EntitySet<Belrobex_Servicedependantproperty_Bool_Property>(new Action<Belrobex_Servicedependantproperty_Bool_Property>(this.attach_Belrobex_Servicedependantproperty_Bool_Properties), new Action<Belrobex_Servicedependantproperty_Bool_Property>(this.detach_Belrobex_Servicedependantproperty_Bool_Properties));
			this._Belrobex_Servicedependantproperty_Integer_Properties = new EntitySet<Belrobex_Servicedependantproperty_Integer_Property>(new Action<Belrobex_Servicedependantproperty_Integer_Property>(this.attach_Belrobex_Servicedependantproperty_Integer_Properties), new Action<Belrobex_Servicedependantproperty_Integer_Property>(this.detach_Belrobex_Servicedependantproperty_Integer_Properties));
			this._Belrobex_Servicedependantproperty_String_Properties = new EntitySet<Belrobex_Servicedependantproperty_String_Property>(new Action<Belrobex_Servicedependantproperty_String_Property>(this.attach_Belrobex_Servicedependantproperty_String_Properties), new Action<Belrobex_Servicedependantproperty_String_Property>(this.detach_Belrobex_Servicedependantproperty_String_Properties));
		}
		
		/// <summary>
		/// The key comes from the column's AUTO_INCREMENT and is read back into this property after
		/// insert because of AutoSync.OnInsert.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_ServiceDepProp_Id", AutoSync=AutoSync.OnInsert, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int ServiceDepProp_Id 
        {
			get
			{
				return this._ServiceDepProp_Id;
			}
			set
			{
				// Assigning an equal value returns without raising either event.
				if ((_ServiceDepProp_Id != value))
				{
					this.SendPropertyChanging("ServiceDepProp_Id");
					this._ServiceDepProp_Id = value;
					this.SendPropertyChanged("ServiceDepProp_Id");
				}
			}
		}

		/// <summary>
		/// Nullable key: null means no linked network element, and it is what the
		/// Belrobex_Networkelement setter writes when given null.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Lnk_Belrobex_NetworkElements", Name="lnk_Belrobex_NetworkElements", DbType="INT(11) NULL", UpdateCheck=UpdateCheck.Never)]
		public Nullable<int> Lnk_Belrobex_NetworkElements 
        {
			get
			{
				return this._Lnk_Belrobex_NetworkElements;
			}
			set
			{
				// Comparison of Nullable<int> values: null against null counts as equal, while
				// null against 5 counts as different, so moving between null and a value raises
				// events.
				if ((_Lnk_Belrobex_NetworkElements != value))
				{
					// Once the network element reference is loaded or assigned, the raw key cannot
					// be changed directly; set Belrobex_Networkelement instead.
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

		/// <summary>
		/// Nullable key: null means no linked external LAN termination; the
		/// Belrobex_Extlantermination setter writes null here when given null.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Lnk_Belrobex_ExtLanTerminations", Name="lnk_Belrobex_ExtLanTerminations", DbType="INT(11) NULL", UpdateCheck=UpdateCheck.Never)]
		public Nullable<int> Lnk_Belrobex_ExtLanTerminations
        {
			get
			{
				return this._Lnk_Belrobex_ExtLanTerminations;
			}
			set
			{
				if ((_Lnk_Belrobex_ExtLanTerminations != value))
				{
                    // Once the LAN termination reference is loaded or assigned, the raw key cannot
                    // be changed directly; set Belrobex_Extlantermination instead.
                    if (_Belrobex_Extlantermination.HasLoadedOrAssignedValue)
					{
						throw new Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_ExtLanTerminations");
					this._Lnk_Belrobex_ExtLanTerminations = value;
					this.SendPropertyChanged("Lnk_Belrobex_ExtLanTerminations");
				}
			}
		}

		/// <summary>
		/// Nullable key: null means no linked protocol; the Belrobex_Protocol setter writes null
		/// here when given null.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Lnk_Belrobex_Protocols", Name="lnk_Belrobex_Protocols", DbType="INT(11) NULL", UpdateCheck=UpdateCheck.Never)]
		public Nullable<int> Lnk_Belrobex_Protocols 
        {
			get
			{
				return this._Lnk_Belrobex_Protocols;
			}
			set
			{
				if ((_Lnk_Belrobex_Protocols != value))
				{
					// Once the protocol reference is loaded or assigned, the raw key cannot be
					// changed directly; set Belrobex_Protocol instead.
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

		/// <summary>
		/// IsForeignKey marks this side as holding the key: Lnk_Belrobex_ExtLanTerminations is
		/// matched against the parent's ExtLanTerm_Id.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Extlantermination_Belrobex_Servicedependantproperty", Storage="_Belrobex_Extlantermination", ThisKey="Lnk_Belrobex_ExtLanTerminations", OtherKey="ExtLanTerm_Id", IsForeignKey=true)]
		public Belrobex_Extlantermination Belrobex_Extlantermination 
        {
			get
			{
				return this._Belrobex_Extlantermination.Entity;
			}
			set
			{
				Belrobex_Extlantermination previousValue = this._Belrobex_Extlantermination.Entity;
				// The second test lets the first assignment through even when old and new values
				// are both null, since nothing has been loaded or assigned yet.
				if (((previousValue != value) 
							|| (this._Belrobex_Extlantermination.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Extlantermination");
					if ((previousValue != null))
					{
						// Cleared before Remove, so any nested set of this property while the
						// parent removes this object finds previousValue null and does not call
						// Remove again.
						this._Belrobex_Extlantermination.Entity = null;
						previousValue.Belrobex_Servicedependantproperties.Remove(this);
					}
					this._Belrobex_Extlantermination.Entity = value;
					if ((value != null))
					{
						// Written to the field rather than through
						// Lnk_Belrobex_ExtLanTerminations, whose setter would throw now that the
						// reference holds an assigned value. Example: a parent with ExtLanTerm_Id
						// 7 leaves the key at 7.
						this._Lnk_Belrobex_ExtLanTerminations = value.ExtLanTerm_Id;
						// Adding to the parent's set makes the parent's side of the link agree
						// with this reference.
						value.Belrobex_Servicedependantproperties.Add(this);
					}
					else
					{
						// default(Nullable<int>) is null, so clearing the reference stores null in
						// the column rather than 0.
						this._Lnk_Belrobex_ExtLanTerminations = default(Nullable<int>);
					}
					this.SendPropertyChanged("Belrobex_Extlantermination");
				}
			}
		}
		
		/// <summary>
		/// Links Lnk_Belrobex_NetworkElements to the parent's NetworkElement_Id, with this side
		/// holding the key.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Servicedependantproperty", Storage="_Belrobex_Networkelement", ThisKey="Lnk_Belrobex_NetworkElements", OtherKey="NetworkElement_Id", IsForeignKey=true)]
		public Belrobex_Networkelement Belrobex_Networkelement 
        {
			get
			{
				return this._Belrobex_Networkelement.Entity;
			}
			set
			{
				Belrobex_Networkelement previousValue = this._Belrobex_Networkelement.Entity;
				// Entered when the network element differs or the reference was never loaded or
				// assigned, so even a first null assignment goes through.
				if (((previousValue != value) 
							|| (this._Belrobex_Networkelement.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Networkelement");
					if ((previousValue != null))
					{
						// Detaches from the old network element, clearing the entity first so a
						// nested set during Remove finds nothing to remove.
						this._Belrobex_Networkelement.Entity = null;
						previousValue.Belrobex_Servicedependantproperties.Remove(this);
					}
					this._Belrobex_Networkelement.Entity = value;
					if ((value != null))
					{
						// The field is written directly because the Lnk_Belrobex_NetworkElements
						// setter throws once the reference has an assigned value.
						this._Lnk_Belrobex_NetworkElements = value.NetworkElement_Id;
						// Adds this object to the new network element's set so both sides agree.
						value.Belrobex_Servicedependantproperties.Add(this);
					}
					else
					{
						// A null network element leaves the nullable key null.
						this._Lnk_Belrobex_NetworkElements = default(Nullable<int>);
					}
					this.SendPropertyChanged("Belrobex_Networkelement");
				}
			}
		}
		
		/// <summary>
		/// Links Lnk_Belrobex_Protocols to the parent's Protocol_Id, with this side holding the
		/// key.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Protocol_Belrobex_Servicedependantproperty", Storage="_Belrobex_Protocol", ThisKey="Lnk_Belrobex_Protocols", OtherKey="Protocol_Id", IsForeignKey=true)]
		public Belrobex_Protocol Belrobex_Protocol 
        {
			get
			{
				return this._Belrobex_Protocol.Entity;
			}
			set
			{
				Belrobex_Protocol previousValue = this._Belrobex_Protocol.Entity;
				// Entered when the protocol differs or the reference was never loaded or assigned.
				if (((previousValue != value) 
							|| (this._Belrobex_Protocol.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Protocol");
					if ((previousValue != null))
					{
						// Detaches from the old protocol, clearing the entity first so a nested
						// set during Remove does not remove again.
						this._Belrobex_Protocol.Entity = null;
						previousValue.Belrobex_Servicedependantproperties.Remove(this);
					}
					this._Belrobex_Protocol.Entity = value;
					if ((value != null))
					{
						// The field is written directly because the Lnk_Belrobex_Protocols setter
						// throws once the reference has an assigned value.
						this._Lnk_Belrobex_Protocols = value.Protocol_Id;
						// Adds this object to the new protocol's set so both sides agree.
						value.Belrobex_Servicedependantproperties.Add(this);
					}
					else
					{
						// A null protocol leaves the nullable key null.
						this._Lnk_Belrobex_Protocols = default(Nullable<int>);
					}
					this.SendPropertyChanged("Belrobex_Protocol");
				}
			}
		}

		/// <summary>
		/// Children are found by their Lnk_Belrobex_ServiceDependantProperty matching this
		/// ServiceDepProp_Id; the mapping records a CASCADE delete rule for them.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Servicedependantproperty_Belrobex_Servicedependantproperty_Bool_Property", Storage="_Belrobex_Servicedependantproperty_Bool_Properties", ThisKey="ServiceDepProp_Id", OtherKey="Lnk_Belrobex_ServiceDependantProperty", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Servicedependantproperty_Bool_Property> Belrobex_Servicedependantproperty_Bool_Properties 
        {
			get
			{
				return this._Belrobex_Servicedependantproperty_Bool_Properties;
			}
			set
			{
				// Assign replaces the set's contents with those of value instead of swapping the
				// field, so the set keeps its attach and detach handlers.
				this._Belrobex_Servicedependantproperty_Bool_Properties.Assign(value);
			}
		}
		
		/// <summary>
		/// Integer children, keyed and deleted the same way as the bool children.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Servicedependantproperty_Belrobex_Servicedependantproperty_Integer_Property", Storage="_Belrobex_Servicedependantproperty_Integer_Properties", ThisKey="ServiceDepProp_Id", OtherKey="Lnk_Belrobex_ServiceDependantProperty", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Servicedependantproperty_Integer_Property> Belrobex_Servicedependantproperty_Integer_Properties 
        {
			get
			{
				return this._Belrobex_Servicedependantproperty_Integer_Properties;
			}
			set
			{
				this._Belrobex_Servicedependantproperty_Integer_Properties.Assign(value);
			}
		}
		
		/// <summary>
		/// String children, keyed and deleted the same way as the bool children.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Servicedependantproperty_Belrobex_Servicedependantproperty_String_Property", Storage="_Belrobex_Servicedependantproperty_String_Properties", ThisKey="ServiceDepProp_Id", OtherKey="Lnk_Belrobex_ServiceDependantProperty", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Servicedependantproperty_String_Property> Belrobex_Servicedependantproperty_String_Properties {
			get
			{
				return this._Belrobex_Servicedependantproperty_String_Properties;
			}
			set
			{
				this._Belrobex_Servicedependantproperty_String_Properties.Assign(value);
			}
		}
		
		#region Attached events

        /// <summary>
        /// Occurs before a property value is changing.
        /// </summary>
		public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Occurs after a property value has changed.
        /// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
        /// <summary>
        /// Handling of SendPropertyChanging events.
        /// </summary>
		protected virtual void SendPropertyChanging() 
        {
			// Each event is invoked only when at least one handler is subscribed.
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
        /// <summary>
        /// Handling of SendPropertyChanging events.
        /// </summary>
		protected virtual void SendPropertyChanging(String propertyName) 
        {
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		
        /// <summary>
        /// Handling of SendPropertyChanged events.
        /// </summary>
		protected virtual void SendPropertyChanged(String propertyName) 
        {
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

        /// <summary>
        /// Handling of attach events of the Belrobex_Servicedependantproperty_Bool_Properties collection element.
        /// </summary>
        /// <param name="entity">Reference to the element of the collection.</param>
        private void attach_Belrobex_Servicedependantproperty_Bool_Properties(Belrobex_Servicedependantproperty_Bool_Property entity)
        {
            // Raises changing under the collection's name, then points the child's back reference
            // at this object through the child's own setter.
            this.SendPropertyChanging("Belrobex_Servicedependantproperty_Bool_Properties");
            entity.Belrobex_Servicedependantproperty = this;
        }

        /// <summary>
        /// Handling of dettach events of the Belrobex_Servicedependantproperty_Bool_Properties collection element.
        /// </summary>
        /// <param name="entity">Reference to the element of the collection.</param>
        private void detach_Belrobex_Servicedependantproperty_Bool_Properties(Belrobex_Servicedependantproperty_Bool_Property entity)
        {
            // Clearing the child's back reference runs the child's setter with null after the set
            // has removed it.
            this.SendPropertyChanging("Belrobex_Servicedependantproperty_Bool_Properties");
            entity.Belrobex_Servicedependantproperty = null;
        }

        /// <summary>
        /// Handling of attach events of the Belrobex_Servicedependantproperty_Integer_Properties collection element.
        /// </summary>
        /// <param name="entity">Reference to the element of the collection.</param>
        private void attach_Belrobex_Servicedependantproperty_Integer_Properties(Belrobex_Servicedependantproperty_Integer_Property entity)
        {
            // Raises changing under the collection's name, then points the integer child's back
            // reference at this object.
            this.SendPropertyChanging("Belrobex_Servicedependantproperty_Integer_Properties");
            entity.Belrobex_Servicedependantproperty = this;
        }

        /// <summary>
        /// Handling of dettach events of the Belrobex_Servicedependantproperty_Integer_Properties collection element.
        /// </summary>
        /// <param name="entity">Reference to the element of the collection.</param>
        private void detach_Belrobex_Servicedependantproperty_Integer_Properties(Belrobex_Servicedependantproperty_Integer_Property entity)
        {
            // Clears the integer child's back reference once the set has removed it.
            this.SendPropertyChanging("Belrobex_Servicedependantproperty_Integer_Properties");
            entity.Belrobex_Servicedependantproperty = null;
        }

        /// <summary>
        /// Handling of attach events of the Belrobex_Servicedependantproperty_String_Properties collection element.
        /// </summary>
        /// <param name="entity">Reference to the element of the collection.</param>
        private void attach_Belrobex_Servicedependantproperty_String_Properties(Belrobex_Servicedependantproperty_String_Property entity)
        {
            // Raises changing under the collection's name, then points the string child's back
            // reference at this object.
            this.SendPropertyChanging("Belrobex_Servicedependantproperty_String_Properties");
            entity.Belrobex_Servicedependantproperty = this;
        }

        /// <summary>
        /// Handling of dettach events of the Belrobex_Servicedependantproperty_String_Properties collection element.
        /// </summary>
        /// <param name="entity">Reference to the element of the collection.</param>
        private void detach_Belrobex_Servicedependantproperty_String_Properties(Belrobex_Servicedependantproperty_String_Property entity)
        {
            // Clears the string child's back reference once the set has removed it.
            this.SendPropertyChanging("Belrobex_Servicedependantproperty_String_Properties");
            entity.Belrobex_Servicedependantproperty = null;
        }
		#endregion
	}

}
