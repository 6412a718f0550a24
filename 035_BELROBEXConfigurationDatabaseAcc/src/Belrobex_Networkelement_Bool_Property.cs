/*
 * Maps rows of belrobex_networkelement_bool_properties, each holding a description, a true/false
 * value, the Prop_Bool_Valid flag, a row id string and the integer key of the owning
 * Belrobex_Networkelement. Column setters compare against the stored value and raise
 * PropertyChanging and PropertyChanged only on a real change. The owner is reachable both as the
 * raw key and through an EntityRef. Assigning the reference writes the key and keeps the owner's
 * Belrobex_Networkelement_Bool_Properties set in step. The key setter throws once the reference
 * holds a value.
 */
namespace BELROBEX.ConfigurationDatabaseAccess
{
	using System.Data;
	using System.Data.Common;
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using Devart.Data.Linq;
	using Devart.Data.Linq.Mapping;

	/// <summary>
	/// One named true/false setting of a device, tied to its owner through the
	/// lnk_Belrobex_NetworkElements column.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_networkelement_bool_properties")]
	public class Belrobex_Networkelement_Bool_Property : INotifyPropertyChanging, INotifyPropertyChanged
	{

		/// <summary>
		/// BIGINT(20) auto-increment key filled by the database. AutoSync.OnInsert copies the
		/// generated value back after insert, and until then it is 0.
		/// </summary>
		private long _Prop_Bool_Id;

		private string _Prop_Bool_Descr;

		private bool _Prop_Bool_Value;

		private bool _Prop_Bool_Valid;

		private string _Prop_Bool_Row_Id;

		/// <summary>
		/// Raw foreign key to NetworkElement_Id of the owner. It is written directly by the
		/// Belrobex_Networkelement setter, bypassing its own property setter.
		/// </summary>
		private int _Lnk_Belrobex_NetworkElements;

		/// <summary>
		/// Starts with nothing loaded or assigned. Until the owner is read or set,
		/// Lnk_Belrobex_NetworkElements may be changed freely.
		/// </summary>
		private EntityRef<Belrobex_Networkelement> _Belrobex_Networkelement;

		public Belrobex_Networkelement_Bool_Property()
		{
			this._Belrobex_Networkelement = default(EntityRef<Belrobex_Networkelement>);
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public long Prop_Bool_Id
		{
			get
			{
				return this._Prop_Bool_Id;
			}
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

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Descr", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public string Prop_Bool_Descr
		{
			get
			{
				return this._Prop_Bool_Descr;
			}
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
		/// Stored in a TINYINT(1) column. UpdateCheck.Never leaves this column out of the
		/// concurrency comparison when the row is updated, as it does for every non-key column
		/// here.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Value", CanBeNull=false, DbType="TINYINT(1) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Prop_Bool_Value
		{
			get
			{
				return this._Prop_Bool_Value;
			}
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

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Valid", CanBeNull=false, DbType="TINYINT(1) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Prop_Bool_Valid
		{
			get
			{
				return this._Prop_Bool_Valid;
			}
			set
			{
				if ((this._Prop_Bool_Valid != value))
				{
					this.SendPropertyChanging("Prop_Bool_Valid");
					this._Prop_Bool_Valid = value;
					this.SendPropertyChanged("Prop_Bool_Valid");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Row_Id", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public string Prop_Bool_Row_Id
		{
			get
			{
				return this._Prop_Bool_Row_Id;
			}
			set
			{
				if ((this._Prop_Bool_Row_Id != value))
				{
					this.SendPropertyChanging("Prop_Bool_Row_Id");
					this._Prop_Bool_Row_Id = value;
					this.SendPropertyChanged("Prop_Bool_Row_Id");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_NetworkElements", Storage="_Lnk_Belrobex_NetworkElements", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
					// Once the owning device is loaded or assigned, the key can only change
					// through Belrobex_Networkelement. Changing it here would leave the key and
					// the reference pointing at different rows.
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

		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Networkelement_Bool_Property", Storage="_Belrobex_Networkelement", ThisKey="Lnk_Belrobex_NetworkElements", OtherKey="NetworkElement_Id", IsForeignKey=true)]
		public Belrobex_Networkelement Belrobex_Networkelement
		{
			get
			{
				return this._Belrobex_Networkelement.Entity;
			}
			set
			{
				Belrobex_Networkelement previousValue = this._Belrobex_Networkelement.Entity;
				// The body runs on a different owner, or on the first assignment even when it
				// equals the current value. Example: on a new object, assigning null passes
				// because nothing is loaded or assigned yet. The key resets to 0 and the reference
				// now counts as assigned, after which Lnk_Belrobex_NetworkElements throws on
				// change.
				if (((previousValue != value) 
							|| (this._Belrobex_Networkelement.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Networkelement");
					if ((previousValue != null))
					{
						// Entity is cleared before Remove. If the removal sets this property back
						// to null, the re-entered setter sees previous and new value both null
						// with the reference assigned, and does nothing.
						this._Belrobex_Networkelement.Entity = null;
						previousValue.Belrobex_Networkelement_Bool_Properties.Remove(this);
					}
					this._Belrobex_Networkelement.Entity = value;
					if ((value != null))
					{
						// Written to the field, not the property, because the property would throw
						// now that the reference is assigned. Example: an owner with
						// NetworkElement_Id 7 sets the key to 7, then this object is added to that
						// owner's set.
						this._Lnk_Belrobex_NetworkElements = value.NetworkElement_Id;
						value.Belrobex_Networkelement_Bool_Properties.Add(this);
					}
					else
					{
						// With no owner, the key falls back to 0, the default for int.
						this._Lnk_Belrobex_NetworkElements = default(int);
					}
					this.SendPropertyChanged("Belrobex_Networkelement");
				}
			}
		}

		#region INotifyPropertyChanging and INotifyPropertyChanged

		public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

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
				this.PropertyChanging(this, new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
			}
		}

		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Shared static arguments with an empty property name, used only by the parameterless
		/// SendPropertyChanging. It spares an allocation on each call.
		/// </summary>
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(String.Empty);

		#endregion

	}
}
