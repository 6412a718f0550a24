namespace BELROBEX.ConfigurationDatabaseAccess {
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_gui_viewlinkbends")]
	public class Belrobex_Gui_Viewlinkbend : global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged {

		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(string.Empty);

		private int _ViewLinkBend_Id;

		private double _ViewLinkBend_XPosition;

		private double _ViewLinkBend_YPosition;

		private int _Lnk_Belrobex_Gui_ViewLinks;

		private global::Devart.Data.Linq.EntityRef<Belrobex_Gui_Viewlink> _Belrobex_Gui_Viewlink;

    	public Belrobex_Gui_Viewlinkbend()
		{
			this._Belrobex_Gui_Viewlink = default(global::Devart.Data.Linq.EntityRef<Belrobex_Gui_Viewlink>);
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_ViewLinkBend_Id", AutoSync=global::Devart.Data.Linq.Mapping.AutoSync.OnInsert, CanBeNull=false, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public int ViewLinkBend_Id
		{
			get
			{
				return this._ViewLinkBend_Id;
			}
			set
			{
				if ((this._ViewLinkBend_Id != value))
				{
					this.SendPropertyChanging("ViewLinkBend_Id");
					this._ViewLinkBend_Id = value;
					this.SendPropertyChanged("ViewLinkBend_Id");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_ViewLinkBend_XPosition", CanBeNull=false, DbType="DOUBLE NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public double ViewLinkBend_XPosition
		{
			get
			{
				return this._ViewLinkBend_XPosition;
			}
			set
			{
				if ((this._ViewLinkBend_XPosition != value))
				{
					this.SendPropertyChanging("ViewLinkBend_XPosition");
					this._ViewLinkBend_XPosition = value;
					this.SendPropertyChanged("ViewLinkBend_XPosition");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_ViewLinkBend_YPosition", CanBeNull=false, DbType="DOUBLE NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public double ViewLinkBend_YPosition
		{
			get
			{
				return this._ViewLinkBend_YPosition;
			}
			set
			{
				if ((this._ViewLinkBend_YPosition != value))
				{
					this.SendPropertyChanging("ViewLinkBend_YPosition");
					this._ViewLinkBend_YPosition = value;
					this.SendPropertyChanged("ViewLinkBend_YPosition");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Gui_ViewLinks", Storage="_Lnk_Belrobex_Gui_ViewLinks", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public int Lnk_Belrobex_Gui_ViewLinks
		{
			get
			{
				return this._Lnk_Belrobex_Gui_ViewLinks;
			}
			set
			{
				if ((this._Lnk_Belrobex_Gui_ViewLinks != value))
				{
					if (this._Belrobex_Gui_Viewlink.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Gui_ViewLinks");
					this._Lnk_Belrobex_Gui_ViewLinks = value;
					this.SendPropertyChanged("Lnk_Belrobex_Gui_ViewLinks");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Gui_Viewlink_Belrobex_Gui_Viewlinkbend", Storage="_Belrobex_Gui_Viewlink", ThisKey="Lnk_Belrobex_Gui_ViewLinks", OtherKey="ViewLink_Id", IsForeignKey=true)]
		public Belrobex_Gui_Viewlink Belrobex_Gui_Viewlink
		{
			get
			{
				return this._Belrobex_Gui_Viewlink.Entity;
			}
			set
			{
				Belrobex_Gui_Viewlink previousValue = this._Belrobex_Gui_Viewlink.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Gui_Viewlink.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Gui_Viewlink");
					if ((previousValue != null))
					{
						this._Belrobex_Gui_Viewlink.Entity = null;
						previousValue.Belrobex_Gui_Viewlinkbends.Remove(this);
					}
					this._Belrobex_Gui_Viewlink.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Gui_ViewLinks = value.ViewLink_Id;
						value.Belrobex_Gui_Viewlinkbends.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Gui_ViewLinks = default(int);
					}
					this.SendPropertyChanged("Belrobex_Gui_Viewlink");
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
		
		protected virtual void SendPropertyChanging(string propertyName)
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
			}
		}
		
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}

	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_gui_viewlinks")]
	public class Belrobex_Gui_Viewlink : global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged {

		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(string.Empty);

		private int _ViewLink_Id;

		private long _Lnk_Belrobex_Links;

		private int _Lnk_Belrobex_Gui_Views;

		private global::Devart.Data.Linq.EntitySet<Belrobex_Gui_Viewlinkbend> _Belrobex_Gui_Viewlinkbends;

		private global::Devart.Data.Linq.EntityRef<Belrobex_Gui_View> _Belrobex_Gui_View;

		private global::Devart.Data.Linq.EntityRef<Belrobex_Link> _Belrobex_Link;

    	public Belrobex_Gui_Viewlink()
		{
			this._Belrobex_Gui_Viewlinkbends = new global::Devart.Data.Linq.EntitySet<Belrobex_Gui_Viewlinkbend>(new global::System.Action<Belrobex_Gui_Viewlinkbend>(this.attach_Belrobex_Gui_Viewlinkbends), new global::System.Action<Belrobex_Gui_Viewlinkbend>(this.detach_Belrobex_Gui_Viewlinkbends));
			this._Belrobex_Gui_View = default(global::Devart.Data.Linq.EntityRef<Belrobex_Gui_View>);
			this._Belrobex_Link = default(global::Devart.Data.Linq.EntityRef<Belrobex_Link>);
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_ViewLink_Id", AutoSync=global::Devart.Data.Linq.Mapping.AutoSync.OnInsert, CanBeNull=false, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public int ViewLink_Id
		{
			get
			{
				return this._ViewLink_Id;
			}
			set
			{
				if ((this._ViewLink_Id != value))
				{
					this.SendPropertyChanging("ViewLink_Id");
					this._ViewLink_Id = value;
					this.SendPropertyChanged("ViewLink_Id");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Links", Storage="_Lnk_Belrobex_Links", CanBeNull=false, DbType="BIGINT(20) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public long Lnk_Belrobex_Links
		{
			get
			{
				return this._Lnk_Belrobex_Links;
			}
			set
			{
				if ((this._Lnk_Belrobex_Links != value))
				{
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
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Gui_Views", Storage="_Lnk_Belrobex_Gui_Views", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public int Lnk_Belrobex_Gui_Views
		{
			get
			{
				return this._Lnk_Belrobex_Gui_Views;
			}
			set
			{
				if ((this._Lnk_Belrobex_Gui_Views != value))
				{
					if (this._Belrobex_Gui_View.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Gui_Views");
					this._Lnk_Belrobex_Gui_Views = value;
					this.SendPropertyChanged("Lnk_Belrobex_Gui_Views");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Gui_Viewlink_Belrobex_Gui_Viewlinkbend", Storage="_Belrobex_Gui_Viewlinkbends", ThisKey="ViewLink_Id", OtherKey="Lnk_Belrobex_Gui_ViewLinks", DeleteRule="CASCADE")]
		public global::Devart.Data.Linq.EntitySet<Belrobex_Gui_Viewlinkbend> Belrobex_Gui_Viewlinkbends
		{
			get
			{
				return this._Belrobex_Gui_Viewlinkbends;
			}
			set
			{
				this._Belrobex_Gui_Viewlinkbends.Assign(value);
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Gui_View_Belrobex_Gui_Viewlink", Storage="_Belrobex_Gui_View", ThisKey="Lnk_Belrobex_Gui_Views", OtherKey="View_Id", IsForeignKey=true)]
		public Belrobex_Gui_View Belrobex_Gui_View
		{
			get
			{
				return this._Belrobex_Gui_View.Entity;
			}
			set
			{
				Belrobex_Gui_View previousValue = this._Belrobex_Gui_View.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Gui_View.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Gui_View");
					if ((previousValue != null))
					{
						this._Belrobex_Gui_View.Entity = null;
						previousValue.Belrobex_Gui_Viewlinks.Remove(this);
					}
					this._Belrobex_Gui_View.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Gui_Views = value.View_Id;
						value.Belrobex_Gui_Viewlinks.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Gui_Views = default(int);
					}
					this.SendPropertyChanged("Belrobex_Gui_View");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Link_Belrobex_Gui_Viewlink", Storage="_Belrobex_Link", ThisKey="Lnk_Belrobex_Links", OtherKey="Link_Id", IsForeignKey=true)]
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
						previousValue.Belrobex_Gui_Viewlinks.Remove(this);
					}
					this._Belrobex_Link.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Links = value.Link_Id;
						value.Belrobex_Gui_Viewlinks.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Links = default(long);
					}
					this.SendPropertyChanged("Belrobex_Link");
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
		
		protected virtual void SendPropertyChanging(string propertyName)
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
			}
		}
		
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		private void attach_Belrobex_Gui_Viewlinkbends(Belrobex_Gui_Viewlinkbend entity)
		{
			this.SendPropertyChanging("Belrobex_Gui_Viewlinkbends");
			entity.Belrobex_Gui_Viewlink = this;
		}
		
		private void detach_Belrobex_Gui_Viewlinkbends(Belrobex_Gui_Viewlinkbend entity)
		{
			this.SendPropertyChanging("Belrobex_Gui_Viewlinkbends");
			entity.Belrobex_Gui_Viewlink = null;
		}
	}

	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_gui_viewnodes")]
	public class Belrobex_Gui_Viewnode : global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged {

		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(string.Empty);

		private int _ViewNode_Id;

		private double _ViewNode_XPosition;

		private double _ViewNode_YPosition;

		private int _ViewNode_Width;

		private int _ViewNode_Height;

		private int _Lnk_Belrobex_NetworkElements;

		private int _Lnk_Belrobex_Gui_Views;

		private global::Devart.Data.Linq.EntityRef<Belrobex_Gui_View> _Belrobex_Gui_View;

		private global::Devart.Data.Linq.EntityRef<Belrobex_Networkelement> _Belrobex_Networkelement;

    	public Belrobex_Gui_Viewnode()
		{
			this._Belrobex_Gui_View = default(global::Devart.Data.Linq.EntityRef<Belrobex_Gui_View>);
			this._Belrobex_Networkelement = default(global::Devart.Data.Linq.EntityRef<Belrobex_Networkelement>);
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_ViewNode_Id", AutoSync=global::Devart.Data.Linq.Mapping.AutoSync.OnInsert, CanBeNull=false, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public int ViewNode_Id
		{
			get
			{
				return this._ViewNode_Id;
			}
			set
			{
				if ((this._ViewNode_Id != value))
				{
					this.SendPropertyChanging("ViewNode_Id");
					this._ViewNode_Id = value;
					this.SendPropertyChanged("ViewNode_Id");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_ViewNode_XPosition", CanBeNull=false, DbType="DOUBLE NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public double ViewNode_XPosition
		{
			get
			{
				return this._ViewNode_XPosition;
			}
			set
			{
				if ((this._ViewNode_XPosition != value))
				{
					this.SendPropertyChanging("ViewNode_XPosition");
					this._ViewNode_XPosition = value;
					this.SendPropertyChanged("ViewNode_XPosition");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_ViewNode_YPosition", CanBeNull=false, DbType="DOUBLE NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public double ViewNode_YPosition
		{
			get
			{
				return this._ViewNode_YPosition;
			}
			set
			{
				if ((this._ViewNode_YPosition != value))
				{
					this.SendPropertyChanging("ViewNode_YPosition");
					this._ViewNode_YPosition = value;
					this.SendPropertyChanged("ViewNode_YPosition");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_ViewNode_Width", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public int ViewNode_Width
		{
			get
			{
				return this._ViewNode_Width;
			}
			set
			{
				if ((this._ViewNode_Width != value))
				{
					this.SendPropertyChanging("ViewNode_Width");
					this._ViewNode_Width = value;
					this.SendPropertyChanged("ViewNode_Width");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_ViewNode_Height", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public int ViewNode_Height
		{
			get
			{
				return this._ViewNode_Height;
			}
			set
			{
				if ((this._ViewNode_Height != value))
				{
					this.SendPropertyChanging("ViewNode_Height");
					this._ViewNode_Height = value;
					this.SendPropertyChanged("ViewNode_Height");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_NetworkElements", Storage="_Lnk_Belrobex_NetworkElements", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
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
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Gui_Views", Storage="_Lnk_Belrobex_Gui_Views", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public int Lnk_Belrobex_Gui_Views
		{
			get
			{
				return this._Lnk_Belrobex_Gui_Views;
			}
			set
			{
				if ((this._Lnk_Belrobex_Gui_Views != value))
				{
					if (this._Belrobex_Gui_View.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Gui_Views");
					this._Lnk_Belrobex_Gui_Views = value;
					this.SendPropertyChanged("Lnk_Belrobex_Gui_Views");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Gui_View_Belrobex_Gui_Viewnode", Storage="_Belrobex_Gui_View", ThisKey="Lnk_Belrobex_Gui_Views", OtherKey="View_Id", IsForeignKey=true)]
		public Belrobex_Gui_View Belrobex_Gui_View
		{
			get
			{
				return this._Belrobex_Gui_View.Entity;
			}
			set
			{
				Belrobex_Gui_View previousValue = this._Belrobex_Gui_View.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Gui_View.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Gui_View");
					if ((previousValue != null))
					{
						this._Belrobex_Gui_View.Entity = null;
						previousValue.Belrobex_Gui_Viewnodes.Remove(this);
					}
					this._Belrobex_Gui_View.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Gui_Views = value.View_Id;
						value.Belrobex_Gui_Viewnodes.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Gui_Views = default(int);
					}
					this.SendPropertyChanged("Belrobex_Gui_View");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Gui_Viewnode", Storage="_Belrobex_Networkelement", ThisKey="Lnk_Belrobex_NetworkElements", OtherKey="NetworkElement_Id", IsForeignKey=true)]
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
						previousValue.Belrobex_Gui_Viewnodes.Remove(this);
					}
					this._Belrobex_Networkelement.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_NetworkElements = value.NetworkElement_Id;
						value.Belrobex_Gui_Viewnodes.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_NetworkElements = default(int);
					}
					this.SendPropertyChanged("Belrobex_Networkelement");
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
		
		protected virtual void SendPropertyChanging(string propertyName)
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
			}
		}
		
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
#pragma warning restore 1591
