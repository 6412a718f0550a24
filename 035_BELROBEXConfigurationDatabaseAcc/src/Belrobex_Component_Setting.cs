/*
 * Maps one row of belrobex_component_settings through Devart LINQ as a key/value pair: a
 * database-generated int id, a key of up to 50 characters, a value of up to 250 characters, and
 * the int key of the owning Belrobex_Component. A setter given an equal value skips all work.
 * Otherwise it runs the partial Changing hook, PropertyChanging, the store, PropertyChanged and
 * the Changed hook, in that order. The owner is reachable both as Lnk_Belrobex_Components and as
 * the Belrobex_Component reference. Assigning the reference rewrites the key and moves this
 * setting between the owners' Belrobex_Component_Settings collections.
 */
using System;
using Devart.Data.Linq;
using Devart.Data.Linq.Mapping;
using System.Data;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace BELROBEX.ConfigurationDatabaseAccess {
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_component_settings")]
	public partial class Belrobex_Component_Setting : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private int _Comp_Setting_Id;
		
		private string _Comp_Setting_Key;
		
		private string _Comp_Setting_Value;
		
		/// <summary>
		/// Foreign key to Comp_Id of the owning component, kept in step with the
		/// _Belrobex_Component reference.
		/// </summary>
		private int _Lnk_Belrobex_Components;
		
		/// <summary>
		/// Owning component. Whether it holds a loaded or assigned value controls whether
		/// Lnk_Belrobex_Components may be written.
		/// </summary>
		private EntityRef<Belrobex_Component> _Belrobex_Component;
		
		#region Extensibility Method Definitions
		partial void OnCreated();
		partial void OnComp_Setting_IdChanging(int value);
		partial void OnComp_Setting_IdChanged();
		partial void OnComp_Setting_KeyChanging(string value);
		partial void OnComp_Setting_KeyChanged();
		partial void OnComp_Setting_ValueChanging(string value);
		partial void OnComp_Setting_ValueChanged();
		partial void OnLnk_Belrobex_ComponentsChanging(int value);
		partial void OnLnk_Belrobex_ComponentsChanged();
		#endregion
		
		public Belrobex_Component_Setting()
		{
			// Starts with no parent loaded or assigned, so Lnk_Belrobex_Components can still be
			// set directly.
			this._Belrobex_Component = default(EntityRef<Belrobex_Component>);
			OnCreated();
		}
		
		/// <summary>
		/// Name maps the database column Comp_setting_Id to this property. The database's
		/// AUTO_INCREMENT supplies the value, and AutoSync.OnInsert reads it back after insert.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="Comp_setting_Id", Storage="_Comp_Setting_Id", AutoSync=AutoSync.OnInsert, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		[DebuggerNonUserCode()]
		public int Comp_Setting_Id
		{
			get
			{
				return this._Comp_Setting_Id;
			}
			set
			{
				// An unchanged value returns here, so no hooks run and no events fire.
				if ((this._Comp_Setting_Id != value))
				{
					this.OnComp_Setting_IdChanging(value);
					this.SendPropertyChanging("Comp_Setting_Id");
					this._Comp_Setting_Id = value;
					this.SendPropertyChanged("Comp_Setting_Id");
					this.OnComp_Setting_IdChanged();
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="Comp_setting_Key", Storage="_Comp_Setting_Key", DbType="VARCHAR(50) NOT NULL", UpdateCheck=UpdateCheck.Never, CanBeNull=false)]
		[DebuggerNonUserCode()]
		public string Comp_Setting_Key
		{
			get
			{
				return this._Comp_Setting_Key;
			}
			set
			{
				// String comparison is by contents, so an equal string in another instance counts
				// as unchanged.
				if ((this._Comp_Setting_Key != value))
				{
					this.OnComp_Setting_KeyChanging(value);
					this.SendPropertyChanging("Comp_Setting_Key");
					this._Comp_Setting_Key = value;
					this.SendPropertyChanged("Comp_Setting_Key");
					this.OnComp_Setting_KeyChanged();
				}
			}
		}
		
		/// <summary>
		/// The 250-character column is excluded from concurrency checks on update by
		/// UpdateCheck.Never, like the key column above.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="Comp_setting_Value", Storage="_Comp_Setting_Value", DbType="VARCHAR(250) NOT NULL", UpdateCheck=UpdateCheck.Never, CanBeNull=false)]
		[DebuggerNonUserCode()]
		public string Comp_Setting_Value
		{
			get
			{
				return this._Comp_Setting_Value;
			}
			set
			{
				if ((this._Comp_Setting_Value != value))
				{
					this.OnComp_Setting_ValueChanging(value);
					this.SendPropertyChanging("Comp_Setting_Value");
					this._Comp_Setting_Value = value;
					this.SendPropertyChanged("Comp_Setting_Value");
					this.OnComp_Setting_ValueChanged();
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Components", Storage="_Lnk_Belrobex_Components", DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never, CanBeNull=false)]
		[DebuggerNonUserCode()]
		public int Lnk_Belrobex_Components
		{
			get
			{
				return this._Lnk_Belrobex_Components;
			}
			set
			{
				if ((this._Lnk_Belrobex_Components != value))
				{
					// After the reference is loaded or assigned, the key may only change through
					// Belrobex_Component. This keeps the key and the reference agreeing.
					if (this._Belrobex_Component.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					// Hooks and events bracket the store, so PropertyChanging handlers still see
					// the old key and PropertyChanged handlers see the new one.
					this.OnLnk_Belrobex_ComponentsChanging(value);
					this.SendPropertyChanging("Lnk_Belrobex_Components");
					this._Lnk_Belrobex_Components = value;
					this.SendPropertyChanged("Lnk_Belrobex_Components");
					this.OnLnk_Belrobex_ComponentsChanged();
				}
			}
		}
		
		/// <summary>
		/// The association joins Lnk_Belrobex_Components here to Comp_Id on Belrobex_Component.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Component_Belrobex_Component_Setting", Storage="_Belrobex_Component", ThisKey="Lnk_Belrobex_Components", OtherKey="Comp_Id", IsForeignKey=true)]
		[DebuggerNonUserCode()]
		public Belrobex_Component Belrobex_Component
		{
			get
			{
				return this._Belrobex_Component.Entity;
			}
			set
			{
				Belrobex_Component previousValue = this._Belrobex_Component.Entity;
				// The setter proceeds when the component differs, or when nothing has been loaded
				// or assigned yet. In the second case, even assigning null sets the key to 0 and
				// marks the reference assigned.
				if (((previousValue != value) 
							|| (this._Belrobex_Component.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Component");
					if ((previousValue != null))
					{
						// Entity is emptied before the removal, so a null written back during
						// Remove finds nothing to change and stops.
						this._Belrobex_Component.Entity = null;
						previousValue.Belrobex_Component_Settings.Remove(this);
					}
					this._Belrobex_Component.Entity = value;
					if ((value != null))
					{
						// Writes the field directly, bypassing the key setter and its exception. A
						// component whose Comp_Id is 12 leaves the key at 12.
						this._Lnk_Belrobex_Components = value.Comp_Id;
						value.Belrobex_Component_Settings.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Components = default(int);
					}
					this.SendPropertyChanged("Belrobex_Component");
				}
			}
		}
		
		/// <summary>
		///  Occurs before some property is changed to allow logging or other action
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;

		/// <summary>
		///  Occurs after some property was changed to allow logging or other action
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			// The local copy keeps the null check and the call on the same delegate, even if a
			// handler unsubscribes meanwhile.
			System.ComponentModel.PropertyChangingEventHandler h = this.PropertyChanging;
			if ((h != null))
			{
				h(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanging(string propertyName)
		{
			System.ComponentModel.PropertyChangingEventHandler h = this.PropertyChanging;
			if ((h != null))
			{
				h(this, new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
			}
		}
		
		protected virtual void SendPropertyChanged(string propertyName)
		{
			global::System.ComponentModel.PropertyChangedEventHandler h = this.PropertyChanged;
			if ((h != null))
			{
				h(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// A single static event-args object with an empty name, shared by every parameterless
		/// SendPropertyChanging call.
		/// </summary>
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);
	}
}
#pragma warning restore 1591
