using System;
using System.Data;
using System.ComponentModel;
using Devart.Data.Linq;
using Devart.Data.Linq.Mapping;

namespace BELROBEX.ConfigurationDatabaseAccess {
	/// <summary>
	/// The type Belrobex_Service_Type.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_service_types")]
	public class Belrobex_Service_Type : INotifyPropertyChanging, INotifyPropertyChanged 
    {
		/// <summary>
		/// Shared by every instance and never changed, so the parameterless SendPropertyChanging
		/// raises its event without allocating new arguments.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// Property _Service_Type_Id.
        /// </summary>
		private int _Service_Type_Id;

        /// <summary>
        /// Property _Service_Type_Description.
        /// </summary>
        private string _Service_Type_Description;

        /// <summary>
        /// Property _Service_TimeStamp.
        /// </summary>
        private string _Service_TimeStamp;

        /// <summary>
        /// Property _Belrobex_Service_Type_Bool_Properties.
        /// </summary>
        private EntitySet<Belrobex_Service_Type_Bool_Property> _Belrobex_Service_Type_Bool_Properties;

        /// <summary>
        /// Property _Belrobex_Service_Type_Integer_Properties.
        /// </summary>
        private EntitySet<Belrobex_Service_Type_Integer_Property> _Belrobex_Service_Type_Integer_Properties;

        /// <summary>
        /// Property _Belrobex_Service_Type_String_Properties.
        /// </summary>
        private EntitySet<Belrobex_Service_Type_String_Property> _Belrobex_Service_Type_String_Properties;

        /// <summary>
        /// Property _Belrobex_Services.
        /// </summary>
        private EntitySet<Belrobex_Service> _Belrobex_Services;


        /// <summary>
        /// Initializes a new instance of the <see cref="Belrobex_Service_Type"/> class.
        /// </summary>
        public Belrobex_Service_Type() 
        {
			// Each collection gets attach and detach callbacks, so adding or removing an item also
			// sets or clears that item's back-reference and key.
			this._Belrobex_Service_Type_Bool_Properties = new EntitySet<Belrobex_Service_Type_Bool_Property>(new Action<Belrobex_Service_Type_Bool_Property>(this.attach_Belrobex_Service_Type_Bool_Properties), new Action<Belrobex_Service_Type_Bool_Property>(this.detach_Belrobex_Service_Type_Bool_Properties));
			this._Belrobex_Service_Type_Integer_Properties = new EntitySet<Belrobex_Service_Type_Integer_Property>(new Action<Belrobex_Service_Type_Integer_Property>(this.attach_Belrobex_Service_Type_Integer_Properties), new Action<Belrobex_Service_Type_Integer_Property>(this.detach_Belrobex_Service_Type_Integer_Properties));
			this._Belrobex_Service_Type_String_Properties = new EntitySet<Belrobex_Service_Type_String_Property>(new Action<Belrobex_Service_Type_String_Property>(this.attach_Belrobex_Service_Type_String_Properties), new Action<Belrobex_Service_Type_String_Property>(this.detach_Belrobex_Service_Type_String_Properties));
			this._Belrobex_Services = new EntitySet<Belrobex_Service>(new Action<Belrobex_Service>(this.attach_Belrobex_Services), new Action<Belrobex_Service>(this.detach_Belrobex_Services));
		}

