#pragma warning disable 1591

namespace BELROBEX.ConfigurationDatabaseAccess
{
	using Devart.Data.Linq;
	using Devart.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_gui_views")]
	public class Belrobex_Gui_View : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _View_Id;
		
		private string _View_Name;
		
		private byte[] _View_Background;
		
		private int _View_Background_Scale;
		
		private double _View_Background_Opacity;
		
		private bool _View_Default_View;
		
		private EntitySet<Belrobex_Gui_Viewgroup> _Belrobex_Gui_Viewgroups;
		
		private EntitySet<Belrobex_Gui_Viewlink> _Belrobex_Gui_Viewlinks;
		
		private EntitySet<Belrobex_Gui_Viewnode> _Belrobex_Gui_Viewnodes;
		
		public Belrobex_Gui_View()
		{
			_Belrobex_Gui_Viewgroups = new EntitySet<Belrobex_Gui_Viewgroup>(new Action<Belrobex_Gui_Viewgroup>(this.attach_Belrobex_Gui_Viewgroups), new Action<Belrobex_Gui_Viewgroup>(this.detach_Belrobex_Gui_Viewgroups));
			_Belrobex_Gui_Viewlinks = new EntitySet<Belrobex_Gui_Viewlink>(new Action<Belrobex_Gui_Viewlink>(this.attach_Belrobex_Gui_Viewlinks), new Action<Belrobex_Gui_Viewlink>(this.detach_Belrobex_Gui_Viewlinks));
			_Belrobex_Gui_Viewnodes = new EntitySet<Belrobex_Gui_Viewnode>(new Action<Belrobex_Gui_Viewnode>(this.attach_Belrobex_Gui_Viewnodes), new Action<Belrobex_Gui_Viewnode>(this.detach_Belrobex_Gui_Viewnodes));
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_View_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true)]
		public int View_Id
		{
			get
			{
				return this._View_Id;
			}
			set
			{
				if ((this._View_Id != value))
				{
					this.SendPropertyChanging("View_Id");
					this._View_Id = value;
					this.SendPropertyChanged("View_Id");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_View_Name", DbType="LONGTEXT NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string View_Name
		{
			get
			{
				return this._View_Name;
			}
			set
			{
				if ((this._View_Name != value))
				{
					this.SendPropertyChanging("View_Name");
					this._View_Name = value;
					this.SendPropertyChanged("View_Name");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_View_Background", DbType="LONGBLOB NULL", UpdateCheck=UpdateCheck.Never)]
		public byte[] View_Background
		{
			get
			{
				return this._View_Background;
			}
			set
			{
				if ((this._View_Background != value))
				{
					this.SendPropertyChanging("View_Background");
					this._View_Background = value;
					this.SendPropertyChanged("View_Background");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_View_Background_Scale", DbType="INT(11) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public int View_Background_Scale
		{
			get
			{
				return this._View_Background_Scale;
			}
			set
			{
				if ((this._View_Background_Scale != value))
				{
					this.SendPropertyChanging("View_Background_Scale");
					this._View_Background_Scale = value;
					this.SendPropertyChanged("View_Background_Scale");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_View_Background_Opacity", DbType="DOUBLE NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public double View_Background_Opacity
		{
			get
			{
				return this._View_Background_Opacity;
			}
			set
			{
				if ((this._View_Background_Opacity != value))
				{
					this.SendPropertyChanging("View_Background_Opacity");
					this._View_Background_Opacity = value;
					this.SendPropertyChanged("View_Background_Opacity");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_View_Default_View", DbType="TINYINT(1) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public bool View_Default_View
		{
			get
			{
				return this._View_Default_View;
			}
			set
			{
				if ((this._View_Default_View != value))
				{
					this.SendPropertyChanging("View_Default_View");
					this._View_Default_View = value;
					this.SendPropertyChanged("View_Default_View");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Gui_View_Belrobex_Gui_Viewgroup", Storage="_Belrobex_Gui_Viewgroups", ThisKey="View_Id", OtherKey="Lnk_Belrobex_Gui_Views", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Gui_Viewgroup> Belrobex_Gui_Viewgroups
		{
			get
			{
				return this._Belrobex_Gui_Viewgroups;
			}
			set
			{
				this._Belrobex_Gui_Viewgroups.Assign(value);
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Gui_View_Belrobex_Gui_Viewlink", Storage="_Belrobex_Gui_Viewlinks", ThisKey="View_Id", OtherKey="Lnk_Belrobex_Gui_Views", DeleteRule="NO ACTION")]
		public EntitySet<Belrobex_Gui_Viewlink> Belrobex_Gui_Viewlinks
		{
			get
			{
				return this._Belrobex_Gui_Viewlinks;
			}
			set
			{
				this._Belrobex_Gui_Viewlinks.Assign(value);
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Gui_View_Belrobex_Gui_Viewnode", Storage="_Belrobex_Gui_Viewnodes", ThisKey="View_Id", OtherKey="Lnk_Belrobex_Gui_Views", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Gui_Viewnode> Belrobex_Gui_Viewnodes
		{
			get
			{
				return this._Belrobex_Gui_Viewnodes;
			}
			set
			{
				this._Belrobex_Gui_Viewnodes.Assign(value);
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
		
		private void attach_Belrobex_Gui_Viewgroups(Belrobex_Gui_Viewgroup entity)
		{
			this.SendPropertyChanging("Belrobex_Gui_Viewgroups");
			entity.Belrobex_Gui_View = this;
		}
		
		private void detach_Belrobex_Gui_Viewgroups(Belrobex_Gui_Viewgroup entity)
		{
			this.SendPropertyChanging("Belrobex_Gui_Viewgroups");
			entity.Belrobex_Gui_View = null;
		}
		
		private void attach_Belrobex_Gui_Viewlinks(Belrobex_Gui_Viewlink entity)
		{
			this.SendPropertyChanging("Belrobex_Gui_Viewlinks");
			entity.Belrobex_Gui_View = this;
		}
		
		private void detach_Belrobex_Gui_Viewlinks(Belrobex_Gui_Viewlink entity)
		{
			this.SendPropertyChanging("Belrobex_Gui_Viewlinks");
			entity.Belrobex_Gui_View = null;
		}
		
		private void attach_Belrobex_Gui_Viewnodes(Belrobex_Gui_Viewnode entity)
		{
			this.SendPropertyChanging("Belrobex_Gui_Viewnodes");
			entity.Belrobex_Gui_View = this;
		}
		
		private void detach_Belrobex_Gui_Viewnodes(Belrobex_Gui_Viewnode entity)
		{
			this.SendPropertyChanging("Belrobex_Gui_Viewnodes");
			entity.Belrobex_Gui_View = null;
		}
	}
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_licenses")]
	public class Belrobex_License : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _License_Id;
		
		private int _License_Type;
		
		private System.Nullable<int> _Lnk_Belrobex_NetworkElement;
		
		private EntityRef<Belrobex_Networkelement> _Belrobex_Networkelement;
		
		public Belrobex_License()
		{
			this._Belrobex_Networkelement = default(EntityRef<Belrobex_Networkelement>);
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_License_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true)]
		public int License_Id
		{
			get
			{
				return this._License_Id;
			}
			set
			{
				if ((this._License_Id != value))
				{
					this.SendPropertyChanging("License_Id");
					this._License_Id = value;
					this.SendPropertyChanged("License_Id");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_License_Type", DbType="INT(11) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public int License_Type
		{
			get
			{
				return this._License_Type;
			}
			set
			{
				if ((this._License_Type != value))
				{
					this.SendPropertyChanging("License_Type");
					this._License_Type = value;
					this.SendPropertyChanged("License_Type");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_NetworkElement", Storage="_Lnk_Belrobex_NetworkElement", DbType="INT(11) NULL", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Lnk_Belrobex_NetworkElement
		{
			get
			{
				return this._Lnk_Belrobex_NetworkElement;
			}
			set
			{
				if ((this._Lnk_Belrobex_NetworkElement != value))
				{
					if (this._Belrobex_Networkelement.HasLoadedOrAssignedValue)
					{
						throw new Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_NetworkElement");
					this._Lnk_Belrobex_NetworkElement = value;
					this.SendPropertyChanged("Lnk_Belrobex_NetworkElement");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_License", Storage="_Belrobex_Networkelement", ThisKey="Lnk_Belrobex_NetworkElement", OtherKey="NetworkElement_Id", IsForeignKey=true)]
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
						previousValue.Belrobex_Licenses.Remove(this);
					}
					this._Belrobex_Networkelement.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_NetworkElement = value.NetworkElement_Id;
						value.Belrobex_Licenses.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_NetworkElement = default(Nullable<int>);
					}
					this.SendPropertyChanged("Belrobex_Networkelement");
				}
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
	}
	
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_link_bool_properties")]
	public class Belrobex_Link_Bool_Property : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Prop_Bool_Id;
		
		private string _Prop_Bool_Descr;
		
		private bool _Prop_Bool_Value;
		
		private long _Lnk_Belrobex_Links;
		
		private EntityRef<Belrobex_Link> _Belrobex_Link;
		
		public Belrobex_Link_Bool_Property()
		{
			this._Belrobex_Link = default(EntityRef<Belrobex_Link>);
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true)]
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
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Descr", DbType="VARCHAR(50) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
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
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Value", DbType="TINYINT(1) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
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
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Links", Storage="_Lnk_Belrobex_Links", CanBeNull=false, DbType="BIGINT(20) NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
						throw new Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Links");
					this._Lnk_Belrobex_Links = value;
					this.SendPropertyChanged("Lnk_Belrobex_Links");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Link_Belrobex_Link_Bool_Property", Storage="_Belrobex_Link", ThisKey="Lnk_Belrobex_Links", OtherKey="Link_Id", IsForeignKey=true)]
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
						previousValue.Belrobex_Link_Bool_Properties.Remove(this);
					}
					this._Belrobex_Link.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Links = value.Link_Id;
						value.Belrobex_Link_Bool_Properties.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Links = default(long);
					}
					this.SendPropertyChanged("Belrobex_Link");
				}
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
	}
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_link_integer_properties")]
	public class Belrobex_Link_Integer_Property : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Prop_Int_Id;
		
		private string _Prop_Int_Descr;
		
		private long _Prop_Int_Value;
		
		private long _Lnk_Belrobex_Links;
		
		private EntityRef<Belrobex_Link> _Belrobex_Link;
		
		public Belrobex_Link_Integer_Property()
		{
			this._Belrobex_Link = default(EntityRef<Belrobex_Link>);
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true)]
		public long Prop_Int_Id
		{
			get
			{
				return this._Prop_Int_Id;
			}
			set
			{
				if ((this._Prop_Int_Id != value))
				{
					this.SendPropertyChanging("Prop_Int_Id");
					this._Prop_Int_Id = value;
					this.SendPropertyChanged("Prop_Int_Id");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Descr", DbType="VARCHAR(50) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string Prop_Int_Descr
		{
			get
			{
				return this._Prop_Int_Descr;
			}
			set
			{
				if ((this._Prop_Int_Descr != value))
				{
					this.SendPropertyChanging("Prop_Int_Descr");
					this._Prop_Int_Descr = value;
					this.SendPropertyChanged("Prop_Int_Descr");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Value", DbType="BIGINT(20) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public long Prop_Int_Value
		{
			get
			{
				return this._Prop_Int_Value;
			}
			set
			{
				if ((this._Prop_Int_Value != value))
				{
					this.SendPropertyChanging("Prop_Int_Value");
					this._Prop_Int_Value = value;
					this.SendPropertyChanged("Prop_Int_Value");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Links", Storage="_Lnk_Belrobex_Links", CanBeNull=false, DbType="BIGINT(20) NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
						throw new Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Links");
					this._Lnk_Belrobex_Links = value;
					this.SendPropertyChanged("Lnk_Belrobex_Links");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Link_Belrobex_Link_Integer_Property", Storage="_Belrobex_Link", ThisKey="Lnk_Belrobex_Links", OtherKey="Link_Id", IsForeignKey=true)]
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
						previousValue.Belrobex_Link_Integer_Properties.Remove(this);
					}
					this._Belrobex_Link.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Links = value.Link_Id;
						value.Belrobex_Link_Integer_Properties.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Links = default(long);
					}
					this.SendPropertyChanged("Belrobex_Link");
				}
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
	}
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_link_string_properties")]
	public class Belrobex_Link_String_Property : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Prop_String_Id;
		
		private string _Prop_String_Descr;
		
		private string _Prop_String_Value;
		
		private long _Lnk_Belrobex_Links;
		
		private EntityRef<Belrobex_Link> _Belrobex_Link;
		
		public Belrobex_Link_String_Property()
		{
			this._Belrobex_Link = default(EntityRef<Belrobex_Link>);
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_String_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true)]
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
				if ((this._Prop_String_Descr != value))
				{
					this.SendPropertyChanging("Prop_String_Descr");
					this._Prop_String_Descr = value;
					this.SendPropertyChanged("Prop_String_Descr");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_String_Value", DbType="VARCHAR(1000) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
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
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Links", Storage="_Lnk_Belrobex_Links", CanBeNull=false, DbType="BIGINT(20) NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
						throw new Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_Links");
					this._Lnk_Belrobex_Links = value;
					this.SendPropertyChanged("Lnk_Belrobex_Links");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Link_Belrobex_Link_String_Property", Storage="_Belrobex_Link", ThisKey="Lnk_Belrobex_Links", OtherKey="Link_Id", IsForeignKey=true)]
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
						previousValue.Belrobex_Link_String_Properties.Remove(this);
					}
					this._Belrobex_Link.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Links = value.Link_Id;
						value.Belrobex_Link_String_Properties.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Links = default(long);
					}
					this.SendPropertyChanged("Belrobex_Link");
				}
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
	}
}
#pragma warning restore 1591
