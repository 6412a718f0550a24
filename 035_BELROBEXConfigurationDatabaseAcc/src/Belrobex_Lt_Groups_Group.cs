/*
 * Maps one group-to-group link row for Devart LINQ. The row points at a parent group and a child
 * group through two keys and two references of the same type. Each reference setter removes the
 * row from the old group's matching collection, copies the new group's Group_Id into its own key
 * and adds the row to that group's matching collection. A raw key throws on change once its
 * reference is loaded or assigned. Setters raise PropertyChanging and PropertyChanged only when
 * the value actually differs.
 */
namespace BELROBEX.ConfigurationDatabaseAccess
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data.Common;
	using System.Data;
	using Devart.Data.Linq;
	using Devart.Data.Linq.Mapping;
	
	
	/// <summary>
	/// Maps one row of belrobex_lt_groups_groups, which relates a parent group to a child group. Each
	/// side has its own key, EntityRef and collection on Belrobex_Group, so the two pairs must never be
	/// mixed up.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_lt_groups_groups")]
	public class Belrobex_Lt_Groups_Group : INotifyPropertyChanging, INotifyPropertyChanged
	{		
		/// <summary>
		/// One shared instance serves the parameterless SendPropertyChanging.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Database-generated primary key, read back after insert; it is 0 before then.
		/// </summary>
		private int _Belrobex_LT7_Id;
		
		/// <summary>
		/// Parent group id. While the parent reference is set, it mirrors that group's Group_Id.
		/// </summary>
		private int _Lnk_Belrobex_Groups_Parent;
		
		/// <summary>
		/// Child group id. While the child reference is set, it mirrors that group's Group_Id.
		/// </summary>
		private int _Lnk_Belrobex_Groups;
		
		private EntityRef<Belrobex_Group> _Belrobex_Group_Lnk_Belrobex_Groups;
		
		private EntityRef<Belrobex_Group> _Belrobex_Group_Lnk_Belrobex_Groups_Parent;
		
		/// <summary>
		/// Starts both references unloaded, which leaves both raw keys writable until a reference
		/// is read or set.
		/// </summary>
		public Belrobex_Lt_Groups_Group()
		{
			this._Belrobex_Group_Lnk_Belrobex_Groups = default(EntityRef<Belrobex_Group>);
			this._Belrobex_Group_Lnk_Belrobex_Groups_Parent = default(EntityRef<Belrobex_Group>);
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="Belrobex_LT7_id", Storage="_Belrobex_LT7_Id", AutoSync=AutoSync.OnInsert, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int Belrobex_LT7_Id
		{
			get
			{
				return this._Belrobex_LT7_Id;
			}
			set
			{
				// An equal value is ignored and raises no events.
				if ((this._Belrobex_LT7_Id != value))
				{
					this.SendPropertyChanging("Belrobex_LT7_Id");
					this._Belrobex_LT7_Id = value;
					this.SendPropertyChanged("Belrobex_LT7_Id");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Groups_Parent", Storage="_Lnk_Belrobex_Groups_Parent", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Lnk_Belrobex_Groups_Parent
		{
			get
			{
				return this._Lnk_Belrobex_Groups_Parent;
			}
			set
			{
				if ((this._Lnk_Belrobex_Groups_Parent != value))
				{
					// Once the parent reference is loaded or assigned, it owns this key, so
					// writing a different raw id throws.
					if (this._Belrobex_Group_Lnk_Belrobex_Groups_Parent.HasLoadedOrAssignedValue)
					{
						throw new ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Groups_Parent");
					this._Lnk_Belrobex_Groups_Parent = value;
					this.SendPropertyChanged("Lnk_Belrobex_Groups_Parent");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Groups", Storage="_Lnk_Belrobex_Groups", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Lnk_Belrobex_Groups
		{
			get
			{
				return this._Lnk_Belrobex_Groups;
			}
			set
			{
				if ((this._Lnk_Belrobex_Groups != value))
				{
					// Once the child reference is loaded or assigned, it owns this key in the same
					// way.
					if (this._Belrobex_Group_Lnk_Belrobex_Groups.HasLoadedOrAssignedValue)
					{
						throw new ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Groups");
					this._Lnk_Belrobex_Groups = value;
					this.SendPropertyChanged("Lnk_Belrobex_Groups");
				}
			}
		}
		
		/// <summary>
		/// Child side: Lnk_Belrobex_Groups pairs with Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups on the
		/// group. The association without the "1" suffix is this one.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Group_Belrobex_Lt_Groups_Group", Storage="_Belrobex_Group_Lnk_Belrobex_Groups", ThisKey="Lnk_Belrobex_Groups", OtherKey="Group_Id", IsForeignKey=true)]
		public Belrobex_Group Belrobex_Group_Lnk_Belrobex_Groups
		{
			get
			{
				return this._Belrobex_Group_Lnk_Belrobex_Groups.Entity;
			}
			set
			{
				Belrobex_Group previousValue = this._Belrobex_Group_Lnk_Belrobex_Groups.Entity;
				// The second test lets a first null assignment run. It marks the reference
				// assigned and sets the key to 0.
				if (((previousValue != value) 
							|| (this._Belrobex_Group_Lnk_Belrobex_Groups.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Group_Lnk_Belrobex_Groups");
					if ((previousValue != null))
					{
						// Clearing the entity before Remove means a call back into this setter
						// with null finds nothing left to change.
						this._Belrobex_Group_Lnk_Belrobex_Groups.Entity = null;
						previousValue.Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups.Remove(this);
					}
					this._Belrobex_Group_Lnk_Belrobex_Groups.Entity = value;
					if ((value != null))
					{
						// A group with Group_Id 7 gives lnk_Belrobex_Groups 7. The key is set before
						// Add, so the group's collection sees it.
						this._Lnk_Belrobex_Groups = value.Group_Id;
						value.Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups.Add(this);
					}
					else
					{
						// Without a child group the key becomes 0.
						this._Lnk_Belrobex_Groups = default(int);
					}
					this.SendPropertyChanged("Belrobex_Group_Lnk_Belrobex_Groups");
				}
			}
		}
		
		/// <summary>
		/// Parent side: Lnk_Belrobex_Groups_Parent pairs with
		/// Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups_Parent on the group.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Group_Belrobex_Lt_Groups_Group1", Storage="_Belrobex_Group_Lnk_Belrobex_Groups_Parent", ThisKey="Lnk_Belrobex_Groups_Parent", OtherKey="Group_Id", IsForeignKey=true)]
		public Belrobex_Group Belrobex_Group_Lnk_Belrobex_Groups_Parent
		{
			get
			{
				return this._Belrobex_Group_Lnk_Belrobex_Groups_Parent.Entity;
			}
			set
			{
				Belrobex_Group previousValue = this._Belrobex_Group_Lnk_Belrobex_Groups_Parent.Entity;
				// Same guard as the child setter, but applied only to the parent reference and its
				// key.
				if (((previousValue != value) 
							|| (this._Belrobex_Group_Lnk_Belrobex_Groups_Parent.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Group_Lnk_Belrobex_Groups_Parent");
					if ((previousValue != null))
					{
						// Removes the row from the old group's parent-side collection, not its
						// child-side one.
						this._Belrobex_Group_Lnk_Belrobex_Groups_Parent.Entity = null;
						previousValue.Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups_Parent.Remove(this);
					}
					this._Belrobex_Group_Lnk_Belrobex_Groups_Parent.Entity = value;
					if ((value != null))
					{
						// A parent group with Group_Id 3 gives lnk_Belrobex_Groups_Parent 3. The
						// key is set before Add, so the collection sees it.
						this._Lnk_Belrobex_Groups_Parent = value.Group_Id;
						value.Belrobex_Lt_Groups_Groups_Lnk_Belrobex_Groups_Parent.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Groups_Parent = default(int);
					}
					this.SendPropertyChanged("Belrobex_Group_Lnk_Belrobex_Groups_Parent");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Sends the shared empty-name args, which tie the change to no single property.
		/// </summary>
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
				// A new args object is built for each notice, and only when a handler is attached.
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
