/*
 * Maps one row of the belrobex_networkelements table to an object through Devart LinqConnect
 * attributes. The object holds the row's scalar columns, four foreign key values, and the
 * collections and references that join it to other tables and to its own table. Each scalar setter
 * skips equal values; otherwise it raises PropertyChanging, stores the value and raises
 * PropertyChanged. Each foreign key is held twice, as a raw key field and as an EntityRef. The
 * reference setters update both together, while the key setters refuse changes once the reference
 * holds a value. Every child collection is an EntitySet built in the constructor with attach and
 * detach callbacks that set or clear the child's back reference, so both ends of each link stay in
 * step.
 */
using Devart.Data.Linq;
using Devart.Data.Linq.Mapping;
using System;
using System.ComponentModel;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// Mapped to the belrobex_networkelements table. Both change interfaces let a change tracker see
    /// each edit before and after it happens.
    /// </summary>
    [Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_networkelements")]
    public class Belrobex_Networkelement : INotifyPropertyChanging, INotifyPropertyChanged
    {
        
        /// <summary>
        /// One shared instance with an empty property name. The parameterless SendPropertyChanging
        /// uses it, so raising a nameless change does not allocate new arguments on each call.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        /// <summary>
        /// Primary key value. It is 0 on a new object until the database assigns one on insert and
        /// AutoSync copies it back. The reference setters of other elements read it when they link
        /// to this one, so they copy whatever it holds at that moment.
        /// </summary>
        private int _NetworkElement_Id;
        
        /// <summary>
        /// Nullable column mirror; null is a valid state and is stored as NULL.
        /// </summary>
        private System.Nullable<int> _NetworkElement_XtranId;
        
        private int _NetworkElement_Number;
        
        private string _NetworkElement_Name;
        
        /// <summary>
        /// Kept as a plain string mapped to VARCHAR(50); nothing here parses it or checks its
        /// format.
        /// </summary>
        private string _NetworkElement_TimeStamp;
        
        /// <summary>
        /// Raw foreign key to the element type row. Two places write it: its own property setter,
        /// and the Belrobex_Networkelement_Type setter. The latter writes the field directly,
        /// skipping this key's guard and raising events only under the reference's name.
        /// </summary>
        private int _Lnk_Belrobex_Networkelement_Types;
        
        /// <summary>
        /// Raw key of the parent element in this same table; null means no parent. Its property
        /// setter writes it, and so does Belrobex_Networkelement_Lnk_Belrobex_NetworkElements,
        /// directly.
        /// </summary>
        private System.Nullable<int> _Lnk_Belrobex_NetworkElements;
        
        /// <summary>
        /// Raw key of the related component, null when there is none. The Belrobex_Component setter
        /// writes it directly alongside the reference.
        /// </summary>
        private System.Nullable<int> _Lnk_Belrobex_Components;
        
        /// <summary>
        /// Raw key of the owner element that measures this one, null when unset. The owner
        /// reference setter writes it directly.
        /// </summary>
        private System.Nullable<int> _Lnk_Belrobex_NetworkElements_MeasuredOwner;
        
        /// <summary>
        /// The constructor creates each child collection like this one once, and it is never
        /// replaced. The public setter copies items into the existing instance, so the wired
        /// callbacks stay attached.
        /// </summary>
        private EntitySet<Belrobex_Group_Node> _Belrobex_Group_Nodes;
        
        private EntitySet<Belrobex_Gui_Viewnode> _Belrobex_Gui_Viewnodes;
        
        private EntitySet<Belrobex_License> _Belrobex_Licenses;
        
        /// <summary>
        /// Links where this element is the second endpoint. Belrobex_Link refers to network
        /// elements twice, so there are two sets of the same type. Each is tied to a different key
        /// on the link and to a different back reference.
        /// </summary>
        private EntitySet<Belrobex_Link> _Belrobex_Links_Lnk_Belrobex_NetworkElements_Endpoint2;
        
        /// <summary>
        /// Links where this element is the first endpoint; the Endpoint2 set above explains why
        /// there are two.
        /// </summary>
        private EntitySet<Belrobex_Link> _Belrobex_Links_Lnk_Belrobex_NetworkElements_Endpoint1;
        
        private EntitySet<Belrobex_Lt_Networkelements_Connection> _Belrobex_Lt_Networkelements_Connections;
        
        private EntitySet<Belrobex_Lt_Networkelements_Service> _Belrobex_Lt_Networkelements_Services;
        
        private EntitySet<Belrobex_Lt_Reports_Link> _Belrobex_Lt_Reports_Links;
        
        private EntitySet<Belrobex_Measurement_Linked_Element> _Belrobex_Measurement_Linked_Elements;
        
        private EntitySet<Belrobex_Networkelement_Bool_Property> _Belrobex_Networkelement_Bool_Properties;
        
        private EntitySet<Belrobex_Networkelement_Integer_Property> _Belrobex_Networkelement_Integer_Properties;
        
        private EntitySet<Belrobex_Networkelement_String_Property> _Belrobex_Networkelement_String_Properties;
        
        /// <summary>
        /// EntityRef is a struct, so its default value holds no entity and reports no loaded or
        /// assigned value. The Lnk_Belrobex_Components setter checks that flag before it lets the
        /// raw key change.
        /// </summary>
        private EntityRef<Belrobex_Component> _Belrobex_Component;
        
        /// <summary>
        /// Elements whose measured owner key points at this element. This is the many side of the
        /// self-reference; its single side is the field below.
        /// </summary>
        private EntitySet<Belrobex_Networkelement> _Belrobex_Networkelements_Lnk_Belrobex_NetworkElements_MeasuredOwner;
        
        /// <summary>
        /// This element's own measured owner, the single side of the pair above. Its
        /// HasLoadedOrAssignedValue decides whether the raw owner key may still be written
        /// directly.
        /// </summary>
        private EntityRef<Belrobex_Networkelement> _Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_MeasuredOwner;
        
        /// <summary>
        /// Backing store for the children under the parent self-reference; it pairs with the
        /// reference field that follows.
        /// </summary>
        private EntitySet<Belrobex_Networkelement> _Belrobex_Networkelements_Lnk_Belrobex_NetworkElements;
        
        /// <summary>
        /// Parent element reference, the single side of the pair above. It starts unset, and once
        /// set it blocks direct writes to the raw parent key.
        /// </summary>
        private EntityRef<Belrobex_Networkelement> _Belrobex_Networkelement_Lnk_Belrobex_NetworkElements;
        
        /// <summary>
        /// Reference to the element type row. Its key is a non-nullable int, so clearing this
        /// reference leaves the key at 0 rather than null.
        /// </summary>
        private EntityRef<Belrobex_Networkelement_Type> _Belrobex_Networkelement_Type;
        
        private EntitySet<Belrobex_Northbound_Counter> _Belrobex_Northbound_Counters;
        
        private EntitySet<Belrobex_Protocol_Property_Container> _Belrobex_Protocol_Property_Containers;
        
        private EntitySet<Belrobex_Servicedependantproperty> _Belrobex_Servicedependantproperties;
        
        private EntitySet<Belrobex_Vlan> _Belrobex_Vlans;
        
        /// <summary>
        /// Each set is created with a pair of callbacks that the set invokes when an entity is
        /// added or removed, and each single reference starts as an empty EntityRef. The
        /// association getters return these fields as they are and never create them, so all of
        /// them must exist before any property is used.
        /// </summary>
        public Belrobex_Networkelement()
        {
            // The first action runs when a group node is added and the second when one is removed.
            // Each passes the node to a method of this instance, so the node's back reference
            // follows the change.
            this._Belrobex_Group_Nodes = new EntitySet<Belrobex_Group_Node>(new Action<Belrobex_Group_Node>(this.attach_Belrobex_Group_Nodes), new Action<Belrobex_Group_Node>(this.detach_Belrobex_Group_Nodes));
            this._Belrobex_Gui_Viewnodes = new EntitySet<Belrobex_Gui_Viewnode>(new Action<Belrobex_Gui_Viewnode>(this.attach_Belrobex_Gui_Viewnodes), new Action<Belrobex_Gui_Viewnode>(this.detach_Belrobex_Gui_Viewnodes));
            this._Belrobex_Licenses = new EntitySet<Belrobex_License>(new Action<Belrobex_License>(this.attach_Belrobex_Licenses), new Action<Belrobex_License>(this.detach_Belrobex_Licenses));
            this._Belrobex_Links_Lnk_Belrobex_NetworkElements_Endpoint2 = new EntitySet<Belrobex_Link>(new Action<Belrobex_Link>(this.attach_Belrobex_Links_Lnk_Belrobex_NetworkElements_Endpoint2), new Action<Belrobex_Link>(this.detach_Belrobex_Links_Lnk_Belrobex_NetworkElements_Endpoint2));
            this._Belrobex_Links_Lnk_Belrobex_NetworkElements_Endpoint1 = new EntitySet<Belrobex_Link>(new Action<Belrobex_Link>(this.attach_Belrobex_Links_Lnk_Belrobex_NetworkElements_Endpoint1), new Action<Belrobex_Link>(this.detach_Belrobex_Links_Lnk_Belrobex_NetworkElements_Endpoint1));
            this._Belrobex_Lt_Networkelements_Connections = new EntitySet<Belrobex_Lt_Networkelements_Connection>(new Action<Belrobex_Lt_Networkelements_Connection>(this.attach_Belrobex_Lt_Networkelements_Connections), new Action<Belrobex_Lt_Networkelements_Connection>(this.detach_Belrobex_Lt_Networkelements_Connections));
            this._Belrobex_Lt_Networkelements_Services = new EntitySet<Belrobex_Lt_Networkelements_Service>(new Action<Belrobex_Lt_Networkelements_Service>(this.attach_Belrobex_Lt_Networkelements_Services), new Action<Belrobex_Lt_Networkelements_Service>(this.detach_Belrobex_Lt_Networkelements_Services));
            this._Belrobex_Lt_Reports_Links = new EntitySet<Belrobex_Lt_Reports_Link>(new Action<Belrobex_Lt_Reports_Link>(this.attach_Belrobex_Lt_Reports_Links), new Action<Belrobex_Lt_Reports_Link>(this.detach_Belrobex_Lt_Reports_Links));
            this._Belrobex_Measurement_Linked_Elements = new EntitySet<Belrobex_Measurement_Linked_Element>(new Action<Belrobex_Measurement_Linked_Element>(this.attach_Belrobex_Measurement_Linked_Elements), new Action<Belrobex_Measurement_Linked_Element>(this.detach_Belrobex_Measurement_Linked_Elements));
            this._Belrobex_Networkelement_Bool_Properties = new EntitySet<Belrobex_Networkelement_Bool_Property>(new Action<Belrobex_Networkelement_Bool_Property>(this.attach_Belrobex_Networkelement_Bool_Properties), new Action<Belrobex_Networkelement_Bool_Property>(this.detach_Belrobex_Networkelement_Bool_Properties));
            this._Belrobex_Networkelement_Integer_Properties = new EntitySet<Belrobex_Networkelement_Integer_Property>(new Action<Belrobex_Networkelement_Integer_Property>(this.attach_Belrobex_Networkelement_Integer_Properties), new Action<Belrobex_Networkelement_Integer_Property>(this.detach_Belrobex_Networkelement_Integer_Properties));
            this._Belrobex_Networkelement_String_Properties = new EntitySet<Belrobex_Networkelement_String_Property>(new Action<Belrobex_Networkelement_String_Property>(this.attach_Belrobex_Networkelement_String_Properties), new Action<Belrobex_Networkelement_String_Property>(this.detach_Belrobex_Networkelement_String_Properties));
            // Resetting a reference to default marks it as neither loaded nor assigned. The
            // matching raw key setter then accepts writes until the reference is set or loaded.
            this._Belrobex_Component = default(EntityRef<Belrobex_Component>);
            // This set holds instances of this same class. Adding an element here makes this
            // instance its measured owner through the attach callback.
            this._Belrobex_Networkelements_Lnk_Belrobex_NetworkElements_MeasuredOwner = new EntitySet<Belrobex_Networkelement>(new Action<Belrobex_Networkelement>(this.attach_Belrobex_Networkelements_Lnk_Belrobex_NetworkElements_MeasuredOwner), new Action<Belrobex_Networkelement>(this.detach_Belrobex_Networkelements_Lnk_Belrobex_NetworkElements_MeasuredOwner));
            this._Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_MeasuredOwner = default(EntityRef<Belrobex_Networkelement>);
            this._Belrobex_Networkelements_Lnk_Belrobex_NetworkElements = new EntitySet<Belrobex_Networkelement>(new Action<Belrobex_Networkelement>(this.attach_Belrobex_Networkelements_Lnk_Belrobex_NetworkElements), new Action<Belrobex_Networkelement>(this.detach_Belrobex_Networkelements_Lnk_Belrobex_NetworkElements));
            this._Belrobex_Networkelement_Lnk_Belrobex_NetworkElements = default(EntityRef<Belrobex_Networkelement>);
            this._Belrobex_Networkelement_Type = default(EntityRef<Belrobex_Networkelement_Type>);
            this._Belrobex_Northbound_Counters = new EntitySet<Belrobex_Northbound_Counter>(new Action<Belrobex_Northbound_Counter>(this.attach_Belrobex_Northbound_Counters), new Action<Belrobex_Northbound_Counter>(this.detach_Belrobex_Northbound_Counters));
            this._Belrobex_Protocol_Property_Containers = new EntitySet<Belrobex_Protocol_Property_Container>(new Action<Belrobex_Protocol_Property_Container>(this.attach_Belrobex_Protocol_Property_Containers), new Action<Belrobex_Protocol_Property_Container>(this.detach_Belrobex_Protocol_Property_Containers));
            this._Belrobex_Servicedependantproperties = new EntitySet<Belrobex_Servicedependantproperty>(new Action<Belrobex_Servicedependantproperty>(this.attach_Belrobex_Servicedependantproperties), new Action<Belrobex_Servicedependantproperty>(this.detach_Belrobex_Servicedependantproperties));
            this._Belrobex_Vlans = new EntitySet<Belrobex_Vlan>(new Action<Belrobex_Vlan>(this.attach_Belrobex_Vlans), new Action<Belrobex_Vlan>(this.detach_Belrobex_Vlans));
        }
        
        /// <summary>
        /// The database generates this primary key on insert (AUTO_INCREMENT), and
        /// AutoSync.OnInsert reads the new value back into the field afterwards. Until the insert,
        /// the id is not a meaningful value to rely on.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_NetworkElement_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="INT(11) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true)]
        public int NetworkElement_Id
        {
            get
            {
                return this._NetworkElement_Id;
            }
            set
            {
                // Assigning the value already held returns without raising either event, so the
                // change tracker records no edit. Every scalar and key setter below uses the same
                // guard.
                if ((this._NetworkElement_Id != value))
                {
                    // Changing is raised while the old value is still in place, and Changed after
                    // the new one is stored. A listener that takes a snapshot on Changing
                    // therefore captures the old value.
                    this.SendPropertyChanging("NetworkElement_Id");
                    this._NetworkElement_Id = value;
                    this.SendPropertyChanged("NetworkElement_Id");
                }
            }
        }
        
        /// <summary>
        /// UpdateCheck.Never leaves this column out of the optimistic concurrency comparison, so an
        /// update is not rejected because this column changed in the database after it was read.
        /// Every other non-key column here is mapped the same way.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_NetworkElement_XtranId", DbType="INT(11) NULL", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<int> NetworkElement_XtranId
        {
            get
            {
                return this._NetworkElement_XtranId;
            }
            set
            {
                // Lifted comparison on Nullable<int>: null equals null, and null differs from any
                // number. Going from 5 to null, or from null to 5, raises both events; going from
                // null to null raises none.
                if ((this._NetworkElement_XtranId != value))
                {
                    this.SendPropertyChanging("NetworkElement_XtranId");
                    this._NetworkElement_XtranId = value;
                    this.SendPropertyChanged("NetworkElement_XtranId");
                }
            }
        }
        
        /// <summary>
        /// NOT NULL integer column. A new object carries 0 here until code sets it.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_NetworkElement_Number", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int NetworkElement_Number
        {
            get
            {
                return this._NetworkElement_Number;
            }
            set
            {
                if ((this._NetworkElement_Number != value))
                {
                    this.SendPropertyChanging("NetworkElement_Number");
                    this._NetworkElement_Number = value;
                    this.SendPropertyChanged("NetworkElement_Number");
                }
            }
        }
        
        /// <summary>
        /// CanBeNull=false tells the mapping the column is non-nullable. The setter below stores
        /// whatever string it is given.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_NetworkElement_Name", CanBeNull=false, DbType="LONGTEXT NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public string NetworkElement_Name
        {
            get
            {
                return this._NetworkElement_Name;
            }
            set
            {
                // String != compares contents, not references, so assigning an equal string built
                // elsewhere raises no events.
                if ((this._NetworkElement_Name != value))
                {
                    this.SendPropertyChanging("NetworkElement_Name");
                    this._NetworkElement_Name = value;
                    this.SendPropertyChanged("NetworkElement_Name");
                }
            }
        }
        
        /// <summary>
        /// Nullable VARCHAR(50) column, stored and compared as plain text.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_NetworkElement_TimeStamp", DbType="VARCHAR(50) NULL", UpdateCheck=UpdateCheck.Never)]
        public string NetworkElement_TimeStamp
        {
            get
            {
                return this._NetworkElement_TimeStamp;
            }
            set
            {
                if ((this._NetworkElement_TimeStamp != value))
                {
                    this.SendPropertyChanging("NetworkElement_TimeStamp");
                    this._NetworkElement_TimeStamp = value;
                    this.SendPropertyChanged("NetworkElement_TimeStamp");
                }
            }
        }
        
        /// <summary>
        /// Name maps the property to the lowercase lnk_ column spelling in the database. The column
        /// is NOT NULL, so every stored row names a type.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_Networkelement_Types", Storage="_Lnk_Belrobex_Networkelement_Types", CanBeNull=false, DbType="INT(11) NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int Lnk_Belrobex_Networkelement_Types
        {
            get
            {
                return this._Lnk_Belrobex_Networkelement_Types;
            }
            set
            {
                if ((this._Lnk_Belrobex_Networkelement_Types != value))
                {
                    // Once the type reference has been loaded or assigned, the raw key may not
                    // change, because it would then disagree with the referenced object. Change
                    // Belrobex_Networkelement_Type instead, which sets both. Setting the same value
                    // passes, since the outer check skips it.
                    if (this._Belrobex_Networkelement_Type.HasLoadedOrAssignedValue)
                    {
                        // The exception is thrown before any event is raised, so a rejected write
                        // leaves both the key and the listeners untouched.
                        throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    // Only the raw key changes past this point; nothing is added to or removed
                    // from any type's Belrobex_Networkelements collection.
                    this.SendPropertyChanging("Lnk_Belrobex_Networkelement_Types");
                    this._Lnk_Belrobex_Networkelement_Types = value;
                    this.SendPropertyChanged("Lnk_Belrobex_Networkelement_Types");
                }
            }
        }
        
        /// <summary>
        /// Nullable key to the parent element in this table; null means no parent.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_NetworkElements", Storage="_Lnk_Belrobex_NetworkElements", DbType="INT(11) NULL", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<int> Lnk_Belrobex_NetworkElements
        {
            get
            {
                return this._Lnk_Belrobex_NetworkElements;
            }
            set
            {
                // Same lifted null-aware comparison as the other nullable setters; null to null is
                // a no-op.
                if ((this._Lnk_Belrobex_NetworkElements != value))
                {
                    // Same rule as for the type key: once the parent reference is loaded or
                    // assigned, change Belrobex_Networkelement_Lnk_Belrobex_NetworkElements instead.
                    if (this._Belrobex_Networkelement_Lnk_Belrobex_NetworkElements.HasLoadedOrAssignedValue)
                    {
                        throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging("Lnk_Belrobex_NetworkElements");
                    this._Lnk_Belrobex_NetworkElements = value;
                    this.SendPropertyChanged("Lnk_Belrobex_NetworkElements");
                }
            }
        }
        
        /// <summary>
        /// Nullable key to a component row; the Belrobex_Component association matches it against
        /// Comp_Id.
        /// </summary>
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
                    // Once the component reference is loaded or assigned, change Belrobex_Component
                    // instead of the key.
                    if (this._Belrobex_Component.HasLoadedOrAssignedValue)
                    {
                        throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging("Lnk_Belrobex_Components");
                    this._Lnk_Belrobex_Components = value;
                    this.SendPropertyChanged("Lnk_Belrobex_Components");
                }
            }
        }
        
        /// <summary>
        /// Nullable key to the owner element that measures this one; it is matched against
        /// NetworkElement_Id in this same table.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_NetworkElements_MeasuredOwner", Storage="_Lnk_Belrobex_NetworkElements_MeasuredOwner", DbType="INT(11) NULL", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<int> Lnk_Belrobex_NetworkElements_MeasuredOwner
        {
            get
            {
                return this._Lnk_Belrobex_NetworkElements_MeasuredOwner;
            }
            set
            {
                if ((this._Lnk_Belrobex_NetworkElements_MeasuredOwner != value))
                {
                    // Once the owner reference is loaded or assigned, change
                    // Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_MeasuredOwner instead of the
                    // key.
                    if (this._Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_MeasuredOwner.HasLoadedOrAssignedValue)
                    {
                        throw new global::Devart.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging("Lnk_Belrobex_NetworkElements_MeasuredOwner");
                    this._Lnk_Belrobex_NetworkElements_MeasuredOwner = value;
                    this.SendPropertyChanged("Lnk_Belrobex_NetworkElements_MeasuredOwner");
                }
            }
        }
        
        /// <summary>
        /// Group nodes whose Lnk_Belrobex_NetworkElements equals this element's NetworkElement_Id.
        /// DeleteRule CASCADE records that deleting this element's row in the database also deletes
        /// those nodes' rows.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Group_Node", Storage="_Belrobex_Group_Nodes", ThisKey="NetworkElement_Id", OtherKey="Lnk_Belrobex_NetworkElements", DeleteRule="CASCADE")]
        public EntitySet<Belrobex_Group_Node> Belrobex_Group_Nodes
        {
            get
            {
                return this._Belrobex_Group_Nodes;
            }
            set
            {
                // Assign copies value's items into the existing set instead of swapping the field.
                // The constructor's attach and detach callbacks therefore keep firing for items
                // moved in or out, and every collection setter below works the same way.
                this._Belrobex_Group_Nodes.Assign(value);
            }
        }
        
        /// <summary>
        /// View nodes joined by the same key pair as the group nodes, also declared CASCADE.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Gui_Viewnode", Storage="_Belrobex_Gui_Viewnodes", ThisKey="NetworkElement_Id", OtherKey="Lnk_Belrobex_NetworkElements", DeleteRule="CASCADE")]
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
        
        /// <summary>
        /// CASCADE. OtherKey here is the singular Lnk_Belrobex_NetworkElement, unlike the sibling sets,
        /// and must match the member as declared on Belrobex_License.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_License", Storage="_Belrobex_Licenses", ThisKey="NetworkElement_Id", OtherKey="Lnk_Belrobex_NetworkElement", DeleteRule="CASCADE")]
        public EntitySet<Belrobex_License> Belrobex_Licenses
        {
            get
            {
                return this._Belrobex_Licenses;
            }
            set
            {
                this._Belrobex_Licenses.Assign(value);
            }
        }
        
        /// <summary>
        /// Links whose Lnk_Belrobex_NetworkElements_Endpoint2 equals this element's id. NO ACTION
        /// declares that the database refuses to delete this element while such links still
        /// reference it, so those links must be removed or repointed first.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Link", Storage="_Belrobex_Links_Lnk_Belrobex_NetworkElements_Endpoint2", ThisKey="NetworkElement_Id", OtherKey="Lnk_Belrobex_NetworkElements_Endpoint2", DeleteRule="NO ACTION")]
        public EntitySet<Belrobex_Link> Belrobex_Links_Lnk_Belrobex_NetworkElements_Endpoint2
        {
            get
            {
                return this._Belrobex_Links_Lnk_Belrobex_NetworkElements_Endpoint2;
            }
            set
            {
                this._Belrobex_Links_Lnk_Belrobex_NetworkElements_Endpoint2.Assign(value);
            }
        }
        
        /// <summary>
        /// Counterpart of the Endpoint2 set for the first endpoint. The association name ends in 1
        /// to keep it distinct from the other link association, and the link's matching reference
        /// must carry the same name.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Link1", Storage="_Belrobex_Links_Lnk_Belrobex_NetworkElements_Endpoint1", ThisKey="NetworkElement_Id", OtherKey="Lnk_Belrobex_NetworkElements_Endpoint1", DeleteRule="NO ACTION")]
        public EntitySet<Belrobex_Link> Belrobex_Links_Lnk_Belrobex_NetworkElements_Endpoint1
        {
            get
            {
                return this._Belrobex_Links_Lnk_Belrobex_NetworkElements_Endpoint1;
            }
            set
            {
                this._Belrobex_Links_Lnk_Belrobex_NetworkElements_Endpoint1.Assign(value);
            }
        }
        
        /// <summary>
        /// Connections keyed on Lnk_Belrobex_NetworkElements. They are NO ACTION, so they block
        /// deletion of this element in the database until they are removed.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Lt_Networkelements_Connection", Storage="_Belrobex_Lt_Networkelements_Connections", ThisKey="NetworkElement_Id", OtherKey="Lnk_Belrobex_NetworkElements", DeleteRule="NO ACTION")]
        public EntitySet<Belrobex_Lt_Networkelements_Connection> Belrobex_Lt_Networkelements_Connections
        {
            get
            {
                return this._Belrobex_Lt_Networkelements_Connections;
            }
            set
            {
                this._Belrobex_Lt_Networkelements_Connections.Assign(value);
            }
        }
        
        /// <summary>
        /// Services by the same key, also NO ACTION.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Lt_Networkelements_Service", Storage="_Belrobex_Lt_Networkelements_Services", ThisKey="NetworkElement_Id", OtherKey="Lnk_Belrobex_NetworkElements", DeleteRule="NO ACTION")]
        public EntitySet<Belrobex_Lt_Networkelements_Service> Belrobex_Lt_Networkelements_Services
        {
            get
            {
                return this._Belrobex_Lt_Networkelements_Services;
            }
            set
            {
                this._Belrobex_Lt_Networkelements_Services.Assign(value);
            }
        }
        
        /// <summary>
        /// Report links by the same key; CASCADE, so their rows go with the element's row.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Lt_Reports_Link", Storage="_Belrobex_Lt_Reports_Links", ThisKey="NetworkElement_Id", OtherKey="Lnk_Belrobex_NetworkElements", DeleteRule="CASCADE")]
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
        
        /// <summary>
        /// Measurement linked elements; NO ACTION, so they block deletion while any remain.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Measurement_Linked_Element", Storage="_Belrobex_Measurement_Linked_Elements", ThisKey="NetworkElement_Id", OtherKey="Lnk_Belrobex_NetworkElements", DeleteRule="NO ACTION")]
        public EntitySet<Belrobex_Measurement_Linked_Element> Belrobex_Measurement_Linked_Elements
        {
            get
            {
                return this._Belrobex_Measurement_Linked_Elements;
            }
            set
            {
                this._Belrobex_Measurement_Linked_Elements.Assign(value);
            }
        }
        
        /// <summary>
        /// Boolean properties, declared CASCADE; the integer and string property sets below are
        /// declared the same way.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Networkelement_Bool_Property", Storage="_Belrobex_Networkelement_Bool_Properties", ThisKey="NetworkElement_Id", OtherKey="Lnk_Belrobex_NetworkElements", DeleteRule="CASCADE")]
        public EntitySet<Belrobex_Networkelement_Bool_Property> Belrobex_Networkelement_Bool_Properties
        {
            get
            {
                return this._Belrobex_Networkelement_Bool_Properties;
            }
            set
            {
                this._Belrobex_Networkelement_Bool_Properties.Assign(value);
            }
        }
        
        /// <summary>
        /// Integer properties, joined and cascaded like the boolean ones.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Networkelement_Integer_Property", Storage="_Belrobex_Networkelement_Integer_Properties", ThisKey="NetworkElement_Id", OtherKey="Lnk_Belrobex_NetworkElements", DeleteRule="CASCADE")]
        public EntitySet<Belrobex_Networkelement_Integer_Property> Belrobex_Networkelement_Integer_Properties
        {
            get
            {
                return this._Belrobex_Networkelement_Integer_Properties;
            }
            set
            {
                this._Belrobex_Networkelement_Integer_Properties.Assign(value);
            }
        }
        
        /// <summary>
        /// String properties, joined and cascaded like the boolean ones.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Networkelement_String_Property", Storage="_Belrobex_Networkelement_String_Properties", ThisKey="NetworkElement_Id", OtherKey="Lnk_Belrobex_NetworkElements", DeleteRule="CASCADE")]
        public EntitySet<Belrobex_Networkelement_String_Property> Belrobex_Networkelement_String_Properties
        {
            get
            {
                return this._Belrobex_Networkelement_String_Properties;
            }
            set
            {
                this._Belrobex_Networkelement_String_Properties.Assign(value);
            }
        }
        
        /// <summary>
        /// Single side of the component link: Lnk_Belrobex_Components is matched to the component's
        /// Comp_Id. IsForeignKey marks this end as the one that holds the key.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Component_Belrobex_Networkelement", Storage="_Belrobex_Component", ThisKey="Lnk_Belrobex_Components", OtherKey="Comp_Id", IsForeignKey=true)]
        public Belrobex_Component Belrobex_Component
        {
            get
            {
                return this._Belrobex_Component.Entity;
            }
            set
            {
                // The second test lets the first assignment through even when it repeats the
                // current value, null included. That first assignment marks the reference as
                // assigned, and from then on direct writes to Lnk_Belrobex_Components are blocked.
                if ((this._Belrobex_Component.Entity != value)
                     || (this._Belrobex_Component.HasLoadedOrAssignedValue == false))
                {
                    // Changing is raised before anything moves, while the old component and key
                    // are still visible to listeners.
                    this.SendPropertyChanging("Belrobex_Component");
                    if ((this._Belrobex_Component.Entity != null))
                    {
                        // The reference is cleared before this element is removed from the old
                        // component's collection. If that removal calls back into this setter, the
                        // nested call finds nothing left to change and returns instead of
                        // recursing.
                        Belrobex_Component previous = this._Belrobex_Component.Entity;
                        this._Belrobex_Component.Entity = null;
                        previous.Belrobex_Networkelements.Remove(this);
                    }
                    // The reference is stored before Add. If the component's collection calls back
                    // to assign itself here, the nested call then sees the same entity and does
                    // nothing.
                    this._Belrobex_Component.Entity = value;
                    if ((value != null))
                    {
                        // The key is copied from the component's Comp_Id as it stands now. It is
                        // written straight to the field, skipping the key property's guard and
                        // events.
                        this._Lnk_Belrobex_Components = value.Comp_Id;
                        value.Belrobex_Networkelements.Add(this);
                    }
                    else
                    {
                        // Clearing the reference sets the key to null, so the element ends up
                        // linked to no component.
                        this._Lnk_Belrobex_Components = default(Nullable<int>);
                    }
                    this.SendPropertyChanged("Belrobex_Component");
                }
            }
        }
        
        /// <summary>
        /// This set shares the association name Belrobex_Networkelement_Belrobex_Networkelement with the
        /// owner reference below. The shared name is what pairs the elements measured by this one
        /// with each child's owner reference, so renaming one side alone breaks the pairing.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Networkelement", Storage="_Belrobex_Networkelements_Lnk_Belrobex_NetworkElements_MeasuredOwner", ThisKey="NetworkElement_Id", OtherKey="Lnk_Belrobex_NetworkElements_MeasuredOwner", DeleteRule="NO ACTION")]
        public EntitySet<Belrobex_Networkelement> Belrobex_Networkelements_Lnk_Belrobex_NetworkElements_MeasuredOwner
        {
            get
            {
                return this._Belrobex_Networkelements_Lnk_Belrobex_NetworkElements_MeasuredOwner;
            }
            set
            {
                // Items added here have their measured owner set to this element by the attach
                // callback; items removed have it cleared.
                this._Belrobex_Networkelements_Lnk_Belrobex_NetworkElements_MeasuredOwner.Assign(value);
            }
        }
        
        /// <summary>
        /// Points back into the same table. This is the owner side of the pairing with the set
        /// above, keyed by Lnk_Belrobex_NetworkElements_MeasuredOwner.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Networkelement", Storage="_Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_MeasuredOwner", ThisKey="Lnk_Belrobex_NetworkElements_MeasuredOwner", OtherKey="NetworkElement_Id", IsForeignKey=true)]
        public Belrobex_Networkelement Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_MeasuredOwner
        {
            get
            {
                return this._Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_MeasuredOwner.Entity;
            }
            set
            {
                // Same gate as the component setter: a different value always passes, and so does
                // the first assignment of any value.
                if ((this._Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_MeasuredOwner.Entity != value)
                     || (this._Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_MeasuredOwner.HasLoadedOrAssignedValue == false))
                {
                    this.SendPropertyChanging("Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_MeasuredOwner");
                    if ((this._Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_MeasuredOwner.Entity != null))
                    {
                        // Example: element 7 is owned by element 3 and is given owner 9. The
                        // reference is nulled first, then element 3's set removes element 7. That
                        // removal runs detach, which assigns null here, and the nested call stops
                        // because the reference is already null and assigned.
                        Belrobex_Networkelement previous = this._Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_MeasuredOwner.Entity;
                        this._Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_MeasuredOwner.Entity = null;
                        previous.Belrobex_Networkelements_Lnk_Belrobex_NetworkElements_MeasuredOwner.Remove(this);
                    }
                    this._Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_MeasuredOwner.Entity = value;
                    if ((value != null))
                    {
                        // Continuing the example, the reference becomes element 9 and the key
                        // becomes 9. Adding element 7 to element 9's set runs attach, which
                        // assigns element 9 here again; the nested call sees the same entity and
                        // returns. If element 9 is unsaved, its id is still 0, and 0 is what gets
                        // copied.
                        this._Lnk_Belrobex_NetworkElements_MeasuredOwner = value.NetworkElement_Id;
                        value.Belrobex_Networkelements_Lnk_Belrobex_NetworkElements_MeasuredOwner.Add(this);
                    }
                    else
                    {
                        // Clearing the owner sets the nullable key to null, so the row names no
                        // owner.
                        this._Lnk_Belrobex_NetworkElements_MeasuredOwner = default(Nullable<int>);
                    }
                    this.SendPropertyChanged("Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_MeasuredOwner");
                }
            }
        }
        
        /// <summary>
        /// This set is paired by the name Belrobex_Networkelement_Belrobex_Networkelement1 with the parent
        /// reference below, and holds the elements whose Lnk_Belrobex_NetworkElements is this element's
        /// id.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Networkelement1", Storage="_Belrobex_Networkelements_Lnk_Belrobex_NetworkElements", ThisKey="NetworkElement_Id", OtherKey="Lnk_Belrobex_NetworkElements", DeleteRule="NO ACTION")]
        public EntitySet<Belrobex_Networkelement> Belrobex_Networkelements_Lnk_Belrobex_NetworkElements
        {
            get
            {
                return this._Belrobex_Networkelements_Lnk_Belrobex_NetworkElements;
            }
            set
            {
                this._Belrobex_Networkelements_Lnk_Belrobex_NetworkElements.Assign(value);
            }
        }
        
        /// <summary>
        /// Single side of the parent self-reference: this element's Lnk_Belrobex_NetworkElements is
        /// matched to the parent's NetworkElement_Id.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Networkelement1", Storage="_Belrobex_Networkelement_Lnk_Belrobex_NetworkElements", ThisKey="Lnk_Belrobex_NetworkElements", OtherKey="NetworkElement_Id", IsForeignKey=true)]
        public Belrobex_Networkelement Belrobex_Networkelement_Lnk_Belrobex_NetworkElements
        {
            get
            {
                return this._Belrobex_Networkelement_Lnk_Belrobex_NetworkElements.Entity;
            }
            set
            {
                // Same gate and order as the owner setter above. The reference is nulled before
                // this element leaves the old parent's children, so the nested assignment from the
                // detach callback stops at once.
                if ((this._Belrobex_Networkelement_Lnk_Belrobex_NetworkElements.Entity != value)
                            || (this._Belrobex_Networkelement_Lnk_Belrobex_NetworkElements.HasLoadedOrAssignedValue == false))
                {
                    this.SendPropertyChanging("Belrobex_Networkelement_Lnk_Belrobex_NetworkElements");
                    if ((this._Belrobex_Networkelement_Lnk_Belrobex_NetworkElements.Entity != null))
                    {
                        Belrobex_Networkelement previous = this._Belrobex_Networkelement_Lnk_Belrobex_NetworkElements.Entity;
                        this._Belrobex_Networkelement_Lnk_Belrobex_NetworkElements.Entity = null;
                        previous.Belrobex_Networkelements_Lnk_Belrobex_NetworkElements.Remove(this);
                    }
                    this._Belrobex_Networkelement_Lnk_Belrobex_NetworkElements.Entity = value;
                    if ((value != null))
                    {
                        // The parent's current id goes into the raw key, and this element joins
                        // the parent's children. The nested assignment from the attach callback
                        // does nothing because the reference already holds the parent.
                        this._Lnk_Belrobex_NetworkElements = value.NetworkElement_Id;
                        value.Belrobex_Networkelements_Lnk_Belrobex_NetworkElements.Add(this);
                    }
                    else
                    {
                        // With no parent, the nullable key becomes null.
                        this._Lnk_Belrobex_NetworkElements = default(Nullable<int>);
                    }
                    this.SendPropertyChanged("Belrobex_Networkelement_Lnk_Belrobex_NetworkElements");
                }
            }
        }
        
        /// <summary>
        /// Single side of the type link, matching Lnk_Belrobex_Networkelement_Types to the type's
        /// NetworkElement_Type_Id.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Type_Belrobex_Networkelement", Storage="_Belrobex_Networkelement_Type", ThisKey="Lnk_Belrobex_Networkelement_Types", OtherKey="NetworkElement_Type_Id", IsForeignKey=true)]
        public Belrobex_Networkelement_Type Belrobex_Networkelement_Type
        {
            get
            {
                return this._Belrobex_Networkelement_Type.Entity;
            }
            set
            {
                // Same gate as the other reference setters; this is the only one whose key is
                // non-nullable.
                if ((this._Belrobex_Networkelement_Type.Entity != value)
                            || (this._Belrobex_Networkelement_Type.HasLoadedOrAssignedValue == false))
                {
                    this.SendPropertyChanging("Belrobex_Networkelement_Type");
                    if ((this._Belrobex_Networkelement_Type.Entity != null))
                    {
                        Belrobex_Networkelement_Type previous = this._Belrobex_Networkelement_Type.Entity;
                        this._Belrobex_Networkelement_Type.Entity = null;
                        // The old reference is cleared before removal, so any callback from the
                        // type's collection into this setter finds nothing to change.
                        previous.Belrobex_Networkelements.Remove(this);
                    }
                    this._Belrobex_Networkelement_Type.Entity = value;
                    if ((value != null))
                    {
                        // The key takes the type's NetworkElement_Type_Id and is written straight
                        // to the field.
                        this._Lnk_Belrobex_Networkelement_Types = value.NetworkElement_Type_Id;
                        value.Belrobex_Networkelements.Add(this);
                    }
                    else
                    {
                        // Because the key is an int, clearing the type leaves it at 0 instead of
                        // null, so this path never gives the NOT NULL column a null.
                        this._Lnk_Belrobex_Networkelement_Types = default(int);
                    }
                    this.SendPropertyChanged("Belrobex_Networkelement_Type");
                }
            }
        }
        
        /// <summary>
        /// Northbound counters keyed on Lnk_Belrobex_NetworkElements; CASCADE.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Northbound_Counter", Storage="_Belrobex_Northbound_Counters", ThisKey="NetworkElement_Id", OtherKey="Lnk_Belrobex_NetworkElements", DeleteRule="CASCADE")]
        public EntitySet<Belrobex_Northbound_Counter> Belrobex_Northbound_Counters
        {
            get
            {
                return this._Belrobex_Northbound_Counters;
            }
            set
            {
                this._Belrobex_Northbound_Counters.Assign(value);
            }
        }
        
        /// <summary>
        /// Protocol property containers, declared SET NULL. Deleting this element in the database
        /// keeps the containers and sets their key to null, which requires that key column to be
        /// nullable.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Protocol_Property_Container", Storage="_Belrobex_Protocol_Property_Containers", ThisKey="NetworkElement_Id", OtherKey="Lnk_Belrobex_NetworkElements", DeleteRule="SET NULL")]
        public EntitySet<Belrobex_Protocol_Property_Container> Belrobex_Protocol_Property_Containers
        {
            get
            {
                return this._Belrobex_Protocol_Property_Containers;
            }
            set
            {
                this._Belrobex_Protocol_Property_Containers.Assign(value);
            }
        }
        
        /// <summary>
        /// Service-dependent properties; NO ACTION, so they block deletion while any remain.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Servicedependantproperty", Storage="_Belrobex_Servicedependantproperties", ThisKey="NetworkElement_Id", OtherKey="Lnk_Belrobex_NetworkElements", DeleteRule="NO ACTION")]
        public EntitySet<Belrobex_Servicedependantproperty> Belrobex_Servicedependantproperties
        {
            get
            {
                return this._Belrobex_Servicedependantproperties;
            }
            set
            {
                this._Belrobex_Servicedependantproperties.Assign(value);
            }
        }
        
        /// <summary>
        /// VLANs keyed on Lnk_Belrobex_NetworkElements; CASCADE.
        /// </summary>
        [global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Networkelement_Belrobex_Vlan", Storage="_Belrobex_Vlans", ThisKey="NetworkElement_Id", OtherKey="Lnk_Belrobex_NetworkElements", DeleteRule="CASCADE")]
        public EntitySet<Belrobex_Vlan> Belrobex_Vlans
        {
            get
            {
                return this._Belrobex_Vlans;
            }
            set
            {
                this._Belrobex_Vlans.Assign(value);
            }
        }
        
        /// <summary>
        /// Raised before a value changes. Every setter in this class raises it first, and the
        /// attach and detach callbacks raise only this event.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;
        
        /// <summary>
        /// Raised after a scalar, key or reference value has been stored. Collection changes never
        /// raise it under the collection's name.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Listeners receive the shared empty-name arguments. They learn that something on the
        /// object is about to change, without learning which property.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        /// <summary>
        /// New arguments are built on each call because the name differs each time. With no handler
        /// attached, nothing is created or raised.
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Counterpart raised after the store; there is no nameless variant of it.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Runs when a group node enters Belrobex_Group_Nodes. It announces that the collection is
        /// changing, then points the node's back reference at this element so both ends agree.
        /// </summary>
        private void attach_Belrobex_Group_Nodes(Belrobex_Group_Node entity)
        {
            this.SendPropertyChanging("Belrobex_Group_Nodes");
            entity.Belrobex_Networkelement = this;
        }
        
        /// <summary>
        /// Runs when a node leaves the set and clears its back reference, so the node no longer
        /// names this element.
        /// </summary>
        private void detach_Belrobex_Group_Nodes(Belrobex_Group_Node entity)
        {
            this.SendPropertyChanging("Belrobex_Group_Nodes");
            entity.Belrobex_Networkelement = null;
        }
        
        /// <summary>
        /// Same pattern for view nodes: announce the collection change, then set the back
        /// reference.
        /// </summary>
        private void attach_Belrobex_Gui_Viewnodes(Belrobex_Gui_Viewnode entity)
        {
            this.SendPropertyChanging("Belrobex_Gui_Viewnodes");
            entity.Belrobex_Networkelement = this;
        }
        
        /// <summary>
        /// Clears the view node's back reference on removal.
        /// </summary>
        private void detach_Belrobex_Gui_Viewnodes(Belrobex_Gui_Viewnode entity)
        {
            this.SendPropertyChanging("Belrobex_Gui_Viewnodes");
            entity.Belrobex_Networkelement = null;
        }
        
        /// <summary>
        /// License children use the same back reference name as the other children, even though
        /// their key member is spelled Lnk_Belrobex_NetworkElement.
        /// </summary>
        private void attach_Belrobex_Licenses(Belrobex_License entity)
        {
            this.SendPropertyChanging("Belrobex_Licenses");
            entity.Belrobex_Networkelement = this;
        }
        
        /// <summary>
        /// Clears the license's back reference on removal.
        /// </summary>
        private void detach_Belrobex_Licenses(Belrobex_License entity)
        {
            this.SendPropertyChanging("Belrobex_Licenses");
            entity.Belrobex_Networkelement = null;
        }
        
        /// <summary>
        /// Sets the link's Endpoint2 reference, not its Endpoint1 reference, so a link added here
        /// names this element only as its second endpoint.
        /// </summary>
        private void attach_Belrobex_Links_Lnk_Belrobex_NetworkElements_Endpoint2(Belrobex_Link entity)
        {
            this.SendPropertyChanging("Belrobex_Links_Lnk_Belrobex_NetworkElements_Endpoint2");
            entity.Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_Endpoint2 = this;
        }
        
        /// <summary>
        /// Clears only the second endpoint; the link's first endpoint is left as it was.
        /// </summary>
        private void detach_Belrobex_Links_Lnk_Belrobex_NetworkElements_Endpoint2(Belrobex_Link entity)
        {
            this.SendPropertyChanging("Belrobex_Links_Lnk_Belrobex_NetworkElements_Endpoint2");
            entity.Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_Endpoint2 = null;
        }
        
        /// <summary>
        /// Endpoint1 counterpart. A link added to both sets names this element at both of its ends.
        /// </summary>
        private void attach_Belrobex_Links_Lnk_Belrobex_NetworkElements_Endpoint1(Belrobex_Link entity)
        {
            this.SendPropertyChanging("Belrobex_Links_Lnk_Belrobex_NetworkElements_Endpoint1");
            entity.Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_Endpoint1 = this;
        }
        
        /// <summary>
        /// Clears only the first endpoint; the second is unaffected.
        /// </summary>
        private void detach_Belrobex_Links_Lnk_Belrobex_NetworkElements_Endpoint1(Belrobex_Link entity)
        {
            this.SendPropertyChanging("Belrobex_Links_Lnk_Belrobex_NetworkElements_Endpoint1");
            entity.Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_Endpoint1 = null;
        }
        
        /// <summary>
        /// Connections, services, report links, measurement links and the typed property sets below
        /// all follow the same attach and detach shape. They differ only in the collection name
        /// they announce.
        /// </summary>
        private void attach_Belrobex_Lt_Networkelements_Connections(Belrobex_Lt_Networkelements_Connection entity)
        {
            this.SendPropertyChanging("Belrobex_Lt_Networkelements_Connections");
            entity.Belrobex_Networkelement = this;
        }
        
        /// <summary>
        /// Clears the connection's back reference on removal.
        /// </summary>
        private void detach_Belrobex_Lt_Networkelements_Connections(Belrobex_Lt_Networkelements_Connection entity)
        {
            this.SendPropertyChanging("Belrobex_Lt_Networkelements_Connections");
            entity.Belrobex_Networkelement = null;
        }
        
        /// <summary>
        /// Sets the service's back reference to this element.
        /// </summary>
        private void attach_Belrobex_Lt_Networkelements_Services(Belrobex_Lt_Networkelements_Service entity)
        {
            this.SendPropertyChanging("Belrobex_Lt_Networkelements_Services");
            entity.Belrobex_Networkelement = this;
        }
        
        /// <summary>
        /// Clears the service's back reference on removal.
        /// </summary>
        private void detach_Belrobex_Lt_Networkelements_Services(Belrobex_Lt_Networkelements_Service entity)
        {
            this.SendPropertyChanging("Belrobex_Lt_Networkelements_Services");
            entity.Belrobex_Networkelement = null;
        }
        
        /// <summary>
        /// Sets the report link's back reference to this element.
        /// </summary>
        private void attach_Belrobex_Lt_Reports_Links(Belrobex_Lt_Reports_Link entity)
        {
            this.SendPropertyChanging("Belrobex_Lt_Reports_Links");
            entity.Belrobex_Networkelement = this;
        }
        
        /// <summary>
        /// Clears the report link's back reference on removal.
        /// </summary>
        private void detach_Belrobex_Lt_Reports_Links(Belrobex_Lt_Reports_Link entity)
        {
            this.SendPropertyChanging("Belrobex_Lt_Reports_Links");
            entity.Belrobex_Networkelement = null;
        }
        
        /// <summary>
        /// Sets the measurement linked element's back reference to this element.
        /// </summary>
        private void attach_Belrobex_Measurement_Linked_Elements(Belrobex_Measurement_Linked_Element entity)
        {
            this.SendPropertyChanging("Belrobex_Measurement_Linked_Elements");
            entity.Belrobex_Networkelement = this;
        }
        
        /// <summary>
        /// Clears the measurement linked element's back reference on removal.
        /// </summary>
        private void detach_Belrobex_Measurement_Linked_Elements(Belrobex_Measurement_Linked_Element entity)
        {
            this.SendPropertyChanging("Belrobex_Measurement_Linked_Elements");
            entity.Belrobex_Networkelement = null;
        }
        
        /// <summary>
        /// Sets the boolean property's back reference to this element.
        /// </summary>
        private void attach_Belrobex_Networkelement_Bool_Properties(Belrobex_Networkelement_Bool_Property entity)
        {
            this.SendPropertyChanging("Belrobex_Networkelement_Bool_Properties");
            entity.Belrobex_Networkelement = this;
        }
        
        /// <summary>
        /// Clears the boolean property's back reference on removal.
        /// </summary>
        private void detach_Belrobex_Networkelement_Bool_Properties(Belrobex_Networkelement_Bool_Property entity)
        {
            this.SendPropertyChanging("Belrobex_Networkelement_Bool_Properties");
            entity.Belrobex_Networkelement = null;
        }
        
        /// <summary>
        /// Sets the integer property's back reference to this element.
        /// </summary>
        private void attach_Belrobex_Networkelement_Integer_Properties(Belrobex_Networkelement_Integer_Property entity)
        {
            this.SendPropertyChanging("Belrobex_Networkelement_Integer_Properties");
            entity.Belrobex_Networkelement = this;
        }
        
        /// <summary>
        /// Clears the integer property's back reference on removal.
        /// </summary>
        private void detach_Belrobex_Networkelement_Integer_Properties(Belrobex_Networkelement_Integer_Property entity)
        {
            this.SendPropertyChanging("Belrobex_Networkelement_Integer_Properties");
            entity.Belrobex_Networkelement = null;
        }
        
        /// <summary>
        /// Sets the string property's back reference to this element.
        /// </summary>
        private void attach_Belrobex_Networkelement_String_Properties(Belrobex_Networkelement_String_Property entity)
        {
            this.SendPropertyChanging("Belrobex_Networkelement_String_Properties");
            entity.Belrobex_Networkelement = this;
        }
        
        /// <summary>
        /// Clears the string property's back reference on removal.
        /// </summary>
        private void detach_Belrobex_Networkelement_String_Properties(Belrobex_Networkelement_String_Property entity)
        {
            this.SendPropertyChanging("Belrobex_Networkelement_String_Properties");
            entity.Belrobex_Networkelement = null;
        }
        
        /// <summary>
        /// Self-referencing attach: adding element A here routes through A's owner setter. That
        /// setter also removes A from any previous owner's set and updates A's raw owner key.
        /// </summary>
        private void attach_Belrobex_Networkelements_Lnk_Belrobex_NetworkElements_MeasuredOwner(Belrobex_Networkelement entity)
        {
            this.SendPropertyChanging("Belrobex_Networkelements_Lnk_Belrobex_NetworkElements_MeasuredOwner");
            entity.Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_MeasuredOwner = this;
        }
        
        /// <summary>
        /// Removing A from this set nulls A's owner through its setter, which also clears A's raw
        /// owner key. When the removal itself started in A's setter, the reference is already null,
        /// so the nested call changes nothing.
        /// </summary>
        private void detach_Belrobex_Networkelements_Lnk_Belrobex_NetworkElements_MeasuredOwner(Belrobex_Networkelement entity)
        {
            this.SendPropertyChanging("Belrobex_Networkelements_Lnk_Belrobex_NetworkElements_MeasuredOwner");
            entity.Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_MeasuredOwner = null;
        }
        
        /// <summary>
        /// Parent link counterpart: adding a child here routes through the child's parent setter.
        /// That setter updates the child's raw parent key and drops it from any earlier parent's
        /// children.
        /// </summary>
        private void attach_Belrobex_Networkelements_Lnk_Belrobex_NetworkElements(Belrobex_Networkelement entity)
        {
            this.SendPropertyChanging("Belrobex_Networkelements_Lnk_Belrobex_NetworkElements");
            entity.Belrobex_Networkelement_Lnk_Belrobex_NetworkElements = this;
        }
        
        /// <summary>
        /// Removal clears the child's parent reference and, through that setter, its raw parent
        /// key.
        /// </summary>
        private void detach_Belrobex_Networkelements_Lnk_Belrobex_NetworkElements(Belrobex_Networkelement entity)
        {
            this.SendPropertyChanging("Belrobex_Networkelements_Lnk_Belrobex_NetworkElements");
            entity.Belrobex_Networkelement_Lnk_Belrobex_NetworkElements = null;
        }
        
        /// <summary>
        /// Sets the counter's back reference to this element.
        /// </summary>
        private void attach_Belrobex_Northbound_Counters(Belrobex_Northbound_Counter entity)
        {
            this.SendPropertyChanging("Belrobex_Northbound_Counters");
            entity.Belrobex_Networkelement = this;
        }
        
        /// <summary>
        /// Clears the counter's back reference on removal.
        /// </summary>
        private void detach_Belrobex_Northbound_Counters(Belrobex_Northbound_Counter entity)
        {
            this.SendPropertyChanging("Belrobex_Northbound_Counters");
            entity.Belrobex_Networkelement = null;
        }
        
        /// <summary>
        /// Sets the container's back reference to this element; detaching below nulls it.
        /// </summary>
        private void attach_Belrobex_Protocol_Property_Containers(Belrobex_Protocol_Property_Container entity)
        {
            this.SendPropertyChanging("Belrobex_Protocol_Property_Containers");
            entity.Belrobex_Networkelement = this;
        }
        
        /// <summary>
        /// Clears the container's back reference on removal.
        /// </summary>
        private void detach_Belrobex_Protocol_Property_Containers(Belrobex_Protocol_Property_Container entity)
        {
            this.SendPropertyChanging("Belrobex_Protocol_Property_Containers");
            entity.Belrobex_Networkelement = null;
        }
        
        /// <summary>
        /// Sets the service-dependent property's back reference to this element.
        /// </summary>
        private void attach_Belrobex_Servicedependantproperties(Belrobex_Servicedependantproperty entity)
        {
            this.SendPropertyChanging("Belrobex_Servicedependantproperties");
            entity.Belrobex_Networkelement = this;
        }
        
        /// <summary>
        /// Clears the service-dependent property's back reference on removal.
        /// </summary>
        private void detach_Belrobex_Servicedependantproperties(Belrobex_Servicedependantproperty entity)
        {
            this.SendPropertyChanging("Belrobex_Servicedependantproperties");
            entity.Belrobex_Networkelement = null;
        }
        
        /// <summary>
        /// Sets the VLAN's back reference to this element.
        /// </summary>
        private void attach_Belrobex_Vlans(Belrobex_Vlan entity)
        {
            this.SendPropertyChanging("Belrobex_Vlans");
            entity.Belrobex_Networkelement = this;
        }
        
        /// <summary>
        /// Clears the VLAN's back reference on removal.
        /// </summary>
        private void detach_Belrobex_Vlans(Belrobex_Vlan entity)
        {
            this.SendPropertyChanging("Belrobex_Vlans");
            entity.Belrobex_Networkelement = null;
        }
    }
}
