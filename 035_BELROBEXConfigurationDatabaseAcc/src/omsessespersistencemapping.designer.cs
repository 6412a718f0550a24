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

	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_reports")]
	public partial class Belrobex_Report : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Report_Id;
		
		private string _Report_Name;
		
		private string _Report_Type;
		
		private string _Report_SubType;
		
		private string _Report_Template;
		
		private System.DateTime _Report_Creation;
		
		private System.Nullable<bool> _Report_Format_PDF;
		
		private System.Nullable<bool> _Report_Format_CSV;
		
		private System.Nullable<bool> _Report_Format_DOCX;
		
		private System.Nullable<bool> _Report_Format_HTML;
		
		private System.Nullable<bool> _Report_Format_TXT;
		
		private System.Nullable<bool> _Report_Format_XLS;
		
		private System.Nullable<bool> _Report_Format_XLSX;
		
		private System.Nullable<int> _Lnk_Belrobex_ScheduleActions;
		
		private EntitySet<Belrobex_Lt_Reports_Link> _Belrobex_Lt_Reports_Links;
		
		private EntityRef<Belrobex_Scheduleaction> _Belrobex_Scheduleaction;
		
		public Belrobex_Report()
		{
			this._Belrobex_Lt_Reports_Links = new EntitySet<Belrobex_Lt_Reports_Link>(new Action<Belrobex_Lt_Reports_Link>(this.attach_Belrobex_Lt_Reports_Links), new Action<Belrobex_Lt_Reports_Link>(this.detach_Belrobex_Lt_Reports_Links));
			this._Belrobex_Scheduleaction = default(EntityRef<Belrobex_Scheduleaction>);
			OnCreated();
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Report_Id", AutoSync=AutoSync.OnInsert, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int Report_Id
		{
			get
			{
				return this._Report_Id;
			}
			set
			{
				if ((this._Report_Id != value))
				{
					this.OnReport_IdChanging(value);
					this.SendPropertyChanging("Report_Id");
					this._Report_Id = value;
					this.SendPropertyChanged("Report_Id");
					this.OnReport_IdChanged();
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Report_Name", DbType="LONGTEXT NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string Report_Name
		{
			get
			{
				return this._Report_Name;
			}
			set
			{
				if ((this._Report_Name != value))
				{
					this.OnReport_NameChanging(value);
					this.SendPropertyChanging("Report_Name");
					this._Report_Name = value;
					this.SendPropertyChanged("Report_Name");
					this.OnReport_NameChanged();
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Report_Type", DbType="LONGTEXT NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string Report_Type
		{
			get
			{
				return this._Report_Type;
			}
			set
			{
				if ((this._Report_Type != value))
				{
					this.OnReport_TypeChanging(value);
					this.SendPropertyChanging("Report_Type");
					this._Report_Type = value;
					this.SendPropertyChanged("Report_Type");
					this.OnReport_TypeChanged();
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Report_SubType", DbType="LONGTEXT NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string Report_SubType
		{
			get
			{
				return this._Report_SubType;
			}
			set
			{
				if ((this._Report_SubType != value))
				{
					this.OnReport_SubTypeChanging(value);
					this.SendPropertyChanging("Report_SubType");
					this._Report_SubType = value;
					this.SendPropertyChanged("Report_SubType");
					this.OnReport_SubTypeChanged();
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Report_Template", DbType="LONGTEXT NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string Report_Template
		{
			get
			{
				return this._Report_Template;
			}
			set
			{
				if ((this._Report_Template != value))
				{
					this.OnReport_TemplateChanging(value);
					this.SendPropertyChanging("Report_Template");
					this._Report_Template = value;
					this.SendPropertyChanged("Report_Template");
					this.OnReport_TemplateChanged();
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Report_Creation", DbType="DATETIME NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public System.DateTime Report_Creation
		{
			get
			{
				return this._Report_Creation;
			}
			set
			{
				if ((this._Report_Creation != value))
				{
					this.OnReport_CreationChanging(value);
					this.SendPropertyChanging("Report_Creation");
					this._Report_Creation = value;
					this.SendPropertyChanged("Report_Creation");
					this.OnReport_CreationChanged();
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Report_Format_PDF", DbType="TINYINT(1) NULL", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> Report_Format_PDF
		{
			get
			{
				return this._Report_Format_PDF;
			}
			set
			{
				if ((this._Report_Format_PDF != value))
				{
					this.OnReport_Format_PDFChanging(value);
					this.SendPropertyChanging("Report_Format_PDF");
					this._Report_Format_PDF = value;
					this.SendPropertyChanged("Report_Format_PDF");
					this.OnReport_Format_PDFChanged();
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Report_Format_CSV", DbType="TINYINT(1) NULL", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> Report_Format_CSV
		{
			get
			{
				return this._Report_Format_CSV;
			}
			set
			{
				if ((this._Report_Format_CSV != value))
				{
					this.OnReport_Format_CSVChanging(value);
					this.SendPropertyChanging("Report_Format_CSV");
					this._Report_Format_CSV = value;
					this.SendPropertyChanged("Report_Format_CSV");
					this.OnReport_Format_CSVChanged();
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Report_Format_DOCX", DbType="TINYINT(1) NULL", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> Report_Format_DOCX
		{
			get
			{
				return this._Report_Format_DOCX;
			}
			set
			{
				if ((this._Report_Format_DOCX != value))
				{
					this.OnReport_Format_DOCXChanging(value);
					this.SendPropertyChanging("Report_Format_DOCX");
					this._Report_Format_DOCX = value;
					this.SendPropertyChanged("Report_Format_DOCX");
					this.OnReport_Format_DOCXChanged();
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Report_Format_HTML", DbType="TINYINT(1) NULL", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> Report_Format_HTML
		{
			get
			{
				return this._Report_Format_HTML;
			}
			set
			{
				if ((this._Report_Format_HTML != value))
				{
					this.OnReport_Format_HTMLChanging(value);
					this.SendPropertyChanging("Report_Format_HTML");
					this._Report_Format_HTML = value;
					this.SendPropertyChanged("Report_Format_HTML");
					this.OnReport_Format_HTMLChanged();
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Report_Format_TXT", DbType="TINYINT(1) NULL", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> Report_Format_TXT
		{
			get
			{
				return this._Report_Format_TXT;
			}
			set
			{
				if ((this._Report_Format_TXT != value))
				{
					this.OnReport_Format_TXTChanging(value);
					this.SendPropertyChanging("Report_Format_TXT");
					this._Report_Format_TXT = value;
					this.SendPropertyChanged("Report_Format_TXT");
					this.OnReport_Format_TXTChanged();
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Report_Format_XLS", DbType="TINYINT(1) NULL", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> Report_Format_XLS
		{
			get
			{
				return this._Report_Format_XLS;
			}
			set
			{
				if ((this._Report_Format_XLS != value))
				{
					this.OnReport_Format_XLSChanging(value);
					this.SendPropertyChanging("Report_Format_XLS");
					this._Report_Format_XLS = value;
					this.SendPropertyChanged("Report_Format_XLS");
					this.OnReport_Format_XLSChanged();
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Report_Format_XLSX", DbType="TINYINT(1) NULL", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> Report_Format_XLSX
		{
			get
			{
				return this._Report_Format_XLSX;
			}
			set
			{
				if ((this._Report_Format_XLSX != value))
				{
					this.OnReport_Format_XLSXChanging(value);
					this.SendPropertyChanging("Report_Format_XLSX");
					this._Report_Format_XLSX = value;
					this.SendPropertyChanged("Report_Format_XLSX");
					this.OnReport_Format_XLSXChanged();
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_ScheduleActions", Storage="_Lnk_Belrobex_ScheduleActions", DbType="INT(11) NULL", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Lnk_Belrobex_ScheduleActions
		{
			get
			{
				return this._Lnk_Belrobex_ScheduleActions;
			}
			set
			{
				if ((this._Lnk_Belrobex_ScheduleActions != value))
				{
					if (this._Belrobex_Scheduleaction.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnLnk_Belrobex_ScheduleActionsChanging(value);
					this.SendPropertyChanging("Lnk_Belrobex_ScheduleActions");
					this._Lnk_Belrobex_ScheduleActions = value;
					this.SendPropertyChanged("Lnk_Belrobex_ScheduleActions");
					this.OnLnk_Belrobex_ScheduleActionsChanged();
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Report_Belrobex_Lt_Reports_Link", Storage="_Belrobex_Lt_Reports_Links", ThisKey="Report_Id", OtherKey="Lnk_Belrobex_Reports", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Lt_Reports_Link> Belrobex_Lt_Reports_Links
		{
			get
			{
				return this._Belrobex_Lt_Reports_Links;
			}
			set
			{
				this._Belrobex_Lt_Reports_Links.Assign(value);
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Scheduleaction_Belrobex_Report", Storage="_Belrobex_Scheduleaction", ThisKey="Lnk_Belrobex_ScheduleActions", OtherKey="ScheduleAction_Id", IsForeignKey=true)]
		public Belrobex_Scheduleaction Belrobex_Scheduleaction
		{
			get
			{
				return this._Belrobex_Scheduleaction.Entity;
			}
			set
			{
				Belrobex_Scheduleaction previousValue = this._Belrobex_Scheduleaction.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Scheduleaction.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Scheduleaction");
					if ((previousValue != null))
					{
						this._Belrobex_Scheduleaction.Entity = null;
						previousValue.Belrobex_Reports.Remove(this);
					}
					this._Belrobex_Scheduleaction.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_ScheduleActions = value.ScheduleAction_Id;
						value.Belrobex_Reports.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_ScheduleActions = default(Nullable<int>);
					}
					this.SendPropertyChanged("Belrobex_Scheduleaction");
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

        partial void OnCreated();
        partial void OnReport_IdChanging(int value);
        partial void OnReport_IdChanged();
        partial void OnReport_NameChanging(string value);
        partial void OnReport_NameChanged();
        partial void OnReport_TypeChanging(string value);
        partial void OnReport_TypeChanged();
        partial void OnReport_SubTypeChanging(string value);
        partial void OnReport_SubTypeChanged();
        partial void OnReport_TemplateChanging(string value);
        partial void OnReport_TemplateChanged();
        partial void OnReport_CreationChanging(System.DateTime value);
        partial void OnReport_CreationChanged();
        partial void OnReport_Format_PDFChanging(bool? value);
        partial void OnReport_Format_PDFChanged();
        partial void OnReport_Format_CSVChanging(bool? value);
        partial void OnReport_Format_CSVChanged();
        partial void OnReport_Format_DOCXChanging(bool? value);
        partial void OnReport_Format_DOCXChanged();
        partial void OnReport_Format_HTMLChanging(bool? value);
        partial void OnReport_Format_HTMLChanged();
        partial void OnReport_Format_TXTChanging(bool? value);
        partial void OnReport_Format_TXTChanged();
        partial void OnReport_Format_XLSChanging(bool? value);
        partial void OnReport_Format_XLSChanged();
        partial void OnReport_Format_XLSXChanging(bool? value);
        partial void OnReport_Format_XLSXChanged();
        partial void OnLnk_Belrobex_ScheduleActionsChanging(int? value);
        partial void OnLnk_Belrobex_ScheduleActionsChanged();
		
		private void attach_Belrobex_Lt_Reports_Links(Belrobex_Lt_Reports_Link entity)
		{
			this.SendPropertyChanging("Belrobex_Lt_Reports_Links");
			entity.Belrobex_Report = this;
		}
		
		private void detach_Belrobex_Lt_Reports_Links(Belrobex_Lt_Reports_Link entity)
		{
			this.SendPropertyChanging("Belrobex_Lt_Reports_Links");
			entity.Belrobex_Report = null;
		}
	}
	
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_scheduleactions")]
	public partial class Belrobex_Scheduleaction : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _ScheduleAction_Id;
		
		private string _ScheduleAction_TimeStamp;
		
		private System.Nullable<int> _Lnk_Belrobex_Components;
		
		private EntitySet<Belrobex_Report> _Belrobex_Reports;
		
		private EntityRef<Belrobex_Component> _Belrobex_Component;
		
		private EntitySet<Belrobex_Schedule> _Belrobex_Schedules;
		
		public Belrobex_Scheduleaction()
		{
			this._Belrobex_Reports = new EntitySet<Belrobex_Report>(new Action<Belrobex_Report>(this.attach_Belrobex_Reports), new Action<Belrobex_Report>(this.detach_Belrobex_Reports));
			this._Belrobex_Component = default(EntityRef<Belrobex_Component>);
			this._Belrobex_Schedules = new EntitySet<Belrobex_Schedule>(new Action<Belrobex_Schedule>(this.attach_Belrobex_Schedules), new Action<Belrobex_Schedule>(this.detach_Belrobex_Schedules));
			OnCreated();
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_ScheduleAction_Id", AutoSync=AutoSync.OnInsert, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int ScheduleAction_Id
		{
			get
			{
				return this._ScheduleAction_Id;
			}
			set
			{
				if ((this._ScheduleAction_Id != value))
				{
					this.OnScheduleAction_IdChanging(value);
					this.SendPropertyChanging("ScheduleAction_Id");
					this._ScheduleAction_Id = value;
					this.SendPropertyChanged("ScheduleAction_Id");
					this.OnScheduleAction_IdChanged();
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_ScheduleAction_TimeStamp", DbType="VARCHAR(50) NULL", UpdateCheck=UpdateCheck.Never)]
		public string ScheduleAction_TimeStamp
		{
			get
			{
				return this._ScheduleAction_TimeStamp;
			}
			set
			{
				if ((this._ScheduleAction_TimeStamp != value))
				{
					this.OnScheduleAction_TimeStampChanging(value);
					this.SendPropertyChanging("ScheduleAction_TimeStamp");
					this._ScheduleAction_TimeStamp = value;
					this.SendPropertyChanged("ScheduleAction_TimeStamp");
					this.OnScheduleAction_TimeStampChanged();
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Components", Storage="_Lnk_Belrobex_Components", DbType="INT(11) NULL", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Lnk_Belrobex_Components
		{
			get
			{
				return this._Lnk_Belrobex_Components;
			}
			set
			{
				if ((this._Lnk_Belrobex_Components != value))
				{
					if (this._Belrobex_Component.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnLnk_Belrobex_ComponentsChanging(value);
					this.SendPropertyChanging("Lnk_Belrobex_Components");
					this._Lnk_Belrobex_Components = value;
					this.SendPropertyChanged("Lnk_Belrobex_Components");
					this.OnLnk_Belrobex_ComponentsChanged();
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Scheduleaction_Belrobex_Report", Storage="_Belrobex_Reports", ThisKey="ScheduleAction_Id", OtherKey="Lnk_Belrobex_ScheduleActions", DeleteRule="NO ACTION")]
		public EntitySet<Belrobex_Report> Belrobex_Reports
		{
			get
			{
				return this._Belrobex_Reports;
			}
			set
			{
				this._Belrobex_Reports.Assign(value);
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Component_Belrobex_Scheduleaction", Storage="_Belrobex_Component", ThisKey="Lnk_Belrobex_Components", OtherKey="Comp_Id", IsForeignKey=true)]
		public Belrobex_Component Belrobex_Component
		{
			get
			{
				return this._Belrobex_Component.Entity;
			}
			set
			{
				Belrobex_Component previousValue = this._Belrobex_Component.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Component.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Component");
					if ((previousValue != null))
					{
						this._Belrobex_Component.Entity = null;
						previousValue.Belrobex_Scheduleactions.Remove(this);
					}
					this._Belrobex_Component.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_Components = value.Comp_Id;
						value.Belrobex_Scheduleactions.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_Components = default(Nullable<int>);
					}
					this.SendPropertyChanged("Belrobex_Component");
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Scheduleaction_Belrobex_Schedule", Storage="_Belrobex_Schedules", ThisKey="ScheduleAction_Id", OtherKey="Lnk_Belrobex_ScheduleActions", DeleteRule="CASCADE")]
		public EntitySet<Belrobex_Schedule> Belrobex_Schedules
		{
			get
			{
				return this._Belrobex_Schedules;
			}
			set
			{
				this._Belrobex_Schedules.Assign(value);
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

        partial void OnCreated();
        partial void OnScheduleAction_IdChanging(int value);
        partial void OnScheduleAction_IdChanged();
        partial void OnScheduleAction_TimeStampChanging(string value);
        partial void OnScheduleAction_TimeStampChanged();
        partial void OnLnk_Belrobex_ComponentsChanging(int? value);
        partial void OnLnk_Belrobex_ComponentsChanged();
		
		private void attach_Belrobex_Reports(Belrobex_Report entity)
		{
			this.SendPropertyChanging("Belrobex_Reports");
			entity.Belrobex_Scheduleaction = this;
		}
		
		private void detach_Belrobex_Reports(Belrobex_Report entity)
		{
			this.SendPropertyChanging("Belrobex_Reports");
			entity.Belrobex_Scheduleaction = null;
		}
		
		private void attach_Belrobex_Schedules(Belrobex_Schedule entity)
		{
			this.SendPropertyChanging("Belrobex_Schedules");
			entity.Belrobex_Scheduleaction = this;
		}
		
		private void detach_Belrobex_Schedules(Belrobex_Schedule entity)
		{
			this.SendPropertyChanging("Belrobex_Schedules");
			entity.Belrobex_Scheduleaction = null;
		}
	}
	
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_schedules")]
	public partial class Belrobex_Schedule : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Schedule_Id;
		
		private System.DateTime _Schedule_StartTime;
		
		private long _Schedule_TimeSpan;
		
		private int _Schedule_Repeats;
		
		private int _Lnk_Belrobex_ScheduleActions;
		
		private EntityRef<Belrobex_Scheduleaction> _Belrobex_Scheduleaction;
		
		public Belrobex_Schedule()
		{
			this._Belrobex_Scheduleaction = default(EntityRef<Belrobex_Scheduleaction>);
			OnCreated();
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Schedule_Id", AutoSync=AutoSync.OnInsert, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int Schedule_Id
		{
			get
			{
				return this._Schedule_Id;
			}
			set
			{
				if ((this._Schedule_Id != value))
				{
					this.OnSchedule_IdChanging(value);
					this.SendPropertyChanging("Schedule_Id");
					this._Schedule_Id = value;
					this.SendPropertyChanged("Schedule_Id");
					this.OnSchedule_IdChanged();
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Schedule_StartTime", DbType="DATETIME NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public System.DateTime Schedule_StartTime
		{
			get
			{
				return this._Schedule_StartTime;
			}
			set
			{
				if ((this._Schedule_StartTime != value))
				{
					this.OnSchedule_StartTimeChanging(value);
					this.SendPropertyChanging("Schedule_StartTime");
					this._Schedule_StartTime = value;
					this.SendPropertyChanged("Schedule_StartTime");
					this.OnSchedule_StartTimeChanged();
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Schedule_TimeSpan", DbType="BIGINT(20) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public long Schedule_TimeSpan
		{
			get
			{
				return this._Schedule_TimeSpan;
			}
			set
			{
				if ((this._Schedule_TimeSpan != value))
				{
					this.OnSchedule_TimeSpanChanging(value);
					this.SendPropertyChanging("Schedule_TimeSpan");
					this._Schedule_TimeSpan = value;
					this.SendPropertyChanged("Schedule_TimeSpan");
					this.OnSchedule_TimeSpanChanged();
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Schedule_Repeats", DbType="INT(11) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public int Schedule_Repeats
		{
			get
			{
				return this._Schedule_Repeats;
			}
			set
			{
				if ((this._Schedule_Repeats != value))
				{
					this.OnSchedule_RepeatsChanging(value);
					this.SendPropertyChanging("Schedule_Repeats");
					this._Schedule_Repeats = value;
					this.SendPropertyChanged("Schedule_Repeats");
					this.OnSchedule_RepeatsChanged();
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_ScheduleActions", Storage="_Lnk_Belrobex_ScheduleActions", DbType="INT(11) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public int Lnk_Belrobex_ScheduleActions
		{
			get
			{
				return this._Lnk_Belrobex_ScheduleActions;
			}
			set
			{
				if ((this._Lnk_Belrobex_ScheduleActions != value))
				{
					if (this._Belrobex_Scheduleaction.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnLnk_Belrobex_ScheduleActionsChanging(value);
					this.SendPropertyChanging("Lnk_Belrobex_ScheduleActions");
					this._Lnk_Belrobex_ScheduleActions = value;
					this.SendPropertyChanged("Lnk_Belrobex_ScheduleActions");
					this.OnLnk_Belrobex_ScheduleActionsChanged();
				}
			}
		}
		
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Scheduleaction_Belrobex_Schedule", Storage="_Belrobex_Scheduleaction", ThisKey="Lnk_Belrobex_ScheduleActions", OtherKey="ScheduleAction_Id", IsForeignKey=true)]
		public Belrobex_Scheduleaction Belrobex_Scheduleaction
		{
			get
			{
				return this._Belrobex_Scheduleaction.Entity;
			}
			set
			{
				Belrobex_Scheduleaction previousValue = this._Belrobex_Scheduleaction.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Scheduleaction.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Scheduleaction");
					if ((previousValue != null))
					{
						this._Belrobex_Scheduleaction.Entity = null;
						previousValue.Belrobex_Schedules.Remove(this);
					}
					this._Belrobex_Scheduleaction.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_ScheduleActions = value.ScheduleAction_Id;
						value.Belrobex_Schedules.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_ScheduleActions = default(int);
					}
					this.SendPropertyChanged("Belrobex_Scheduleaction");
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

        partial void OnCreated();
        partial void OnSchedule_IdChanging(int value);
        partial void OnSchedule_IdChanged();
        partial void OnSchedule_StartTimeChanging(System.DateTime value);
        partial void OnSchedule_StartTimeChanged();
        partial void OnSchedule_TimeSpanChanging(long value);
        partial void OnSchedule_TimeSpanChanged();
        partial void OnSchedule_RepeatsChanging(int value);
        partial void OnSchedule_RepeatsChanged();
        partial void OnLnk_Belrobex_ScheduleActionsChanging(int value);
        partial void OnLnk_Belrobex_ScheduleActionsChanged();
	}
}
#pragma warning restore 1591
