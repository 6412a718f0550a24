/*
 * Maps four database tables to entity classes for the Devart LINQ mapper, whose attributes give
 * each column's name, type, key role and the associations between tables. Every class keeps column
 * values in private fields and exposes them through properties that raise PropertyChanging before
 * and PropertyChanged after a write that changes the value, so the mapper's change tracking and
 * any data binding can follow edits. Three classes hold integer foreign keys next to EntityRef
 * references. Assigning a reference moves the row from the old parent's collection to the new one
 * and copies the parent's key into the field. Once a reference has been loaded or assigned,
 * writing the raw key throws instead. The GUI settings class has no associations, and most of its
 * columns are nullable.
 */
using Devart.Data.Linq;
using Devart.Data.Linq.Mapping;
using System;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
#pragma warning disable 1591

namespace BELROBEX.ConfigurationDatabaseAccess
{

	/// <summary>
	/// One row links one group to one network element. Both keys are NOT NULL, and each is mirrored
	/// by an association that keeps the other side's Belrobex_Group_Nodes collection in step.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_group_nodes")]
	public class Belrobex_Group_Node : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One args object with an empty property name, shared by every instance and reused by the
		/// parameterless SendPropertyChanging so that overload builds no new object per call.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Database-generated primary key: IsDbGenerated with AutoSync.OnInsert makes the mapper
		/// write the new value back after an insert, so it reads 0, the int default, until then.
		/// </summary>
		private int _Belrobex_GroupNode_Id;
		
		/// <summary>
		/// Holds the group's Group_Id, as ThisKey and OtherKey on the Belrobex_Group association
		/// show, and is kept in step by that association's setter.
		/// </summary>
		private int _Lnk_Belrobex_Groups;
		
		private int _Lnk_Belrobex_NetworkElements;
		
		/// <summary>
		/// Holds the group object itself; while it has neither been loaded nor assigned,
		/// HasLoadedOrAssignedValue is false and the raw key setter still accepts numbers.
		/// </summary>
		private EntityRef<Belrobex_Group> _Belrobex_Group;
		
