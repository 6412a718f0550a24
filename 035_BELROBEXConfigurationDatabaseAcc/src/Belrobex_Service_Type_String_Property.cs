/*
 * Maps one row of the service type string properties table to an object that the Devart LINQ
 * provider can load, insert and update: a database-generated long key, a description and value
 * string, and an int foreign key to a service type. Every setter that changes a value raises
 * PropertyChanging before the write and PropertyChanged after it, so listeners see both states.
 * The Belrobex_Service_Type reference and the Lnk_Belrobex_Service_Types key are kept in step.
 * Assigning the reference copies the parent's Service_Type_Id into the key and adds this object to
 * the parent's Belrobex_Service_Type_String_Properties set, whose attach handler on the parent
 * points the reference back here.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using Devart.Data.Linq;
using Devart.Data.Linq.Mapping;

namespace BELROBEX.ConfigurationDatabaseAccess {
	/// <summary>
	/// The type Belrobex_Service_Type_String_Property.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_service_type_string_properties")]
	public class Belrobex_Service_Type_String_Property : INotifyPropertyChanging, INotifyPropertyChanged 
    {
		/// <summary>
		/// Allocated once and shared by every instance, so the parameterless SendPropertyChanging
		/// raises its event without creating new arguments each time.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// Property _Prop_Type_String_Id.
        /// </summary>
		private long _Prop_Type_String_Id;

        /// <summary>
        /// Property _Prop_Type_String_Descr.
        /// </summary>
        private string _Prop_Type_String_Descr;

        /// <summary>
        /// Property _Prop_Type_String_Value.
        /// </summary>
        private string _Prop_Type_String_Value;

        /// <summary>
        /// Property _Lnk_Belrobex_Service_Types.
        /// </summary>
        private int _Lnk_Belrobex_Service_Types;

        /// <summary>
        /// Property _Belrobex_Service_Type.
        /// </summary>
        private EntityRef<Belrobex_Service_Type> _Belrobex_Service_Type;


        /// <summary>
        /// Initializes a new instance of the <see cref="Belrobex_Service_Type_String_Property"/> class.
        /// </summary>
        public Belrobex_Service_Type_String_Property() 
        {
			// A default EntityRef has no loaded or assigned value, so Lnk_Belrobex_Service_Types
			// can be set directly until Belrobex_Service_Type is assigned or loaded.
			this._Belrobex_Service_Type = default(EntityRef<Belrobex_Service_Type>);
		}


		/// <summary>
		/// The key comes from the column's AUTO_INCREMENT; AutoSync.OnInsert reads the generated
		/// value back into this property after the row is inserted, so a new object holds its
		/// default 0 until then unless set.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Type_String_Id", AutoSync=AutoSync.OnInsert, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public long Prop_Type_String_Id 
        {
			get
			{
				return this._Prop_Type_String_Id;
			}
			set
			{
				// Assigning an equal value returns without raising either event.
				if ((_Prop_Type_String_Id != value))
				{
					this.SendPropertyChanging("Prop_Type_String_Id");
					this._Prop_Type_String_Id = value;
					this.SendPropertyChanged("Prop_Type_String_Id");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Type_String_Descr", DbType="VARCHAR(50) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string Prop_Type_String_Descr
        {
			get
			{
				return this._Prop_Type_String_Descr;
			}
			set
			{
				if ((_Prop_Type_String_Descr != value))
				{
					this.SendPropertyChanging("Prop_Type_String_Descr");
					this._Prop_Type_String_Descr = value;
					this.SendPropertyChanged("Prop_Type_String_Descr");
				}
			}
		}

		/// <summary>
		/// Holds up to 1000 characters and cannot be null; UpdateCheck.Never leaves this column out
		/// of the concurrency comparison when the row is updated.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Type_String_Value", DbType="VARCHAR(1000) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string Prop_Type_String_Value
        {
			get
			{
				return this._Prop_Type_String_Value;
			}
			set
			{
				if ((_Prop_Type_String_Value != value))
				{
					this.SendPropertyChanging("Prop_Type_String_Value");
					this._Prop_Type_String_Value = value;
					this.SendPropertyChanged("Prop_Type_String_Value");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Lnk_Belrobex_Service_Types", Name="lnk_Belrobex_Service_Types", DbType="INT(11) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public int Lnk_Belrobex_Service_Types
        {
			get
			{
				return this._Lnk_Belrobex_Service_Types;
			}
			set
			{
				if ((_Lnk_Belrobex_Service_Types != value))
				{
					// Once the reference is loaded or assigned, the raw key cannot be changed
					// directly, so key and reference cannot disagree; set Belrobex_Service_Type
					// instead.
					if (this._Belrobex_Service_Type.HasLoadedOrAssignedValue)
					{
						throw new Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Service_Types");
					this._Lnk_Belrobex_Service_Types = value;
					this.SendPropertyChanged("Lnk_Belrobex_Service_Types");
				}
			}
		}

		/// <summary>
		/// IsForeignKey marks this side as holding the key: Lnk_Belrobex_Service_Types is matched
		/// against the parent's Service_Type_Id.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Service_Type_Belrobex_Service_Type_String_Property", Storage="_Belrobex_Service_Type", ThisKey="Lnk_Belrobex_Service_Types", OtherKey="Service_Type_Id", IsForeignKey=true)]
		public Belrobex_Service_Type Belrobex_Service_Type
        {
			get
			{
				return this._Belrobex_Service_Type.Entity;
			}
			set
			{
				Belrobex_Service_Type previousValue = this._Belrobex_Service_Type.Entity;
				// The second test lets the first assignment through even when both old and new
				// values are null, since nothing has been loaded or assigned yet.
				if (((previousValue != value) 
							|| (this._Belrobex_Service_Type.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Service_Type");
					if ((previousValue != null))
					{
						// The entity is cleared before Remove, so any nested set of this property
						// during Remove finds previousValue null and does not call Remove again.
						this._Belrobex_Service_Type.Entity = null;
						previousValue.Belrobex_Service_Type_String_Properties.Remove(this);
					}
					this._Belrobex_Service_Type.Entity = value;
					if ((value != null))
					{
						// Written to the field, not through Lnk_Belrobex_Service_Types, whose
						// setter would throw now that the reference holds an assigned value.
						// Example: a parent with Service_Type_Id 4 gives a key of 4.
						this._Lnk_Belrobex_Service_Types = value.Service_Type_Id;
						// Add runs the parent's attach handler, which assigns this property back
						// to value; the Entity field already holds value by then, so that nested
						// set sees previousValue equal to value.
						value.Belrobex_Service_Type_String_Properties.Add(this);
					}
					else
					{
						// With no parent the key falls back to 0, because the int column cannot
						// hold null.
						this._Lnk_Belrobex_Service_Types = default(int);
					}
					this.SendPropertyChanged("Belrobex_Service_Type");
				}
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
			// Each event is invoked only when at least one handler is subscribed.
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion
	}

}
