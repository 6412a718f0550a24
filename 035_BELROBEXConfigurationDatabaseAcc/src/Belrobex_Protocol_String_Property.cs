/*
 * Maps one text property row of a protocol: a description, a value, a list sequence number and a
 * required link to one protocol. As in the container class, the int key and the Belrobex_Protocol
 * reference are kept in step by the navigation setter. That setter also moves this row between the
 * old and new protocol's string property collections. Every scalar change is bracketed by
 * PropertyChanging and PropertyChanged and skipped when the value is unchanged.
 */
#region Using Directives

using System.ComponentModel;
using System;
using System.Collections.Generic;
using Devart.Data.Linq;
using System.Dynamic;
using System.Linq.Expressions;
using System.Xml.Serialization;

#endregion

// ReSharper disable once CheckNamespace
namespace BELROBEX.ConfigurationDatabaseAccess
{
	/// <summary>
	/// Maps one row of belrobex_protocol_string_properties: a described text value that always
	/// belongs to exactly one protocol, because its link column is NOT NULL. The key and
	/// Belrobex_Protocol are kept in step in the same way as in the container class.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_protocol_string_properties")]
	public class Belrobex_Protocol_String_Property : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// A BIGINT primary key, unlike the container's INT, and also generated by the database on
		/// insert.
		/// </summary>
		private long _Prop_String_Id;
		
		/// <summary>
		/// The setter accepts any string, null included. The 50-character limit and NOT NULL come
		/// only from the column definition.
		/// </summary>
		private string _Prop_String_Descr;
		
		private string _Prop_String_Value;
		
		/// <summary>
		/// A plain INT column that nothing in this class orders or validates.
		/// </summary>
		private int _Prop_String_ListSeqNr;
		
		private int _Lnk_Belrobex_Protocols;
		
		private EntityRef<Belrobex_Protocol> _Belrobex_Protocol;

		public Belrobex_Protocol_String_Property()
		{
			this._Belrobex_Protocol = default(EntityRef<Belrobex_Protocol>);
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_String_Id", AutoSync=global::Devart.Data.Linq.Mapping.AutoSync.OnInsert, CanBeNull=false, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true)]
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
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_String_Descr", DbType="VARCHAR(50) NOT NULL", CanBeNull=false, UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public string Prop_String_Descr
		{
			get
			{
				return this._Prop_String_Descr;
			}
			set
			{
				// String inequality compares contents, so assigning an equal but separate string
				// instance raises no events.
				if ((this._Prop_String_Descr != value))
				{
					this.SendPropertyChanging("Prop_String_Descr");
					this._Prop_String_Descr = value;
					this.SendPropertyChanged("Prop_String_Descr");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_String_Value", DbType="VARCHAR(1000) NOT NULL", CanBeNull=false, UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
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
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_String_ListSeqNr", DbType="INT(11) NOT NULL", CanBeNull=false, UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public int Prop_String_ListSeqNr
		{
			get
			{
				return this._Prop_String_ListSeqNr;
			}
			set
			{
				if ((this._Prop_String_ListSeqNr != value))
				{
					this.SendPropertyChanging("Prop_String_ListSeqNr");
					this._Prop_String_ListSeqNr = value;
					this.SendPropertyChanged("Prop_String_ListSeqNr");
				}
			}
		}
		
		/// <summary>
		/// Unlike the container's links, this key is a plain int and has no null state. The setter
		/// still throws once Belrobex_Protocol is loaded or assigned, so relink through that
		/// property.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Protocols", Storage="_Lnk_Belrobex_Protocols", DbType="INT(11) NOT NULL", CanBeNull=false, UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public int Lnk_Belrobex_Protocols
		{
			get
			{
				return this._Lnk_Belrobex_Protocols;
			}
			set
			{
				// The int comparison has no null case, so a fresh row whose key is 0 skips an
				// assignment of 0.
				if ((this._Lnk_Belrobex_Protocols != value))
				{
					if (this._Belrobex_Protocol.HasLoadedOrAssignedValue)
					{
						throw new Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Protocols");
					this._Lnk_Belrobex_Protocols = value;
					this.SendPropertyChanged("Lnk_Belrobex_Protocols");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Protocol_Belrobex_Protocol_String_Property", Storage="_Belrobex_Protocol", ThisKey="Lnk_Belrobex_Protocols", OtherKey="Protocol_Id", IsForeignKey=true)]
		public Belrobex_Protocol Belrobex_Protocol
		{
			get
			{
				return this._Belrobex_Protocol.Entity;
			}
			set
			{
				Belrobex_Protocol previousValue = this._Belrobex_Protocol.Entity;
				// As in the container, an untouched reference lets an assignment of null run the
				// body, leaving the reference assigned and the key at 0.
				if (((previousValue != value) 
							|| (this._Belrobex_Protocol.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Protocol");
					if ((previousValue != null))
					{
						this._Belrobex_Protocol.Entity = null;
						// Removes this row from the old protocol's
						// Belrobex_Protocol_String_Properties, not from its container collection.
						previousValue.Belrobex_Protocol_String_Properties.Remove(this);
					}
					this._Belrobex_Protocol.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Protocols = value.Protocol_Id;
						value.Belrobex_Protocol_String_Properties.Add(this);
					}
					else
					{
						// The key is an int and cannot hold null, so unlinking sets it to 0. The
						// NOT NULL column has no value that means "no protocol".
						this._Lnk_Belrobex_Protocols = default(int);
					}
					this.SendPropertyChanged("Belrobex_Protocol");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Uses the shared empty-name args, as in the container class.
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
}
