/*
 * Maps three database tables (measurements, their results and their text properties) to Devart
 * LINQ entity classes. Every property setter raises PropertyChanging before a real change and
 * PropertyChanged after it. A measurement owns EntitySets of children, and the sets' attach and
 * detach callbacks set or clear each child's back-reference. A child's Belrobex_Measurement setter
 * works the other way: it removes the child from the old parent's set, copies the new parent's
 * Measurement_Id into its own key field and adds itself to the new parent's set. The two
 * directions call each other, and the order of steps in the reference setter is what ends that
 * round trip.
 */
using System;
using System.ComponentModel;
using System.Data;
using Devart.Data.Linq;
using Devart.Data.Linq.Mapping;

namespace BELROBEX.ConfigurationDatabaseAccess
{
	/// <summary>
	/// Maps one row of belrobex_measurement_results: a run of a measurement, with optional start and
	/// stop times and four sets of typed properties. It keeps its foreign key and its reference to
	/// the owning Belrobex_Measurement in step.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_measurement_results")]
	public class Belrobex_Measurement_Result : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared change notice with an empty name, used by the parameterless
		/// SendPropertyChanging so that overload needs no new object per call.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);


		/// <summary>
		/// Database-generated primary key. AutoSync.OnInsert reads it back into this field after
		/// insert, so a result made with new holds the default 0 until it is inserted or set.
		/// </summary>
		private long _Result_Id;


		/// <summary>
		/// Its own NOT NULL column, separate from Result_Id; nothing in this class derives one from
		/// the other.
		/// </summary>
		private long _Measurement_Result_Id;


		/// <summary>
		/// A null value is written as SQL NULL to the DATETIME NULL column.
		/// </summary>
		private System.Nullable<System.DateTime> _Measurement_Result_StartTime;


		private System.Nullable<System.DateTime> _Measurement_Result_StopTime;


		/// <summary>
		/// The Belrobex_Measurement setter writes this field directly: the parent's Measurement_Id
		/// when a parent is assigned, or 0 when the parent is cleared.
		/// </summary>
		private long _Lnk_Belrobex_Measurements;


		/// <summary>
		/// This field and the three property sets below are created once in the constructor and
		/// never reassigned; their contents change only through Assign or the sets themselves.
		/// </summary>
		private EntitySet<Belrobex_Measurement_Result_Blob_Property> _Belrobex_Measurement_Result_Blob_Properties;


		private EntitySet<Belrobex_Measurement_Result_Bool_Property> _Belrobex_Measurement_Result_Bool_Properties;


		private EntitySet<Belrobex_Measurement_Result_Integer_Property> _Belrobex_Measurement_Result_Integer_Properties;


		private EntitySet<Belrobex_Measurement_Result_String_Property> _Belrobex_Measurement_Result_String_Properties;


		/// <summary>
		/// The HasLoadedOrAssignedValue flag of this reference is what locks
		/// Lnk_Belrobex_Measurements against direct edits.
		/// </summary>
		private EntityRef<Belrobex_Measurement> _Belrobex_Measurement;

