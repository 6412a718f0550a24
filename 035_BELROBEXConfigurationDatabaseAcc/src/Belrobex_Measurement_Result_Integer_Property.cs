/*
 * Maps one row of the MySQL table belrobex_measurement_result_integer_properties to an object
 * through Devart LINQ mapping attributes, holding a described 64-bit integer value, a row id
 * string and the key of the owning measurement result. Column setters ignore unchanged values;
 * otherwise they call a Changing hook, raise PropertyChanging, store the value, raise
 * PropertyChanged and call a Changed hook, in that order. The owner is held twice, as the long key
 * and as an EntityRef to Belrobex_Measurement_Result. Assigning the reference updates the key and
 * calls Remove and Add on the old and new results' Belrobex_Measurement_Result_Integer_Properties
 * collections, and direct key changes throw while a reference is present.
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
	#region Entity Class: Belrobex_Measurement_Result_Integer_Property

	/// <summary>
	/// belrobex_measurement_result_integer_properties
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_measurement_result_integer_properties")]
	public partial class Belrobex_Measurement_Result_Integer_Property : INotifyPropertyChanging, INotifyPropertyChanged
	{

		/// <summary>
		/// The EntityRef is set up before OnCreated so that any hook body can already read
		/// Belrobex_Measurement_Result, which returns null at this point.
		/// </summary>
		public Belrobex_Measurement_Result_Integer_Property()
		{
			this._Belrobex_Measurement_Result = default(EntityRef<Belrobex_Measurement_Result>);
			OnCreated();
		}
		#region Column: Prop_Int_Id
		private long _Prop_Int_Id;
		/// <summary>
		/// The primary key comes from the AUTO_INCREMENT column, and AutoSync.OnInsert writes the
		/// value the database assigned back into _Prop_Int_Id after an insert.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Id", AutoSync=global::Devart.Data.Linq.Mapping.AutoSync.OnInsert, DbType = "BIGINT(20) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public long Prop_Int_Id
		{
			get { return this._Prop_Int_Id; }
			set
			{
				// An unchanged value leaves hooks and events untouched, so listeners see only real
				// changes.
				if ((this._Prop_Int_Id != value))
				{
					this.OnProp_Int_IdChanging(value);
					// PropertyChanging is raised before the store, so its handlers can still read
					// the old value through the getter.
					this.SendPropertyChanging("Prop_Int_Id");
					this._Prop_Int_Id = value;
					this.SendPropertyChanged("Prop_Int_Id");
					this.OnProp_Int_IdChanged();
				}
			}
		}
		#endregion


		#region Column: Prop_Int_Descr
		private string _Prop_Int_Descr;
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Descr", DbType="VARCHAR(50) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public string Prop_Int_Descr
		{
			get { return this._Prop_Int_Descr; }
			set
			{
				// Strings are compared by content here, not by reference.
				if ((this._Prop_Int_Descr != value))
				{
					this.OnProp_Int_DescrChanging(value);
					this.SendPropertyChanging("Prop_Int_Descr");
					this._Prop_Int_Descr = value;
					this.SendPropertyChanged("Prop_Int_Descr");
					this.OnProp_Int_DescrChanged();
				}
			}
		}
		#endregion


		#region Column: Prop_Int_Value
		private long _Prop_Int_Value;
		/// <summary>
		/// A long matches the BIGINT(20) column, so any Int64 value, negatives included, fits
		/// without truncation.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Value", DbType="BIGINT(20) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public long Prop_Int_Value
		{
			get { return this._Prop_Int_Value; }
			set
			{
				if ((this._Prop_Int_Value != value))
				{
					this.OnProp_Int_ValueChanging(value);
					this.SendPropertyChanging("Prop_Int_Value");
					this._Prop_Int_Value = value;
					this.SendPropertyChanged("Prop_Int_Value");
					this.OnProp_Int_ValueChanged();
				}
			}
		}
		#endregion


		#region Column: Prop_Int_Row_Id
		private string _Prop_Int_Row_Id;
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Row_Id", DbType="VARCHAR(50) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public string Prop_Int_Row_Id
		{
			get { return this._Prop_Int_Row_Id; }
			set
			{
				if ((this._Prop_Int_Row_Id != value))
				{
					this.OnProp_Int_Row_IdChanging(value);
					this.SendPropertyChanging("Prop_Int_Row_Id");
					this._Prop_Int_Row_Id = value;
					this.SendPropertyChanged("Prop_Int_Row_Id");
					this.OnProp_Int_Row_IdChanged();
				}
			}
		}
		#endregion


		#region Column: Lnk_Belrobex_Measurement_Results
		private long _Lnk_Belrobex_Measurement_Results;
		/// <summary>
		/// The explicit Name maps this to the column lnk_Belrobex_Measurement_Results. It is kept
		/// equal to the attached result's Result_Id.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Measurement_Results", Storage="_Lnk_Belrobex_Measurement_Results", DbType="BIGINT(20) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public long Lnk_Belrobex_Measurement_Results
		{
			get { return this._Lnk_Belrobex_Measurement_Results; }
			set
			{
				// The throw below is reached only when the key actually differs; setting the same
				// key again is a no-op even with a result attached.
				if ((this._Lnk_Belrobex_Measurement_Results != value))
				{
					// While a result object is loaded or assigned, changing the key throws. Change
					// the owner through Belrobex_Measurement_Result, which keeps key and reference
					// together.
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

		#region Relationship: Belrobex_Measurement_Result_Belrobex_Measurement_Result_Integer_Property

		private EntityRef<Belrobex_Measurement_Result> _Belrobex_Measurement_Result;


		/// <summary>
		/// Result_Id on the result is the column this entity's key is matched against when the
		/// reference is loaded.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Measurement_Result_Belrobex_Measurement_Result_Integer_Property", Storage="_Belrobex_Measurement_Result", IsForeignKey=true, ThisKey="Lnk_Belrobex_Measurement_Results", OtherKey="Result_Id")]
		public Belrobex_Measurement_Result Belrobex_Measurement_Result
		{
			get { return this._Belrobex_Measurement_Result.Entity; }
			set
			{
				Belrobex_Measurement_Result previousValue = this._Belrobex_Measurement_Result.Entity;
				// Either the owner really changes or the reference has never been loaded or
				// assigned; otherwise, reassigning the same result does nothing and raises no
				// events.
				if (((previousValue != value) 
							|| (this._Belrobex_Measurement_Result.HasLoadedOrAssignedValue == false)))
				{
					// Listeners are told of the change once for the reference; the key field
					// updated below raises no events of its own.
					this.SendPropertyChanging("Belrobex_Measurement_Result");
					if ((previousValue != null))
					{
						this._Belrobex_Measurement_Result.Entity = null;
						// The old owner is detached first, then the new one attached, so this
						// object is never left registered with both results by this setter.
						previousValue.Belrobex_Measurement_Result_Integer_Properties.Remove(this);
					}
					this._Belrobex_Measurement_Result.Entity = value;
					if ((value != null))
					{
						// The key copies Result_Id at this moment. A new result whose Result_Id is
						// still 0 gives key 0 here, and the value is not refreshed by this setter
						// when the result's id later changes.
						this._Lnk_Belrobex_Measurement_Results = value.Result_Id;
						value.Belrobex_Measurement_Result_Integer_Properties.Add(this);
					}
					else
					{
						// Assigning null leaves the key at 0 rather than keeping the old owner's
						// id.
						this._Lnk_Belrobex_Measurement_Results = default(long);
					}
					this.SendPropertyChanged("Belrobex_Measurement_Result");
				}
			}
		}

		#endregion

		#region Attachment Handlers

		/// <summary>
		/// Created once for the type and shared by all instances, since the args carry no
		/// per-object data.
		/// </summary>
		private static readonly global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(String.Empty);

		public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

		public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging()
		{
			global::System.ComponentModel.PropertyChangingEventHandler h = this.PropertyChanging;
			if ((h != null))
			{
				h(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanging(String propertyName)
		{
			// Reading the event into a local keeps the null test and the call on the same
			// delegate, even if subscribers change concurrently.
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
		/// Each Changing hook receives the incoming value before it is stored; each Changed hook
		/// runs after PropertyChanged. Hooks without a body elsewhere in the class are dropped
		/// along with their calls.
		/// </summary>
		partial void OnCreated();

		partial void OnProp_Int_IdChanging(long value);
		partial void OnProp_Int_IdChanged();

		partial void OnProp_Int_DescrChanging(string value);
		partial void OnProp_Int_DescrChanged();

		partial void OnProp_Int_ValueChanging(long value);
		partial void OnProp_Int_ValueChanged();

		partial void OnProp_Int_Row_IdChanging(string value);
		partial void OnProp_Int_Row_IdChanged();

		partial void OnLnk_Belrobex_Measurement_ResultsChanging(long value);
		partial void OnLnk_Belrobex_Measurement_ResultsChanged();
		#endregion
	}

	#endregion
	
}
