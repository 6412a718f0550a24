/*
 * Maps one group row to a change-tracked object and keeps it linked both ways with its owning
 * component and with its child collections. Each child collection is an EntitySet built once in
 * the constructor with an attach and a detach callback: adding a child runs attach, which assigns
 * the child's group reference, and removing one runs detach, which clears it. The component link
 * runs the other way, from the Belrobex_Component setter into the component's Belrobex_Groups, and
 * that setter also keeps the raw key Lnk_Belrobex_Components in step. The Send methods at the end
 * raise the notifications that the setters and callbacks here use.
 */
using Devart.Data.Linq;
using Devart.Data.Linq.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// Mapped row of table belrobex_group. Every column setter raises PropertyChanging before and
    /// PropertyChanged after the store, and only when the value differs, so assigning an equal
    /// value reports nothing.
    /// </summary>
    [global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_group")]
    public class Belrobex_Group : INotifyPropertyChanging, INotifyPropertyChanged
    {
	
	private int _Group_Id;
	
	private string _Group_Name;
	
	private bool _Group_Admin;
	
	private int _Lnk_Belrobex_Components;
	
	/// <summary>
	/// Owning component; starts empty, neither loaded nor assigned, which is the state the
	/// Lnk_Belrobex_Components setter checks before allowing a direct key change.
	/// </summary>
	private EntityRef<Belrobex_Component> _Belrobex_Component;
	
	/// <summary>
	/// Child sets keyed by this group's Group_Id; each field is created once in the constructor and
	/// afterwards only has its contents replaced.
	/// </summary>
	private EntitySet<Belrobex_Group_Bool_Property> _Belrobex_Group_Bool_Properties;
	
	private EntitySet<Belrobex_Group_Integer_Property> _Belrobex_Group_Integer_Properties;
	
	private EntitySet<Belrobex_Group_Node> _Belrobex_Group_Nodes;
	
	private EntitySet<Belrobex_Group_String_Property> _Belrobex_Group_String_Properties;
	
	private EntitySet<Belrobex_Gui_Viewgroup> _Belrobex_Gui_Viewgroups;
	
	/// <summary>
	/// Two sets over the same link table, one for each of that table's group key columns.
	/// </summary>
	private EntitySet<Belrobex_Lt_Groups_Group> _Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups;
	
	private EntitySet<Belrobex_Lt_Groups_Group> _Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups_Parent;
	#pragma warning disable 0162
        /// <summary>
        /// One shared args object with an empty property name, reused by the parameterless
        /// SendPropertyChanging so that overload allocates nothing per call.
        /// </summary>
        static readonly PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
	#pragma warning restore 0162
	
	
	public Belrobex_Group()
	{
		// A default EntityRef has nothing loaded or assigned, so Lnk_Belrobex_Components may still
		// be set directly on a new group.
		this._Belrobex_Component = default(EntityRef<Belrobex_Component>);
		// Each set gets the callback to run when an entity is added and the one to run when it is
		// removed; these keep the child's back reference in line with set membership.
		this._Belrobex_Group_Bool_Properties = new EntitySet<Belrobex_Group_Bool_Property>(new Action<Belrobex_Group_Bool_Property>(this.attach_Belrobex_Group_Bool_Properties), new Action<Belrobex_Group_Bool_Property>(this.detach_Belrobex_Group_Bool_Properties));
		this._Belrobex_Group_Integer_Properties = new EntitySet<Belrobex_Group_Integer_Property>(new Action<Belrobex_Group_Integer_Property>(this.attach_Belrobex_Group_Integer_Properties), new Action<Belrobex_Group_Integer_Property>(this.detach_Belrobex_Group_Integer_Properties));
		this._Belrobex_Group_Nodes = new EntitySet<Belrobex_Group_Node>(new Action<Belrobex_Group_Node>(this.attach_Belrobex_Group_Nodes), new Action<Belrobex_Group_Node>(this.detach_Belrobex_Group_Nodes));
		this._Belrobex_Group_String_Properties = new EntitySet<Belrobex_Group_String_Property>(new Action<Belrobex_Group_String_Property>(this.attach_Belrobex_Group_String_Properties), new Action<Belrobex_Group_String_Property>(this.detach_Belrobex_Group_String_Properties));
		this._Belrobex_Gui_Viewgroups = new EntitySet<Belrobex_Gui_Viewgroup>(new Action<Belrobex_Gui_Viewgroup>(this.attach_Belrobex_Gui_Viewgroups), new Action<Belrobex_Gui_Viewgroup>(this.detach_Belrobex_Gui_Viewgroups));
		this._Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups = new EntitySet<Belrobex_Lt_Groups_Group>(new Action<Belrobex_Lt_Groups_Group>(this.attach_Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups), new Action<Belrobex_Lt_Groups_Group>(this.detach_Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups));
		this._Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups_Parent = new EntitySet<Belrobex_Lt_Groups_Group>(new Action<Belrobex_Lt_Groups_Group>(this.attach_Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups_Parent), new Action<Belrobex_Lt_Groups_Group>(this.detach_Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups_Parent));
	}
	
	/// <summary>
	/// IsDbGenerated with AutoSync.OnInsert means the database supplies the key on insert and it is
	/// read back; until then a new group holds 0, so a child that copies Group_Id before the insert
	/// copies 0.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Group_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
	public int Group_Id
	{
		get
		{
			return this._Group_Id;
		}
		set
		{
			if ((this._Group_Id != value))
			{
				this.SendPropertyChanging("Group_Id");
				this._Group_Id = value;
				this.SendPropertyChanged("Group_Id");
			}
		}
	}
	
	/// <summary>
	/// UpdateCheck.Never leaves this column out of the optimistic concurrency check on update; the
	/// column allows at most 50 characters and no null.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Group_Name", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public string Group_Name
	{
		get
		{
			return this._Group_Name;
		}
		set
		{
			if ((this._Group_Name != value))
			{
				this.SendPropertyChanging("Group_Name");
				this._Group_Name = value;
				this.SendPropertyChanged("Group_Name");
			}
		}
	}
	
	/// <summary>
	/// Held in a TINYINT(1) column, and like the name left out of the update check.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Group_Admin", CanBeNull=false, DbType="TINYINT(1) NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public bool Group_Admin
	{
		get
		{
			return this._Group_Admin;
		}
		set
		{
			if ((this._Group_Admin != value))
			{
				this.SendPropertyChanging("Group_Admin");
				this._Group_Admin = value;
				this.SendPropertyChanged("Group_Admin");
			}
		}
	}
	
	/// <summary>
	/// Raw key of the owning component. The Belrobex_Component setter keeps it equal to that
	/// component's Comp_Id.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Components", Storage="_Lnk_Belrobex_Components", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public int Lnk_Belrobex_Components
	{
		get
		{
			return this._Lnk_Belrobex_Components;
		}
		set
		{
			// An equal key skips the whole block, so re-setting the current value never throws,
			// even with a component assigned.
			if ((this._Lnk_Belrobex_Components != value))
			{
				// Once the reference is loaded or assigned, the key may only change through
				// Belrobex_Component. Setting it here would let key and reference disagree, so it
				// throws.
				if (this._Belrobex_Component.HasLoadedOrAssignedValue)
				{
					throw new Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
				}
				this.SendPropertyChanging("Lnk_Belrobex_Components");
				this._Lnk_Belrobex_Components = value;
				this.SendPropertyChanged("Lnk_Belrobex_Components");
			}
		}
	}
	
	[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Component_Belrobex_Group", Storage="_Belrobex_Component", ThisKey="Lnk_Belrobex_Components", OtherKey="Comp_Id", IsForeignKey=true)]
	public Belrobex_Component Belrobex_Component
	{
		get
		{
			return this._Belrobex_Component.Entity;
		}
		set
		{
			// Read before anything changes so the old component can be detached below.
			Belrobex_Component previousValue = this._Belrobex_Component.Entity;
			// Also runs for an equal value when the reference was never loaded or assigned:
			// assigning null to a new group still marks the reference assigned and sets the key to
			// 0, after which a direct key change throws.
			if (((previousValue != value) 
						|| (this._Belrobex_Component.HasLoadedOrAssignedValue == false)))
			{
				this.SendPropertyChanging("Belrobex_Component");
				if ((previousValue != null))
				{
					// Clearing the entity before Remove means that if the component's collection
					// assigns null back here while removing, the reference is already null and
					// assigned and that nested call changes nothing.
					this._Belrobex_Component.Entity = null;
					previousValue.Belrobex_Groups.Remove(this);
				}
				// Stored before Add for the same reason: a call back into this setter with the
				// same component finds it in place and assigned and returns at once.
				this._Belrobex_Component.Entity = value;
				if ((value != null))
				{
					// The key follows the component: one whose Comp_Id is 7 sets the key to 7
					// before this group joins its Belrobex_Groups.
					this._Lnk_Belrobex_Components = value.Comp_Id;
					value.Belrobex_Groups.Add(this);
				}
				else
				{
					// Without a component the key falls back to 0, the int default.
					this._Lnk_Belrobex_Components = default(int);
				}
				this.SendPropertyChanged("Belrobex_Component");
			}
		}
	}

	/// <summary>
	/// DeleteRule maps the foreign key as cascading on delete; the getter returns the same set
	/// instance every time, so code may hold it and still see later changes.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Group_Belrobex_Group_Bool_Property", Storage="_Belrobex_Group_Bool_Properties", ThisKey="Group_Id", OtherKey="Lnk_Belrobex_Group", DeleteRule="CASCADE")]
	public EntitySet<Belrobex_Group_Bool_Property> Belrobex_Group_Bool_Properties
	{
		get
		{
			return this._Belrobex_Group_Bool_Properties;
		}
		set
		{
			// Assign copies the given entities into the existing set instead of replacing the
			// field, so the callbacks wired in the constructor stay attached.
			this._Belrobex_Group_Bool_Properties.Assign(value);
		}
	}

	[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Group_Belrobex_Group_Integer_Property", Storage="_Belrobex_Group_Integer_Properties", ThisKey="Group_Id", OtherKey="Lnk_Belrobex_Group", DeleteRule="CASCADE")]
	public EntitySet<Belrobex_Group_Integer_Property> Belrobex_Group_Integer_Properties
	{
		get
		{
			return this._Belrobex_Group_Integer_Properties;
		}
		set
		{
			this._Belrobex_Group_Integer_Properties.Assign(value);
		}
	}

	[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Group_Belrobex_Group_Node", Storage="_Belrobex_Group_Nodes", ThisKey="Group_Id", OtherKey="Lnk_Belrobex_Groups", DeleteRule="CASCADE")]
	public EntitySet<Belrobex_Group_Node> Belrobex_Group_Nodes
	{
		get
		{
			return this._Belrobex_Group_Nodes;
		}
		set
		{
			this._Belrobex_Group_Nodes.Assign(value);
		}
	}

	[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Group_Belrobex_Group_String_Property", Storage="_Belrobex_Group_String_Properties", ThisKey="Group_Id", OtherKey="Lnk_Belrobex_Group", DeleteRule="CASCADE")]
	public EntitySet<Belrobex_Group_String_Property> Belrobex_Group_String_Properties
	{
		get
		{
			return this._Belrobex_Group_String_Properties;
		}
		set
		{
			this._Belrobex_Group_String_Properties.Assign(value);
		}
	}
	
	[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Group_Belrobex_Gui_Viewgroup", Storage="_Belrobex_Gui_Viewgroups", ThisKey="Group_Id", OtherKey="Lnk_Belrobex_Groups", DeleteRule="CASCADE")]
	public EntitySet<Belrobex_Gui_Viewgroup> Belrobex_Gui_Viewgroups
	{
		get
		{
			return this._Belrobex_Gui_Viewgroups;
		}
		set
		{
			this._Belrobex_Gui_Viewgroups.Assign(value);
		}
	}

	/// <summary>
	/// Link rows that refer to this group through Lnk_Belrobex_Groups.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Group_Belrobex_Lt_Groups_Group", Storage="_Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups", ThisKey="Group_Id", OtherKey="Lnk_Belrobex_Groups", DeleteRule="CASCADE")]
	public EntitySet<Belrobex_Lt_Groups_Group> Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups
	{
		get
		{
			return this._Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups;
		}
		set
		{
			this._Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups.Assign(value);
		}
	}

	/// <summary>
	/// The same link table again, for rows that refer to this group through
	/// Lnk_Belrobex_Groups_Parent, so a group can sit on either side of a link.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Group_Belrobex_Lt_Groups_Group1", Storage="_Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups_Parent", ThisKey="Group_Id", OtherKey="Lnk_Belrobex_Groups_Parent", DeleteRule="CASCADE")]
	public EntitySet<Belrobex_Lt_Groups_Group> Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups_Parent
	{
		get
		{
			return this._Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups_Parent;
		}
		set
		{
			this._Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups_Parent.Assign(value);
		}
	}
	
	public event PropertyChangingEventHandler PropertyChanging;
	
	public event PropertyChangedEventHandler PropertyChanged;
	
	/// <summary>
	/// Raises PropertyChanging with the shared empty-name args, which under the
	/// INotifyPropertyChanging convention signals that any property may change.
	/// </summary>
	protected virtual void SendPropertyChanging()
	{
		if ((this.PropertyChanging != null))
		{
				this.PropertyChanging(this, emptyChangingEventArgs);
		}
	}
	
	/// <summary>
	/// Does nothing without subscribers; otherwise each call builds new args carrying the property
	/// name.
	/// </summary>
	protected virtual void SendPropertyChanging(String propertyName)
	{
		if ((this.PropertyChanging != null))
		{
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
		}
	}
	
	/// <summary>
	/// Same pattern as the named changing overload, raised after the store.
	/// </summary>
	protected virtual void SendPropertyChanged(String propertyName)
	{
		if ((this.PropertyChanged != null))
		{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}
	
	/// <summary>
	/// Assigning the child's reference moves it off any earlier group and copies this Group_Id into
	/// its key; only the changing notice is raised here, as the child's setter raises its own pair.
	/// </summary>
	private void attach_Belrobex_Group_Bool_Properties(Belrobex_Group_Bool_Property entity)
	{
		this.SendPropertyChanging("Belrobex_Group_Bool_Properties");
		entity.Belrobex_Group = this;
	}
	
	/// <summary>
	/// Clearing the child's reference also resets its group key to 0, as its setter does for null.
	/// </summary>
	private void detach_Belrobex_Group_Bool_Properties(Belrobex_Group_Bool_Property entity)
	{
		this.SendPropertyChanging("Belrobex_Group_Bool_Properties");
		entity.Belrobex_Group = null;
	}
	
	/// <summary>
	/// Same attach pattern for numeric settings; the child ends up with Lnk_Belrobex_Group equal to
	/// this Group_Id.
	/// </summary>
	private void attach_Belrobex_Group_Integer_Properties(Belrobex_Group_Integer_Property entity)
	{
		this.SendPropertyChanging("Belrobex_Group_Integer_Properties");
		entity.Belrobex_Group = this;
	}
	
	private void detach_Belrobex_Group_Integer_Properties(Belrobex_Group_Integer_Property entity)
	{
		this.SendPropertyChanging("Belrobex_Group_Integer_Properties");
		entity.Belrobex_Group = null;
	}
	
	/// <summary>
	/// Same pairing for nodes: adding assigns the node's group reference, removing clears it.
	/// </summary>
	private void attach_Belrobex_Group_Nodes(Belrobex_Group_Node entity)
	{
		this.SendPropertyChanging("Belrobex_Group_Nodes");
		entity.Belrobex_Group = this;
	}
	
	private void detach_Belrobex_Group_Nodes(Belrobex_Group_Node entity)
	{
		this.SendPropertyChanging("Belrobex_Group_Nodes");
		entity.Belrobex_Group = null;
	}

	private void attach_Belrobex_Group_String_Properties(Belrobex_Group_String_Property entity)
	{
		this.SendPropertyChanging("Belrobex_Group_String_Properties");
		entity.Belrobex_Group = this;
	}
	
	private void detach_Belrobex_Group_String_Properties(Belrobex_Group_String_Property entity)
	{
		this.SendPropertyChanging("Belrobex_Group_String_Properties");
		entity.Belrobex_Group = null;
	}
	
	private void attach_Belrobex_Gui_Viewgroups(Belrobex_Gui_Viewgroup entity)
	{
		this.SendPropertyChanging("Belrobex_Gui_Viewgroups");
		entity.Belrobex_Group = this;
	}
	
	private void detach_Belrobex_Gui_Viewgroups(Belrobex_Gui_Viewgroup entity)
	{
		this.SendPropertyChanging("Belrobex_Gui_Viewgroups");
		entity.Belrobex_Group = null;
	}
	
	/// <summary>
	/// Adding to this set assigns the link row's Belrobex_Group_Lnk_Belrobex_Groups reference, the
	/// side tied to its Lnk_Belrobex_Groups column.
	/// </summary>
	private void attach_Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups(Belrobex_Lt_Groups_Group entity)
	{
		this.SendPropertyChanging("Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups");
		entity.Belrobex_Group_Lnk_Belrobex_Groups = this;
	}
	
	private void detach_Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups(Belrobex_Lt_Groups_Group entity)
	{
		this.SendPropertyChanging("Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups");
		entity.Belrobex_Group_Lnk_Belrobex_Groups = null;
	}
	
	/// <summary>
	/// Adding to the parent-side set assigns Belrobex_Group_Lnk_Belrobex_Groups_Parent instead,
	/// leaving the row's other group reference as it was.
	/// </summary>
	private void attach_Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups_Parent(Belrobex_Lt_Groups_Group entity)
	{
		this.SendPropertyChanging("Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups_Parent");
		entity.Belrobex_Group_Lnk_Belrobex_Groups_Parent = this;
	}
	
	private void detach_Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups_Parent(Belrobex_Lt_Groups_Group entity)
	{
		this.SendPropertyChanging("Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups_Parent");
		entity.Belrobex_Group_Lnk_Belrobex_Groups_Parent = null;
	}
}
}
