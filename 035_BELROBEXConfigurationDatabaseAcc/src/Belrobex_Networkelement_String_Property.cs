/*
 * Maps rows of belrobex_networkelement_string_properties, each with a description, a text value of
 * up to 1000 characters, the Prop_String_Valid flag, a row id string and the integer key of the
 * owning Belrobex_Networkelement. Setters skip equal values and otherwise surround the store with
 * PropertyChanging and PropertyChanged, which is how the Devart LINQ change tracker learns of
 * edits. The owner appears both as Lnk_Belrobex_NetworkElements and as an EntityRef. Assigning the
 * reference sets the key and moves this object between owners'
 * Belrobex_Networkelement_String_Properties sets. Direct key changes are refused once the
 * reference has a value.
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
	/// One named text setting of a device, linked to its owner through the
	/// lnk_Belrobex_NetworkElements column.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_networkelement_string_properties")]
	public class Belrobex_Networkelement_String_Property : INotifyPropertyChanging, INotifyPropertyChanged
	{

		/// <summary>
		/// BIGINT(20) auto-increment key. AutoSync.OnInsert copies the database-generated number
		/// back after insert, leaving 0 before that.
		/// </summary>
		private long _Prop_String_Id;

		private string _Prop_String_Descr;

		private string _Prop_String_Value;

		private bool _Prop_String_Valid;

		private string _Prop_String_Row_Id;

		/// <summary>
		/// Holds the owner's NetworkElement_Id. The Belrobex_Networkelement setter assigns it
		/// directly, without going through the property.
		/// </summary>
		private int _Lnk_Belrobex_NetworkElements;

		/// <summary>
		/// Empty at construction, neither loaded nor assigned, so the key property may be set until
		/// the owner is read or assigned.
		/// </summary>
		private EntityRef<Belrobex_Networkelement> _Belrobex_Networkelement;

		public Belrobex_Networkelement_String_Property()
		{
			this._Belrobex_Networkelement = default(EntityRef<Belrobex_Networkelement>);
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_String_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public long Prop_String_Id
		{
			get
			{
				return this._Prop_String_Id;
			}
			set
			{
				if ((this._Prop_String_Id != value))
				{
					this.SendPropertyChanging("Prop_String_Id");
					this._Prop_String_Id = value;
					this.SendPropertyChanged("Prop_String_Id");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_String_Descr", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public string Prop_String_Descr
		{
			get
			{
				return this._Prop_String_Descr;
			}
			set
			{
				if ((this._Prop_String_Descr != value))
				{
					this.SendPropertyChanging("Prop_String_Descr");
					this._Prop_String_Descr = value;
					this.SendPropertyChanged("Prop_String_Descr");
				}
			}
		}

		/// <summary>
		/// The column allows 1000 characters, against 50 for the description and row id. The setter
		/// does no length check of its own.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_String_Value", CanBeNull=false, DbType="VARCHAR(1000) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public string Prop_String_Value
		{
			get
			{
				return this._Prop_String_Value;
			}
			set
			{
				// The != on strings compares contents. Assigning an equal string, even a different
				// instance, raises no events.
				if ((this._Prop_String_Value != value))
				{
					this.SendPropertyChanging("Prop_String_Value");
					this._Prop_String_Value = value;
					this.SendPropertyChanged("Prop_String_Value");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_String_Valid", CanBeNull=false, DbType="TINYINT(1) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Prop_String_Valid
		{
			get
			{
				return this._Prop_String_Valid;
			}
			set
			{
				if ((this._Prop_String_Valid != value))
				{
					this.SendPropertyChanging("Prop_String_Valid");
					this._Prop_String_Valid = value;
					this.SendPropertyChanged("Prop_String_Valid");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_String_Row_Id", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public string Prop_String_Row_Id
		{
			get
			{
				return this._Prop_String_Row_Id;
			}
			set
			{
				if ((this._Prop_String_Row_Id != value))
				{
					this.SendPropertyChanging("Prop_String_Row_Id");
					this._Prop_String_Row_Id = value;
					this.SendPropertyChanged("Prop_String_Row_Id");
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
					// Once the owner is loaded or assigned, the key may only change through
					// Belrobex_Networkelement. Otherwise the key and the reference would disagree.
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

		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Networkelement_String_Property", Storage="_Belrobex_Networkelement", ThisKey="Lnk_Belrobex_NetworkElements", OtherKey="NetworkElement_Id", IsForeignKey=true)]
		public Belrobex_Networkelement Belrobex_Networkelement
		{
			get
			{
				return this._Belrobex_Networkelement.Entity;
			}
			set
			{
				Belrobex_Networkelement previousValue = this._Belrobex_Networkelement.Entity;
				// The body runs when the owner differs, or on the first assignment when nothing is
				// loaded or assigned yet. Example: setting null on a new object still clears the
				// key to 0 and marks the reference assigned.
				if (((previousValue != value) 
							|| (this._Belrobex_Networkelement.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Networkelement");
					if ((previousValue != null))
					{
						// Clearing Entity before Remove means a callback that sets this property
						// to null finds nothing to do. Previous and new are both null and the
						// reference is assigned.
						this._Belrobex_Networkelement.Entity = null;
						previousValue.Belrobex_Networkelement_String_Properties.Remove(this);
					}
					this._Belrobex_Networkelement.Entity = value;
					if ((value != null))
					{
						// The key goes straight into the field because the
						// Lnk_Belrobex_NetworkElements setter would now throw. Example: an owner
						// with NetworkElement_Id 3 gives key 3, then this object is added to that
						// owner's Belrobex_Networkelement_String_Properties.
						this._Lnk_Belrobex_NetworkElements = value.NetworkElement_Id;
						value.Belrobex_Networkelement_String_Properties.Add(this);
					}
					else
					{
						// Without an owner the key is reset to 0, the default for int.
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
		/// Static empty-name event arguments shared by all instances. Only SendPropertyChanging
		/// without a parameter uses them, which avoids allocating on each call.
		/// </summary>
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(String.Empty);

		#endregion

	}
}
