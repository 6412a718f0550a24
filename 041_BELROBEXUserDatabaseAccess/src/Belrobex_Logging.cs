/*
 * Maps three tables for the Devart.Data.Linq data context: log entries, the text parameters each
 * entry owns, and standalone key/value settings. An entry and its parameters are linked both ways.
 * The entry's EntitySet calls back into the parameter's Belrobex_Logging setter on add and remove,
 * and that setter removes the parameter from its old set, adds it to the new one and copies the
 * key. An entry is tied to Belrobex_User the same way, and the user's own set callbacks keep that
 * user's list of entries in step. Every column setter compares first and wraps the write in
 * PropertyChanging and PropertyChanged. The Lnk_* key setters also refuse a direct write once
 * their reference has been loaded or assigned.
 */
using Devart.Data.Linq;
using Devart.Data.Linq.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace BELROBEX.UserDatabaseAccess
{
    /// <summary>
    /// Row of belrobex_logging. It can be tied to one user and owns its parameter rows. Every
    /// setter writes only when the value differs, raising PropertyChanging before the write and
    /// PropertyChanged after it, so the change tracker sees each real edit exactly once.
    /// </summary>
    [global::Devart.Data.Linq.Mapping.TableAttribute(Name = "belrobex_logging")]
    public class Belrobex_Logging : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private long _Log_Id;

        private System.DateTime _Log_TimeStamp;

        private long _Log_LogCode;

        private string _Log_LogAddress;

        /// <summary>
        /// Key of the owning user, where null means no user. The Belrobex_User setter keeps it
        /// equal to the referenced user's User_Id by writing this field directly.
        /// </summary>
        private System.Nullable<int> _Lnk_Belrobex_User;

        /// <summary>
        /// Starts with no value, so HasLoadedOrAssignedValue is false until the tracker loads the
        /// user or the setter assigns one. Assigning null also counts as assigned.
        /// </summary>
        private EntityRef<Belrobex_User> _Belrobex_User;

        /// <summary>
        /// Created once in the constructor and never replaced, because the property setter copies
        /// items into it instead.
        /// </summary>
        private EntitySet<Belrobex_Logging_Parameter> _Belrobex_Logging_Parameters;

        public Belrobex_Logging()
        {
            this._Belrobex_User = default(EntityRef<Belrobex_User>);
            // The callbacks keep both ends in step. Adding a parameter to this set points its
            // Belrobex_Logging back at this entry, and removing it clears that reference.
            this._Belrobex_Logging_Parameters = new EntitySet<Belrobex_Logging_Parameter>(new Action<Belrobex_Logging_Parameter>(this.attach_Belrobex_Logging_Parameters), new Action<Belrobex_Logging_Parameter>(this.detach_Belrobex_Logging_Parameters));
        }
        
        /// <summary>
        /// IsDbGenerated leaves this value to the AUTO_INCREMENT column on insert.
        /// AutoSync.OnInsert reads the generated number back into _Log_Id after the insert, so
        /// until then the field holds whatever was last set, by default 0.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage = "_Log_Id", AutoSync = global::Devart.Data.Linq.Mapping.AutoSync.OnInsert, CanBeNull = false, DbType = "BIGINT(20) NOT NULL AUTO_INCREMENT", IsPrimaryKey = true, IsDbGenerated = true)]
        public long Log_Id
        {
            get
            {
                return this._Log_Id;
            }
            set
            {
                if ((this._Log_Id != value))
                {
                    this.SendPropertyChanging("Log_Id");
                    this._Log_Id = value;
                    this.SendPropertyChanged("Log_Id");
                }
            }
        }
        
        /// <summary>
        /// UpdateCheck.Never keeps this column out of the optimistic concurrency comparison. An
        /// update is therefore not rejected because another writer changed the stored timestamp,
        /// and every column below marked Never behaves the same way.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage = "_Log_TimeStamp", UpdateCheck = UpdateCheck.Never, DbType = "DATETIME NOT NULL", CanBeNull= false)]
        public System.DateTime Log_TimeStamp
        {
            get
            {
                return this._Log_TimeStamp;
            }
            set
            {
                // DateTime's != compares only Ticks. A value that differs only in Kind, such as
                // the same clock reading as Local and as Utc, counts as unchanged and raises no
                // events.
                if ((this._Log_TimeStamp != value))
                {
                    this.SendPropertyChanging("Log_TimeStamp");
                    this._Log_TimeStamp = value;
                    this.SendPropertyChanged("Log_TimeStamp");
                }
            }
        }
        
        [global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage = "_Log_LogCode", UpdateCheck = UpdateCheck.Never, DbType = "BIGINT(20) NOT NULL", CanBeNull = false)]
        public long Log_LogCode
        {
            get
            {
                return this._Log_LogCode;
            }
            set
            {
                if ((this._Log_LogCode != value))
                {
                    this.SendPropertyChanging("Log_LogCode");
                    this._Log_LogCode = value;
                    this.SendPropertyChanged("Log_LogCode");
                }
            }
        }
        
        /// <summary>
        /// No CanBeNull is given, so null is a legal value here. String != compares contents, so
        /// assigning an equal but distinct string instance is a no-op.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage = "_Log_LogAddress", UpdateCheck = UpdateCheck.Never, DbType = "LONGTEXT NULL")]
        public string Log_LogAddress
        {
            get
            {
                return this._Log_LogAddress;
            }
            set
            {
                if ((this._Log_LogAddress != value))
                {
                    this.SendPropertyChanging("Log_LogAddress");
                    this._Log_LogAddress = value;
                    this.SendPropertyChanged("Log_LogAddress");
                }
            }
        }

        [global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_User", Storage="_Lnk_Belrobex_User", UpdateCheck=UpdateCheck.Never, DbType="INT(11) NULL")]
        public System.Nullable<int> Lnk_Belrobex_User
        {
            get
            {
                return this._Lnk_Belrobex_User;
            }
            set
            {
                // Nullable comparison: null against null is equal and null against 7 differs.
                // Clearing an already null key therefore returns early and cannot reach the guard
                // below.
                if ((this._Lnk_Belrobex_User != value))
                {
                    // Once the user reference has been loaded or assigned, this key can only
                    // change through Belrobex_User. Writing it directly would let the key and the
                    // referenced object disagree.
                    if (this._Belrobex_User.HasLoadedOrAssignedValue)
                    {
                        throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging("Lnk_Belrobex_User");
                    this._Lnk_Belrobex_User = value;
                    this.SendPropertyChanged("Lnk_Belrobex_User");
                }
            }
        }
        
        /// <summary>
        /// The association joins Lnk_Belrobex_User to Belrobex_User.User_Id. IsForeignKey marks
        /// this side as the holder of the key, which is why this setter is the one that writes it.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_User_Belrobex_Logging", Storage="_Belrobex_User", ThisKey="Lnk_Belrobex_User", OtherKey="User_Id", IsForeignKey=true)]
        public Belrobex_User Belrobex_User
        {
            get
            {
                return this._Belrobex_User.Entity;
            }
            set
            {
                Belrobex_User previousValue = this._Belrobex_User.Entity;
                // The second test lets the first assignment run even when the old and new values
                // are both null, so the reference still becomes marked as assigned. After that,
                // assigning the same user again does nothing.
                if (((previousValue != value) 
                            || (this._Belrobex_User.HasLoadedOrAssignedValue == false)))
                {

                    // Changing is raised before anything is touched so listeners see the old
                    // state. Changed comes only at the end, once the field, the key and both
                    // users' sets agree.
                    this.SendPropertyChanging("Belrobex_User");

                    if ((previousValue != null))
                    {
                        this._Belrobex_User.Entity = null;
                        // Remove fires the old user's detach callback, which sets this entry's
                        // Belrobex_User to null. The field is already null and the reference is
                        // marked assigned, so that nested call fails the test above and returns at
                        // once.
                        previousValue.Belrobex_Loggings.Remove(this);
                    }

                    this._Belrobex_User.Entity = value;

                    if ((value != null))
                    {
                        // The key is copied at assignment time, e.g. a user with User_Id 42 gives
                        // Lnk_Belrobex_User 42. It is written to the field, not the property, so
                        // the guard in Lnk_Belrobex_User does not throw.
                        this._Lnk_Belrobex_User = new System.Nullable<int>(value.User_Id);
                        // Add fires the new user's attach callback, which assigns this same user
                        // back, and the test above then finds nothing to do. Example: moving an
                        // entry from user 3 to user 9 leaves the field on user 9,
                        // Lnk_Belrobex_User at 9, and the entry only in user 9's set.
                        value.Belrobex_Loggings.Add(this);
                    }
                    else
                    {
                        // With no user the key returns to null, which the nullable INT(11) NULL
                        // column can store.
                        this._Lnk_Belrobex_User = default(Nullable<int>);
                    }

                    this.SendPropertyChanged("Belrobex_User");
                }
            }
        }
        
        /// <summary>
        /// Joins Log_Id to each parameter's Lnk_Belrobex_Logging. DeleteRule CASCADE records that
        /// removing an entry takes its parameter rows with it.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Logging_Belrobex_Logging_Parameter", Storage="_Belrobex_Logging_Parameters", ThisKey="Log_Id", OtherKey="Lnk_Belrobex_Logging", DeleteRule="CASCADE")]
        public EntitySet<Belrobex_Logging_Parameter> Belrobex_Logging_Parameters
        {
            get
            {
                return this._Belrobex_Logging_Parameters;
            }
            set
            {
                // Assign loads value's items into the existing set instead of replacing the field.
                // The set object and the attach and detach callbacks wired in the constructor
                // therefore stay in place.
                this._Belrobex_Logging_Parameters.Assign(value);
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
        /// Raised by each setter before it writes. With no subscriber attached the call does
        /// nothing beyond the null test.
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Raised after the write, so handlers read the new value.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Runs when a parameter is added to this entry's set. The assignment goes through the
        /// parameter's Belrobex_Logging setter, which takes the parameter out of any other entry's
        /// set and copies this entry's Log_Id into Lnk_Belrobex_Logging.
        /// </summary>
        private void attach_Belrobex_Logging_Parameters(Belrobex_Logging_Parameter entity)
        {
            this.SendPropertyChanging("Belrobex_Logging_Parameters");
            entity.Belrobex_Logging= this;
        }
        
        /// <summary>
        /// Runs when a parameter leaves this set. Clearing its reference through the parameter's
        /// setter resets that parameter's key to 0, because its column cannot hold null.
        /// </summary>
        private void detach_Belrobex_Logging_Parameters(Belrobex_Logging_Parameter entity)
        {
            this.SendPropertyChanging("Belrobex_Logging_Parameters");
            entity.Belrobex_Logging= null;
        }
        
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
    }

    /// <summary>
    /// Row of belrobex_logging_parameters. Its link column is NOT NULL, so every parameter belongs
    /// to exactly one log entry.
    /// </summary>
    [global::Devart.Data.Linq.Mapping.TableAttribute(Name = "belrobex_logging_parameters")]
    public class Belrobex_Logging_Parameter : INotifyPropertyChanging, INotifyPropertyChanged
    {
        
        /// <summary>
        /// Filled by AUTO_INCREMENT and read back after insert, the same way as Log_Id on the
        /// entry.
        /// </summary>
        private long _LogPar_Id;
        
        private string _LogPar_Text;
        
        /// <summary>
        /// Non-nullable key of the owning entry. The Belrobex_Logging setter writes the entry's
        /// Log_Id here on assignment and 0 when the reference is cleared.
        /// </summary>
        private long _Lnk_Belrobex_Logging;
        
        /// <summary>
        /// Starts unloaded and unassigned, so the Lnk_Belrobex_Logging setter may write freely
        /// until the first load or assignment.
        /// </summary>
        private EntityRef<Belrobex_Logging> _Belrobex_Logging;
        
        public Belrobex_Logging_Parameter()
        {
            this._Belrobex_Logging = default(EntityRef<Belrobex_Logging>);
        }
        
        [global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage = "_LogPar_Id", AutoSync = global::Devart.Data.Linq.Mapping.AutoSync.OnInsert, CanBeNull = false, DbType = "BIGINT(20) NOT NULL AUTO_INCREMENT", IsPrimaryKey = true, IsDbGenerated = true)]
        public long LogPar_Id
        {
            get
            {
                return this._LogPar_Id;
            }
            set
            {
                if ((this._LogPar_Id != value))
                {
                    this.SendPropertyChanging("LogPar_Id");
                    this._LogPar_Id = value;
                    this.SendPropertyChanged("LogPar_Id");
                }
            }
        }
        
        /// <summary>
        /// CanBeNull = false marks the text as required, but the setter itself performs no null
        /// check.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage = "_LogPar_Text", UpdateCheck = UpdateCheck.Never, DbType = "LONGTEXT NOT NULL", CanBeNull = false)]
        public string LogPar_Text
        {
            get
            {
                return this._LogPar_Text;
            }
            set
            {
                if ((this._LogPar_Text != value))
                {
                    this.SendPropertyChanging("LogPar_Text");
                    this._LogPar_Text = value;
                    this.SendPropertyChanged("LogPar_Text");
                }
            }
        }
        
        [global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Logging", Storage="_Lnk_Belrobex_Logging", UpdateCheck=UpdateCheck.Never, DbType="BIGINT(20) NOT NULL", CanBeNull=false)]
        public long Lnk_Belrobex_Logging
        {
            get
            {
                return this._Lnk_Belrobex_Logging;
            }
            set
            {
                // A long comparison: writing 5 over 5 skips both the guard and the events.
                if ((this._Lnk_Belrobex_Logging != value))
                {
                    // Same rule as on the entry: once the reference is loaded or assigned, change
                    // the entry through Belrobex_Logging, not through this key.
                    if (this._Belrobex_Logging.HasLoadedOrAssignedValue)
                    {
                        throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging("Lnk_Belrobex_Logging");
                    this._Lnk_Belrobex_Logging = value;
                    this.SendPropertyChanged("Lnk_Belrobex_Logging");
                }
            }
        }
        
        /// <summary>
        /// The reverse side of the entry's Belrobex_Logging_Parameters set, joining
        /// Lnk_Belrobex_Logging to Log_Id.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Logging_Belrobex_Logging_Parameter", Storage="_Belrobex_Logging", ThisKey="Lnk_Belrobex_Logging", OtherKey="Log_Id", IsForeignKey=true)]
        public Belrobex_Logging Belrobex_Logging
        {
            get
            {
                return this._Belrobex_Logging.Entity;
            }
            set
            {
                Belrobex_Logging previousValue = this._Belrobex_Logging.Entity;
                if (((previousValue != value) 
                            || (this._Belrobex_Logging.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging("Belrobex_Logging");
                    if ((previousValue != null))
                    {
                        // The order matches Belrobex_Logging.Belrobex_User. Clearing before Remove
                        // and setting before Add turn the callbacks' reassignment into no-ops.
                        this._Belrobex_Logging.Entity = null;
                        previousValue.Belrobex_Logging_Parameters.Remove(this);
                    }
                    this._Belrobex_Logging.Entity = value;
                    if ((value != null))
                    {
                        // Example: an entry with Log_Id 120 gives Lnk_Belrobex_Logging 120. The
                        // value is written to the field so the key setter's guard does not throw
                        // now that the reference is assigned.
                        this._Lnk_Belrobex_Logging = value.Log_Id;
                        value.Belrobex_Logging_Parameters.Add(this);
                    }
                    else
                    {
                        // The column is NOT NULL, so clearing falls back to 0 instead of null.
                        this._Lnk_Belrobex_Logging = 0;
                    }
                    this.SendPropertyChanged("Belrobex_Logging");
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
        
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
    }

    /// <summary>
    /// Row of belrobex_settings: a standalone key/value pair with no associations, so it has no
    /// EntityRef or EntitySet and none of the foreign key guards. Its setters follow the same
    /// compare, Changing, write, Changed order as the log tables.
    /// </summary>
    [global::Devart.Data.Linq.Mapping.TableAttribute(Name = "belrobex_settings")]
    public class Belrobex_Setting : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private int _Setting_Id;
        
        private string _Setting_Key;
        
        private string _Setting_Value;
        
        public Belrobex_Setting()
        {
        }
        
        /// <summary>
        /// Generated by AUTO_INCREMENT and copied back after insert. It is an int here, not the
        /// long used by the log tables.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage = "_Setting_Id", AutoSync = global::Devart.Data.Linq.Mapping.AutoSync.OnInsert, CanBeNull = false, DbType = "INT(11) NOT NULL AUTO_INCREMENT", IsPrimaryKey = true, IsDbGenerated = true)]
        public int Setting_Id
        {
            get
            {
                return this._Setting_Id;
            }
            set
            {
                if ((this._Setting_Id != value))
                {
                    this.SendPropertyChanging("Setting_Id");
                    this._Setting_Id = value;
                    this.SendPropertyChanged("Setting_Id");
                }
            }
        }
        
        /// <summary>
        /// Required text of at most 50 characters by its column type. The setter neither trims it
        /// nor checks its length.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage = "_Setting_Key", UpdateCheck = UpdateCheck.Never, DbType = "VARCHAR(50) NOT NULL", CanBeNull = false)]
        public string Setting_Key
        {
            get
            {
                return this._Setting_Key;
            }
            set
            {
                if ((this._Setting_Key != value))
                {
                    this.SendPropertyChanging("Setting_Key");
                    this._Setting_Key = value;
                    this.SendPropertyChanged("Setting_Key");
                }
            }
        }
        
        /// <summary>
        /// Kept as plain text in the same required 50-character column type as the key, and the
        /// setter applies no conversion.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage = "_Setting_Value", UpdateCheck = UpdateCheck.Never, DbType = "VARCHAR(50) NOT NULL", CanBeNull = false)]
        public string Setting_Value
        {
            get
            {
                return this._Setting_Value;
            }
            set
            {
                if ((this._Setting_Value != value))
                {
                    this.SendPropertyChanging("Setting_Value");
                    this._Setting_Value = value;
                    this.SendPropertyChanged("Setting_Value");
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
        
        /// <summary>
        /// Raised after the field holds the new value, so handlers reading Setting_Value see it.
        /// </summary>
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
