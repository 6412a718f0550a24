/*
 * Represents one numeric setting row owned by a group. The row and its group stay linked from both
 * ends: the Belrobex_Group setter unhooks the row from the old group's
 * Belrobex_Group_Integer_Properties, copies the new Group_Id into Lnk_Belrobex_Group and hooks it
 * into the new group's set, while that set's attach and detach callbacks call the same setter.
 * Values are 64-bit, wider than the int group key.
 */
using Devart.Data.Linq;
using Devart.Data.Linq.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// Mapped row of table belrobex_group_integer_properties, holding one named numeric setting of
    /// a group and kept in step with the group's collection.
    /// </summary>
    [global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_group_integer_properties")]
    public class Belrobex_Group_Integer_Property : INotifyPropertyChanging, INotifyPropertyChanged
    {
	
	private long _Prop_Int_Id;
	
	private string _Prop_Int_Descr;
	
	/// <summary>
	/// 64-bit to match the BIGINT(20) column, so values beyond the int range, such as 3000000000,
	/// fit.
	/// </summary>
	private long _Prop_Int_Value;
	
	private int _Lnk_Belrobex_Group;
	
	/// <summary>
	/// Empty until loaded or assigned, which the key setter checks before accepting a direct
	/// change.
	/// </summary>
	private EntityRef<Belrobex_Group> _Belrobex_Group;
	#pragma warning disable 0162
        static readonly PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
	#pragma warning restore 0162
	
	
	public Belrobex_Group_Integer_Property()
	{
		this._Belrobex_Group = default(EntityRef<Belrobex_Group>);
	}
	
	/// <summary>
	/// Generated by the database on insert and read back through AutoSync.OnInsert; 0 on a row not
	/// yet inserted.
	/// </summary>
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
	
	/// <summary>
	/// Group key, mirrored from Belrobex_Group.Group_Id whenever the reference is assigned.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Group", Storage="_Lnk_Belrobex_Group", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public int Lnk_Belrobex_Group
	{
		get
		{
			return this._Lnk_Belrobex_Group;
		}
		set
		{
			// An equal key skips the block, so re-setting the current value never throws, with or
			// without a group.
			if ((this._Lnk_Belrobex_Group != value))
			{
				// Throws while the reference is loaded or assigned, so the group must then be
				// changed through Belrobex_Group.
				if (this._Belrobex_Group.HasLoadedOrAssignedValue)
				{
					throw new Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
				}
				this.SendPropertyChanging("Lnk_Belrobex_Group");
				this._Lnk_Belrobex_Group = value;
				this.SendPropertyChanged("Lnk_Belrobex_Group");
			}
		}
	}
	
	[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Group_Belrobex_Group_Integer_Property", Storage="_Belrobex_Group", ThisKey="Lnk_Belrobex_Group", OtherKey="Group_Id", IsForeignKey=true)]
	public Belrobex_Group Belrobex_Group
	{
		get
		{
			return this._Belrobex_Group.Entity;
		}
		set
		{
			Belrobex_Group previousValue = this._Belrobex_Group.Entity;
			// Also entered when the value is equal but the reference was never loaded or assigned;
			// on a new row, assigning null thus marks it assigned and sets the key to 0.
			if (((previousValue != value) 
						|| (this._Belrobex_Group.HasLoadedOrAssignedValue == false)))
			{
				this.SendPropertyChanging("Belrobex_Group");
				if ((previousValue != null))
				{
					// Remove runs the group's detach callback, which assigns null back to this
					// property; because the entity is already null and assigned, that nested call
					// returns without doing anything.
					this._Belrobex_Group.Entity = null;
					previousValue.Belrobex_Group_Integer_Properties.Remove(this);
				}
				// Stored before Add so the attach callback's assignment back to this property sees
				// the same group, already assigned, and stops there.
				this._Belrobex_Group.Entity = value;
				if ((value != null))
				{
					// With a group whose Group_Id is 5, the key becomes 5 before the row joins
					// that group's set.
					this._Lnk_Belrobex_Group = value.Group_Id;
					value.Belrobex_Group_Integer_Properties.Add(this);
				}
				else
				{
					this._Lnk_Belrobex_Group = default(int);
				}
				this.SendPropertyChanged("Belrobex_Group");
			}
		}
	}
	
	public event PropertyChangingEventHandler PropertyChanging;
	
	public event PropertyChangedEventHandler PropertyChanged;
	
	/// <summary>
	/// Uses the shared empty-name args instead of naming a property.
	/// </summary>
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
}
}
