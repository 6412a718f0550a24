/*
 * Maps one row of belrobex_accessexternallan_string_properties through Devart LINQ: a
 * database-generated id, a description of up to 50 characters, a value of up to 1000 characters,
 * and the integer key of an owning Belrobex_Accessexternallan. When a setter receives a value
 * equal to the current one, it does nothing. Otherwise it calls the partial Changing hook, raises
 * PropertyChanging, stores the value, raises PropertyChanged and finally calls the Changed hook.
 * The owner can be set either by its key or by the entity reference. The reference setter also
 * rewrites the key and updates the owner's Belrobex_Accessexternallan_String_Properties
 * collection, so both sides agree.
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
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_accessexternallan_string_properties")]
	public partial class Belrobex_Accessexternallan_String_Property : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private long _Prop_String_Id;
		
		private string _Prop_String_Descr;
		
		private string _Prop_String_Value;
		
		/// <summary>
		/// Foreign key to AccessExtLan_Id of the owning entry. It is kept in step with the
		/// _Belrobex_Accessexternallan reference below.
		/// </summary>
		private int _Lnk_Belrobex_AccessExternalLans;
		
		/// <summary>
		/// Holds the owning entry; its HasLoadedOrAssignedValue flag decides whether the foreign
		/// key may still be written directly.
		/// </summary>
		private EntityRef<Belrobex_Accessexternallan> _Belrobex_Accessexternallan;
		
		#region Extensibility Method Definitions
		partial void OnCreated();
		partial void OnProp_String_IdChanging(long value);
		partial void OnProp_String_IdChanged();
		partial void OnProp_String_DescrChanging(string value);
		partial void OnProp_String_DescrChanged();
		partial void OnProp_String_ValueChanging(string value);
		partial void OnProp_String_ValueChanged();
		partial void OnLnk_Belrobex_AccessExternalLansChanging(int value);
		partial void OnLnk_Belrobex_AccessExternalLansChanged();
		#endregion
		
		public Belrobex_Accessexternallan_String_Property()
		{
			// Begins with no owner loaded or assigned, so the key setter accepts direct values
			// until the reference is used.
			this._Belrobex_Accessexternallan = default(EntityRef<Belrobex_Accessexternallan>);
			OnCreated();
		}
		
		/// <summary>
		/// IsDbGenerated leaves this column to the database's AUTO_INCREMENT, and AutoSync.OnInsert
		/// copies the generated number back into the field after the row is inserted.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_String_Id", AutoSync=AutoSync.OnInsert, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		[DebuggerNonUserCode()]
		public long Prop_String_Id
		{
			get
			{
				return this._Prop_String_Id;
			}
			set
			{
				// Comparing first means an equal assignment raises no events and calls no hooks.
				if ((this._Prop_String_Id != value))
				{
					this.OnProp_String_IdChanging(value);
					this.SendPropertyChanging("Prop_String_Id");
					this._Prop_String_Id = value;
					this.SendPropertyChanged("Prop_String_Id");
					this.OnProp_String_IdChanged();
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_String_Descr", DbType="VARCHAR(50) NOT NULL", UpdateCheck=UpdateCheck.Never, CanBeNull=false)]
		[DebuggerNonUserCode()]
		public string Prop_String_Descr
		{
			get
			{
				return this._Prop_String_Descr;
			}
			set
			{
				// String != compares contents, so assigning an equal string held in a different
				// instance is also a no-op.
				if ((this._Prop_String_Descr != value))
				{
					this.OnProp_String_DescrChanging(value);
					this.SendPropertyChanging("Prop_String_Descr");
					this._Prop_String_Descr = value;
					this.SendPropertyChanged("Prop_String_Descr");
					this.OnProp_String_DescrChanged();
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never leaves this column out of the optimistic-concurrency comparison when
		/// the row is updated.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_String_Value", DbType="VARCHAR(1000) NOT NULL", UpdateCheck=UpdateCheck.Never, CanBeNull=false)]
		[DebuggerNonUserCode()]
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
					this.OnProp_String_ValueChanging(value);
					this.SendPropertyChanging("Prop_String_Value");
					this._Prop_String_Value = value;
					this.SendPropertyChanged("Prop_String_Value");
					this.OnProp_String_ValueChanged();
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_AccessExternalLans", Storage="_Lnk_Belrobex_AccessExternalLans", DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never, CanBeNull=false)]
		[DebuggerNonUserCode()]
		public int Lnk_Belrobex_AccessExternalLans
		{
			get
			{
				return this._Lnk_Belrobex_AccessExternalLans;
			}
			set
			{
				if ((this._Lnk_Belrobex_AccessExternalLans != value))
				{
					// Once the owner is loaded or assigned, changing only the key would make it
					// disagree with the reference, so the setter throws; change the owner through
					// Belrobex_Accessexternallan instead.
					if (this._Belrobex_Accessexternallan.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnLnk_Belrobex_AccessExternalLansChanging(value);
					this.SendPropertyChanging("Lnk_Belrobex_AccessExternalLans");
					this._Lnk_Belrobex_AccessExternalLans = value;
					this.SendPropertyChanged("Lnk_Belrobex_AccessExternalLans");
					this.OnLnk_Belrobex_AccessExternalLansChanged();
				}
			}
		}
		
		/// <summary>
		/// ThisKey and OtherKey join Lnk_Belrobex_AccessExternalLans on this side to
		/// AccessExtLan_Id on the owner.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Accessexternallan_Belrobex_Accessexternallan_String_Property", Storage="_Belrobex_Accessexternallan", ThisKey="Lnk_Belrobex_AccessExternalLans", OtherKey="AccessExtLan_Id", IsForeignKey=true)]
		[DebuggerNonUserCode()]
		public Belrobex_Accessexternallan Belrobex_Accessexternallan
		{
			get
			{
				return this._Belrobex_Accessexternallan.Entity;
			}
			set
			{
				Belrobex_Accessexternallan previousValue = this._Belrobex_Accessexternallan.Entity;
				// The second condition lets an assignment proceed when nothing is loaded or
				// assigned yet, even if it matches Entity; for example, assigning null to a new
				// object still marks the reference assigned and sets the key to 0.
				if (((previousValue != value) 
							|| (this._Belrobex_Accessexternallan.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Accessexternallan");
					if ((previousValue != null))
					{
						// Entity is cleared before this object is removed from the old owner's
						// collection. If that removal writes null back into this property, the
						// setter sees no change and returns instead of recursing.
						this._Belrobex_Accessexternallan.Entity = null;
						previousValue.Belrobex_Accessexternallan_String_Properties.Remove(this);
					}
					this._Belrobex_Accessexternallan.Entity = value;
					if ((value != null))
					{
						// The key goes straight into the field, skipping the key setter's throw,
						// hooks and key-named events. For example, an owner with AccessExtLan_Id 7
						// gives a key of 7, and null gives 0.
						this._Lnk_Belrobex_AccessExternalLans = value.AccessExtLan_Id;
						value.Belrobex_Accessexternallan_String_Properties.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_AccessExternalLans = default(int);
					}
					this.SendPropertyChanged("Belrobex_Accessexternallan");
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
			// Copying the delegate to a local first means a handler removed on another thread
			// between the check and the call cannot cause a null dereference.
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
		/// One shared instance with an empty property name, passed by the parameterless
		/// SendPropertyChanging.
		/// </summary>
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);
	}
}
#pragma warning restore 1591
