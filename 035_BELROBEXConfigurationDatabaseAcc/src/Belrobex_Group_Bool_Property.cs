/*
 * Represents one boolean setting row owned by a group and keeps its group link consistent from
 * either end. Assigning Belrobex_Group detaches the row from the old group's
 * Belrobex_Group_Bool_Properties, copies the new Group_Id into Lnk_Belrobex_Group and adds the row
 * to the new group's set, while that set's attach and detach callbacks assign this same property.
 * After the reference is loaded or assigned, the raw key cannot be set on its own.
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
    /// Mapped row of table belrobex_group_bool_properties, holding one named yes/no setting of a
    /// group. Setters notify only when the value differs.
    /// </summary>
    [global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_group_bool_properties")]
    public class Belrobex_Group_Bool_Property : INotifyPropertyChanging, INotifyPropertyChanged
    {
	
	/// <summary>
	/// BIGINT key generated by the database on insert and read back; 0 until then.
	/// </summary>
	private long _Prop_Bool_Id;
	
	private string _Prop_Bool_Descr;
	
	private bool _Prop_Bool_Value;
	
	private int _Lnk_Belrobex_Group;
	
	/// <summary>
	/// Empty until loaded or assigned; while empty, Lnk_Belrobex_Group can still be set directly.
	/// </summary>
	private EntityRef<Belrobex_Group> _Belrobex_Group;
	#pragma warning disable 0162
        static readonly PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
	#pragma warning restore 0162
	
	
	public Belrobex_Group_Bool_Property()
	{
		this._Belrobex_Group = default(EntityRef<Belrobex_Group>);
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
	
	/// <summary>
	/// Raw group key, kept equal to Belrobex_Group.Group_Id by the reference setter.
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
			if ((this._Lnk_Belrobex_Group != value))
			{
				// Once the group is loaded or assigned, changing the key alone throws
				// ForeignKeyReferenceAlreadyHasValueException; setting the key it already holds
				// returns earlier and never gets here.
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
	
	[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Group_Belrobex_Group_Bool_Property", Storage="_Belrobex_Group", ThisKey="Lnk_Belrobex_Group", OtherKey="Group_Id", IsForeignKey=true)]
	public Belrobex_Group Belrobex_Group
	{
		get
		{
			return this._Belrobex_Group.Entity;
		}
		set
		{
			Belrobex_Group previousValue = this._Belrobex_Group.Entity;
			// Runs for an equal value too if the reference was never loaded or assigned, so
			// assigning null to a new row marks it assigned and sets the key to 0.
			if (((previousValue != value) 
						|| (this._Belrobex_Group.HasLoadedOrAssignedValue == false)))
			{
				this.SendPropertyChanging("Belrobex_Group");
				if ((previousValue != null))
				{
					// Cleared before Remove because Remove runs the group's detach callback, which
					// assigns null back here; with the reference already null and assigned, that
					// nested call changes nothing.
					this._Belrobex_Group.Entity = null;
					previousValue.Belrobex_Group_Bool_Properties.Remove(this);
				}
				// Set before Add for the same reason: the attach callback assigns this group back,
				// finds it already stored and assigned, and returns.
				this._Belrobex_Group.Entity = value;
				if ((value != null))
				{
					// A group with Group_Id 12 gives the key 12.
					this._Lnk_Belrobex_Group = value.Group_Id;
					value.Belrobex_Group_Bool_Properties.Add(this);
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
