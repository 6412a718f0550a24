/*
 * Maps three database tables onto entity classes for Devart's LINQ data layer, each column kept in
 * a private field behind a property. Setters raise PropertyChanging before a write and
 * PropertyChanged after it, and only when the value really changes, so observers can tell which
 * rows changed. A foreign key is held twice, as a key column and as an EntityRef. The reference
 * setter writes the key field and moves the row between parents' child collections, while the key
 * setter throws once the reference is loaded or assigned. On the parent side, EntitySet attach and
 * detach callbacks set each child's back-reference.
 */
namespace BELROBEX.ConfigurationDatabaseAccess {
	using Devart.Data.Linq;
	using Devart.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;
		
	/// <summary>
	/// One row of a link table that ties a report to any mix of network element, protocol, service,
	/// connection and link. All six keys are nullable, so a row may name only some of them, and
	/// each key has a matching EntityRef that the reference setters keep in step with it.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_lt_reports_links")]
	public class Belrobex_Lt_Reports_Link : global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged	{
		
		private int _ReportLink_Id;
		
		/// <summary>
		/// Raw key of the linked report, where null means no report. This field and the other key
		/// fields below are the columns written to the database, while the EntityRef fields hold
		/// the loaded or assigned objects.
		/// </summary>
		private System.Nullable<int> _Lnk_Belrobex_Reports;
		
		private System.Nullable<int> _Lnk_Belrobex_NetworkElements;
		
		private System.Nullable<int> _Lnk_Belrobex_Protocols;
		
		private System.Nullable<int> _Lnk_Belrobex_Services;
		
		private System.Nullable<int> _Lnk_Belrobex_Connections;
		
		private System.Nullable<long> _Lnk_Belrobex_Links;
		
		/// <summary>
		/// Each EntityRef holds the parent row for one key, either loaded by the data context or
		/// assigned in code. Its HasLoadedOrAssignedValue flag is what locks the matching key
		/// setter.
		/// </summary>
		private EntityRef<Belrobex_Connection> _Belrobex_Connection;
		
		private EntityRef<Belrobex_Link> _Belrobex_Link;
		
		private EntityRef<Belrobex_Networkelement> _Belrobex_Networkelement;
		
		private EntityRef<Belrobex_Protocol> _Belrobex_Protocol;
		
		private EntityRef<Belrobex_Report> _Belrobex_Report;
		
		private EntityRef<Belrobex_Service> _Belrobex_Service;
		/// <summary>
		/// Starting every reference at its default leaves none of them loaded or assigned, so all
		/// six key properties can be set directly on a new row until a reference is touched.
		/// </summary>
		public Belrobex_Lt_Reports_Link()
		{
			this._Belrobex_Connection = default(global::Devart.Data.Linq.EntityRef<Belrobex_Connection>);
			this._Belrobex_Link = default(global::Devart.Data.Linq.EntityRef<Belrobex_Link>);
			this._Belrobex_Networkelement = default(global::Devart.Data.Linq.EntityRef<Belrobex_Networkelement>);
			this._Belrobex_Protocol = default(global::Devart.Data.Linq.EntityRef<Belrobex_Protocol>);
			this._Belrobex_Report = default(global::Devart.Data.Linq.EntityRef<Belrobex_Report>);
			this._Belrobex_Service = default(global::Devart.Data.Linq.EntityRef<Belrobex_Service>);
		}
		
