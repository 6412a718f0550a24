/*
 * Maps one row of belrobex_lt_networkelements_services, which joins a Belrobex_Networkelement to a
 * Belrobex_Service through two integer foreign keys. It is also the parent of three child
 * collections holding bool, integer and string property rows. The two parent associations follow
 * the same pattern as the other link rows: each setter syncs the raw key and moves this row
 * between the parents' Belrobex_Lt_Networkelements_Services collections, and the raw key setters
 * throw once a reference has a value. The three child sets are EntitySets whose add and remove
 * callbacks set or clear each child's back-reference, so adding a child here also points that
 * child at this row.
 */
namespace BELROBEX.ConfigurationDatabaseAccess
{
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Data.Common;
	using System.Linq.Expressions;
	using Devart.Data.Linq;
	using Devart.Data.Linq.Mapping;
	using System.Collections.Generic;
	
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_lt_networkelements_services")]
	public class Belrobex_Lt_Networkelements_Service : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Key that the child rows link to; it is database-assigned, so it stays 0 until this row
		/// is inserted and AutoSync.OnInsert copies the value back.
		/// </summary>
		private int _Belrobex_LT4_Id;
		
		private int _Lnk_Belrobex_NetworkElements;
		
		private int _Lnk_Belrobex_Services;
		
		private EntityRef<Belrobex_Networkelement> _Belrobex_Networkelement;
		
		private EntityRef<Belrobex_Service> _Belrobex_Service;
		
		/// <summary>
		/// Holds the bool property rows whose Lnk_Belrobex_Lt_Networkelements_Services equals
		/// Belrobex_LT4_Id; the field is created once in the constructor and never reassigned in
		/// this class.
		/// </summary>
		private EntitySet<Belrobex_Lt_Networkelements_Services_Bool_Property> _Belrobex_Lt_Networkelements_Services_Bool_Properties;
		
		private EntitySet<Belrobex_Lt_Networkelements_Services_Integer_Property> _Belrobex_Lt_Networkelements_Services_Integer_Properties;
		
		private EntitySet<Belrobex_Lt_Networkelements_Services_String_Property> _Belrobex_Lt_Networkelements_Services_String_Properties;
		