		/// <summary>
		/// MySQL generates the key on insert and AutoSync.OnInsert copies it back. Children linked
		/// before this object is saved copy the value at link time, so they hold 0.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Service_Type_Id", AutoSync=AutoSync.OnInsert, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int Service_Type_Id 
        {
			get
			{
				return this._Service_Type_Id;
			}
			set
			{
				// Assigning the current value raises no events.
				if ((_Service_Type_Id != value))
				{
					this.SendPropertyChanging("Service_Type_Id");
					this._Service_Type_Id = value;
					this.SendPropertyChanged("Service_Type_Id");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Service_Type_Description", DbType="VARCHAR(50) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string Service_Type_Description 
        {
			get
			{
				return this._Service_Type_Description;
			}
			set
			{
				if ((_Service_Type_Description != value))
				{
					this.SendPropertyChanging("Service_Type_Description");
					this._Service_Type_Description = value;
					this.SendPropertyChanged("Service_Type_Description");
				}
			}
		}

		/// <summary>
		/// Stored as nullable text, not as a date type, and excluded from update conflict checks.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Service_TimeStamp", DbType="VARCHAR(50) NULL", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public string Service_TimeStamp 
        {
			get
			{
				return this._Service_TimeStamp;
			}
			set
			{
				if ((_Service_TimeStamp != value))
				{
					this.SendPropertyChanging("Service_TimeStamp");
					this._Service_TimeStamp = value;
					this.SendPropertyChanged("Service_TimeStamp");
				}
			}
		}

		/// <summary>
		/// CASCADE: deleting a service type also deletes its bool properties in the database.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Service_Type_Belrobex_Service_Type_Bool_Property", Storage="_Belrobex_Service_Type_Bool_Properties", ThisKey="Service_Type_Id", OtherKey="Lnk_Belrobex_Service_Types", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Service_Type_Bool_Property> Belrobex_Service_Type_Bool_Properties 
        {
			get
			{
				return this._Belrobex_Service_Type_Bool_Properties;
			}
			set
			{
				// Assign refills the existing set rather than replacing the instance, so the
				// attach and detach callbacks still run for every item added or removed.
				this._Belrobex_Service_Type_Bool_Properties.Assign(value);
			}
		}

		/// <summary>
		/// CASCADE: deleting a service type also deletes its integer properties in the database.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Service_Type_Belrobex_Service_Type_Integer_Property", Storage="_Belrobex_Service_Type_Integer_Properties", ThisKey="Service_Type_Id", OtherKey="Lnk_Belrobex_Service_Types", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Service_Type_Integer_Property> Belrobex_Service_Type_Integer_Properties 
        {
			get
			{
				return this._Belrobex_Service_Type_Integer_Properties;
			}
			set
			{
				this._Belrobex_Service_Type_Integer_Properties.Assign(value);
			}
		}

		/// <summary>
		/// CASCADE: deleting a service type also deletes its string properties in the database.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Service_Type_Belrobex_Service_Type_String_Property", Storage="_Belrobex_Service_Type_String_Properties", ThisKey="Service_Type_Id", OtherKey="Lnk_Belrobex_Service_Types", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Service_Type_String_Property> Belrobex_Service_Type_String_Properties 
        {
			get
			{
				return this._Belrobex_Service_Type_String_Properties;
			}
			set
			{
				this._Belrobex_Service_Type_String_Properties.Assign(value);
			}
		}

		/// <summary>
		/// NO ACTION: unlike the property sets, services are not deleted with their type; MySQL
		/// rejects deleting a type that still has services referencing it.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Service_Type_Belrobex_Service", Storage="_Belrobex_Services", ThisKey="Service_Type_Id", OtherKey="Lnk_Belrobex_Service_Types", DeleteRule="NO ACTION")]
		public EntitySet<Belrobex_Service> Belrobex_Services 
        {
			get
			{
				return this._Belrobex_Services;
			}
			set
			{
				this._Belrobex_Services.Assign(value);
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
			// The event field is null when nothing is subscribed.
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
        /// Handling of attach events of the Belrobex_Service_Type_Bool_Properties collection element.
        /// </summary>
        /// <param name="entity">Reference to the element of the collection.</param>
        private void attach_Belrobex_Service_Type_Bool_Properties(Belrobex_Service_Type_Bool_Property entity)
        {
            // Only a changing notice is raised for the collection; the child's own setter reports
            // the link change.
            this.SendPropertyChanging("Belrobex_Service_Type_Bool_Properties");
            // Setting the child's reference keeps its key and parent link in step with this
            // collection.
            entity.Belrobex_Service_Type = this;
        }

        /// <summary>
        /// Handling of dettach events of the Belrobex_Service_Type_Bool_Properties collection element.
        /// </summary>
        /// <param name="entity">Reference to the element of the collection.</param>
        private void detach_Belrobex_Service_Type_Bool_Properties(Belrobex_Service_Type_Bool_Property entity)
        {
            this.SendPropertyChanging("Belrobex_Service_Type_Bool_Properties");
            // Clearing the child's reference also resets its key. For string properties that key
            // is a non-nullable int, so it becomes 0.
            entity.Belrobex_Service_Type = null;
        }

        /// <summary>
        /// Handling of attach events of the Belrobex_Service_Type_Integer_Properties collection element.
        /// </summary>
        /// <param name="entity">Reference to the element of the collection.</param>
        private void attach_Belrobex_Service_Type_Integer_Properties(Belrobex_Service_Type_Integer_Property entity)
        {
            this.SendPropertyChanging("Belrobex_Service_Type_Integer_Properties");
            entity.Belrobex_Service_Type = this;
        }

        /// <summary>
        /// Handling of dettach events of the Belrobex_Service_Type_Integer_Properties collection element.
        /// </summary>
        /// <param name="entity">Reference to the element of the collection.</param>
        private void detach_Belrobex_Service_Type_Integer_Properties(Belrobex_Service_Type_Integer_Property entity)
        {
            this.SendPropertyChanging("Belrobex_Service_Type_Integer_Properties");
            entity.Belrobex_Service_Type = null;
        }

        /// <summary>
        /// Handling of attach events of the Belrobex_Service_Type_String_Properties collection element.
        /// </summary>
        /// <param name="entity">Reference to the element of the collection.</param>
        private void attach_Belrobex_Service_Type_String_Properties(Belrobex_Service_Type_String_Property entity)
        {
            this.SendPropertyChanging("Belrobex_Service_Type_String_Properties");
            // For string properties, the child's setter sees this object already set as its Entity
            // and does not add itself a second time.
            entity.Belrobex_Service_Type = this;
        }

        /// <summary>
        /// Handling of dettach events of the Belrobex_Service_Type_String_Properties collection element.
        /// </summary>
        /// <param name="entity">Reference to the element of the collection.</param>
        private void detach_Belrobex_Service_Type_String_Properties(Belrobex_Service_Type_String_Property entity)
        {
            this.SendPropertyChanging("Belrobex_Service_Type_String_Properties");
            entity.Belrobex_Service_Type = null;
        }

        /// <summary>
        /// Handling of attach events of the Belrobex_Services collection element.
        /// </summary>
        /// <param name="entity">Reference to the element of the collection.</param>
        private void attach_Belrobex_Services(Belrobex_Service entity)
        {
            this.SendPropertyChanging("Belrobex_Services");
            // Linking a service copies this type's current id into it, which is 0 if this type has
            // not been saved.
            entity.Belrobex_Service_Type = this;
        }

        /// <summary>
        /// Handling of dettach events of the Belrobex_Services collection element.
        /// </summary>
        /// <param name="entity">Reference to the element of the collection.</param>
        private void detach_Belrobex_Services(Belrobex_Service entity)
        {
            this.SendPropertyChanging("Belrobex_Services");
            entity.Belrobex_Service_Type = null;
        }
		#endregion
	}

}
