using System;
using System.Data;
using System.Data.Common;
using System.ComponentModel;
using Devart.Data.Linq;
using Devart.Data.Linq.Mapping;
using Devart.Data.MySql;
using Devart.Data.MySql.Linq;
namespace BELROBEX.ConfigurationDatabaseAccess
{
	/// <summary>
	/// Maps one row of belrobex_database_history_kept. Its columns match belrobex_database_history,
	/// but it has its own table and its own id sequence.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_database_history_kept")]
	public class Belrobex_Database_History_Kept : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// The column attributes name these fields as Storage, so rows loaded from the database
		/// fill them directly without going through the setters or raising events.
		/// </summary>
		private int _Database_History_Kept_Id;

		private string _Database_History_Kept_Guid;

		private int _Database_History_Kept_ServerId;


		#region Standard Methods
		/// <summary>
		/// Initializes a new instance of the Belrobex_Database_History_Kept class.
		/// </summary>
		public Belrobex_Database_History_Kept()
		{
		}
		#endregion // Standard Methods


		/// <summary>
		/// This primary key is generated by MySQL's AUTO_INCREMENT. IsDbGenerated leaves its value
		/// to the database on insert, and AutoSync.OnInsert reads the new number back into this
		/// field.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Database_History_Kept_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true)]
		public int Database_History_Kept_Id
		{
			get
			{
				return _Database_History_Kept_Id;
			}
			set
			{
				if (_Database_History_Kept_Id != value)
				{
					this.SendPropertyChanging("Database_History_Kept_Id");
					this._Database_History_Kept_Id = value;
					this.SendPropertyChanged("Database_History_Kept_Id");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Database_History_Kept_Guid", DbType="VARCHAR(64) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string Database_History_Kept_Guid
		{
			get
			{
				return _Database_History_Kept_Guid;
			}
			set
			{
				if (_Database_History_Kept_Guid != value)
				{
					this.SendPropertyChanging("Database_History_Kept_Guid");
					this._Database_History_Kept_Guid = value;
					this.SendPropertyChanged("Database_History_Kept_Guid");
				}
			}
		}

		/// <summary>
		/// Both non-key columns opt out of the update concurrency check and are declared
		/// non-nullable, matching the NOT NULL in their DbType.
		/// </summary>
		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Database_History_Kept_ServerId", DbType="INT(11) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public int Database_History_Kept_ServerId
		{
			get
			{
				return _Database_History_Kept_ServerId;
			}
			set
			{
				// Equal values skip this block, so re-assigning the same server id gives the
				// context no changing notice.
				if (_Database_History_Kept_ServerId != value)
				{
					this.SendPropertyChanging("Database_History_Kept_ServerId");
					this._Database_History_Kept_ServerId = value;
					this.SendPropertyChanged("Database_History_Kept_ServerId");
				}
			}
		}
		public event PropertyChangingEventHandler PropertyChanging;
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging()
		{
			PropertyChangingEventHandler h = PropertyChanging;
			if ((h != null))
			{
				h(this, emptyChangingEventArgs);
			}
		}

        /// <summary>
        /// Unlike the overload above, this builds new args that name the property, so listeners can
        /// tell which column is about to change.
        /// </summary>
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

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
	}
}
#pragma warning restore 1591