		/// <summary>
		/// IsDbGenerated with AutoSync.OnInsert means the id comes from the AUTO_INCREMENT column.
		/// It stays at 0 on a new object and is read back into this field after the insert is
		/// submitted.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_ReportLink_Id", AutoSync=global::Devart.Data.Linq.Mapping.AutoSync.OnInsert, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int ReportLink_Id
		{
			get
			{
				return this._ReportLink_Id;
			}
			set
			{
				// Setting the current value again raises no notices, so observers see no change.
				if ((this._ReportLink_Id != value))
				{
					this.SendPropertyChanging("ReportLink_Id");
					this._ReportLink_Id = value;
					this.SendPropertyChanged("ReportLink_Id");
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never keeps this column out of the optimistic concurrency check on update.
		/// Every non-key column in these classes carries the same setting.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Reports", Storage="_Lnk_Belrobex_Reports", DbType="INT(11) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public System.Nullable<int> Lnk_Belrobex_Reports
		{
			get
			{
				return this._Lnk_Belrobex_Reports;
			}
			set
			{
				// For nullable keys, != treats two nulls as equal and treats null and a number as
				// different, so clearing a key that is already null does nothing.
				if ((this._Lnk_Belrobex_Reports != value))
				{
					if (this._Belrobex_Report.HasLoadedOrAssignedValue)
					{
						// The key cannot change while the matching Belrobex_Report reference is
						// loaded or assigned, because the two would then disagree. Once the
						// reference has a value, change the link through Belrobex_Report instead.
						// Setting the same key again passes the check above and does not throw.
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Reports");
					this._Lnk_Belrobex_Reports = value;
					this.SendPropertyChanged("Lnk_Belrobex_Reports");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_NetworkElements", Storage="_Lnk_Belrobex_NetworkElements", DbType="INT(11) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public System.Nullable<int> Lnk_Belrobex_NetworkElements
		{
			get
			{
				return this._Lnk_Belrobex_NetworkElements;
			}
			set
			{
				if ((this._Lnk_Belrobex_NetworkElements != value))
				{
					// Same guard as Lnk_Belrobex_Reports: a loaded or assigned
					// Belrobex_Networkelement locks this key.
					if (this._Belrobex_Networkelement.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_NetworkElements");
					this._Lnk_Belrobex_NetworkElements = value;
					this.SendPropertyChanged("Lnk_Belrobex_NetworkElements");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Protocols", Storage="_Lnk_Belrobex_Protocols", DbType="INT(11) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public System.Nullable<int> Lnk_Belrobex_Protocols
		{
			get
			{
				return this._Lnk_Belrobex_Protocols;
			}
			set
			{
				if ((this._Lnk_Belrobex_Protocols != value))
				{
					// Locked once Belrobex_Protocol has a value, like the other keys.
					if (this._Belrobex_Protocol.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Protocols");
					this._Lnk_Belrobex_Protocols = value;
					this.SendPropertyChanged("Lnk_Belrobex_Protocols");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Services", Storage="_Lnk_Belrobex_Services", DbType="INT(11) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public System.Nullable<int> Lnk_Belrobex_Services
		{
			get
			{
				return this._Lnk_Belrobex_Services;
			}
			set
			{
				if ((this._Lnk_Belrobex_Services != value))
				{
					if (this._Belrobex_Service.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Services");
					this._Lnk_Belrobex_Services = value;
					this.SendPropertyChanged("Lnk_Belrobex_Services");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Connections", Storage="_Lnk_Belrobex_Connections", DbType="INT(11) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public System.Nullable<int> Lnk_Belrobex_Connections
		{
			get
			{
				return this._Lnk_Belrobex_Connections;
			}
			set
			{
				if ((this._Lnk_Belrobex_Connections != value))
				{
					if (this._Belrobex_Connection.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Connections");
					this._Lnk_Belrobex_Connections = value;
					this.SendPropertyChanged("Lnk_Belrobex_Connections");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Links", Storage="_Lnk_Belrobex_Links", DbType="BIGINT(20) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public System.Nullable<long> Lnk_Belrobex_Links
		{
			get
			{
				return this._Lnk_Belrobex_Links;
			}
			set
			{
				if ((this._Lnk_Belrobex_Links != value))
				{
					// The Links key is a long (BIGINT) while the other link keys here are int. A
					// Belrobex_Link id therefore may exceed int range.
					if (this._Belrobex_Link.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Links");
					this._Lnk_Belrobex_Links = value;
					this.SendPropertyChanged("Lnk_Belrobex_Links");
				}
			}
		}
		
		/// <summary>
		/// IsForeignKey marks this row as the side that stores the key. ThisKey names
		/// Lnk_Belrobex_Connections here and OtherKey names Connection_Id on Belrobex_Connection,
		/// and the setter below copies the second into the first.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Connection_Belrobex_Lt_Reports_Link", Storage="_Belrobex_Connection", ThisKey="Lnk_Belrobex_Connections", OtherKey="Connection_Id", IsForeignKey=true)]
		public Belrobex_Connection Belrobex_Connection
		{
			get
			{
				return this._Belrobex_Connection.Entity;
			}
			set
			{
				Belrobex_Connection previousValue = this._Belrobex_Connection.Entity;
				// The body runs when the parent changes, or when the reference has never been
				// loaded or assigned. Because of the second test, even a first assignment of null
				// on a new row goes through and writes a null key.
				if (((previousValue != value) 
							|| (this._Belrobex_Connection.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Connection");
					if ((previousValue != null))
					{
						// The reference is cleared before the old parent's collection drops this
						// row. If that removal calls back into this setter, the callback then sees
						// null as the previous value and has nothing left to remove.
						this._Belrobex_Connection.Entity = null;
						previousValue.Belrobex_Lt_Reports_Links.Remove(this);
					}
					this._Belrobex_Connection.Entity = value;
					if ((value != null))
					{
						// The key is written to the field, not through Lnk_Belrobex_Connections.
						// That setter would throw now that the reference holds a value, and it
						// would also raise a second change notice for the key.
						this._Lnk_Belrobex_Connections = value.Connection_Id;
						// Adding this row to the new parent's collection keeps both ends in step.
						// For example, a connection whose Connection_Id is 7 ends with this row in
						// its Belrobex_Lt_Reports_Links, and 7 is stored in the key field.
						value.Belrobex_Lt_Reports_Links.Add(this);
					}
					else
					{
						// Clearing the reference also sets the key to null, so the row no longer
						// names a connection.
						this._Lnk_Belrobex_Connections = default(Nullable<int>);
					}
					// Only the reference name is announced, so observers of
					// Lnk_Belrobex_Connections get no notice of the key change made above.
					this.SendPropertyChanged("Belrobex_Connection");
				}
			}
		}
		
		/// <summary>
		/// Same steps as Belrobex_Connection, matched on Link_Id.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Link_Belrobex_Lt_Reports_Link", Storage="_Belrobex_Link", ThisKey="Lnk_Belrobex_Links", OtherKey="Link_Id", IsForeignKey=true)]
		public Belrobex_Link Belrobex_Link
		{
			get
			{
				return this._Belrobex_Link.Entity;
			}
			set
			{
				Belrobex_Link previousValue = this._Belrobex_Link.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Link.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Link");
					if ((previousValue != null))
					{
						this._Belrobex_Link.Entity = null;
						previousValue.Belrobex_Lt_Reports_Links.Remove(this);
					}
					this._Belrobex_Link.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Links = value.Link_Id;
						value.Belrobex_Lt_Reports_Links.Add(this);
					}
					else
					{
						// A null reference gives a null key, as for the other optional parents.
						this._Lnk_Belrobex_Links = default(Nullable<long>);
					}
					this.SendPropertyChanged("Belrobex_Link");
				}
			}
		}
		
		/// <summary>
		/// The association and its field are spelled Networkelement, while the key column is
		/// spelled NetworkElements. The Storage and ThisKey strings name those members exactly, so
		/// any rename must update the attribute too.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Lt_Reports_Link", Storage="_Belrobex_Networkelement", ThisKey="Lnk_Belrobex_NetworkElements", OtherKey="NetworkElement_Id", IsForeignKey=true)]
		public Belrobex_Networkelement Belrobex_Networkelement
		{
			get
			{
				return this._Belrobex_Networkelement.Entity;
			}
			set
			{
				Belrobex_Networkelement previousValue = this._Belrobex_Networkelement.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Networkelement.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Networkelement");
					if ((previousValue != null))
					{
						this._Belrobex_Networkelement.Entity = null;
						previousValue.Belrobex_Lt_Reports_Links.Remove(this);
					}
					this._Belrobex_Networkelement.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_NetworkElements = value.NetworkElement_Id;
						value.Belrobex_Lt_Reports_Links.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_NetworkElements = default(Nullable<int>);
					}
					this.SendPropertyChanged("Belrobex_Networkelement");
				}
			}
		}
		
		/// <summary>
		/// Protocol association. The setter clears the reference, detaches from the old parent,
		/// assigns, copies Protocol_Id and attaches, as Belrobex_Connection does.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Protocol_Belrobex_Lt_Reports_Link", Storage="_Belrobex_Protocol", ThisKey="Lnk_Belrobex_Protocols", OtherKey="Protocol_Id", IsForeignKey=true)]
		public Belrobex_Protocol Belrobex_Protocol
		{
			get
			{
				return this._Belrobex_Protocol.Entity;
			}
			set
			{
				Belrobex_Protocol previousValue = this._Belrobex_Protocol.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Protocol.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Protocol");
					if ((previousValue != null))
					{
						this._Belrobex_Protocol.Entity = null;
						previousValue.Belrobex_Lt_Reports_Links.Remove(this);
					}
					this._Belrobex_Protocol.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Protocols = value.Protocol_Id;
						value.Belrobex_Lt_Reports_Links.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Protocols = default(Nullable<int>);
					}
					this.SendPropertyChanged("Belrobex_Protocol");
				}
			}
		}
		
		/// <summary>
		/// Report association, keyed on Report_Id. Assigning a report locks Lnk_Belrobex_Reports
		/// from then on, as its setter explains.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Report_Belrobex_Lt_Reports_Link", Storage="_Belrobex_Report", ThisKey="Lnk_Belrobex_Reports", OtherKey="Report_Id", IsForeignKey=true)]
		public Belrobex_Report Belrobex_Report
		{
			get
			{
				return this._Belrobex_Report.Entity;
			}
			set
			{
				Belrobex_Report previousValue = this._Belrobex_Report.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Report.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Report");
					if ((previousValue != null))
					{
						this._Belrobex_Report.Entity = null;
						previousValue.Belrobex_Lt_Reports_Links.Remove(this);
					}
					this._Belrobex_Report.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Reports = value.Report_Id;
						value.Belrobex_Lt_Reports_Links.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Reports = default(Nullable<int>);
					}
					this.SendPropertyChanged("Belrobex_Report");
				}
			}
		}
		
		/// <summary>
		/// Service association. Setting it to null writes null into Lnk_Belrobex_Services and
		/// removes this row from the old service's collection.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Service_Belrobex_Lt_Reports_Link", Storage="_Belrobex_Service", ThisKey="Lnk_Belrobex_Services", OtherKey="Service_Id", IsForeignKey=true)]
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
					this.SendPropertyChanging("Belrobex_Service");
					if ((previousValue != null))
					{
						this._Belrobex_Service.Entity = null;
						previousValue.Belrobex_Lt_Reports_Links.Remove(this);
					}
					this._Belrobex_Service.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Services = value.Service_Id;
						value.Belrobex_Lt_Reports_Links.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Services = default(Nullable<int>);
					}
					this.SendPropertyChanged("Belrobex_Service");
				}
			}
		}
		
		/// <summary>
		/// Subscribers hear of a change before the field is written, while the old value can still
		/// be read.
		/// </summary>
		public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after the write, with the new value already in place.
		/// </summary>
		public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Announces a change with no property name, reusing the shared empty args object instead
		/// of making a new one.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A new args object is made on each call, carrying the property name passed by the setter.
		/// </summary>
		protected virtual void SendPropertyChanging(String propertyName)
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// One static args instance with an empty name, shared by every row of this class and only
		/// read here.
		/// </summary>
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(String.Empty);
	}
}
namespace BELROBEX.ConfigurationDatabaseAccess {
	using Devart.Data.Linq;
	using Devart.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;
	
	/// <summary>
	/// One master boot daemon row. It holds LAN, DCN and node addresses, optional backup DCN and
	/// node addresses, a running flag, and the daemons that belong to it.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_masterbootdaemons")]
	public class Belrobex_Masterbootdaemon : global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged	{
		
		private int _MasterBootDaemon_Id;
		
		/// <summary>
		/// Addresses are plain strings of up to 50 characters, and nothing here checks their
		/// format. The three primary addresses are NOT NULL with CanBeNull=false, so they must hold
		/// a value when the row is saved.
		/// </summary>
		private string _MasterBootDaemon_LanIpAddress;
		
		private string _MasterBootDaemon_DcnIpAddress;
		
		private string _MasterBootDaemon_NodeIpAddress;
		
		/// <summary>
		/// The backup addresses may be null.
		/// </summary>
		private string _MasterBootDaemon_BackupDcnIpAddress;
		
		private string _MasterBootDaemon_BackupNodeIpAddress;
		
		/// <summary>
		/// Stored as TINYINT(1) and read as bool.
		/// </summary>
		private bool _MasterBootDaemon_Running;
		
		/// <summary>
		/// Child daemons whose Lnk_Belrobex_MasterBootDaemon equals this row's id.
		/// </summary>
		private EntitySet<Belrobex_Daemon> _Belrobex_Daemons;
		public Belrobex_Masterbootdaemon()
		{
			// The set is created once per object with both callbacks bound to this instance. Every
			// add to it runs attach_Belrobex_Daemons and every remove runs
			// detach_Belrobex_Daemons.
			this._Belrobex_Daemons = new EntitySet<Belrobex_Daemon>(new Action<Belrobex_Daemon>(this.attach_Belrobex_Daemons), new Action<Belrobex_Daemon>(this.detach_Belrobex_Daemons));
		}
		
		/// <summary>
		/// Database-generated like ReportLink_Id: it is 0 on a new object until the insert reads
		/// the id back.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_MasterBootDaemon_Id", AutoSync=global::Devart.Data.Linq.Mapping.AutoSync.OnInsert, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int MasterBootDaemon_Id
		{
			get
			{
				return this._MasterBootDaemon_Id;
			}
			set
			{
				if ((this._MasterBootDaemon_Id != value))
				{
					this.SendPropertyChanging("MasterBootDaemon_Id");
					this._MasterBootDaemon_Id = value;
					this.SendPropertyChanged("MasterBootDaemon_Id");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_MasterBootDaemon_LanIpAddress", DbType="VARCHAR(50) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public string MasterBootDaemon_LanIpAddress
		{
			get
			{
				return this._MasterBootDaemon_LanIpAddress;
			}
			set
			{
				// String != compares by value, so assigning an equal string raises no notice.
				if ((this._MasterBootDaemon_LanIpAddress != value))
				{
					this.SendPropertyChanging("MasterBootDaemon_LanIpAddress");
					this._MasterBootDaemon_LanIpAddress = value;
					this.SendPropertyChanged("MasterBootDaemon_LanIpAddress");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_MasterBootDaemon_DcnIpAddress", DbType="VARCHAR(50) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public string MasterBootDaemon_DcnIpAddress
		{
			get
			{
				return this._MasterBootDaemon_DcnIpAddress;
			}
			set
			{
				if ((this._MasterBootDaemon_DcnIpAddress != value))
				{
					this.SendPropertyChanging("MasterBootDaemon_DcnIpAddress");
					this._MasterBootDaemon_DcnIpAddress = value;
					this.SendPropertyChanged("MasterBootDaemon_DcnIpAddress");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_MasterBootDaemon_NodeIpAddress", DbType="VARCHAR(50) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public string MasterBootDaemon_NodeIpAddress
		{
			get
			{
				return this._MasterBootDaemon_NodeIpAddress;
			}
			set
			{
				if ((this._MasterBootDaemon_NodeIpAddress != value))
				{
					this.SendPropertyChanging("MasterBootDaemon_NodeIpAddress");
					this._MasterBootDaemon_NodeIpAddress = value;
					this.SendPropertyChanged("MasterBootDaemon_NodeIpAddress");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_MasterBootDaemon_BackupDcnIpAddress", DbType="VARCHAR(50) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public string MasterBootDaemon_BackupDcnIpAddress
		{
			get
			{
				return this._MasterBootDaemon_BackupDcnIpAddress;
			}
			set
			{
				if ((this._MasterBootDaemon_BackupDcnIpAddress != value))
				{
					this.SendPropertyChanging("MasterBootDaemon_BackupDcnIpAddress");
					this._MasterBootDaemon_BackupDcnIpAddress = value;
					this.SendPropertyChanged("MasterBootDaemon_BackupDcnIpAddress");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_MasterBootDaemon_BackupNodeIpAddress", DbType="VARCHAR(50) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public string MasterBootDaemon_BackupNodeIpAddress
		{
			get
			{
				return this._MasterBootDaemon_BackupNodeIpAddress;
			}
			set
			{
				if ((this._MasterBootDaemon_BackupNodeIpAddress != value))
				{
					this.SendPropertyChanging("MasterBootDaemon_BackupNodeIpAddress");
					this._MasterBootDaemon_BackupNodeIpAddress = value;
					this.SendPropertyChanged("MasterBootDaemon_BackupNodeIpAddress");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_MasterBootDaemon_Running", DbType="TINYINT(1) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public bool MasterBootDaemon_Running
		{
			get
			{
				return this._MasterBootDaemon_Running;
			}
			set
			{
				if ((this._MasterBootDaemon_Running != value))
				{
					this.SendPropertyChanging("MasterBootDaemon_Running");
					this._MasterBootDaemon_Running = value;
					this.SendPropertyChanged("MasterBootDaemon_Running");
				}
			}
		}
		
		/// <summary>
		/// One-to-many: ThisKey is this row's primary key and OtherKey is the daemon's link column.
		/// DeleteRule CASCADE records the database rule that deleting this master also deletes its
		/// daemons.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Masterbootdaemon_Belrobex_Daemon", Storage="_Belrobex_Daemons", ThisKey="MasterBootDaemon_Id", OtherKey="Lnk_Belrobex_MasterBootDaemon", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Daemon> Belrobex_Daemons
		{
			get
			{
				return this._Belrobex_Daemons;
			}
			set
			{
				// Assign replaces the whole set. Each daemon dropped or added passes through
				// detach_Belrobex_Daemons or attach_Belrobex_Daemons, so their back-references
				// follow.
				this._Belrobex_Daemons.Assign(value);
			}
		}
		
		public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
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
				this.PropertyChanging(this, new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Only PropertyChanging is raised for the collection, here and in detach, with no matching
		/// PropertyChanged.
		/// </summary>
		private void attach_Belrobex_Daemons(Belrobex_Daemon entity)
		{
			this.SendPropertyChanging("Belrobex_Daemons");
			// Adding a daemon to Belrobex_Daemons points its back-reference at this master. That
			// keeps Lnk_Belrobex_MasterBootDaemon in step without setting it by hand.
			entity.Belrobex_Masterbootdaemon = this;
		}
		
		/// <summary>
		/// Runs when a daemon leaves the set. Its back-reference is cleared through the daemon's
		/// Belrobex_Masterbootdaemon setter rather than through its key field.
		/// </summary>
		private void detach_Belrobex_Daemons(Belrobex_Daemon entity)
		{
			this.SendPropertyChanging("Belrobex_Daemons");
			entity.Belrobex_Masterbootdaemon = null;
		}
		
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(String.Empty);
	}
}
namespace BELROBEX.ConfigurationDatabaseAccess {
	using Devart.Data.Linq;
	using Devart.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;
	
	/// <summary>
	/// One named boolean value belonging to a measurement. Unlike the link table above, the
	/// measurement key is a required BIGINT, so every row points at a measurement.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_measurement_bool_properties")]
	public class Belrobex_Measurement_Bool_Property : global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged	{
		
		/// <summary>
		/// BIGINT primary key, generated by the database on insert.
		/// </summary>
		private long _Prop_Bool_Id;
		
		private string _Prop_Bool_Descr;
		
		private bool _Prop_Bool_Value;
		
		/// <summary>
		/// Non-nullable, so it holds 0 rather than null while no measurement is assigned.
		/// </summary>
		private long _Lnk_Belrobex_Measurements;
		
		private EntityRef<Belrobex_Measurement> _Belrobex_Measurement;
		public Belrobex_Measurement_Bool_Property()
		{
			// The reference starts empty, which leaves Lnk_Belrobex_Measurements free to set
			// directly until a measurement is assigned or loaded.
			this._Belrobex_Measurement = default(global::Devart.Data.Linq.EntityRef<Belrobex_Measurement>);
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Id", AutoSync=global::Devart.Data.Linq.Mapping.AutoSync.OnInsert, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public long Prop_Bool_Id
		{
			get
			{
				return this._Prop_Bool_Id;
			}
			set
			{
				if ((this._Prop_Bool_Id != value))
				{
					this.SendPropertyChanging("Prop_Bool_Id");
					this._Prop_Bool_Id = value;
					this.SendPropertyChanged("Prop_Bool_Id");
				}
			}
		}
		
		/// <summary>
		/// Required description of up to 50 characters.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Descr", DbType="VARCHAR(50) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public string Prop_Bool_Descr
		{
			get
			{
				return this._Prop_Bool_Descr;
			}
			set
			{
				if ((this._Prop_Bool_Descr != value))
				{
					this.SendPropertyChanging("Prop_Bool_Descr");
					this._Prop_Bool_Descr = value;
					this.SendPropertyChanged("Prop_Bool_Descr");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Value", DbType="TINYINT(1) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public bool Prop_Bool_Value
		{
			get
			{
				return this._Prop_Bool_Value;
			}
			set
			{
				if ((this._Prop_Bool_Value != value))
				{
					this.SendPropertyChanging("Prop_Bool_Value");
					this._Prop_Bool_Value = value;
					this.SendPropertyChanged("Prop_Bool_Value");
				}
			}
		}
		
		/// <summary>
		/// NOT NULL with CanBeNull=false: the column cannot hold null, so clearing the reference
		/// below falls back to 0.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Measurements", Storage="_Lnk_Belrobex_Measurements", DbType="BIGINT(20) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never, CanBeNull=false)]
		public long Lnk_Belrobex_Measurements
		{
			get
			{
				return this._Lnk_Belrobex_Measurements;
			}
			set
			{
				// A plain long comparison. Setting 0 on a new row does nothing, because the field
				// already starts at 0.
				if ((this._Lnk_Belrobex_Measurements != value))
				{
					// Once Belrobex_Measurement is loaded or assigned, this key is locked. Change
					// the measurement through the reference property instead.
					if (this._Belrobex_Measurement.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Measurements");
					this._Lnk_Belrobex_Measurements = value;
					this.SendPropertyChanged("Lnk_Belrobex_Measurements");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Measurement_Belrobex_Measurement_Bool_Property", Storage="_Belrobex_Measurement", ThisKey="Lnk_Belrobex_Measurements", OtherKey="Measurement_Id", IsForeignKey=true)]
		public Belrobex_Measurement Belrobex_Measurement
		{
			get
			{
				return this._Belrobex_Measurement.Entity;
			}
			set
			{
				Belrobex_Measurement previousValue = this._Belrobex_Measurement.Entity;
				// As in the link table, the body also runs on the first assignment, even of null,
				// on a row whose reference has never been touched.
				if (((previousValue != value) 
							|| (this._Belrobex_Measurement.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Measurement");
					if ((previousValue != null))
					{
						this._Belrobex_Measurement.Entity = null;
						// The old measurement's collection drops this property only after the
						// reference is cleared, the same order the link table's setters use.
						previousValue.Belrobex_Measurement_Bool_Properties.Remove(this);
					}
					this._Belrobex_Measurement.Entity = value;
					if ((value != null))
					{
						// The parent's id is copied straight into the field, past the locked key
						// setter. For example, a measurement with Measurement_Id 12 leaves 12
						// here.
						this._Lnk_Belrobex_Measurements = value.Measurement_Id;
						value.Belrobex_Measurement_Bool_Properties.Add(this);
					}
					else
					{
						// Clearing the reference writes 0 because the key cannot be null, so a row
						// saved in this state carries 0 as its measurement key.
						this._Lnk_Belrobex_Measurements = default(long);
					}
					// Only the reference change is announced, not the key written above.
					this.SendPropertyChanged("Belrobex_Measurement");
				}
			}
		}
		
		public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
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
				this.PropertyChanging(this, new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(String.Empty);
	}
}