		public Belrobex_Measurement_Result()
		{
			// Each set receives this result's attach and detach methods as callbacks. Adding a
			// property to a set therefore points that property's Belrobex_Measurement_Result at
			// this result, and removing it sets that back-reference to null.
			this._Belrobex_Measurement_Result_Blob_Properties = new EntitySet<Belrobex_Measurement_Result_Blob_Property>(new Action<Belrobex_Measurement_Result_Blob_Property>(this.attach_Belrobex_Measurement_Result_Blob_Properties), new Action<Belrobex_Measurement_Result_Blob_Property>(this.detach_Belrobex_Measurement_Result_Blob_Properties));
			this._Belrobex_Measurement_Result_Bool_Properties = new EntitySet<Belrobex_Measurement_Result_Bool_Property>(new Action<Belrobex_Measurement_Result_Bool_Property>(this.attach_Belrobex_Measurement_Result_Bool_Properties), new Action<Belrobex_Measurement_Result_Bool_Property>(this.detach_Belrobex_Measurement_Result_Bool_Properties));
			this._Belrobex_Measurement_Result_Integer_Properties = new EntitySet<Belrobex_Measurement_Result_Integer_Property>(new Action<Belrobex_Measurement_Result_Integer_Property>(this.attach_Belrobex_Measurement_Result_Integer_Properties), new Action<Belrobex_Measurement_Result_Integer_Property>(this.detach_Belrobex_Measurement_Result_Integer_Properties));
			this._Belrobex_Measurement_Result_String_Properties = new EntitySet<Belrobex_Measurement_Result_String_Property>(new Action<Belrobex_Measurement_Result_String_Property>(this.attach_Belrobex_Measurement_Result_String_Properties), new Action<Belrobex_Measurement_Result_String_Property>(this.detach_Belrobex_Measurement_Result_String_Properties));
			// Starts with no loaded or assigned value. The first assignment to Belrobex_Measurement
			// therefore always runs, even when it assigns null.
			this._Belrobex_Measurement = default(EntityRef<Belrobex_Measurement>);
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Result_Id", AutoSync=AutoSync.OnInsert, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false, Name="Result_id")]
		public long Result_Id
		{
			get
			{
				return this._Result_Id;
			}
			set
			{
				// Every setter compares first, so assigning the current value raises no event. For
				// example, setting 5 when the field already holds 5 leaves listeners untouched.
				if ((this._Result_Id != value))
				{
					// Changing is raised before the field is written, so a handler that reads the
					// property during that notice still sees the old value. Changed follows only
					// after the write.
					this.SendPropertyChanging("Result_Id");
					this._Result_Id = value;
					this.SendPropertyChanged("Result_Id");
				}
			}
		}

		/// <summary>
		/// UpdateCheck.Never keeps this column out of the optimistic concurrency check when a row
		/// is updated.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Measurement_Result_Id", DbType="BIGINT(20) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public long Measurement_Result_Id
		{
			get
			{
				return this._Measurement_Result_Id;
			}
			set
			{
				if ((this._Measurement_Result_Id != value))
				{
					this.SendPropertyChanging("Measurement_Result_Id");
					this._Measurement_Result_Id = value;
					this.SendPropertyChanged("Measurement_Result_Id");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Measurement_Result_StartTime", DbType="DATETIME NULL", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Measurement_Result_StartTime
		{
			get
			{
				return this._Measurement_Result_StartTime;
			}
			set
			{
				// This is a lifted comparison on a nullable DateTime. Null against null counts as
				// equal and raises nothing, while null against any date counts as a change.
				if ((this._Measurement_Result_StartTime != value))
				{
					this.SendPropertyChanging("Measurement_Result_StartTime");
					this._Measurement_Result_StartTime = value;
					this.SendPropertyChanged("Measurement_Result_StartTime");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Measurement_Result_StopTime", DbType="DATETIME NULL", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Measurement_Result_StopTime
		{
			get
			{
				return this._Measurement_Result_StopTime;
			}
			set
			{
				// Same lifted comparison as the start time. The two times are set independently,
				// and this class never compares them with each other.
				if ((this._Measurement_Result_StopTime != value))
				{
					this.SendPropertyChanging("Measurement_Result_StopTime");
					this._Measurement_Result_StopTime = value;
					this.SendPropertyChanged("Measurement_Result_StopTime");
				}
			}
		}

		/// <summary>
		/// Foreign key to Belrobex_Measurement.Measurement_Id. UpdateCheck.Never keeps this column out
		/// of the concurrency check on update, so a concurrent change to it is not detected.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Lnk_Belrobex_Measurements", DbType="BIGINT(20) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never, Name="lnk_Belrobex_Measurements")]
		public long Lnk_Belrobex_Measurements
		{
			get
			{
				return this._Lnk_Belrobex_Measurements;
			}
			set
			{
				// An unchanged key skips the whole block, so re-setting the same value never
				// throws, even when the reference is already loaded.
				if ((this._Lnk_Belrobex_Measurements != value))
				{
					// Once the reference has been loaded or assigned, the key may only change
					// through the Belrobex_Measurement property. Otherwise the key and the reference
					// could disagree.
					if (this._Belrobex_Measurement.HasLoadedOrAssignedValue)
					{
						throw new Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Measurements");
					this._Lnk_Belrobex_Measurements = value;
					this.SendPropertyChanged("Lnk_Belrobex_Measurements");
				}
			}
		}

		/// <summary>
		/// Children match when their Lnk_Belrobex_Measurement_Results equals this Result_Id. The
		/// mapping records CASCADE as the delete rule for all four property sets.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Measurement_Result_Belrobex_Measurement_Result_Blob_Property", Storage="_Belrobex_Measurement_Result_Blob_Properties", ThisKey="Result_Id", OtherKey="Lnk_Belrobex_Measurement_Results", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Measurement_Result_Blob_Property> Belrobex_Measurement_Result_Blob_Properties
		{
			get
			{
				return this._Belrobex_Measurement_Result_Blob_Properties;
			}
			set
			{
				// Assign refills the existing set rather than replacing the field, so the attach
				// and detach callbacks wired in the constructor stay in force.
				this._Belrobex_Measurement_Result_Blob_Properties.Assign(value);
			}
		}

		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Measurement_Result_Belrobex_Measurement_Result_Bool_Property", Storage="_Belrobex_Measurement_Result_Bool_Properties", ThisKey="Result_Id", OtherKey="Lnk_Belrobex_Measurement_Results", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Measurement_Result_Bool_Property> Belrobex_Measurement_Result_Bool_Properties
		{
			get
			{
				return this._Belrobex_Measurement_Result_Bool_Properties;
			}
			set
			{
				this._Belrobex_Measurement_Result_Bool_Properties.Assign(value);
			}
		}

		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Measurement_Result_Belrobex_Measurement_Result_Integer_Property", Storage="_Belrobex_Measurement_Result_Integer_Properties", ThisKey="Result_Id", OtherKey="Lnk_Belrobex_Measurement_Results", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Measurement_Result_Integer_Property> Belrobex_Measurement_Result_Integer_Properties
		{
			get
			{
				return this._Belrobex_Measurement_Result_Integer_Properties;
			}
			set
			{
				this._Belrobex_Measurement_Result_Integer_Properties.Assign(value);
			}
		}

		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Measurement_Result_Belrobex_Measurement_Result_String_Property", Storage="_Belrobex_Measurement_Result_String_Properties", ThisKey="Result_Id", OtherKey="Lnk_Belrobex_Measurement_Results", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Measurement_Result_String_Property> Belrobex_Measurement_Result_String_Properties
		{
			get
			{
				return this._Belrobex_Measurement_Result_String_Properties;
			}
			set
			{
				// As with the other three sets, the field keeps the same EntitySet instance and
				// only its contents change.
				this._Belrobex_Measurement_Result_String_Properties.Assign(value);
			}
		}

		/// <summary>
		/// IsForeignKey marks this side as the owner of the link. Lnk_Belrobex_Measurements is the
		/// stored key.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Measurement_Belrobex_Measurement_Result", Storage="_Belrobex_Measurement", ThisKey="Lnk_Belrobex_Measurements", OtherKey="Measurement_Id", IsForeignKey=true)]
		public Belrobex_Measurement Belrobex_Measurement
		{
			get
			{
				return this._Belrobex_Measurement.Entity;
			}
			set
			{
				// The old parent is read before anything changes, so it can still be reached to
				// remove this result from its set.
				Belrobex_Measurement previousValue = this._Belrobex_Measurement.Entity;
				// The second condition lets the first assignment through even when it repeats the
				// current value. For example, assigning null to a fresh result still runs the
				// body, sets the key to 0 and raises both events.
				if (((previousValue != value) 
							|| (this._Belrobex_Measurement.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Measurement");
					if ((previousValue != null))
					{
						// The reference is cleared before Remove. If Remove runs the detach
						// callback, that callback sets this property to null again, and the inner
						// call then finds no previous parent and does not call Remove a second
						// time.
						this._Belrobex_Measurement.Entity = null;
						previousValue.Belrobex_Measurement_Results.Remove(this);
					}
					// The reference is set before Add. The attach callback that Add runs assigns
					// this same measurement back, and the inner call then sees previousValue equal
					// to value with the reference already assigned, so it exits without adding
					// again.
					this._Belrobex_Measurement.Entity = value;
					if ((value != null))
					{
						// This writes the field, not Lnk_Belrobex_Measurements, because that
						// setter throws once the reference has a value. Example: a parent with
						// Measurement_Id 12 gives a key of 12. The copy is taken at this moment,
						// so a later change to the parent's id does not reach it here.
						this._Lnk_Belrobex_Measurements = value.Measurement_Id;
						value.Belrobex_Measurement_Results.Add(this);
					}
					else
					{
						// With no parent the key becomes 0 instead of keeping the old parent's id,
						// so the key never names a measurement the reference no longer holds.
						this._Lnk_Belrobex_Measurements = default(long);
					}
					// Changed fires only once both the reference and the key hold their new
					// values.
					this.SendPropertyChanged("Belrobex_Measurement");
				}
			}
		}

		/// <summary>
		/// Carries the name of the property about to change, or an empty name from the
		/// parameterless overload.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging()
		{
			// Nothing is raised when no handler is subscribed.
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

		/// <summary>
		/// The blob set calls this when an item is added. It raises the changing notice for the
		/// set, then assigns this result to the item's Belrobex_Measurement_Result.
		/// </summary>
		private void attach_Belrobex_Measurement_Result_Blob_Properties(Belrobex_Measurement_Result_Blob_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Measurement_Result_Blob_Properties");
			entity.Belrobex_Measurement_Result = this;
		}

		/// <summary>
		/// Called on removal: the same notice, then the item's Belrobex_Measurement_Result is set
		/// to null.
		/// </summary>
		private void detach_Belrobex_Measurement_Result_Blob_Properties(Belrobex_Measurement_Result_Blob_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Measurement_Result_Blob_Properties");
			entity.Belrobex_Measurement_Result = null;
		}

		/// <summary>
		/// The bool, integer and string callbacks below follow the same pattern as the blob pair,
		/// each naming its own set in the notice.
		/// </summary>
		private void attach_Belrobex_Measurement_Result_Bool_Properties(Belrobex_Measurement_Result_Bool_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Measurement_Result_Bool_Properties");
			entity.Belrobex_Measurement_Result = this;
		}

		private void detach_Belrobex_Measurement_Result_Bool_Properties(Belrobex_Measurement_Result_Bool_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Measurement_Result_Bool_Properties");
			entity.Belrobex_Measurement_Result = null;
		}

		private void attach_Belrobex_Measurement_Result_Integer_Properties(Belrobex_Measurement_Result_Integer_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Measurement_Result_Integer_Properties");
			entity.Belrobex_Measurement_Result = this;
		}

		private void detach_Belrobex_Measurement_Result_Integer_Properties(Belrobex_Measurement_Result_Integer_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Measurement_Result_Integer_Properties");
			entity.Belrobex_Measurement_Result = null;
		}

		private void attach_Belrobex_Measurement_Result_String_Properties(Belrobex_Measurement_Result_String_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Measurement_Result_String_Properties");
			entity.Belrobex_Measurement_Result = this;
		}

		private void detach_Belrobex_Measurement_Result_String_Properties(Belrobex_Measurement_Result_String_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Measurement_Result_String_Properties");
			entity.Belrobex_Measurement_Result = null;
		}
	}

	/// <summary>
	/// Maps one row of belrobex_measurement_string_properties: a named text value belonging to one
	/// measurement.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_measurement_string_properties")]
	public class Belrobex_Measurement_String_Property : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// The same shared change notice with an empty name as in the result class.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);


		/// <summary>
		/// Database-generated key, read back after insert through AutoSync.OnInsert. A new instance
		/// holds 0 until then.
		/// </summary>
		private long _Prop_String_Id;


		/// <summary>
		/// Maps to VARCHAR(50) NOT NULL. The setter passes any string through to the field, null
		/// included, so length and null are left to the database.
		/// </summary>
		private string _Prop_String_Descr;


		/// <summary>
		/// Maps to VARCHAR(100) NOT NULL and is handled by its setter in the same way as
		/// Prop_String_Descr.
		/// </summary>
		private string _Prop_String_Value;


		private long _Lnk_Belrobex_Measurements;


		private EntityRef<Belrobex_Measurement> _Belrobex_Measurement;

		public Belrobex_Measurement_String_Property()
		{
			// With no loaded or assigned value, the first assignment to Belrobex_Measurement always
			// runs.
			this._Belrobex_Measurement = default(EntityRef<Belrobex_Measurement>);
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_String_Id", AutoSync=AutoSync.OnInsert, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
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

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_String_Descr", DbType="VARCHAR(50) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string Prop_String_Descr
		{
			get
			{
				return this._Prop_String_Descr;
			}
			set
			{
				// String != compares contents, so assigning an equal string held in a separate
				// object raises no events.
				if ((this._Prop_String_Descr != value))
				{
					this.SendPropertyChanging("Prop_String_Descr");
					this._Prop_String_Descr = value;
					this.SendPropertyChanged("Prop_String_Descr");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_String_Value", DbType="VARCHAR(100) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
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

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Lnk_Belrobex_Measurements", DbType="BIGINT(20) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never, Name="lnk_Belrobex_Measurements")]
		public long Lnk_Belrobex_Measurements
		{
			get
			{
				return this._Lnk_Belrobex_Measurements;
			}
			set
			{
				if ((this._Lnk_Belrobex_Measurements != value))
				{
					// After the reference is loaded or assigned, the key may change only through
					// Belrobex_Measurement, which keeps the two in step.
					if (this._Belrobex_Measurement.HasLoadedOrAssignedValue)
					{
						throw new Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Measurements");
					this._Lnk_Belrobex_Measurements = value;
					this.SendPropertyChanged("Lnk_Belrobex_Measurements");
				}
			}
		}

		/// <summary>
		/// Works like the result class's reference, except that it removes itself from and adds
		/// itself to the parent's Belrobex_Measurement_String_Properties set.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Measurement_Belrobex_Measurement_String_Property", Storage="_Belrobex_Measurement", ThisKey="Lnk_Belrobex_Measurements", OtherKey="Measurement_Id", IsForeignKey=true)]
		public Belrobex_Measurement Belrobex_Measurement
		{
			get
			{
				return this._Belrobex_Measurement.Entity;
			}
			set
			{
				// The old parent is captured first so this property can be taken out of its set
				// before the new link is made.
				Belrobex_Measurement previousValue = this._Belrobex_Measurement.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Measurement.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Measurement");
					if ((previousValue != null))
					{
						this._Belrobex_Measurement.Entity = null;
						// The reference is already null here, so the detach callback's inner
						// assignment of null finds no previous parent and makes no second Remove.
						previousValue.Belrobex_Measurement_String_Properties.Remove(this);
					}
					// The reference is assigned before Add so the attach callback's inner
					// assignment finds the same value already in place and stops.
					this._Belrobex_Measurement.Entity = value;
					if ((value != null))
					{
						// Example: moving from a parent with id 3 to one with id 8 first removes
						// this property from parent 3's set, then sets the key to 8 and adds it to
						// parent 8's set.
						this._Lnk_Belrobex_Measurements = value.Measurement_Id;
						value.Belrobex_Measurement_String_Properties.Add(this);
					}
					else
					{
						// The key becomes 0 to match the null reference.
						this._Lnk_Belrobex_Measurements = default(long);
					}
					this.SendPropertyChanged("Belrobex_Measurement");
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the shared empty-named notice, which reports a change without naming a property.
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

	/// <summary>
	/// Maps one row of belrobex_measurements. It is the parent of typed properties, linked elements and
	/// results, and each child holds Measurement_Id as its foreign key.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_measurements")]
	public class Belrobex_Measurement : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);


		/// <summary>
		/// Database-generated key. Children copy it into their Lnk_Belrobex_Measurements when they
		/// are linked, so they store whatever value it has at that moment.
		/// </summary>
		private long _Measurement_Id;


		/// <summary>
		/// LONGTEXT NOT NULL. Changes to it take no part in the update concurrency check.
		/// </summary>
		private string _Measurement_Type;


		private string _Measurement_Name;


		/// <summary>
		/// This field and the four sets below are created in the constructor and never reassigned
		/// afterwards.
		/// </summary>
		private EntitySet<Belrobex_Measurement_Bool_Property> _Belrobex_Measurement_Bool_Properties;


		private EntitySet<Belrobex_Measurement_Integer_Property> _Belrobex_Measurement_Integer_Properties;


		private EntitySet<Belrobex_Measurement_Linked_Element> _Belrobex_Measurement_Linked_Elements;


		private EntitySet<Belrobex_Measurement_Result> _Belrobex_Measurement_Results;


		private EntitySet<Belrobex_Measurement_String_Property> _Belrobex_Measurement_String_Properties;

		public Belrobex_Measurement()
		{
			// Each set's callbacks set or clear the child's Belrobex_Measurement, so adding a child to
			// the set also links it.
			this._Belrobex_Measurement_Bool_Properties = new EntitySet<Belrobex_Measurement_Bool_Property>(new Action<Belrobex_Measurement_Bool_Property>(this.attach_Belrobex_Measurement_Bool_Properties), new Action<Belrobex_Measurement_Bool_Property>(this.detach_Belrobex_Measurement_Bool_Properties));
			this._Belrobex_Measurement_Integer_Properties = new EntitySet<Belrobex_Measurement_Integer_Property>(new Action<Belrobex_Measurement_Integer_Property>(this.attach_Belrobex_Measurement_Integer_Properties), new Action<Belrobex_Measurement_Integer_Property>(this.detach_Belrobex_Measurement_Integer_Properties));
			this._Belrobex_Measurement_Linked_Elements = new EntitySet<Belrobex_Measurement_Linked_Element>(new Action<Belrobex_Measurement_Linked_Element>(this.attach_Belrobex_Measurement_Linked_Elements), new Action<Belrobex_Measurement_Linked_Element>(this.detach_Belrobex_Measurement_Linked_Elements));
			this._Belrobex_Measurement_Results = new EntitySet<Belrobex_Measurement_Result>(new Action<Belrobex_Measurement_Result>(this.attach_Belrobex_Measurement_Results), new Action<Belrobex_Measurement_Result>(this.detach_Belrobex_Measurement_Results));
			this._Belrobex_Measurement_String_Properties = new EntitySet<Belrobex_Measurement_String_Property>(new Action<Belrobex_Measurement_String_Property>(this.attach_Belrobex_Measurement_String_Properties), new Action<Belrobex_Measurement_String_Property>(this.detach_Belrobex_Measurement_String_Properties));
		}

		/// <summary>
		/// This setter raises events but does not touch any child's key. Children copy
		/// Measurement_Id only when their Belrobex_Measurement is assigned.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Measurement_Id", AutoSync=AutoSync.OnInsert, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public long Measurement_Id
		{
			get
			{
				return this._Measurement_Id;
			}
			set
			{
				if ((this._Measurement_Id != value))
				{
					this.SendPropertyChanging("Measurement_Id");
					this._Measurement_Id = value;
					this.SendPropertyChanged("Measurement_Id");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Measurement_Type", DbType="LONGTEXT NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string Measurement_Type
		{
			get
			{
				return this._Measurement_Type;
			}
			set
			{
				if ((this._Measurement_Type != value))
				{
					this.SendPropertyChanging("Measurement_Type");
					this._Measurement_Type = value;
					this.SendPropertyChanged("Measurement_Type");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Measurement_Name", DbType="LONGTEXT NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string Measurement_Name
		{
			get
			{
				return this._Measurement_Name;
			}
			set
			{
				if ((this._Measurement_Name != value))
				{
					this.SendPropertyChanging("Measurement_Name");
					this._Measurement_Name = value;
					this.SendPropertyChanged("Measurement_Name");
				}
			}
		}

		/// <summary>
		/// Children match on their Lnk_Belrobex_Measurements. The mapping records CASCADE for the
		/// bool, integer and string property sets, and NO ACTION for linked elements and results.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Measurement_Belrobex_Measurement_Bool_Property", Storage="_Belrobex_Measurement_Bool_Properties", ThisKey="Measurement_Id", OtherKey="Lnk_Belrobex_Measurements", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Measurement_Bool_Property> Belrobex_Measurement_Bool_Properties
		{
			get
			{
				return this._Belrobex_Measurement_Bool_Properties;
			}
			set
			{
				// Assign keeps the set object, so items it adds or removes still pass through the
				// attach and detach methods below.
				this._Belrobex_Measurement_Bool_Properties.Assign(value);
			}
		}

		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Measurement_Belrobex_Measurement_Integer_Property", Storage="_Belrobex_Measurement_Integer_Properties", ThisKey="Measurement_Id", OtherKey="Lnk_Belrobex_Measurements", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Measurement_Integer_Property> Belrobex_Measurement_Integer_Properties
		{
			get
			{
				return this._Belrobex_Measurement_Integer_Properties;
			}
			set
			{
				this._Belrobex_Measurement_Integer_Properties.Assign(value);
			}
		}

		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Measurement_Belrobex_Measurement_Linked_Element", Storage="_Belrobex_Measurement_Linked_Elements", ThisKey="Measurement_Id", OtherKey="Lnk_Belrobex_Measurements", DeleteRule="NO ACTION")]
		public EntitySet<Belrobex_Measurement_Linked_Element> Belrobex_Measurement_Linked_Elements
		{
			get
			{
				return this._Belrobex_Measurement_Linked_Elements;
			}
			set
			{
				this._Belrobex_Measurement_Linked_Elements.Assign(value);
			}
		}

		/// <summary>
		/// A result added to this set runs attach_Belrobex_Measurement_Results, which calls the
		/// Belrobex_Measurement setter of the result class shown above.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Measurement_Belrobex_Measurement_Result", Storage="_Belrobex_Measurement_Results", ThisKey="Measurement_Id", OtherKey="Lnk_Belrobex_Measurements", DeleteRule="NO ACTION")]
		public EntitySet<Belrobex_Measurement_Result> Belrobex_Measurement_Results
		{
			get
			{
				return this._Belrobex_Measurement_Results;
			}
			set
			{
				// The set instance and its callbacks stay the same; only the set's contents are
				// replaced.
				this._Belrobex_Measurement_Results.Assign(value);
			}
		}

		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Measurement_Belrobex_Measurement_String_Property", Storage="_Belrobex_Measurement_String_Properties", ThisKey="Measurement_Id", OtherKey="Lnk_Belrobex_Measurements", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Measurement_String_Property> Belrobex_Measurement_String_Properties
		{
			get
			{
				return this._Belrobex_Measurement_String_Properties;
			}
			set
			{
				this._Belrobex_Measurement_String_Properties.Assign(value);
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

		/// <summary>
		/// Called when a bool property joins the set. It raises the changing notice for the set,
		/// then points the child's Belrobex_Measurement at this measurement.
		/// </summary>
		private void attach_Belrobex_Measurement_Bool_Properties(Belrobex_Measurement_Bool_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Measurement_Bool_Properties");
			entity.Belrobex_Measurement = this;
		}

		/// <summary>
		/// Called on removal. It raises the same notice and sets the child's Belrobex_Measurement
		/// to null.
		/// </summary>
		private void detach_Belrobex_Measurement_Bool_Properties(Belrobex_Measurement_Bool_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Measurement_Bool_Properties");
			entity.Belrobex_Measurement = null;
		}

		private void attach_Belrobex_Measurement_Integer_Properties(Belrobex_Measurement_Integer_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Measurement_Integer_Properties");
			entity.Belrobex_Measurement = this;
		}

		private void detach_Belrobex_Measurement_Integer_Properties(Belrobex_Measurement_Integer_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Measurement_Integer_Properties");
			entity.Belrobex_Measurement = null;
		}

		/// <summary>
		/// Linked elements use the same pair of callbacks, naming their own set in the notice.
		/// </summary>
		private void attach_Belrobex_Measurement_Linked_Elements(Belrobex_Measurement_Linked_Element entity)
		{
			this.SendPropertyChanging("Belrobex_Measurement_Linked_Elements");
			entity.Belrobex_Measurement = this;
		}

		private void detach_Belrobex_Measurement_Linked_Elements(Belrobex_Measurement_Linked_Element entity)
		{
			this.SendPropertyChanging("Belrobex_Measurement_Linked_Elements");
			entity.Belrobex_Measurement = null;
		}

		/// <summary>
		/// The result's setter copies this Measurement_Id into the result's key field. Example:
		/// with Measurement_Id 12 the result's Lnk_Belrobex_Measurements becomes 12.
		/// </summary>
		private void attach_Belrobex_Measurement_Results(Belrobex_Measurement_Result entity)
		{
			this.SendPropertyChanging("Belrobex_Measurement_Results");
			entity.Belrobex_Measurement = this;
		}

		/// <summary>
		/// Through the result's setter, this takes the result out of this set's link, sets its
		/// reference to null and resets its key to 0.
		/// </summary>
		private void detach_Belrobex_Measurement_Results(Belrobex_Measurement_Result entity)
		{
			this.SendPropertyChanging("Belrobex_Measurement_Results");
			entity.Belrobex_Measurement = null;
		}

		/// <summary>
		/// The text property's setter then writes this Measurement_Id into its key and adds it to
		/// this set. Because its reference is already this measurement at that point, the nested
		/// attach stops at once.
		/// </summary>
		private void attach_Belrobex_Measurement_String_Properties(Belrobex_Measurement_String_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Measurement_String_Properties");
			entity.Belrobex_Measurement = this;
		}

		/// <summary>
		/// The text property's setter clears its reference before removing it, then resets its key
		/// to 0.
		/// </summary>
		private void detach_Belrobex_Measurement_String_Properties(Belrobex_Measurement_String_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Measurement_String_Properties");
			entity.Belrobex_Measurement = null;
		}
	}
}
