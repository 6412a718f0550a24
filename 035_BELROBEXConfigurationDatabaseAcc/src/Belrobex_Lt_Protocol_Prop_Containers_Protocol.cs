/*
 * Maps one row of the belrobex_lt_protocol_prop_containers_protocols table to an object that links
 * one protocol to one protocol property container and carries a flag about changing properties.
 * Each scalar setter acts only on a real change and keeps this order: partial Changing hook,
 * foreign key guard where present, PropertyChanging event, field write, PropertyChanged event,
 * partial Changed hook. The two association properties keep both ends in step. They detach this
 * row from the old parent's collection, store the new parent, copy its key straight into the
 * foreign key field and add this row to the new parent's collection. Once an association holds a
 * loaded or assigned entity, the matching key setter throws, so keys then change only through the
 * association.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.ComponentModel;
using Devart.Data.Linq;
using Devart.Data.Linq.Mapping;
using Devart.Data.MySql;
using Devart.Data.MySql.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_lt_protocol_prop_containers_protocols")]
	public partial class Belrobex_Lt_Protocol_Prop_Containers_Protocol : INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region Attributes
		
		/// <summary>
		/// Primary key filled by the database's AUTO_INCREMENT; AutoSync.OnInsert reads the
		/// generated value back after an insert, so a new object holds 0 until it is saved.
		/// </summary>
		private int _Belrobex_LT2_Id;
		
		/// <summary>
		/// Stored as TINYINT(1); like the two key columns, UpdateCheck.Never leaves it out of the
		/// optimistic concurrency check when a row is updated.
		/// </summary>
		private bool _Lt2_CanChangeProps;
		
		/// <summary>
		/// Holds the container's ProtProp_Id; it is written either through its own setter or by the
		/// Belrobex_Protocol_Property_Container association setter.
		/// </summary>
		private int _Lnk_Belrobex_Protocol_Property_Containers;
		
		private int _Lnk_Belrobex_Protocols;
		
		/// <summary>
		/// A default EntityRef has nothing loaded or assigned, so key setters pass their guard
		/// until an entity is read or assigned here.
		/// </summary>
		private EntityRef<Belrobex_Protocol> _Belrobex_Protocol;
		
		private EntityRef<Belrobex_Protocol_Property_Container> _Belrobex_Protocol_Property_Container;
		#endregion
		
		/// <summary>
		/// Both references start empty before OnCreated runs, so an implementation of that hook
		/// sees a row with no parents attached.
		/// </summary>
		public Belrobex_Lt_Protocol_Prop_Containers_Protocol()
		{
			this._Belrobex_Protocol = default(EntityRef<Belrobex_Protocol>);
			this._Belrobex_Protocol_Property_Container = default(EntityRef<Belrobex_Protocol_Property_Container>);
			OnCreated();
		}

		#region Mapped properties
		
		/// <summary>
		/// Gets or sets a value for the Belrobex_LT2_Id property.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="Belrobex_LT2_id", Storage="_Belrobex_LT2_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public int Belrobex_LT2_Id
		{
			get
			{
				return this._Belrobex_LT2_Id;
			}
			set
			{
				// The mapped column is Belrobex_LT2_id, which differs in case from the property
				// name. Events fire only when the value actually changes.
				if (this._Belrobex_LT2_Id != value)
				{
					// The hook runs before the field changes, so it can compare the incoming value
					// with the one still stored.
					this.OnBelrobex_LT2_IdChanging(value);
					this.SendPropertyChanging("Belrobex_LT2_Id");
					this._Belrobex_LT2_Id = value;
					this.SendPropertyChanged("Belrobex_LT2_Id");
					this.OnBelrobex_LT2_IdChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value for the lt2_CanChangeProps property.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lt2_CanChangeProps", Storage="_Lt2_CanChangeProps", CanBeNull=false, DbType="TINYINT(1) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Lt2_CanChangeProps
		{
			get
			{
				return this._Lt2_CanChangeProps;
			}
			set
			{
				if (this._Lt2_CanChangeProps != value)
				{
					this.OnLt2_CanChangePropsChanging(value);
					this.SendPropertyChanging("Lt2_CanChangeProps");
					this._Lt2_CanChangeProps = value;
					this.SendPropertyChanged("Lt2_CanChangeProps");
					this.OnLt2_CanChangePropsChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value for the lnk_Belrobex_Protocol_Property_Containers property.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Protocol_Property_Containers", Storage="_Lnk_Belrobex_Protocol_Property_Containers", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Lnk_Belrobex_Protocol_Property_Containers
		{
			get
			{
				return this._Lnk_Belrobex_Protocol_Property_Containers;
			}
			set
			{
				if (this._Lnk_Belrobex_Protocol_Property_Containers != value)
				{
					this.OnLnk_Belrobex_Protocol_Property_ContainersChanging(value);
					// Same guard as for the protocol key: with a container entity loaded or
					// assigned, this key must change through Belrobex_Protocol_Property_Container.
					if (this._Belrobex_Protocol_Property_Container.HasLoadedOrAssignedValue) {
						throw new ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Protocol_Property_Containers");
					this._Lnk_Belrobex_Protocol_Property_Containers = value;
					this.SendPropertyChanged("Lnk_Belrobex_Protocol_Property_Containers");
					this.OnLnk_Belrobex_Protocol_Property_ContainersChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value for the lnk_Belrobex_Protocols property.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Protocols", Storage="_Lnk_Belrobex_Protocols", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Lnk_Belrobex_Protocols
		{
			get
			{
				return this._Lnk_Belrobex_Protocols;
			}
			set
			{
				if (this._Lnk_Belrobex_Protocols != value)
				{
					this.OnLnk_Belrobex_ProtocolsChanging(value);
					// With a protocol object loaded or assigned, the key can only change through
					// the Belrobex_Protocol property. The Changing hook has already run when this
					// throws.
					if (this._Belrobex_Protocol.HasLoadedOrAssignedValue) {
						throw new ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Protocols");
					this._Lnk_Belrobex_Protocols = value;
					this.SendPropertyChanged("Lnk_Belrobex_Protocols");
					this.OnLnk_Belrobex_ProtocolsChanged();
				}
			}
		}
		#endregion
		
		#region Children
		
		/// <summary>
		/// Joins Lnk_Belrobex_Protocols on this side to Protocol_Id on Belrobex_Protocol;
		/// IsForeignKey marks this row as the dependent side.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Protocol_Belrobex_Lt_Protocol_Prop_Containers_Protocol", Storage="_Belrobex_Protocol", ThisKey="Lnk_Belrobex_Protocols", OtherKey="Protocol_Id", IsForeignKey=true)]
		public Belrobex_Protocol Belrobex_Protocol
		{
			get
			{
				return this._Belrobex_Protocol.Entity;
			}
			set
			{
				Belrobex_Protocol previousValue = this._Belrobex_Protocol.Entity;
				// The second test lets the first assignment run even when it matches, so assigning
				// null to a never-loaded reference still sets the key to 0.
				if (((previousValue != value) 
							|| (this._Belrobex_Protocol.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Protocol");
					if ((previousValue != null))
					{
						// The reference is cleared before Remove, so anything reached through the
						// parent's collection during removal already sees this row detached.
						this._Belrobex_Protocol.Entity = null;
						previousValue.Belrobex_Lt_Protocol_Prop_Containers_Protocols.Remove(this);
					}
					this._Belrobex_Protocol.Entity = value;
					if ((value != null))
					{
						// Writing the field directly skips the Lnk_Belrobex_Protocols setter, so
						// its guard cannot throw and its own events and hooks do not fire.
						// Assigning a protocol whose Protocol_Id is 7 makes the key 7.
						this._Lnk_Belrobex_Protocols = value.Protocol_Id;
						value.Belrobex_Lt_Protocol_Prop_Containers_Protocols.Add(this);
					}
					else
					{
						// With no protocol the key falls back to 0, which matches no parent if the
						// database has no protocol with id 0.
						this._Lnk_Belrobex_Protocols = default(int);
					}
					this.SendPropertyChanged("Belrobex_Protocol");
				}
			}
		}
		
		/// <summary>
		/// Same pattern as Belrobex_Protocol, joining Lnk_Belrobex_Protocol_Property_Containers to
		/// the container's ProtProp_Id.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Protocol_Property_Container_Belrobex_Lt_Protocol_Prop_Containers_Protocol", Storage="_Belrobex_Protocol_Property_Container", ThisKey="Lnk_Belrobex_Protocol_Property_Containers", OtherKey="ProtProp_Id", IsForeignKey=true)]
		public Belrobex_Protocol_Property_Container Belrobex_Protocol_Property_Container
		{
			get
			{
				return this._Belrobex_Protocol_Property_Container.Entity;
			}
			set
			{
				Belrobex_Protocol_Property_Container previousValue = this._Belrobex_Protocol_Property_Container.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Protocol_Property_Container.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Protocol_Property_Container");
					if ((previousValue != null))
					{
						this._Belrobex_Protocol_Property_Container.Entity = null;
						previousValue.Belrobex_Lt_Protocol_Prop_Containers_Protocols.Remove(this);
					}
					this._Belrobex_Protocol_Property_Container.Entity = value;
					if ((value != null))
					{
						// A container with ProtProp_Id 12 sets the key to 12, with no events
						// raised for the key property itself.
						this._Lnk_Belrobex_Protocol_Property_Containers = value.ProtProp_Id;
						value.Belrobex_Lt_Protocol_Prop_Containers_Protocols.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Protocol_Property_Containers = default(int);
					}
					this.SendPropertyChanged("Belrobex_Protocol_Property_Container");
				}
			}
		}
		#endregion
		
		/// <summary>
		/// Raised before a mapped value or association changes; a change tracker can use it to take
		/// the old value.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after the new value is stored, with the .NET property name rather than the column
		/// name.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#region Property Change Methods
		
		/// <summary>
		/// The compiler removes calls to partial methods that have no implementation, so hooks that
		/// nobody writes cost nothing.
		/// </summary>
		partial void OnCreated();
		
		partial void OnBelrobex_LT2_IdChanging(int value);
		
		partial void OnBelrobex_LT2_IdChanged();
		
		partial void OnLt2_CanChangePropsChanging(bool value);
		
		partial void OnLt2_CanChangePropsChanged();
		
		partial void OnLnk_Belrobex_Protocol_Property_ContainersChanging(int value);
		
		partial void OnLnk_Belrobex_Protocol_Property_ContainersChanged();
		
		partial void OnLnk_Belrobex_ProtocolsChanging(int value);
		
		partial void OnLnk_Belrobex_ProtocolsChanged();
		#endregion
		
		/// <summary>
		/// This overload passes the shared args with an empty property name, which handlers
		/// commonly read as meaning any property.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			// Copying the delegate to a local means a handler removed on another thread between
			// the check and the call cannot cause a NullReferenceException.
			PropertyChangingEventHandler handler = this.PropertyChanging;
			if (((handler != null)))
			{
				handler(this, emptyChangingEventArgs);
			}
		}
		
		// Used to silence the compiler warning, because the 'protected' modifier is applied to a member of class 
		// 'Belrobex_Lt_Protocol_Prop_Containers_Protocol' which doesn't inherit another class.
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Builds new args on each call, so handlers receive the exact property name used by the
		/// setter.
		/// </summary>
		protected virtual void SendPropertyChanging(string propertyName)
		{
			PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null))
			{
				handler(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Mirrors SendPropertyChanging after the field is written, so handlers can read the new
		/// value from the sender.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if ((handler != null))
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