		public Belrobex_Lt_Networkelements_Service()
		{
			this._Belrobex_Networkelement = default(EntityRef<Belrobex_Networkelement>);
			this._Belrobex_Service = default(EntityRef<Belrobex_Service>);
			// Each set is built with this row's attach and detach methods, which the set calls as
			// children are added and removed. Because the sets exist from construction, the
			// getters below never return null.
			this._Belrobex_Lt_Networkelements_Services_Bool_Properties = new EntitySet<Belrobex_Lt_Networkelements_Services_Bool_Property>(new Action<Belrobex_Lt_Networkelements_Services_Bool_Property>(this.attach_Belrobex_Lt_Networkelements_Services_Bool_Properties), new Action<Belrobex_Lt_Networkelements_Services_Bool_Property>(this.detach_Belrobex_Lt_Networkelements_Services_Bool_Properties));
			this._Belrobex_Lt_Networkelements_Services_Integer_Properties = new EntitySet<Belrobex_Lt_Networkelements_Services_Integer_Property>(new Action<Belrobex_Lt_Networkelements_Services_Integer_Property>(this.attach_Belrobex_Lt_Networkelements_Services_Integer_Properties), new Action<Belrobex_Lt_Networkelements_Services_Integer_Property>(this.detach_Belrobex_Lt_Networkelements_Services_Integer_Properties));
			this._Belrobex_Lt_Networkelements_Services_String_Properties = new EntitySet<Belrobex_Lt_Networkelements_Services_String_Property>(new Action<Belrobex_Lt_Networkelements_Services_String_Property>(this.attach_Belrobex_Lt_Networkelements_Services_String_Properties), new Action<Belrobex_Lt_Networkelements_Services_String_Property>(this.detach_Belrobex_Lt_Networkelements_Services_String_Properties));
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="Belrobex_LT4_id", Storage="_Belrobex_LT4_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true)]
		public int Belrobex_LT4_Id
		{
			get
			{
				return this._Belrobex_LT4_Id;
			}
			set
			{
				if ((this._Belrobex_LT4_Id != value))
				{
					this.SendPropertyChanging("Belrobex_LT4_Id");
					this._Belrobex_LT4_Id = value;
					this.SendPropertyChanged("Belrobex_LT4_Id");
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
					// Same guard as the other link tables: a loaded or assigned network element
					// reference locks this key.
					if (this._Belrobex_Networkelement.HasLoadedOrAssignedValue)
					{
						throw new ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_NetworkElements");
					this._Lnk_Belrobex_NetworkElements = value;
					this.SendPropertyChanged("Lnk_Belrobex_NetworkElements");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Services", Storage="_Lnk_Belrobex_Services", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Lnk_Belrobex_Services
		{
			get
			{
				return this._Lnk_Belrobex_Services;
			}
			set
			{
				if ((this._Lnk_Belrobex_Services != value))
				{
					// Throws before any event fires, so listeners are not notified of a refused
					// write.
					if (this._Belrobex_Service.HasLoadedOrAssignedValue)
					{
						throw new ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Services");
					this._Lnk_Belrobex_Services = value;
					this.SendPropertyChanged("Lnk_Belrobex_Services");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Lt_Networkelements_Service", Storage="_Belrobex_Networkelement", ThisKey="Lnk_Belrobex_NetworkElements", OtherKey="NetworkElement_Id", IsForeignKey=true)]
		public Belrobex_Networkelement Belrobex_Networkelement
		{
			get
			{
				return this._Belrobex_Networkelement.Entity;
			}
			set
			{
				Belrobex_Networkelement previousValue = this._Belrobex_Networkelement.Entity;
				// An explicit null on a never-touched reference still runs this block, which
				// records the reference as assigned with key 0.
				if (((previousValue != value) 
							|| (this._Belrobex_Networkelement.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Networkelement");
					if ((previousValue != null))
					{
						// Nulling before Remove means a detach callback on the old element that
						// sets this property to null meets an assigned, already-null reference and
						// returns at once.
						this._Belrobex_Networkelement.Entity = null;
						previousValue.Belrobex_Lt_Networkelements_Services.Remove(this);
					}
					this._Belrobex_Networkelement.Entity = value;
					if ((value != null))
					{
						// For a network element with NetworkElement_Id 15,
						// Lnk_Belrobex_NetworkElements becomes 15 before the row joins that
						// element's collection.
						this._Lnk_Belrobex_NetworkElements = value.NetworkElement_Id;
						value.Belrobex_Lt_Networkelements_Services.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_NetworkElements = default(int);
					}
					this.SendPropertyChanged("Belrobex_Networkelement");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Service_Belrobex_Lt_Networkelements_Service", Storage="_Belrobex_Service", ThisKey="Lnk_Belrobex_Services", OtherKey="Service_Id", IsForeignKey=true)]
		public Belrobex_Service Belrobex_Service
		{
			get
			{
				return this._Belrobex_Service.Entity;
			}
			set
			{
				Belrobex_Service previousValue = this._Belrobex_Service.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Service.HasLoadedOrAssignedValue == false)))
				{
					// Unlike the raw key setter, this setter never throws. It changes the key
					// through the field and reports the change only under the name
					// Belrobex_Service.
					this.SendPropertyChanging("Belrobex_Service");
					if ((previousValue != null))
					{
						this._Belrobex_Service.Entity = null;
						previousValue.Belrobex_Lt_Networkelements_Services.Remove(this);
					}
					this._Belrobex_Service.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Services = value.Service_Id;
						value.Belrobex_Lt_Networkelements_Services.Add(this);
					}
					else
					{
						// A null service leaves Lnk_Belrobex_Services at 0.
						this._Lnk_Belrobex_Services = default(int);
					}
					this.SendPropertyChanged("Belrobex_Service");
				}
			}
		}
		
		/// <summary>
		/// Mapped with a cascading delete rule toward the bool property rows, which point at
		/// Belrobex_LT4_Id through their link column.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Lt_Networkelements_Service_Belrobex_Lt_Networkelements_Services_Bool_Property", Storage="_Belrobex_Lt_Networkelements_Services_Bool_Properties", ThisKey="Belrobex_LT4_Id", OtherKey="Lnk_Belrobex_Lt_Networkelements_Services", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Lt_Networkelements_Services_Bool_Property> Belrobex_Lt_Networkelements_Services_Bool_Properties
		{
			get
			{
				return this._Belrobex_Lt_Networkelements_Services_Bool_Properties;
			}
			set
			{
				// Assign fills the existing set from the given items rather than replacing the set
				// object, so the attach and detach callbacks wired in the constructor keep
				// running.
				this._Belrobex_Lt_Networkelements_Services_Bool_Properties.Assign(value);
			}
		}
		
		/// <summary>
		/// Same pairing of Belrobex_LT4_Id with the child link column, and the same cascade rule as
		/// the bool set, here for integer property rows.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Lt_Networkelements_Service_Belrobex_Lt_Networkelements_Services_Integer_Property", Storage="_Belrobex_Lt_Networkelements_Services_Integer_Properties", ThisKey="Belrobex_LT4_Id", OtherKey="Lnk_Belrobex_Lt_Networkelements_Services", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Lt_Networkelements_Services_Integer_Property> Belrobex_Lt_Networkelements_Services_Integer_Properties
		{
			get
			{
				return this._Belrobex_Lt_Networkelements_Services_Integer_Properties;
			}
			set
			{
				this._Belrobex_Lt_Networkelements_Services_Integer_Properties.Assign(value);
			}
		}
		
		/// <summary>
		/// String property rows, linked and cascaded the same way.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Lt_Networkelements_Service_Belrobex_Lt_Networkelements_Services_String_Property", Storage="_Belrobex_Lt_Networkelements_Services_String_Properties", ThisKey="Belrobex_LT4_Id", OtherKey="Lnk_Belrobex_Lt_Networkelements_Services", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Lt_Networkelements_Services_String_Property> Belrobex_Lt_Networkelements_Services_String_Properties
		{
			get
			{
				return this._Belrobex_Lt_Networkelements_Services_String_Properties;
			}
			set
			{
				this._Belrobex_Lt_Networkelements_Services_String_Properties.Assign(value);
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
		
		/// <summary>
		/// Called before each property write and by the attach and detach callbacks; the name tells
		/// listeners which member is about to change.
		/// </summary>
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
		/// Called by the bool set when a child is added: raises PropertyChanging under the
		/// collection's name, then points the child's back-reference at this row. No
		/// PropertyChanged is raised for the collection.
		/// </summary>
		private void attach_Belrobex_Lt_Networkelements_Services_Bool_Properties(Belrobex_Lt_Networkelements_Services_Bool_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Lt_Networkelements_Services_Bool_Properties");
			entity.Belrobex_Lt_Networkelements_Service = this;
		}
		
		/// <summary>
		/// Mirror of the attach method, called when a child leaves the bool set; the child's
		/// back-reference to this row is cleared.
		/// </summary>
		private void detach_Belrobex_Lt_Networkelements_Services_Bool_Properties(Belrobex_Lt_Networkelements_Services_Bool_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Lt_Networkelements_Services_Bool_Properties");
			entity.Belrobex_Lt_Networkelements_Service = null;
		}
		
		/// <summary>
		/// The integer and string pairs below behave exactly like the bool pair, each raising
		/// PropertyChanging under its own collection's name.
		/// </summary>
		private void attach_Belrobex_Lt_Networkelements_Services_Integer_Properties(Belrobex_Lt_Networkelements_Services_Integer_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Lt_Networkelements_Services_Integer_Properties");
			entity.Belrobex_Lt_Networkelements_Service = this;
		}
		
		private void detach_Belrobex_Lt_Networkelements_Services_Integer_Properties(Belrobex_Lt_Networkelements_Services_Integer_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Lt_Networkelements_Services_Integer_Properties");
			entity.Belrobex_Lt_Networkelements_Service = null;
		}
		
		private void attach_Belrobex_Lt_Networkelements_Services_String_Properties(Belrobex_Lt_Networkelements_Services_String_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Lt_Networkelements_Services_String_Properties");
			entity.Belrobex_Lt_Networkelements_Service = this;
		}
		
		private void detach_Belrobex_Lt_Networkelements_Services_String_Properties(Belrobex_Lt_Networkelements_Services_String_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Lt_Networkelements_Services_String_Properties");
			entity.Belrobex_Lt_Networkelements_Service = null;
		}
		
		/// <summary>
		/// Shared empty-name args used by the parameterless SendPropertyChanging.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
	}
}
