/*
 * Maps rows of belrobex_networkelement_integer_properties, each with a description, a 64-bit
 * value, the Prop_Int_Valid flag, a row id string and the integer key of the owning
 * Belrobex_Networkelement. Every column setter returns early on an equal value. Otherwise it
 * raises PropertyChanging, stores the value and raises PropertyChanged, so the change tracker sees
 * the old and new state. The owner link exists twice, as Lnk_Belrobex_NetworkElements and as an
 * EntityRef. Setting the reference updates the key and moves this object between owners'
 * Belrobex_Networkelement_Integer_Properties sets. The key setter refuses changes once the
 * reference is loaded or assigned.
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
	/// One named numeric setting of a device, linked to its owner through the
	/// lnk_Belrobex_NetworkElements column.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_networkelement_integer_properties")]
	public class Belrobex_Networkelement_Integer_Property : INotifyPropertyChanging, INotifyPropertyChanged
	{

		/// <summary>
		/// Database-generated BIGINT(20) key. After an insert, AutoSync.OnInsert writes the
		/// generated number back here, and before that it is 0.
		/// </summary>
		private long _Prop_Int_Id;

		private string _Prop_Int_Descr;

		private long _Prop_Int_Value;

		private bool _Prop_Int_Valid;

		private string _Prop_Int_Row_Id;

		/// <summary>
		/// Foreign key matching NetworkElement_Id on the owner. The Belrobex_Networkelement setter
		/// writes this field directly.
		/// </summary>
		private int _Lnk_Belrobex_NetworkElements;

		/// <summary>
		/// Default EntityRef holds no owner and counts as neither loaded nor assigned. That leaves
		/// the key setter usable until the owner is touched.
		/// </summary>
		private EntityRef<Belrobex_Networkelement> _Belrobex_Networkelement;

		public Belrobex_Networkelement_Integer_Property()
		{
			this._Belrobex_Networkelement = default(EntityRef<Belrobex_Networkelement>);
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public long Prop_Int_Id
		{
			get
			{
				return this._Prop_Int_Id;
			}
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

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Descr", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public string Prop_Int_Descr
		{
			get
			{
				return this._Prop_Int_Descr;
			}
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
		/// A long maps to BIGINT(20), so the full 64-bit range round-trips without narrowing.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Value", CanBeNull=false, DbType="BIGINT(20) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public long Prop_Int_Value
		{
			get
			{
				return this._Prop_Int_Value;
			}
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

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Valid", CanBeNull=false, DbType="TINYINT(1) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Prop_Int_Valid
		{
			get
			{
				return this._Prop_Int_Valid;
			}
			set
			{
				if ((this._Prop_Int_Valid != value))
				{
					this.SendPropertyChanging("Prop_Int_Valid");
					this._Prop_Int_Valid = value;
					this.SendPropertyChanged("Prop_Int_Valid");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Row_Id", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public string Prop_Int_Row_Id
		{
			get
			{
				return this._Prop_Int_Row_Id;
			}
			set
			{
				if ((this._Prop_Int_Row_Id != value))
				{
					this.SendPropertyChanging("Prop_Int_Row_Id");
					this._Prop_Int_Row_Id = value;
					this.SendPropertyChanged("Prop_Int_Row_Id");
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
					// After the owner is loaded or assigned, the key may only change through
					// Belrobex_Networkelement. Otherwise the key and the reference could name
					// different devices.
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

		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Networkelement_Integer_Property", Storage="_Belrobex_Networkelement", ThisKey="Lnk_Belrobex_NetworkElements", OtherKey="NetworkElement_Id", IsForeignKey=true)]
		public Belrobex_Networkelement Belrobex_Networkelement
		{
			get
			{
				return this._Belrobex_Networkelement.Entity;
			}
			set
			{
				Belrobex_Networkelement previousValue = this._Belrobex_Networkelement.Entity;
				// The second test lets the first assignment through even when it matches the
				// current value. Example: assigning null to a fresh object still runs the body,
				// sets the key to 0 and marks the reference assigned.
				if (((previousValue != value) 
							|| (this._Belrobex_Networkelement.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Networkelement");
					if ((previousValue != null))
					{
						// Entity is set to null before the old owner's set removes this object. A
						// callback that assigns null back then finds both sides null with the
						// reference assigned and returns at once.
						this._Belrobex_Networkelement.Entity = null;
						previousValue.Belrobex_Networkelement_Integer_Properties.Remove(this);
					}
					this._Belrobex_Networkelement.Entity = value;
					if ((value != null))
					{
						// The key is copied straight into the field because the
						// Lnk_Belrobex_NetworkElements setter would throw while the reference is
						// assigned. Example: an owner with NetworkElement_Id 12 gives key 12
						// before this object joins its Belrobex_Networkelement_Integer_Properties
						// set.
						this._Lnk_Belrobex_NetworkElements = value.NetworkElement_Id;
						value.Belrobex_Networkelement_Integer_Properties.Add(this);
					}
					else
					{
						// Clearing the owner resets the key to 0, the default for int.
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
		/// One static event-args object with an empty property name, shared by every instance and
		/// used by the parameterless SendPropertyChanging overload.
		/// </summary>
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(String.Empty);

		#endregion

	}
}
