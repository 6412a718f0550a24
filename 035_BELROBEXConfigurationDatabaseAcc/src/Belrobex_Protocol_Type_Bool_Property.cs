/*
 * Maps one row of belrobex_protocol_type_bool_properties, a named yes/no value tied to a protocol
 * type through an integer key. The key and the object reference to the type are kept in step.
 * Assigning the reference copies the type's id into the key and adds this row to the type's bool
 * set. Changing the key by hand is refused once the reference is loaded or assigned. The type's
 * attach and detach callbacks call the reference setter, so editing either side leaves both
 * agreeing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Devart.Data.Linq;
using Devart.Data.Linq.Mapping;

namespace BELROBEX.ConfigurationDatabaseAccess
{
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_protocol_type_bool_properties")]
	public class Belrobex_Protocol_Type_Bool_Property : INotifyPropertyChanging, INotifyPropertyChanged
	{

		private long _Prop_Type_Bool_Id;

		private string _Prop_Type_Bool_Descr;

		private bool _Prop_Type_Bool_Value;

		/// <summary>
		/// Foreign key to Protocol_Type_Id. It is 0 while no type is linked, since clearing the
		/// reference writes default(int).
		/// </summary>
		private int _Lnk_Belrobex_Protocol_Types;

		private EntityRef<Belrobex_Protocol_Type> _Belrobex_Protocol_Type;

		/// <summary>
		/// The reference starts with nothing loaded or assigned, so until then the key can be set
		/// directly without the throw below.
		/// </summary>
		public Belrobex_Protocol_Type_Bool_Property()
		{
			this._Belrobex_Protocol_Type = default(EntityRef<Belrobex_Protocol_Type>);
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Type_Bool_Id", AutoSync=global::Devart.Data.Linq.Mapping.AutoSync.OnInsert, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public long Prop_Type_Bool_Id
		{
			get
			{
				return this._Prop_Type_Bool_Id;
			}
			set
			{
				if ((this._Prop_Type_Bool_Id != value))
				{
					this.SendPropertyChanging("Prop_Type_Bool_Id");
					this._Prop_Type_Bool_Id = value;
					this.SendPropertyChanged("Prop_Type_Bool_Id");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Type_Bool_Descr", DbType="VARCHAR(50) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string Prop_Type_Bool_Descr
		{
			get
			{
				return this._Prop_Type_Bool_Descr;
			}
			set
			{
				if ((this._Prop_Type_Bool_Descr != value))
				{
					this.SendPropertyChanging("Prop_Type_Bool_Descr");
					this._Prop_Type_Bool_Descr = value;
					this.SendPropertyChanged("Prop_Type_Bool_Descr");
				}
			}
		}

		/// <summary>
		/// Stored as TINYINT(1) and read back as bool.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Type_Bool_Value", DbType="TINYINT(1) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public bool Prop_Type_Bool_Value
		{
			get
			{
				return this._Prop_Type_Bool_Value;
			}
			set
			{
				if ((this._Prop_Type_Bool_Value != value))
				{
					this.SendPropertyChanging("Prop_Type_Bool_Value");
					this._Prop_Type_Bool_Value = value;
					this.SendPropertyChanged("Prop_Type_Bool_Value");
				}
			}
		}

		/// <summary>
		/// The database column name starts with a lower-case l; the property name differs only in
		/// that letter.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Lnk_Belrobex_Protocol_Types", Name="lnk_Belrobex_Protocol_Types", DbType="INT(11) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public int Lnk_Belrobex_Protocol_Types
		{
			get
			{
				return this._Lnk_Belrobex_Protocol_Types;
			}
			set
			{
				// The equality test runs before the throw, so writing the same key again is
				// allowed even when the reference is set. Example: linked to type 3, setting 3
				// does nothing and setting 4 throws.
				if ((this._Lnk_Belrobex_Protocol_Types != value))
				{
					// Once the reference to the type is loaded or assigned, only
					// Belrobex_Protocol_Type may change the link. Changing the key here would let
					// the two disagree, so it throws.
					if (this._Belrobex_Protocol_Type.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Protocol_Types");
					this._Lnk_Belrobex_Protocol_Types = value;
					this.SendPropertyChanged("Lnk_Belrobex_Protocol_Types");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Storage="_Belrobex_Protocol_Type", Name="Belrobex_Protocol_Type_Belrobex_Protocol_Type_Bool_Property", ThisKey="Lnk_Belrobex_Protocol_Types", OtherKey="Protocol_Type_Id", IsForeignKey=true)]
		public Belrobex_Protocol_Type Belrobex_Protocol_Type
		{
			get
			{
				return this._Belrobex_Protocol_Type.Entity;
			}
			set
			{
				Belrobex_Protocol_Type previousValue = this._Belrobex_Protocol_Type.Entity;
				// Proceeds when the target changes, or when nothing is loaded or assigned yet. The
				// second case lets a null assignment on a fresh row still run: a row whose key was
				// set to 5 by hand and then given a null type ends with key 0.
				if (((previousValue != value) 
							|| (this._Belrobex_Protocol_Type.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Protocol_Type");
					if ((previousValue != null))
					{
						// The reference is cleared before Remove, so the type's detach callback,
						// which sets this reference to null, finds no previous type here to remove
						// from again.
						this._Belrobex_Protocol_Type.Entity = null;
						previousValue.Belrobex_Protocol_Type_Bool_Properties.Remove(this);
					}
					// Entity is set before Add, so the attach callback that Add triggers re-enters
					// this setter with this same type and stops at the check above.
					this._Belrobex_Protocol_Type.Entity = value;
					if ((value != null))
					{
						// A type not yet inserted still has Protocol_Type_Id 0, so the key copied
						// here is 0 too.
						this._Lnk_Belrobex_Protocol_Types = value.Protocol_Type_Id;
						value.Belrobex_Protocol_Type_Bool_Properties.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Protocol_Types = default(int);
					}
					this.SendPropertyChanged("Belrobex_Protocol_Type");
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
		
		protected virtual void SendPropertyChanging(string propertyName)
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// One static args object with an empty name, shared by all instances for the parameterless
		/// changing notice.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
	}
}
