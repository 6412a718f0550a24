/*
 * Maps one row of belrobex_protocol_type_integer_properties, a named 64-bit whole-number value
 * tied to a protocol type. The reference setter writes the type's id into
 * Lnk_Belrobex_Protocol_Types and joins the type's integer set. Assigning a different type removes
 * the row from the old type's set, and a hand-made key change throws once the reference is loaded
 * or assigned. The type's attach and detach callbacks drive the same setter, so the key, the
 * reference and the set stay consistent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Devart.Data.Linq;
using Devart.Data.Linq.Mapping;

namespace BELROBEX.ConfigurationDatabaseAccess
{
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_protocol_type_integer_properties")]
	public class Belrobex_Protocol_Type_Integer_Property : INotifyPropertyChanging, INotifyPropertyChanged
	{

		/// <summary>
		/// This row's own id is BIGINT and long, while the link key stays INT and int to match
		/// Protocol_Type_Id.
		/// </summary>
		private long _Prop_Type_Int_Id;

		private string _Prop_Type_Int_Descr;

		/// <summary>
		/// BIGINT(20) maps to long, so values span the full signed 64-bit range.
		/// </summary>
		private long _Prop_Type_Int_Value;

		private int _Lnk_Belrobex_Protocol_Types;

		private EntityRef<Belrobex_Protocol_Type> _Belrobex_Protocol_Type;

		public Belrobex_Protocol_Type_Integer_Property()
		{
			// With nothing loaded or assigned yet, the key may be written directly. After the
			// reference is set, the key setter below refuses changes.
			this._Belrobex_Protocol_Type = default(EntityRef<Belrobex_Protocol_Type>);
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Type_Int_Id", AutoSync=global::Devart.Data.Linq.Mapping.AutoSync.OnInsert, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public long Prop_Type_Int_Id
		{
			get
			{
				return this._Prop_Type_Int_Id;
			}
			set
			{
				if ((this._Prop_Type_Int_Id != value))
				{
					this.SendPropertyChanging("Prop_Type_Int_Id");
					this._Prop_Type_Int_Id = value;
					this.SendPropertyChanged("Prop_Type_Int_Id");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Type_Int_Descr", DbType="VARCHAR(50) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string Prop_Type_Int_Descr
		{
			get
			{
				return this._Prop_Type_Int_Descr;
			}
			set
			{
				if ((this._Prop_Type_Int_Descr != value))
				{
					this.SendPropertyChanging("Prop_Type_Int_Descr");
					this._Prop_Type_Int_Descr = value;
					this.SendPropertyChanged("Prop_Type_Int_Descr");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Type_Int_Value", DbType="BIGINT(20) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public long Prop_Type_Int_Value
		{
			get
			{
				return this._Prop_Type_Int_Value;
			}
			set
			{
				if ((this._Prop_Type_Int_Value != value))
				{
					this.SendPropertyChanging("Prop_Type_Int_Value");
					this._Prop_Type_Int_Value = value;
					this.SendPropertyChanged("Prop_Type_Int_Value");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Lnk_Belrobex_Protocol_Types", Name="lnk_Belrobex_Protocol_Types", DbType="INT(11) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public int Lnk_Belrobex_Protocol_Types
		{
			get
			{
				return this._Lnk_Belrobex_Protocol_Types;
			}
			set
			{
				// The equality check runs first, so re-writing the current key never throws. Only
				// a different value throws, and only once the reference holds a value.
				if ((this._Lnk_Belrobex_Protocol_Types != value))
				{
					// After the reference is loaded or assigned, this key is owned by
					// Belrobex_Protocol_Type. A direct change would split the two, hence the
					// throw.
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

		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Storage="_Belrobex_Protocol_Type", Name="Belrobex_Protocol_Type_Belrobex_Protocol_Type_Integer_Property", ThisKey="Lnk_Belrobex_Protocol_Types", OtherKey="Protocol_Type_Id", IsForeignKey=true)]
		public Belrobex_Protocol_Type Belrobex_Protocol_Type
		{
			get
			{
				return this._Belrobex_Protocol_Type.Entity;
			}
			set
			{
				Belrobex_Protocol_Type previousValue = this._Belrobex_Protocol_Type.Entity;
				// Skips only when the same type is assigned again after a value is already loaded
				// or assigned. Otherwise it runs, so even a null given to a fresh row marks the
				// reference as assigned and resets the key to 0.
				if (((previousValue != value) 
							|| (this._Belrobex_Protocol_Type.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Protocol_Type");
					if ((previousValue != null))
					{
						// Nulling the reference before Remove means the old type's detach callback
						// sees no previous type here and does not call Remove again.
						this._Belrobex_Protocol_Type.Entity = null;
						previousValue.Belrobex_Protocol_Type_Integer_Properties.Remove(this);
					}
					// Assigning Entity before Add lets the attach callback that Add triggers
					// re-enter with an equal value and stop at the check above.
					this._Belrobex_Protocol_Type.Entity = value;
					if ((value != null))
					{
						// Example: a type with Protocol_Type_Id 12 gives this row a key of 12; a
						// type not yet inserted still has id 0, so the key is 0.
						this._Lnk_Belrobex_Protocol_Types = value.Protocol_Type_Id;
						value.Belrobex_Protocol_Type_Integer_Properties.Add(this);
					}
					else
					{
						// A key of 0 means no type is linked.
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
		
		/// <summary>
		/// Fired after the field is updated, paired with the changing notice sent before it.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
	}
}
