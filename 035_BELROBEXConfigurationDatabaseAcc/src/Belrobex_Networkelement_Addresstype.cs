/*
 * Maps each row of the belrobex_networkelement_addresstypes table to an object with a
 * database-generated integer key, a required description of up to 50 characters and the set of
 * Belrobex_Networkelement_Type rows that point to it. Column setters raise PropertyChanging before
 * and PropertyChanged after a real change, so the Devart LINQ change tracker can follow edits. The
 * constructor wires the child set to two callbacks. Adding a type to the set points that type back
 * at this row, and removing it clears that link.
 */
namespace BELROBEX.ConfigurationDatabaseAccess
{
	using System.Data;
	using System.Data.Common;
	using System;
	using System.ComponentModel;
	using Devart.Data.Linq;
	using Devart.Data.Linq.Mapping;

	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_networkelement_addresstypes")]
	public class Belrobex_Networkelement_Addresstype : INotifyPropertyChanging, INotifyPropertyChanged
	{

		/// <summary>
		/// Primary key generated by the database. AutoSync.OnInsert reads the new value back after
		/// the insert, so on a new object it holds 0 until the insert is submitted.
		/// </summary>
		private int _NetworkElement_AddressType_Id;

		private string _NetworkElement_AddressType_Descr;

		private EntitySet<Belrobex_Networkelement_Type> _Belrobex_Networkelement_Types;

		public Belrobex_Networkelement_Addresstype()
		{
			_Belrobex_Networkelement_Types = new EntitySet<Belrobex_Networkelement_Type>(new Action<Belrobex_Networkelement_Type>(attach_Belrobex_Networkelement_Types), new Action<Belrobex_Networkelement_Type>(detach_Belrobex_Networkelement_Types));
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_NetworkElement_AddressType_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public int NetworkElement_AddressType_Id
		{
			get
			{
				return this._NetworkElement_AddressType_Id;
			}
			set
			{
				// Equal values return early, so assigning the current id raises neither event.
				if ((this._NetworkElement_AddressType_Id != value))
				{
					this.SendPropertyChanging("NetworkElement_AddressType_Id");
					this._NetworkElement_AddressType_Id = value;
					this.SendPropertyChanged("NetworkElement_AddressType_Id");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_NetworkElement_AddressType_Descr", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public string NetworkElement_AddressType_Descr
		{
			get
			{
				return this._NetworkElement_AddressType_Descr;
			}
			set
			{
				// The string comparison uses value equality. Reassigning an equal description
				// raises no events.
				if ((this._NetworkElement_AddressType_Descr != value))
				{
					this.SendPropertyChanging("NetworkElement_AddressType_Descr");
					this._NetworkElement_AddressType_Descr = value;
					this.SendPropertyChanged("NetworkElement_AddressType_Descr");
				}
			}
		}

		/// <summary>
		/// Device types refer to this row through their Lnk_Belrobex_Networkelement_AddressTypes
		/// key.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Addresstype_Belrobex_Networkelement_Type", Storage="_Belrobex_Networkelement_Types", ThisKey="NetworkElement_AddressType_Id", OtherKey="Lnk_Belrobex_Networkelement_AddressTypes", DeleteRule="NO ACTION")]
		public EntitySet<Belrobex_Networkelement_Type> Belrobex_Networkelement_Types
		{
			get
			{
				return this._Belrobex_Networkelement_Types;
			}
			set
			{
				// Assign replaces the contents of the existing EntitySet rather than swapping in
				// the caller's object. The attach and detach callbacks set up in the constructor
				// therefore stay active.
				this._Belrobex_Networkelement_Types.Assign(value);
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
		/// A single static instance shared by all objects, whose empty property name says the
		/// change is not tied to one named property. Only the parameterless SendPropertyChanging
		/// overload uses it.
		/// </summary>
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(String.Empty);

		#endregion

		/// <summary>
		/// Runs when a type is added to Belrobex_Networkelement_Types. It announces the collection
		/// change first, then sets the child's back-reference to this row so both sides agree.
		/// </summary>
		private void attach_Belrobex_Networkelement_Types(Belrobex_Networkelement_Type entity)
		{
			this.SendPropertyChanging("Belrobex_Networkelement_Types");
			entity.Belrobex_Networkelement_Addresstype = this;
		}

		/// <summary>
		/// Runs when a type is removed from the set. Setting the child's back-reference to null
		/// unlinks it from this row.
		/// </summary>
		private void detach_Belrobex_Networkelement_Types(Belrobex_Networkelement_Type entity)
		{
			this.SendPropertyChanging("Belrobex_Networkelement_Types");
			entity.Belrobex_Networkelement_Addresstype = null;
		}
	}
}
