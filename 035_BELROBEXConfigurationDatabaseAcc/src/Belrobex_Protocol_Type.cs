/*
 * Maps one row of belrobex_protocol_types to an object with an id, a description and an optional
 * timestamp text, plus four sets of related rows. The constructor builds each set with attach and
 * detach callbacks, so adding a row to a set points that row's back-reference at this type and
 * removing it clears that reference. Scalar setters raise PropertyChanging before a real change
 * and PropertyChanged after it, so listeners get the old value first and the new one second. The
 * bool and integer setting classes hold the foreign key and call back into these sets from their
 * reference setters, so both sides agree whichever side is edited.
 */
using System;
using System.ComponentModel;
using Devart.Data.Linq;
using Devart.Data.Linq.Mapping;

namespace BELROBEX.ConfigurationDatabaseAccess
{
	/// <summary>
	/// A protocol type. It owns its yes/no, whole-number and text settings and its
	/// Belrobex_Protocol rows. Each set is kept in step with the child's back-reference through the
	/// callbacks below.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_protocol_types")]
	public class Belrobex_Protocol_Type : INotifyPropertyChanging, INotifyPropertyChanged
	{

		/// <summary>
		/// Primary key, filled by the database on insert; it stays 0 on an object that has not yet
		/// been inserted.
		/// </summary>
		private int _Protocol_Type_Id;

		private string _Protocol_Type_Description;

		/// <summary>
		/// Nullable text column, so the timestamp is kept as a string of at most 50 characters.
		/// </summary>
		private string _Protocol_Type_TimeStamp;

		/// <summary>
		/// Each set is created once in the constructor and never replaced, because the callbacks
		/// bound there keep each child's back-reference in step.
		/// </summary>
		private EntitySet<Belrobex_Protocol_Type_Bool_Property> _Belrobex_Protocol_Type_Bool_Properties;

		private EntitySet<Belrobex_Protocol_Type_Integer_Property> _Belrobex_Protocol_Type_Integer_Properties;

		private EntitySet<Belrobex_Protocol_Type_String_Property> _Belrobex_Protocol_Type_String_Properties;

		private EntitySet<Belrobex_Protocol> _Belrobex_Protocols;

		public Belrobex_Protocol_Type()
		{
			// Each set gets two callbacks bound to this instance: the first runs when a row is
			// added and the second when it is removed. Example: with Protocol_Type_Id 7, adding a
			// bool setting runs the attach callback, which assigns this object to the setting's
			// reference, and that setter copies 7 into the setting's link key.
			this._Belrobex_Protocol_Type_Bool_Properties = new EntitySet<Belrobex_Protocol_Type_Bool_Property>(new Action<Belrobex_Protocol_Type_Bool_Property>(this.attach_Belrobex_Protocol_Type_Bool_Properties), new Action<Belrobex_Protocol_Type_Bool_Property>(this.detach_Belrobex_Protocol_Type_Bool_Properties));
			this._Belrobex_Protocol_Type_Integer_Properties = new EntitySet<Belrobex_Protocol_Type_Integer_Property>(new Action<Belrobex_Protocol_Type_Integer_Property>(this.attach_Belrobex_Protocol_Type_Integer_Properties), new Action<Belrobex_Protocol_Type_Integer_Property>(this.detach_Belrobex_Protocol_Type_Integer_Properties));
			this._Belrobex_Protocol_Type_String_Properties = new EntitySet<Belrobex_Protocol_Type_String_Property>(new Action<Belrobex_Protocol_Type_String_Property>(this.attach_Belrobex_Protocol_Type_String_Properties), new Action<Belrobex_Protocol_Type_String_Property>(this.detach_Belrobex_Protocol_Type_String_Properties));
			this._Belrobex_Protocols = new EntitySet<Belrobex_Protocol>(new Action<Belrobex_Protocol>(this.attach_Belrobex_Protocols), new Action<Belrobex_Protocol>(this.detach_Belrobex_Protocols));
		}

		/// <summary>
		/// Declared database-generated with AutoSync.OnInsert, so the value assigned on insert is
		/// read back into this property.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Protocol_Type_Id", AutoSync=global::Devart.Data.Linq.Mapping.AutoSync.OnInsert, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int Protocol_Type_Id
		{
			get
			{
				return this._Protocol_Type_Id;
			}
			set
			{
				// The equality test keeps unchanged assignments silent, so re-assigning the same
				// id raises no events.
				if ((this._Protocol_Type_Id != value))
				{
					this.SendPropertyChanging("Protocol_Type_Id");
					this._Protocol_Type_Id = value;
					this.SendPropertyChanged("Protocol_Type_Id");
				}
			}
		}