		private EntityRef<Belrobex_Networkelement> _Belrobex_Networkelement;
		
		
		/// <summary>
		/// Both references start empty, so on a new row the two key properties can be set directly
		/// until either reference is assigned.
		/// </summary>
		public Belrobex_Group_Node()
		{
			this._Belrobex_Group = default(EntityRef<Belrobex_Group>);
			this._Belrobex_Networkelement = default(EntityRef<Belrobex_Networkelement>);
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Belrobex_GroupNode_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public int Belrobex_GroupNode_Id
		{
			get
			{
				return this._Belrobex_GroupNode_Id;
			}
			set
			{
				// The equality guard means assigning the value already held raises no events, so
				// listeners and the change tracker see no edit.
				if ((this._Belrobex_GroupNode_Id != value))
				{
					this.SendPropertyChanging("Belrobex_GroupNode_Id");
					this._Belrobex_GroupNode_Id = value;
					this.SendPropertyChanged("Belrobex_GroupNode_Id");
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never keeps this column out of the optimistic concurrency check the mapper
		/// applies on update, so a concurrent change to it is not detected; the other non-key
		/// columns in this document carry the same setting.
		/// </summary>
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
					// Once the group reference is loaded or assigned, the key can only change
					// through Belrobex_Group. Editing the number alone would leave key and object
					// disagreeing, so it throws instead.
					if (this._Belrobex_Group.HasLoadedOrAssignedValue)
					{
						throw new Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Groups");
					this._Lnk_Belrobex_Groups = value;
					this.SendPropertyChanged("Lnk_Belrobex_Groups");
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
					// Same rule as the group key: once the element reference is loaded or
					// assigned, change it only through Belrobex_Networkelement.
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
		
		/// <summary>
		/// Joins Lnk_Belrobex_Groups on this row to Group_Id on the group; IsForeignKey marks this
		/// side as the child that stores the key.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Group_Belrobex_Group_Node", Storage="_Belrobex_Group", ThisKey="Lnk_Belrobex_Groups", OtherKey="Group_Id", IsForeignKey=true)]
		public Belrobex_Group Belrobex_Group
		{
			get
			{
				return this._Belrobex_Group.Entity;
			}
			set
			{
				// The block also runs when the value is unchanged but nothing has been loaded or
				// assigned yet. For example, assigning null to a fresh row passes because
				// HasLoadedOrAssignedValue is false. The row then counts as assigned, and a later
				// write to Lnk_Belrobex_Groups throws.
				Belrobex_Group previousValue = this._Belrobex_Group.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Group.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Group");
					if ((previousValue != null))
					{
						// Entity is cleared before the row is removed from the old group's
						// collection. If that removal calls back into this setter with null, the
						// call sees previousValue equal to value and an assigned reference, so it
						// does nothing.
						this._Belrobex_Group.Entity = null;
						previousValue.Belrobex_Group_Nodes.Remove(this);
					}
					// The new entity is stored before the key copy and the collection add, so
					// anything reached through Add already sees this row pointing at value.
					this._Belrobex_Group.Entity = value;
					if ((value != null))
					{
						// This writes the backing field, not the property, so the throw in
						// Lnk_Belrobex_Groups is skipped. No separate notification for the key is
						// raised; only the association's events fire.
						this._Lnk_Belrobex_Groups = value.Group_Id;
						value.Belrobex_Group_Nodes.Add(this);
					}
					else
					{
						// Detaching puts 0, the int default, into the key instead of leaving the
						// old group's id behind.
						this._Lnk_Belrobex_Groups = default(int);
					}
					// Raised only after the reference, the key and both collections are updated,
					// so handlers see a consistent row.
					this.SendPropertyChanged("Belrobex_Group");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Group_Node", Storage="_Belrobex_Networkelement", ThisKey="Lnk_Belrobex_NetworkElements", OtherKey="NetworkElement_Id", IsForeignKey=true)]
		public Belrobex_Networkelement Belrobex_Networkelement
		{
			get
			{
				return this._Belrobex_Networkelement.Entity;
			}
			set
			{
				// Same flow as the group association: clear the old reference, remove from the old
				// element's collection, then set the entity, copy NetworkElement_Id and add.
				Belrobex_Networkelement previousValue = this._Belrobex_Networkelement.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Networkelement.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Networkelement");
					if ((previousValue != null))
					{
						this._Belrobex_Networkelement.Entity = null;
						previousValue.Belrobex_Group_Nodes.Remove(this);
					}
					this._Belrobex_Networkelement.Entity = value;
					if ((value != null))
					{
						// Copies the element's key into the backing field directly, bypassing the
						// throw in Lnk_Belrobex_NetworkElements.
						this._Lnk_Belrobex_NetworkElements = value.NetworkElement_Id;
						value.Belrobex_Group_Nodes.Add(this);
					}
					else
					{
						// Detaching resets the element key to 0.
						this._Lnk_Belrobex_NetworkElements = default(int);
					}
					this.SendPropertyChanged("Belrobex_Networkelement");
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
				// Builds a fresh args object naming the property on each call; every setter in the
				// document calls this overload just before writing its field.
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// Raised after the field is written, so handlers reading the property get the new
				// value.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
	
	/// <summary>
	/// A named text value belonging to a group. A group can hold many of these, each also kept in
	/// its Belrobex_Group_String_Properties collection.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_group_string_properties")]
	public class Belrobex_Group_String_Property : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Generated BIGINT primary key held as a long, written back after insert in the same way
		/// as the int keys elsewhere in the document.
		/// </summary>
		private long _Prop_String_Id;
		
		/// <summary>
		/// The DbType allows at most 50 characters for this column.
		/// </summary>
		private string _Prop_String_Descr;
		
		/// <summary>
		/// The DbType allows at most 1000 characters for this column.
		/// </summary>
		private string _Prop_String_Value;
		
		private int _Lnk_Belrobex_Group;
		
		private EntityRef<Belrobex_Group> _Belrobex_Group;

		public Belrobex_Group_String_Property()
		{
			this._Belrobex_Group = default(EntityRef<Belrobex_Group>);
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
				// The string != operator compares contents, so assigning an equal string from
				// another source raises no events.
				if ((this._Prop_String_Descr != value))
				{
					this.SendPropertyChanging("Prop_String_Descr");
					this._Prop_String_Descr = value;
					this.SendPropertyChanged("Prop_String_Descr");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_String_Value", CanBeNull=false, DbType="VARCHAR(1000) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public string Prop_String_Value
		{
			get
			{
				return this._Prop_String_Value;
			}
			set
			{
				if ((this._Prop_String_Value != value))
				{
					this.SendPropertyChanging("Prop_String_Value");
					this._Prop_String_Value = value;
					this.SendPropertyChanged("Prop_String_Value");
				}
			}
		}
		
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
					// Once the group reference is loaded or assigned, this key can only change
					// through Belrobex_Group.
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
		
		/// <summary>
		/// Setting the group moves this property out of the old group's collection and into the new
		/// one, and updates Lnk_Belrobex_Group to match.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Group_Belrobex_Group_String_Property", Storage="_Belrobex_Group", ThisKey="Lnk_Belrobex_Group", OtherKey="Group_Id", IsForeignKey=true)]
		public Belrobex_Group Belrobex_Group
		{
			get
			{
				return this._Belrobex_Group.Entity;
			}
			set
			{
				Belrobex_Group previousValue = this._Belrobex_Group.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Group.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Group");
					if ((previousValue != null))
					{
						// The entity is cleared before the removal for the same reason as in the
						// other association setters: a callback from the old collection then finds
						// nothing left to change.
						this._Belrobex_Group.Entity = null;
						previousValue.Belrobex_Group_String_Properties.Remove(this);
					}
					this._Belrobex_Group.Entity = value;
					if ((value != null))
					{
						// Writing the backing field directly skips the throw in
						// Lnk_Belrobex_Group, which would fire here because the reference was just
						// assigned.
						this._Lnk_Belrobex_Group = value.Group_Id;
						value.Belrobex_Group_String_Properties.Add(this);
					}
					else
					{
						// With no group, the key falls back to 0.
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
	}
	
	/// <summary>
	/// Has one generated int key and only nullable non-key columns. With no associations, none of
	/// its setters can throw.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_gui_settings")]
	public class Belrobex_Gui_Setting : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Gui_Settings_ID;
		
		/// <summary>
		/// A nullable bool mapped to TINYINT(1) NULL, so null stays apart from false.
		/// </summary>
		private System.Nullable<bool> _Gui_Background_Valid;
		
		/// <summary>
		/// Held as a byte array whose column is declared TINYBLOB NULL.
		/// </summary>
		private byte[] _Gui_Background_Image;
		
		private System.Nullable<int> _Gui_Background_Transparancy;
		
		private System.Nullable<int> _Gui_Main_Width;
		
		private System.Nullable<int> _Gui_Main_Height;
		

		/// <summary>
		/// With no EntityRef fields, nothing needs resetting here.
		/// </summary>
		public Belrobex_Gui_Setting()
		{
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Gui_Settings_ID", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public int Gui_Settings_ID
		{
			get
			{
				return this._Gui_Settings_ID;
			}
			set
			{
				if ((this._Gui_Settings_ID != value))
				{
					this.SendPropertyChanging("Gui_Settings_ID");
					this._Gui_Settings_ID = value;
					this.SendPropertyChanged("Gui_Settings_ID");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Gui_Background_Valid", DbType="TINYINT(1) NULL", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> Gui_Background_Valid
		{
			get
			{
				return this._Gui_Background_Valid;
			}
			set
			{
				// Lifted nullable comparison: null to true counts as a change and raises events,
				// and null to null does not.
				if ((this._Gui_Background_Valid != value))
				{
					this.SendPropertyChanging("Gui_Background_Valid");
					this._Gui_Background_Valid = value;
					this.SendPropertyChanged("Gui_Background_Valid");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Gui_Background_Image", DbType="TINYBLOB NULL", UpdateCheck=UpdateCheck.Never)]
		public byte[] Gui_Background_Image
		{
			get
			{
				return this._Gui_Background_Image;
			}
			set
			{
				// Arrays are compared by reference. Changing bytes inside the current array
				// through this property raises no events, while assigning a new array with the
				// same contents does.
				if ((this._Gui_Background_Image != value))
				{
					this.SendPropertyChanging("Gui_Background_Image");
					this._Gui_Background_Image = value;
					this.SendPropertyChanged("Gui_Background_Image");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Gui_Background_Transparancy", DbType="INT(11) NULL", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Gui_Background_Transparancy
		{
			get
			{
				return this._Gui_Background_Transparancy;
			}
			set
			{
				if ((this._Gui_Background_Transparancy != value))
				{
					this.SendPropertyChanging("Gui_Background_Transparancy");
					this._Gui_Background_Transparancy = value;
					this.SendPropertyChanged("Gui_Background_Transparancy");
				}
			}
		}
		
		/// <summary>
		/// The column name differs in letter case from the property, "Gui_Main_width" against
		/// Gui_Main_Width; Gui_Main_Height is mapped the same way.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="Gui_Main_width", Storage="_Gui_Main_Width", DbType="INT(11) NULL", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Gui_Main_Width
		{
			get
			{
				return this._Gui_Main_Width;
			}
			set
			{
				if ((this._Gui_Main_Width != value))
				{
					this.SendPropertyChanging("Gui_Main_Width");
					this._Gui_Main_Width = value;
					this.SendPropertyChanged("Gui_Main_Width");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="Gui_Main_height", Storage="_Gui_Main_Height", DbType="INT(11) NULL", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Gui_Main_Height
		{
			get
			{
				return this._Gui_Main_Height;
			}
			set
			{
				if ((this._Gui_Main_Height != value))
				{
					this.SendPropertyChanging("Gui_Main_Height");
					this._Gui_Main_Height = value;
					this.SendPropertyChanged("Gui_Main_Height");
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
	}
	
	/// <summary>
	/// Places one group on one view, with the position, size and opacity stored in this row and two
	/// foreign keys linking the group and the view.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_gui_viewgroups")]
	public class Belrobex_Gui_Viewgroup : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _ViewGroup_Id;
		
		/// <summary>
		/// Positions are doubles and the size columns are ints, each NOT NULL in the DbType.
		/// </summary>
		private double _ViewGroup_XPosition;
		
		private double _ViewGroup_YPosition;
		
		private int _ViewGroup_Width;
		
		private int _ViewGroup_Height;
		
		private double _ViewGroup_Opacity;
		
		private int _Lnk_Belrobex_Groups;
		
		private int _Lnk_Belrobex_Gui_Views;
		
		private EntityRef<Belrobex_Group> _Belrobex_Group;
		
		private EntityRef<Belrobex_Gui_View> _Belrobex_Gui_View;
		
		
		public Belrobex_Gui_Viewgroup()
		{
			// Both references start empty, so both keys can be set as plain numbers until a
			// reference is assigned.
			this._Belrobex_Group = default(EntityRef<Belrobex_Group>);
			this._Belrobex_Gui_View = default(EntityRef<Belrobex_Gui_View>);
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_ViewGroup_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public int ViewGroup_Id
		{
			get
			{
				return this._ViewGroup_Id;
			}
			set
			{
				if ((this._ViewGroup_Id != value))
				{
					this.SendPropertyChanging("ViewGroup_Id");
					this._ViewGroup_Id = value;
					this.SendPropertyChanged("ViewGroup_Id");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_ViewGroup_XPosition", CanBeNull=false, DbType="DOUBLE NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public double ViewGroup_XPosition
		{
			get
			{
				return this._ViewGroup_XPosition;
			}
			set
			{
				// Doubles compare by IEEE rules, so NaN != NaN is true. Assigning NaN twice in a
				// row raises both events each time, and the same holds for YPosition and Opacity.
				if ((this._ViewGroup_XPosition != value))
				{
					this.SendPropertyChanging("ViewGroup_XPosition");
					this._ViewGroup_XPosition = value;
					this.SendPropertyChanged("ViewGroup_XPosition");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_ViewGroup_YPosition", CanBeNull=false, DbType="DOUBLE NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public double ViewGroup_YPosition
		{
			get
			{
				return this._ViewGroup_YPosition;
			}
			set
			{
				if ((this._ViewGroup_YPosition != value))
				{
					this.SendPropertyChanging("ViewGroup_YPosition");
					this._ViewGroup_YPosition = value;
					this.SendPropertyChanged("ViewGroup_YPosition");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_ViewGroup_Width", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int ViewGroup_Width
		{
			get
			{
				return this._ViewGroup_Width;
			}
			set
			{
				if ((this._ViewGroup_Width != value))
				{
					this.SendPropertyChanging("ViewGroup_Width");
					this._ViewGroup_Width = value;
					this.SendPropertyChanged("ViewGroup_Width");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_ViewGroup_Height", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int ViewGroup_Height
		{
			get
			{
				return this._ViewGroup_Height;
			}
			set
			{
				if ((this._ViewGroup_Height != value))
				{
					this.SendPropertyChanging("ViewGroup_Height");
					this._ViewGroup_Height = value;
					this.SendPropertyChanged("ViewGroup_Height");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_ViewGroup_Opacity", CanBeNull=false, DbType="DOUBLE NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public double ViewGroup_Opacity
		{
			get
			{
				return this._ViewGroup_Opacity;
			}
			set
			{
				if ((this._ViewGroup_Opacity != value))
				{
					this.SendPropertyChanging("ViewGroup_Opacity");
					this._ViewGroup_Opacity = value;
					this.SendPropertyChanged("ViewGroup_Opacity");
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
					// Throws once the group reference is loaded or assigned, so key and object
					// cannot disagree.
					if (this._Belrobex_Group.HasLoadedOrAssignedValue)
					{
						throw new Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Groups");
					this._Lnk_Belrobex_Groups = value;
					this.SendPropertyChanged("Lnk_Belrobex_Groups");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Gui_Views", Storage="_Lnk_Belrobex_Gui_Views", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Lnk_Belrobex_Gui_Views
		{
			get
			{
				return this._Lnk_Belrobex_Gui_Views;
			}
			set
			{
				if ((this._Lnk_Belrobex_Gui_Views != value))
				{
					// Same guard for the view key; change it through Belrobex_Gui_View once that
					// reference is loaded or assigned.
					if (this._Belrobex_Gui_View.HasLoadedOrAssignedValue)
					{
						throw new Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Gui_Views");
					this._Lnk_Belrobex_Gui_Views = value;
					this.SendPropertyChanged("Lnk_Belrobex_Gui_Views");
				}
			}
		}
		
		/// <summary>
		/// Same association pattern as in Belrobex_Group_Node, but it keeps the group's
		/// Belrobex_Gui_Viewgroups collection in step.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Group_Belrobex_Gui_Viewgroup", Storage="_Belrobex_Group", ThisKey="Lnk_Belrobex_Groups", OtherKey="Group_Id", IsForeignKey=true)]
		public Belrobex_Group Belrobex_Group
		{
			get
			{
				return this._Belrobex_Group.Entity;
			}
			set
			{
				Belrobex_Group previousValue = this._Belrobex_Group.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Group.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Group");
					if ((previousValue != null))
					{
						// Clearing Entity before the removal means a callback from the old group's
						// collection finds nothing to undo.
						this._Belrobex_Group.Entity = null;
						previousValue.Belrobex_Gui_Viewgroups.Remove(this);
					}
					this._Belrobex_Group.Entity = value;
					if ((value != null))
					{
						// Copies Group_Id into the backing field directly, bypassing the throw in
						// Lnk_Belrobex_Groups.
						this._Lnk_Belrobex_Groups = value.Group_Id;
						value.Belrobex_Gui_Viewgroups.Add(this);
					}
					else
					{
						// With no group, the key falls back to 0.
						this._Lnk_Belrobex_Groups = default(int);
					}
					this.SendPropertyChanged("Belrobex_Group");
				}
			}
		}
		
		/// <summary>
		/// The view side of the placement. Setting it updates Lnk_Belrobex_Gui_Views and the view's
		/// Belrobex_Gui_Viewgroups collection together.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Gui_View_Belrobex_Gui_Viewgroup", Storage="_Belrobex_Gui_View", ThisKey="Lnk_Belrobex_Gui_Views", OtherKey="View_Id", IsForeignKey=true)]
		public Belrobex_Gui_View Belrobex_Gui_View
		{
			get
			{
				return this._Belrobex_Gui_View.Entity;
			}
			set
			{
				Belrobex_Gui_View previousValue = this._Belrobex_Gui_View.Entity;
				// As in the other setters, the block also runs when nothing is loaded or assigned
				// yet, so assigning null to a fresh row still marks the view reference as
				// assigned.
				if (((previousValue != value) 
							|| (this._Belrobex_Gui_View.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Gui_View");
					if ((previousValue != null))
					{
						// The view reference is cleared before leaving the old view's collection,
						// so a callback from that removal has nothing left to change.
						this._Belrobex_Gui_View.Entity = null;
						previousValue.Belrobex_Gui_Viewgroups.Remove(this);
					}
					this._Belrobex_Gui_View.Entity = value;
					if ((value != null))
					{
						// Copies the view's key into the backing field directly, bypassing the
						// throw in Lnk_Belrobex_Gui_Views.
						this._Lnk_Belrobex_Gui_Views = value.View_Id;
						value.Belrobex_Gui_Viewgroups.Add(this);
					}
					else
					{
						// Detaching from a view resets the view key to 0.
						this._Lnk_Belrobex_Gui_Views = default(int);
					}
					// Raised last, after the view reference, key and both collections are updated.
					this.SendPropertyChanged("Belrobex_Gui_View");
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
				// The row object itself is passed as sender, along with a new args object naming
				// the property.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
#pragma warning restore 1591
