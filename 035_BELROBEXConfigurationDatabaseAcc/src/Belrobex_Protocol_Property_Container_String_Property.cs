/*
 * Maps one row of the string-property table to an object for Devart LINQ and reports each real
 * change through PropertyChanging and PropertyChanged. The column setters follow one sequence:
 * compare, raise PropertyChanging, store, raise PropertyChanged. As a result, a tracker sees each
 * old value before it is overwritten. The parent reference and its foreign key column are kept in
 * step. Assigning the parent writes the key field directly and moves the row between the old and
 * new parent's string-property collections, while the raw key setter throws once a parent is
 * loaded or assigned.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Devart.Data.Linq;
using Devart.Data.Linq.Mapping;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    [Table(Name="belrobex_protocol_property_container_string_properties")]
    public class Belrobex_Protocol_Property_Container_String_Property : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// A single empty-name argument object shared by all rows, used when the parameterless
        /// SendPropertyChanging is called.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        private long _Prop_String_Id;
        
        private string _Prop_String_Descr;
        
        private string _Prop_String_Value;
        
        private int _Prop_String_ListSeqNr;
        
        private int _Lnk_Belrobex_Protocol_Property_Containers;
        
        /// <summary>
        /// Wraps the parent container; whether it has been loaded or assigned controls whether the
        /// raw key may be set directly.
        /// </summary>
        private EntityRef<Belrobex_Protocol_Property_Container> _Belrobex_Protocol_Property_Container;

        
        public Belrobex_Protocol_Property_Container_String_Property()
        {
            // Begins without a loaded or assigned parent, so the key setter still accepts raw
            // values until a parent is attached.
            this._Belrobex_Protocol_Property_Container = default(EntityRef<Belrobex_Protocol_Property_Container>);
        }
        
        /// <summary>
        /// Generated by the database on insert and copied back through AutoSync.OnInsert, so new
        /// rows leave it unset.
        /// </summary>
        [Column(Storage="_Prop_String_Id", AutoSync = AutoSync.OnInsert, CanBeNull = false, IsDbGenerated = true, IsPrimaryKey = true, DbType = "BIGINT(20) NOT NULL AUTO_INCREMENT")]
        public long Prop_String_Id
        {
            get
            {
                return this._Prop_String_Id;
            }
            set
            {
                // Assigning the current value again raises no events.
                if ((this._Prop_String_Id != value))
                {
                    this.SendPropertyChanging("Prop_String_Id");
                    this._Prop_String_Id = value;
                    this.SendPropertyChanged("Prop_String_Id");
                }
            }
        }
        
        /// <summary>
        /// Holds up to 1000 characters and may not be null; with UpdateCheck.WhenChanged it joins
        /// the concurrency check only when modified.
        /// </summary>
        [Column(Storage="_Prop_String_Descr", CanBeNull = false, UpdateCheck = UpdateCheck.WhenChanged, DbType = "VARCHAR(1000) NOT NULL")]
        public string Prop_String_Descr
        {
            get
            {
                return this._Prop_String_Descr;
            }
            set
            {
                // String != compares contents, so an equal string raises no events even if it is a
                // different object.
                if ((this._Prop_String_Descr != value))
                {
                    this.SendPropertyChanging("Prop_String_Descr");
                    this._Prop_String_Descr = value;
                    this.SendPropertyChanged("Prop_String_Descr");
                }
            }
        }
        
        /// <summary>
        /// The value is stored as LONGTEXT, so its length is not bounded by the 1000-character
        /// description limit.
        /// </summary>
        [Column(Storage="_Prop_String_Value", CanBeNull = false, UpdateCheck = UpdateCheck.WhenChanged, DbType = "LONGTEXT NOT NULL")]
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
        
        [Column(Storage="_Prop_String_ListSeqNr", CanBeNull = false, UpdateCheck = UpdateCheck.WhenChanged, DbType = "INT(11) NOT NULL")]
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
        /// Holds the parent's ProtProp_Id and is written to the lower-case column named in Name.
        /// </summary>
        [Column(Name="lnk_Belrobex_Protocol_Property_Containers", Storage="_Lnk_Belrobex_Protocol_Property_Containers", CanBeNull = false, UpdateCheck = UpdateCheck.WhenChanged, DbType = "INT(11) NOT NULL")]
        public int Lnk_Belrobex_Protocol_Property_Containers
        {
            get
            {
                return this._Lnk_Belrobex_Protocol_Property_Containers;
            }
            set
            {
                if ((this._Lnk_Belrobex_Protocol_Property_Containers != value))
                {
                    // Once a parent is loaded or assigned, changing only the raw key would split
                    // it from that parent. Reassign the row through
                    // Belrobex_Protocol_Property_Container instead.
                    if (this._Belrobex_Protocol_Property_Container.HasLoadedOrAssignedValue)
                    {
                        throw new Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging("Lnk_Belrobex_Protocol_Property_Containers");
                    this._Lnk_Belrobex_Protocol_Property_Containers = value;
                    this.SendPropertyChanged("Lnk_Belrobex_Protocol_Property_Containers");
                }
            }
        }
        
        /// <summary>
        /// Pairs ThisKey, the key column above, with the parent container's ProtProp_Id.
        /// </summary>
        [Association(Name="Belrobex_Protocol_Property_Container_Belrobex_Protocol_Property_Container_String_Property", Storage="_Belrobex_Protocol_Property_Container", ThisKey="Lnk_Belrobex_Protocol_Property_Containers", OtherKey="ProtProp_Id", IsForeignKey = true)]
        public Belrobex_Protocol_Property_Container Belrobex_Protocol_Property_Container
        {
            get
            {
                return this._Belrobex_Protocol_Property_Container.Entity;
            }
            set
            {
                Belrobex_Protocol_Property_Container previousValue = this._Belrobex_Protocol_Property_Container.Entity;
                // Proceeds when the parent changes, or when no parent has been loaded or assigned
                // yet, so a first assignment of the current value, such as null, still registers.
                if (((previousValue != value) 
                            || (this._Belrobex_Protocol_Property_Container.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging("Belrobex_Protocol_Property_Container");
                    if ((previousValue != null))
                    {
                        // The reference is cleared first, so the row already points nowhere while
                        // the old parent's collection removes it.
                        this._Belrobex_Protocol_Property_Container.Entity = null;
                        previousValue.Belrobex_Protocol_Property_Container_String_Properties.Remove(this);
                    }
                    this._Belrobex_Protocol_Property_Container.Entity = value;
                    if ((value != null))
                    {
                        // Sets the field, not the property, which would throw now that a parent is
                        // assigned; a parent whose ProtProp_Id is 12 sets the key to 12.
                        this._Lnk_Belrobex_Protocol_Property_Containers = value.ProtProp_Id;
                        value.Belrobex_Protocol_Property_Container_String_Properties.Add(this);
                    }
                    else
                    {
                        // Clearing the parent resets the key to 0.
                        this._Lnk_Belrobex_Protocol_Property_Containers = default(int);
                    }
                    // Raised once the reference, the key and both parent collections agree.
                    this.SendPropertyChanged("Belrobex_Protocol_Property_Container");
                }
            }
        }

        #region Notify Events
        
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
        /// Builds new event arguments on each call and skips raising when no handler is attached.
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raised after the store, so handlers observe the new value.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