		/// <summary>
		/// UpdateCheck.Never keeps this column out of the optimistic concurrency check on update,
		/// so a concurrent edit of the description does not make a save fail.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Protocol_Type_Description", DbType="VARCHAR(50) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string Protocol_Type_Description
		{
			get
			{
				return this._Protocol_Type_Description;
			}
			set
			{
				if ((this._Protocol_Type_Description != value))
				{
					this.SendPropertyChanging("Protocol_Type_Description");
					this._Protocol_Type_Description = value;
					this.SendPropertyChanged("Protocol_Type_Description");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Protocol_Type_TimeStamp", DbType="VARCHAR(50) NULL", UpdateCheck=UpdateCheck.Never)]
		public string Protocol_Type_TimeStamp
		{
			get
			{
				return this._Protocol_Type_TimeStamp;
			}
			set
			{
				if ((this._Protocol_Type_TimeStamp != value))
				{
					this.SendPropertyChanging("Protocol_Type_TimeStamp");
					this._Protocol_Type_TimeStamp = value;
					this.SendPropertyChanged("Protocol_Type_TimeStamp");
				}
			}
		}

		/// <summary>
		/// ThisKey and OtherKey pair Protocol_Type_Id with each bool setting's
		/// Lnk_Belrobex_Protocol_Types; CASCADE declares that deleting the type deletes its
		/// settings in the database.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Storage="_Belrobex_Protocol_Type_Bool_Properties", Name="Belrobex_Protocol_Type_Belrobex_Protocol_Type_Bool_Property", ThisKey="Protocol_Type_Id", OtherKey="Lnk_Belrobex_Protocol_Types", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Protocol_Type_Bool_Property> Belrobex_Protocol_Type_Bool_Properties
		{
			get
			{
				return this._Belrobex_Protocol_Type_Bool_Properties;
			}
			// Assign loads the given rows into the existing set instead of swapping the field, so
			// the constructor's callbacks keep firing for the new contents.
			set
			{
				this._Belrobex_Protocol_Type_Bool_Properties.Assign(value);
			}
		}

		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Storage="_Belrobex_Protocol_Type_Integer_Properties", Name="Belrobex_Protocol_Type_Belrobex_Protocol_Type_Integer_Property", ThisKey="Protocol_Type_Id", OtherKey="Lnk_Belrobex_Protocol_Types", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Protocol_Type_Integer_Property> Belrobex_Protocol_Type_Integer_Properties
		{
			get
			{
				return this._Belrobex_Protocol_Type_Integer_Properties;
			}
			set
			{
				this._Belrobex_Protocol_Type_Integer_Properties.Assign(value);
			}
		}

		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Storage="_Belrobex_Protocol_Type_String_Properties", Name="Belrobex_Protocol_Type_Belrobex_Protocol_Type_String_Property", ThisKey="Protocol_Type_Id", OtherKey="Lnk_Belrobex_Protocol_Types", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Protocol_Type_String_Property> Belrobex_Protocol_Type_String_Properties
		{
			get
			{
				return this._Belrobex_Protocol_Type_String_Properties;
			}
			set
			{
				this._Belrobex_Protocol_Type_String_Properties.Assign(value);
			}
		}

		/// <summary>
		/// Belrobex_Protocol rows link here through a column also named
		/// Lnk_Belrobex_Protocol_Types. Deletes cascade the same way as for the settings.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Storage="_Belrobex_Protocols", Name="Belrobex_Protocol_Type_Belrobex_Protocol", ThisKey="Protocol_Type_Id", OtherKey="Lnk_Belrobex_Protocol_Types", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Protocol> Belrobex_Protocols
		{
			get
			{
				return this._Belrobex_Protocols;
			}
			set
			{
				this._Belrobex_Protocols.Assign(value);
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Reuses the one shared args object with an empty property name, so no new object is made
		/// per call.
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
		/// Runs when a setting is added. The changing notice goes out before the setting's
		/// reference is pointed here. That setter copies this Protocol_Type_Id into the setting's
		/// key and then calls Add on this set. Any attach that re-enters from that call finds the
		/// reference already pointing here, so the setter stops.
		/// </summary>
		private void attach_Belrobex_Protocol_Type_Bool_Properties(Belrobex_Protocol_Type_Bool_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Protocol_Type_Bool_Properties");
			entity.Belrobex_Protocol_Type = this;
		}
		
		/// <summary>
		/// Runs when a setting leaves the set. Setting its reference to null makes the setting's
		/// own setter reset its key to 0.
		/// </summary>
		private void detach_Belrobex_Protocol_Type_Bool_Properties(Belrobex_Protocol_Type_Bool_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Protocol_Type_Bool_Properties");
			entity.Belrobex_Protocol_Type = null;
		}
		
		private void attach_Belrobex_Protocol_Type_Integer_Properties(Belrobex_Protocol_Type_Integer_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Protocol_Type_Integer_Properties");
			entity.Belrobex_Protocol_Type = this;
		}
		
		private void detach_Belrobex_Protocol_Type_Integer_Properties(Belrobex_Protocol_Type_Integer_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Protocol_Type_Integer_Properties");
			entity.Belrobex_Protocol_Type = null;
		}
		
		private void attach_Belrobex_Protocol_Type_String_Properties(Belrobex_Protocol_Type_String_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Protocol_Type_String_Properties");
			entity.Belrobex_Protocol_Type = this;
		}
		
		private void detach_Belrobex_Protocol_Type_String_Properties(Belrobex_Protocol_Type_String_Property entity)
		{
			this.SendPropertyChanging("Belrobex_Protocol_Type_String_Properties");
			entity.Belrobex_Protocol_Type = null;
		}
		
		/// <summary>
		/// This follows the same attach pattern as the setting sets, applied to Belrobex_Protocol.
		/// </summary>
		private void attach_Belrobex_Protocols(Belrobex_Protocol entity)
		{
			this.SendPropertyChanging("Belrobex_Protocols");
			entity.Belrobex_Protocol_Type = this;
		}
		
		private void detach_Belrobex_Protocols(Belrobex_Protocol entity)
		{
			this.SendPropertyChanging("Belrobex_Protocols");
			entity.Belrobex_Protocol_Type = null;
		}
		
		/// <summary>
		/// Static, so all instances of this class share one args object carrying String.Empty as
		/// the property name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
	}
}
