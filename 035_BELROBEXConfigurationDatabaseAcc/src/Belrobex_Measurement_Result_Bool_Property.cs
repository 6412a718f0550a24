/*
 * Maps one row of the MySQL table belrobex_measurement_result_bool_properties to an object through
 * Devart LINQ mapping attributes; each row holds a described boolean value, a row id string and
 * the key of its owning measurement result. Every column setter runs the same steps in order: skip
 * if unchanged, call the Changing hook, raise PropertyChanging, store, raise PropertyChanged, then
 * call the Changed hook. The foreign key field and the Belrobex_Measurement_Result reference share
 * state. Assigning the reference rewrites the key and moves this object between the results'
 * Belrobex_Measurement_Result_Bool_Properties collections, while setting the key directly is
 * refused once a reference is loaded or assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Devart.Data;
using Devart.Data.Linq;
using Devart.Data.Linq.Mapping;
using System.Data.Common;
using System.Xml.Linq;
using Devart.Data.MySql;
using Devart.Data.MySql.Linq;
using Microsoft.Practices.Unity;
namespace BELROBEX.ConfigurationDatabaseAccess
{
	#region Entity Class: Belrobex_Measurement_Result_Bool_Property

	/// <summary>
	/// belrobex_measurement_result_bool_properties
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_measurement_result_bool_properties")]
	public partial class Belrobex_Measurement_Result_Bool_Property : INotifyPropertyChanging, INotifyPropertyChanged
	{

		/// <summary>
		/// Starts with an empty result reference and calls OnCreated last, so a hook body elsewhere
		/// in the class sees the reference already initialized.
		/// </summary>
		public Belrobex_Measurement_Result_Bool_Property()
		{
			this._Belrobex_Measurement_Result = default(EntityRef<Belrobex_Measurement_Result>);
			OnCreated();
		}
		#region Column: Prop_Bool_Id
		private long _Prop_Bool_Id;
		/// <summary>
		/// IsDbGenerated lets the database assign the key on insert, and AutoSync.OnInsert copies
		/// that value back into _Prop_Bool_Id afterwards; until then a new object holds 0 unless
		/// set.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Id", AutoSync=global::Devart.Data.Linq.Mapping.AutoSync.OnInsert, DbType = "BIGINT(20) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public long Prop_Bool_Id
		{
			get { return this._Prop_Bool_Id; }
			set
			{
				// Assigning the value already held raises no events and calls no hooks; the same
				// guard is used by every column setter below.
				if ((this._Prop_Bool_Id != value))
				{
					// The Changing hook sees the new value while the field still holds the old
					// one.
					this.OnProp_Bool_IdChanging(value);
					this.SendPropertyChanging("Prop_Bool_Id");
					this._Prop_Bool_Id = value;
					this.SendPropertyChanged("Prop_Bool_Id");
					this.OnProp_Bool_IdChanged();
				}
			}
		}
		#endregion


		#region Column: Prop_Bool_Descr
		private string _Prop_Bool_Descr;
		/// <summary>
		/// UpdateCheck.Never keeps this column out of the concurrency comparison made when a
		/// changed row is updated.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Descr", DbType="VARCHAR(50) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public string Prop_Bool_Descr
		{
			get { return this._Prop_Bool_Descr; }
			set
			{
				// String != compares text, so an equal string from a different instance counts as
				// no change.
				if ((this._Prop_Bool_Descr != value))
				{
					this.OnProp_Bool_DescrChanging(value);
					this.SendPropertyChanging("Prop_Bool_Descr");
					this._Prop_Bool_Descr = value;
					this.SendPropertyChanged("Prop_Bool_Descr");
					this.OnProp_Bool_DescrChanged();
				}
			}
		}
		#endregion


		#region Column: Prop_Bool_Value
		private bool _Prop_Bool_Value;
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Value", DbType="TINYINT(1) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public bool Prop_Bool_Value
		{
			get { return this._Prop_Bool_Value; }
			set
			{
				if ((this._Prop_Bool_Value != value))
				{
					this.OnProp_Bool_ValueChanging(value);
					this.SendPropertyChanging("Prop_Bool_Value");
					this._Prop_Bool_Value = value;
					this.SendPropertyChanged("Prop_Bool_Value");
					this.OnProp_Bool_ValueChanged();
				}
			}
		}
		#endregion


		#region Column: Prop_Bool_Row_Id
		private string _Prop_Bool_Row_Id;
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Row_Id", DbType="VARCHAR(50) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public string Prop_Bool_Row_Id
		{
			get { return this._Prop_Bool_Row_Id; }
			set
			{
				if ((this._Prop_Bool_Row_Id != value))
				{
					this.OnProp_Bool_Row_IdChanging(value);
					this.SendPropertyChanging("Prop_Bool_Row_Id");
					this._Prop_Bool_Row_Id = value;
					this.SendPropertyChanged("Prop_Bool_Row_Id");
					this.OnProp_Bool_Row_IdChanged();
				}
			}
		}
		#endregion


		#region Column: Lnk_Belrobex_Measurement_Results
		private long _Lnk_Belrobex_Measurement_Results;
		/// <summary>
		/// This maps to the column lnk_Belrobex_Measurement_Results and holds the owning result's
		/// Result_Id.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Measurement_Results", Storage="_Lnk_Belrobex_Measurement_Results", DbType="BIGINT(20) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public long Lnk_Belrobex_Measurement_Results
		{
			get { return this._Lnk_Belrobex_Measurement_Results; }
			set
			{
				// Equal keys skip the check, so re-assigning the current key is allowed even while
				// a result is attached.
				if ((this._Lnk_Belrobex_Measurement_Results != value))
				{
					// The key cannot be changed while a result object is loaded or assigned; this
					// throws instead. Reassign Belrobex_Measurement_Result, which rewrites the key
					// itself.
					if (this._Belrobex_Measurement_Result.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnLnk_Belrobex_Measurement_ResultsChanging(value);
					this.SendPropertyChanging("Lnk_Belrobex_Measurement_Results");
					this._Lnk_Belrobex_Measurement_Results = value;
					this.SendPropertyChanged("Lnk_Belrobex_Measurement_Results");
					this.OnLnk_Belrobex_Measurement_ResultsChanged();
				}
			}
		}
		#endregion

		#region Relationship: Belrobex_Measurement_Result_Belrobex_Measurement_Result_Bool_Property

		private EntityRef<Belrobex_Measurement_Result> _Belrobex_Measurement_Result;


		/// <summary>
		/// ThisKey and OtherKey pair Lnk_Belrobex_Measurement_Results with the result's Result_Id,
		/// and IsForeignKey marks this side as the one holding the key.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Measurement_Result_Belrobex_Measurement_Result_Bool_Property", Storage="_Belrobex_Measurement_Result", IsForeignKey=true, ThisKey="Lnk_Belrobex_Measurement_Results", OtherKey="Result_Id")]
		public Belrobex_Measurement_Result Belrobex_Measurement_Result
		{
			get { return this._Belrobex_Measurement_Result.Entity; }
			set
			{
				Belrobex_Measurement_Result previousValue = this._Belrobex_Measurement_Result.Entity;
				// The second test lets an assignment run even when value equals the current
				// entity, provided the reference was never loaded or assigned. For example, a
				// first assignment of null on a new object still runs and sets the key to 0.
				if (((previousValue != value) 
							|| (this._Belrobex_Measurement_Result.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Measurement_Result");
					if ((previousValue != null))
					{
						// The reference is cleared before Remove is called, so this object no
						// longer points at the old result while it is taken out of that result's
						// collection.
						this._Belrobex_Measurement_Result.Entity = null;
						previousValue.Belrobex_Measurement_Result_Bool_Properties.Remove(this);
					}
					this._Belrobex_Measurement_Result.Entity = value;
					if ((value != null))
					{
						// The field is written directly rather than through
						// Lnk_Belrobex_Measurement_Results, whose setter would throw now that the
						// reference is assigned, so no key change events fire. Example: a result
						// with Result_Id 42 sets the key to 42.
						this._Lnk_Belrobex_Measurement_Results = value.Result_Id;
						value.Belrobex_Measurement_Result_Bool_Properties.Add(this);
					}
					else
					{
						// With no owner the key falls back to 0.
						this._Lnk_Belrobex_Measurement_Results = default(long);
					}
					this.SendPropertyChanged("Belrobex_Measurement_Result");
				}
			}
		}

		#endregion

		#region Attachment Handlers

		/// <summary>
		/// One shared args object serves the parameterless SendPropertyChanging, so that overload
		/// allocates nothing per call.
		/// </summary>
		private static readonly global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(String.Empty);

		public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

		public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging()
		{
			// The handler is copied to a local first, so a subscriber removed on another thread
			// between the null test and the call cannot cause a null invocation.
			global::System.ComponentModel.PropertyChangingEventHandler h = this.PropertyChanging;
			if ((h != null))
			{
				h(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanging(String propertyName)
		{
			global::System.ComponentModel.PropertyChangingEventHandler h = this.PropertyChanging;
			if ((h != null))
			{
				h(this, new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
			}
		}

		protected virtual void SendPropertyChanged(String propertyName)
		{
			global::System.ComponentModel.PropertyChangedEventHandler h = this.PropertyChanged;
			if ((h != null))
				h(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}

		#endregion

		#region Extensibility Method Definitions

		/// <summary>
		/// Partial hooks given no body elsewhere in the class are dropped together with every call
		/// to them, leaving the setters to only store and raise events.
		/// </summary>
		partial void OnCreated();

		partial void OnProp_Bool_IdChanging(long value);
		partial void OnProp_Bool_IdChanged();

		partial void OnProp_Bool_DescrChanging(string value);
		partial void OnProp_Bool_DescrChanged();

		partial void OnProp_Bool_ValueChanging(bool value);
		partial void OnProp_Bool_ValueChanged();

		partial void OnProp_Bool_Row_IdChanging(string value);
		partial void OnProp_Bool_Row_IdChanged();

		partial void OnLnk_Belrobex_Measurement_ResultsChanging(long value);
		partial void OnLnk_Belrobex_Measurement_ResultsChanged();
		#endregion
	}

	#endregion
}
