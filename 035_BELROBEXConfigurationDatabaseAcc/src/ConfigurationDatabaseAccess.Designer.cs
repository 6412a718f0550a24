namespace BELROBEX.ConfigurationDatabaseAccess
{
	using Devart.Data.Linq;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// Represents the mapping of the 'databaseinfo' table
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="databaseinfo")]
	public class Databaseinfo : System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(String.Empty);
		private string _DatabaseVersion;
		private System.Nullable<System.DateTime> _DatabaseBackupInfo;
		
		public Databaseinfo()
		{
		}
		
		/// <summary>
		/// Represents the mapping of the 'DatabaseVersion' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_DatabaseVersion", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", IsPrimaryKey=true)]
		public string DatabaseVersion
		{
			get
			{
				return this._DatabaseVersion;
			}
			set
			{
				if ((this._DatabaseVersion != value))
				{
					this.SendPropertyChanging("DatabaseVersion");
					this._DatabaseVersion = value;
					this.SendPropertyChanged("DatabaseVersion");
				}
			}
		}
		
		/// <summary>
		/// Represents the mapping of the 'DatabaseBackupInfo' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_DatabaseBackupInfo", DbType="DATETIME NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public System.Nullable<System.DateTime> DatabaseBackupInfo
		{
			get
			{
				return this._DatabaseBackupInfo;
			}
			set
			{
				if ((this._DatabaseBackupInfo != value))
				{
					this.SendPropertyChanging("DatabaseBackupInfo");
					this._DatabaseBackupInfo = value;
					this.SendPropertyChanged("DatabaseBackupInfo");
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
	}
	
	/// <summary>
	/// Represents the mapping of the 'eventlog' table
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="eventlog")]
	public class Eventlog : System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(String.Empty);
		private long _EvtId;
		private System.Nullable<int> _EvtCat;
		private System.Nullable<int> _EvtSubCat;
		private string _EvtSource;
		private string _EvtReporter;
		private string _EvtText;
		private System.Nullable<int> _EvtType;
		private System.Nullable<int> _EvtSeverity;
		private string _EvtProbCause;
		private string _EvtCode;
		private string _EvtCaption;
		private string _EvtTxt;
		private string _EvtHelp;
		private System.Nullable<int> _EvtStatus;
		private System.Nullable<int> _EvtReqType;
		private string _EvtMeasured;
		private string _EvtExpected;
		private string _EvtPropName;
		private string _EvtInvValue;
		private System.Nullable<System.DateTime> _EvtTime;
		private System.Nullable<int> _EvtConfType;
		private string _EvtUserName;
		
		public Eventlog()
		{
		}
		
		/// <summary>
		/// Represents the mapping of the 'EvtId' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_EvtId", AutoSync=global::Devart.Data.Linq.Mapping.AutoSync.OnInsert, CanBeNull=false, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
		public long EvtId
		{
			get
			{
				return this._EvtId;
			}
			set
			{
				if ((this._EvtId != value))
				{
					this.SendPropertyChanging("EvtId");
					this._EvtId = value;
					this.SendPropertyChanged("EvtId");
				}
			}
		}
		
		/// <summary>
		/// Represents the mapping of the 'EvtCat' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_EvtCat", DbType="INT(11) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public System.Nullable<int> EvtCat
		{
			get
			{
				return this._EvtCat;
			}
			set
			{
				if ((this._EvtCat != value))
				{
					this.SendPropertyChanging("EvtCat");
					this._EvtCat = value;
					this.SendPropertyChanged("EvtCat");
				}
			}
		}
		
		/// <summary>
		/// Represents the mapping of the 'EvtSubCat' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_EvtSubCat", DbType="INT(11) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public System.Nullable<int> EvtSubCat
		{
			get
			{
				return this._EvtSubCat;
			}
			set
			{
				if ((this._EvtSubCat != value))
				{
					this.SendPropertyChanging("EvtSubCat");
					this._EvtSubCat = value;
					this.SendPropertyChanged("EvtSubCat");
				}
			}
		}
		
		/// <summary>
		/// Represents the mapping of the 'EvtSource' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_EvtSource", DbType="VARCHAR(250) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public string EvtSource
		{
			get
			{
				return this._EvtSource;
			}
			set
			{
				if ((this._EvtSource != value))
				{
					this.SendPropertyChanging("EvtSource");
					this._EvtSource = value;
					this.SendPropertyChanged("EvtSource");
				}
			}
		}
		
		/// <summary>
		/// Represents the mapping of the 'EvtReporter' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_EvtReporter", DbType="VARCHAR(250) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public string EvtReporter
		{
			get
			{
				return this._EvtReporter;
			}
			set
			{
				if ((this._EvtReporter != value))
				{
					this.SendPropertyChanging("EvtReporter");
					this._EvtReporter = value;
					this.SendPropertyChanged("EvtReporter");
				}
			}
		}
		
		/// <summary>
		/// Represents the mapping of the 'EvtText' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_EvtText", DbType="VARCHAR(2000) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public string EvtText
		{
			get
			{
				return this._EvtText;
			}
			set
			{
				if ((this._EvtText != value))
				{
					this.SendPropertyChanging("EvtText");
					this._EvtText = value;
					this.SendPropertyChanged("EvtText");
				}
			}
		}
		
		/// <summary>
		/// Represents the mapping of the 'EvtType' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_EvtType", DbType="INT(11) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public System.Nullable<int> EvtType
		{
			get
			{
				return this._EvtType;
			}
			set
			{
				if ((this._EvtType != value))
				{
					this.SendPropertyChanging("EvtType");
					this._EvtType = value;
					this.SendPropertyChanged("EvtType");
				}
			}
		}
		
		/// <summary>
		/// Represents the mapping of the 'EvtSeverity' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_EvtSeverity", DbType="INT(11) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public System.Nullable<int> EvtSeverity
		{
			get
			{
				return this._EvtSeverity;
			}
			set
			{
				if ((this._EvtSeverity != value))
				{
					this.SendPropertyChanging("EvtSeverity");
					this._EvtSeverity = value;
					this.SendPropertyChanged("EvtSeverity");
				}
			}
		}
		
		/// <summary>
		/// Represents the mapping of the 'EvtProbCause' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_EvtProbCause", DbType="VARCHAR(250) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public string EvtProbCause
		{
			get
			{
				return this._EvtProbCause;
			}
			set
			{
				if ((this._EvtProbCause != value))
				{
					this.SendPropertyChanging("EvtProbCause");
					this._EvtProbCause = value;
					this.SendPropertyChanged("EvtProbCause");
				}
			}
		}
		
		/// <summary>
		/// Represents the mapping of the 'EvtCode' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_EvtCode", DbType="VARCHAR(250) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public string EvtCode
		{
			get
			{
				return this._EvtCode;
			}
			set
			{
				if ((this._EvtCode != value))
				{
					this.SendPropertyChanging("EvtCode");
					this._EvtCode = value;
					this.SendPropertyChanged("EvtCode");
				}
			}
		}
		
		/// <summary>
		/// Represents the mapping of the 'EvtCaption' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_EvtCaption", DbType="VARCHAR(250) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public string EvtCaption
		{
			get
			{
				return this._EvtCaption;
			}
			set
			{
				if ((this._EvtCaption != value))
				{
					this.SendPropertyChanging("EvtCaption");
					this._EvtCaption = value;
					this.SendPropertyChanged("EvtCaption");
				}
			}
		}
		
		/// <summary>
		/// Represents the mapping of the 'EvtTxt' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_EvtTxt", DbType="VARCHAR(250) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public string EvtTxt
		{
			get
			{
				return this._EvtTxt;
			}
			set
			{
				if ((this._EvtTxt != value))
				{
					this.SendPropertyChanging("EvtTxt");
					this._EvtTxt = value;
					this.SendPropertyChanged("EvtTxt");
				}
			}
		}
		
		/// <summary>
		/// Represents the mapping of the 'EvtHelp' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_EvtHelp", DbType="VARCHAR(2000) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public string EvtHelp
		{
			get
			{
				return this._EvtHelp;
			}
			set
			{
				if ((this._EvtHelp != value))
				{
					this.SendPropertyChanging("EvtHelp");
					this._EvtHelp = value;
					this.SendPropertyChanged("EvtHelp");
				}
			}
		}
		
		/// <summary>
		/// Represents the mapping of the 'EvtStatus' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_EvtStatus", DbType="INT(11) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public System.Nullable<int> EvtStatus
		{
			get
			{
				return this._EvtStatus;
			}
			set
			{
				if ((this._EvtStatus != value))
				{
					this.SendPropertyChanging("EvtStatus");
					this._EvtStatus = value;
					this.SendPropertyChanged("EvtStatus");
				}
			}
		}
		
		/// <summary>
		/// Represents the mapping of the 'EvtReqType' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_EvtReqType", DbType="INT(11) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public System.Nullable<int> EvtReqType
		{
			get
			{
				return this._EvtReqType;
			}
			set
			{
				if ((this._EvtReqType != value))
				{
					this.SendPropertyChanging("EvtReqType");
					this._EvtReqType = value;
					this.SendPropertyChanged("EvtReqType");
				}
			}
		}
		
		/// <summary>
		/// Represents the mapping of the 'EvtMeasured' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_EvtMeasured", DbType="VARCHAR(250) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public string EvtMeasured
		{
			get
			{
				return this._EvtMeasured;
			}
			set
			{
				if ((this._EvtMeasured != value))
				{
					this.SendPropertyChanging("EvtMeasured");
					this._EvtMeasured = value;
					this.SendPropertyChanged("EvtMeasured");
				}
			}
		}
		
		/// <summary>
		/// Represents the mapping of the 'EvtExpected' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_EvtExpected", DbType="VARCHAR(250) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public string EvtExpected
		{
			get
			{
				return this._EvtExpected;
			}
			set
			{
				if ((this._EvtExpected != value))
				{
					this.SendPropertyChanging("EvtExpected");
					this._EvtExpected = value;
					this.SendPropertyChanged("EvtExpected");
				}
			}
		}
		
		/// <summary>
		/// Represents the mapping of the 'EvtPropName' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_EvtPropName", DbType="VARCHAR(250) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public string EvtPropName
		{
			get
			{
				return this._EvtPropName;
			}
			set
			{
				if ((this._EvtPropName != value))
				{
					this.SendPropertyChanging("EvtPropName");
					this._EvtPropName = value;
					this.SendPropertyChanged("EvtPropName");
				}
			}
		}
		
		/// <summary>
		/// Represents the mapping of the 'EvtInvValue' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_EvtInvValue", DbType="VARCHAR(250) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public string EvtInvValue
		{
			get
			{
				return this._EvtInvValue;
			}
			set
			{
				if ((this._EvtInvValue != value))
				{
					this.SendPropertyChanging("EvtInvValue");
					this._EvtInvValue = value;
					this.SendPropertyChanged("EvtInvValue");
				}
			}
		}
		
		/// <summary>
		/// Represents the mapping of the 'EvtTime' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_EvtTime", DbType="DATETIME NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public System.Nullable<System.DateTime> EvtTime
		{
			get
			{
				return this._EvtTime;
			}
			set
			{
				if ((this._EvtTime != value))
				{
					this.SendPropertyChanging("EvtTime");
					this._EvtTime = value;
					this.SendPropertyChanged("EvtTime");
				}
			}
		}
		
		/// <summary>
		/// Represents the mapping of the 'EvtConfType' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_EvtConfType", DbType="INT(11) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public System.Nullable<int> EvtConfType
		{
			get
			{
				return this._EvtConfType;
			}
			set
			{
				if ((this._EvtConfType != value))
				{
					this.SendPropertyChanging("EvtConfType");
					this._EvtConfType = value;
					this.SendPropertyChanged("EvtConfType");
				}
			}
		}
		
		/// <summary>
		/// Represents the mapping of the 'EvtUserName' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_EvtUserName", DbType="VARCHAR(64) NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public string EvtUserName
		{
			get
			{
				return this._EvtUserName;
			}
			set
			{
				if ((this._EvtUserName != value))
				{
					this.SendPropertyChanging("EvtUserName");
					this._EvtUserName = value;
					this.SendPropertyChanged("EvtUserName");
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
	}
	
	/// <summary>
	/// Represents the mapping of the 'belrobex_accessexternallan_bool_properties' table
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_accessexternallan_bool_properties")]
	public class Belrobex_Accessexternallan_Bool_Property : System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(String.Empty);
		private long _Prop_Bool_Id;
		private string _Prop_Bool_Descr;
		private bool _Prop_Bool_Value;
		private int _Lnk_Belrobex_AccessExternalLans;
		private EntityRef<Belrobex_Accessexternallan> _Belrobex_Accessexternallan;
		
		public Belrobex_Accessexternallan_Bool_Property()
		{
			this._Belrobex_Accessexternallan = default(EntityRef<Belrobex_Accessexternallan>);
		}
		
		/// <summary>
		/// Represents the mapping of the 'Prop_Bool_Id' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Id", AutoSync=global::Devart.Data.Linq.Mapping.AutoSync.OnInsert, CanBeNull=false, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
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
		/// Represents the mapping of the 'Prop_Bool_Descr' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Descr", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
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
		
		/// <summary>
		/// Represents the mapping of the 'Prop_Bool_Value' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Bool_Value", CanBeNull=false, DbType="TINYINT(1) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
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
		/// Represents the mapping of the 'lnk_Belrobex_AccessExternalLans' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_AccessExternalLans", Storage="_Lnk_Belrobex_AccessExternalLans", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public int Lnk_Belrobex_AccessExternalLans
		{
			get
			{
				return this._Lnk_Belrobex_AccessExternalLans;
			}
			set
			{
				if ((this._Lnk_Belrobex_AccessExternalLans != value))
				{
					if (this._Belrobex_Accessexternallan.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_AccessExternalLans");
					this._Lnk_Belrobex_AccessExternalLans = value;
					this.SendPropertyChanged("Lnk_Belrobex_AccessExternalLans");
				}
			}
		}
		
		/// <summary>
		/// Represents the mapping of the 'Belrobex_Accessexternallan_Belrobex_Accessexternallan_Bool_Property' foreign key
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Accessexternallan_Belrobex_Accessexternallan_Bool_Property", Storage="_Belrobex_Accessexternallan", ThisKey="Lnk_Belrobex_AccessExternalLans", OtherKey="AccessExtLan_Id", IsForeignKey=true)]
		public Belrobex_Accessexternallan Belrobex_Accessexternallan
		{
			get
			{
				return this._Belrobex_Accessexternallan.Entity;
			}
			set
			{
				Belrobex_Accessexternallan previousValue = this._Belrobex_Accessexternallan.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Accessexternallan.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Accessexternallan");
					if ((previousValue != null))
					{
						this._Belrobex_Accessexternallan.Entity = null;
						previousValue.Belrobex_Accessexternallan_Bool_Properties.Remove(this);
					}
					this._Belrobex_Accessexternallan.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_AccessExternalLans = value.AccessExtLan_Id;
						value.Belrobex_Accessexternallan_Bool_Properties.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_AccessExternalLans = default(int);
					}
					this.SendPropertyChanged("Belrobex_Accessexternallan");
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
	}

	/// <summary>
	/// Represents the mapping of the 'belrobex_accessexternallan_integer_properties' table
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_accessexternallan_integer_properties")]
	public class Belrobex_Accessexternallan_Integer_Property : System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(String.Empty);
		private long _Prop_Int_Id;
		private string _Prop_Int_Descr;
		private long _Prop_Int_Value;
		private int _Lnk_Belrobex_AccessExternalLans;
		private EntityRef<Belrobex_Accessexternallan> _Belrobex_Accessexternallan;

		public Belrobex_Accessexternallan_Integer_Property()
		{
			this._Belrobex_Accessexternallan = default(EntityRef<Belrobex_Accessexternallan>);
		}

		/// <summary>
		/// Represents the mapping of the 'Prop_Int_Id' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Id", AutoSync=global::Devart.Data.Linq.Mapping.AutoSync.OnInsert, CanBeNull=false, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsDbGenerated=true, IsPrimaryKey=true)]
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
		
		/// <summary>
		/// Represents the mapping of the 'Prop_Int_Descr' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Descr", CanBeNull=false, DbType="VARCHAR(50) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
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
		
		/// <summary>
		/// Represents the mapping of the 'Prop_Int_Value' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Value", CanBeNull=false, DbType="BIGINT(20) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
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
		
		/// <summary>
		/// Represents the mapping of the 'lnk_Belrobex_AccessExternalLans' column
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_AccessExternalLans", Storage="_Lnk_Belrobex_AccessExternalLans", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=global::Devart.Data.Linq.Mapping.UpdateCheck.Never)]
		public int Lnk_Belrobex_AccessExternalLans
		{
			get
			{
				return this._Lnk_Belrobex_AccessExternalLans;
			}
			set
			{
				if ((this._Lnk_Belrobex_AccessExternalLans != value))
				{
					if (this._Belrobex_Accessexternallan.HasLoadedOrAssignedValue)
					{
						throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_AccessExternalLans");
					this._Lnk_Belrobex_AccessExternalLans = value;
					this.SendPropertyChanged("Lnk_Belrobex_AccessExternalLans");
				}
			}
		}
		
		/// <summary>
		/// Represents the mapping of the 'Belrobex_Accessexternallan_Belrobex_Accessexternallan_Integer_Property' foreign key
		/// </summary>
		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Accessexternallan_Belrobex_Accessexternallan_Integer_Property", Storage="_Belrobex_Accessexternallan", ThisKey="Lnk_Belrobex_AccessExternalLans", OtherKey="AccessExtLan_Id", IsForeignKey=true)]
		public Belrobex_Accessexternallan Belrobex_Accessexternallan
		{
			get
			{
				return this._Belrobex_Accessexternallan.Entity;
			}
			set
			{
				Belrobex_Accessexternallan previousValue = this._Belrobex_Accessexternallan.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Accessexternallan.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging("Belrobex_Accessexternallan");
					if ((previousValue != null))
					{
						this._Belrobex_Accessexternallan.Entity = null;
						previousValue.Belrobex_Accessexternallan_Integer_Properties.Remove(this);
					}
					this._Belrobex_Accessexternallan.Entity = value;
					if ((value != null))
					{
						this._Lnk_Belrobex_AccessExternalLans = value.AccessExtLan_Id;
						value.Belrobex_Accessexternallan_Integer_Properties.Add(this);
					}
					else
					{
						this._Lnk_Belrobex_AccessExternalLans = default(int);
					}
					this.SendPropertyChanged("Belrobex_Accessexternallan");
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
	}
}
