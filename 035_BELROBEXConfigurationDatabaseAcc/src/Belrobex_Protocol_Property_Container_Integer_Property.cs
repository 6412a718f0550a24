/*
 * Maps one row of the integer-property table to an object for Devart LINQ and reports each real
 * change through PropertyChanging and PropertyChanged. Every column setter compares first, then
 * raises PropertyChanging, stores the value and raises PropertyChanged, so a change tracker can
 * see the old value before it is replaced. The foreign key column and the parent reference are
 * kept in step. Assigning the parent writes the key field directly and moves this row between the
 * old and new parent's integer-property collections; the raw key setter refuses changes once a
 * parent is loaded or assigned.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Devart.Data.Linq;
using Devart.Data.Linq.Mapping;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    [Table(Name="belrobex_protocol_property_container_integer_properties")]
    public class Belrobex_Protocol_Property_Container_Integer_Property : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// One shared instance with an empty property name, reused by the parameterless
        /// SendPropertyChanging across all rows.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        private long _Prop_Int_Id;
        
        private string _Prop_Int_Descr;
        
        private long _Prop_Int_Value;
        
        private int _Prop_Int_ListSeqNr;
        
        private int _Lnk_Belrobex_Protocol_Property_Containers;
        
        /// <summary>
        /// Holds the parent container; its HasLoadedOrAssignedValue flag decides whether the raw
        /// key may still be set directly.
        /// </summary>
        private EntityRef<Belrobex_Protocol_Property_Container> _Belrobex_Protocol_Property_Container;

        
        public Belrobex_Protocol_Property_Container_Integer_Property()
        {
            // Starts with no loaded or assigned parent, so the raw key setter accepts values until
            // a parent is attached.
            this._Belrobex_Protocol_Property_Container = default(EntityRef<Belrobex_Protocol_Property_Container>);
        }
        
        /// <summary>
        /// The database generates this key on insert, and AutoSync.OnInsert reads it back
        /// afterwards, so callers need not set it for new rows.
        /// </summary>
        [Column(Storage="_Prop_Int_Id", AutoSync = AutoSync.OnInsert, CanBeNull = false, IsDbGenerated = true, IsPrimaryKey = true, DbType = "BIGINT(20) NOT NULL AUTO_INCREMENT")]
        public long Prop_Int_Id
        {
            get
            {
                return this._Prop_Int_Id;
            }
            set
            {
                // Setting the same value again raises no events and marks nothing as changed.
                if ((this._Prop_Int_Id != value))
                {
                    this.SendPropertyChanging("Prop_Int_Id");
                    this._Prop_Int_Id = value;
                    this.SendPropertyChanged("Prop_Int_Id");
                }
            }
        }
        
        /// <summary>
        /// The description is limited to 50 characters and may not be null; UpdateCheck.WhenChanged
        /// includes the column in the update's concurrency check only when it changed.
        /// </summary>
        [Column(Storage="_Prop_Int_Descr", CanBeNull = false, UpdateCheck = UpdateCheck.WhenChanged, DbType = "VARCHAR(50) NOT NULL")]
        public string Prop_Int_Descr
        {
            get
            {
                return this._Prop_Int_Descr;
            }
            set
            {
                // C# string != compares contents, so assigning an equal string with a different
                // reference raises no events.
                if ((this._Prop_Int_Descr != value))
                {
                    this.SendPropertyChanging("Prop_Int_Descr");
                    this._Prop_Int_Descr = value;
                    this.SendPropertyChanged("Prop_Int_Descr");
                }
            }
        }
        
        /// <summary>
        /// The stored integer value is a 64-bit BIGINT, matching the long type.
        /// </summary>
        [Column(Storage="_Prop_Int_Value", CanBeNull = false, UpdateCheck = UpdateCheck.WhenChanged, DbType = "BIGINT(20) NOT NULL")]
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
        
        [Column(Storage="_Prop_Int_ListSeqNr", CanBeNull = false, UpdateCheck = UpdateCheck.WhenChanged, DbType = "INT(11) NOT NULL")]
        public int Prop_Int_ListSeqNr
        {
            get
            {
                return this._Prop_Int_ListSeqNr;
            }
            set
            {
                if ((this._Prop_Int_ListSeqNr != value))
                {
                    this.SendPropertyChanging("Prop_Int_ListSeqNr");
                    this._Prop_Int_ListSeqNr = value;
                    this.SendPropertyChanged("Prop_Int_ListSeqNr");
                }
            }
        }
        
        /// <summary>
        /// Stores the parent's ProtProp_Id under the lower-case column name given in Name.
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
                    // Once a parent has been loaded or assigned, the raw key can't be changed on
                    // its own, because it would then disagree with that parent. Move the row by
                    // setting Belrobex_Protocol_Property_Container instead.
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
        /// Links ThisKey, the key column above, to ProtProp_Id on the parent container.
        /// </summary>
        [Association(Name="Belrobex_Protocol_Property_Container_Belrobex_Protocol_Property_Container_Integer_Property", Storage="_Belrobex_Protocol_Property_Container", ThisKey="Lnk_Belrobex_Protocol_Property_Containers", OtherKey="ProtProp_Id", IsForeignKey = true)]
        public Belrobex_Protocol_Property_Container Belrobex_Protocol_Property_Container
        {
            get
            {
                return this._Belrobex_Protocol_Property_Container.Entity;
            }
            set
            {
                Belrobex_Protocol_Property_Container previousValue = this._Belrobex_Protocol_Property_Container.Entity;
                // Runs when the parent differs, or when no parent was ever loaded or assigned, so
                // the first assignment counts even if it repeats the current value, such as null.
                if (((previousValue != value) 
                            || (this._Belrobex_Protocol_Property_Container.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging("Belrobex_Protocol_Property_Container");
                    if ((previousValue != null))
                    {
                        // The reference is cleared before the row leaves the old parent's
                        // collection, so during that removal the row no longer points to it.
                        this._Belrobex_Protocol_Property_Container.Entity = null;
                        previousValue.Belrobex_Protocol_Property_Container_Integer_Properties.Remove(this);
                    }
                    this._Belrobex_Protocol_Property_Container.Entity = value;
                    if ((value != null))
                    {
                        // Writes the field, not the property, because the property would throw now
                        // that the reference has an assigned value; a parent with ProtProp_Id 7
                        // sets the key to 7.
                        this._Lnk_Belrobex_Protocol_Property_Containers = value.ProtProp_Id;
                        value.Belrobex_Protocol_Property_Container_Integer_Properties.Add(this);
                    }
                    else
                    {
                        // With no parent the key falls back to 0.
                        this._Lnk_Belrobex_Protocol_Property_Containers = default(int);
                    }
                    // Raised only after the reference, the key and both collections have been
                    // updated.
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
        /// Creates new event arguments on each call and does nothing when no handler is subscribed.
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Called after the field is stored, so handlers read the new value.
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
