/*
 * Models a network node as an element whose name, type, number, subnet, connection state and alarm
 * state live in property objects registered by the constructor; the accessors below read and write
 * through those properties. Node and port records are written to the configuration database
 * through the injected access object, and port additions and removals are followed by committing
 * pending synchronisation callbacks. State writes go through only while StateUpdatesEnabled is
 * set, and SendCallbackForStates pushes the current connection and alarm values to the state
 * notification handler.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ElementManager;
using BELROBEX.IocContainer;
using System;

namespace BELROBEX.OmsProxy
{
    public abstract class Node : Element, INode
    {
        public Node(int componentId, NetworkElementData data, INetworkElement parent)
            : base(componentId, data, parent)
        {
            // Starts true for every node built here; nothing in this class clears it.
            PresentInOms = true;
            // Name and type are not cached: their configured values read straight from the
            // element, and a name write goes to the database through NodeNameConfiguredValue.
            AddProperty(new PropertyOP<string>(this, new NodeName(), new NodeNameConfiguredValue()));
            AddProperty(new PropertyOP<string>(this, new NodeType(), new NodeTypeConfiguredValue()));
            // Number and subnet are backed by CachedValue rather than by the database or the
            // element.
            AddProperty(new PropertyOP<int>(this, new NodeNumber(), new CachedValue<int>()));
            AddProperty(new PropertyOP<string>(this, new Subnet(), new CachedValue<string>()));
            // The two state properties hold ints, which the ConnectionState and AlarmState
            // accessors below cast to and from the matching enums.
            AddProperty(new PropertyOP<int>(this, new BELROBEX.ElementManager.ConnectionState(), new StatePropertyValue<int>(2)));
            AddProperty(new PropertyOP<int>(this, new BELROBEX.ElementManager.AlarmStateProperty(), new StatePropertyValue<int>(1)));
        }

        public bool PresentInOms { get; set; }

        public string Subnet
        {
            get
            {
                // The as-cast gives null if the registered property is not an IPropertyOP<string>,
                // which would throw here; the constructor registers a PropertyOP<string>, so this
                // holds only as long as that registration stays the same.
                return (GetProperty<global::BELROBEX.OmsProxy.Subnet>() as IPropertyOP<string>).Value;
            }
            set
            {
                (GetProperty<global::BELROBEX.OmsProxy.Subnet>() as IPropertyOP<string>).Value = value;
            }
        }

        /// <summary>
        /// Write-only; the value goes into the cached number property.
        /// </summary>
        public int NodeNumber
        {
            set
            {
                (GetProperty<OmsProxy.NodeNumber>() as IPropertyOP<int>).Value = value;
            }
        }

        /// <summary>
        /// Defaults to false, so ConnectionState and AlarmState writes are ignored until a caller
        /// enables updates.
        /// </summary>
        public bool StateUpdatesEnabled { get; set; }

        public ConnectionState.Values ConnectionState
        {
            get
            {
                return (ConnectionState.Values)(GetProperty<BELROBEX.ElementManager.ConnectionState>() as IPropertyOP<int>).Value;
            }
            set
            {
                // When updates are disabled the new value is dropped with no error and no
                // notification.
                if (StateUpdatesEnabled)
                {
                    (GetProperty<BELROBEX.ElementManager.ConnectionState>() as IPropertyOP<int>).Value = (int)value;
                }
            }
        }

        public AlarmStateProperty.Values AlarmState
        {
            set
            {
                if (StateUpdatesEnabled)
                {
                    (GetProperty<BELROBEX.ElementManager.AlarmStateProperty>() as IPropertyOP<int>).Value = (int)value;
                }
            }
        }

        public override void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
        {
            // The record is written only when a node number is passed. serializationInfo[0] must
            // be a boxed int, or the cast throws InvalidCastException. A call without arguments
            // leaves DatabaseId unchanged.
            if (serializationInfo.Length != 0)
            {
                // A parent DatabaseId of -1 is stored as a null parent link instead of the value
                // -1.
                int databaseIdParent = Parent.DatabaseId;
                Belrobex_Networkelement networkelement = new Belrobex_Networkelement
                {
                    NetworkElement_Number = (int)serializationInfo[0],
                    NetworkElement_Name = this.Name,
                    NetworkElement_XtranId = Id,
                    Lnk_Belrobex_NetworkElements = databaseIdParent == -1 ? null : (int?)databaseIdParent,
                    Lnk_Belrobex_Components = ComponentId
                };
                // The id returned by the insert becomes this node's DatabaseId, which
                // NodeNameConfiguredValue later uses to load the record.
                this.DatabaseId = database.InsertNetworkElement(transactionId, networkelement, Type, ref result);
            }
        }

        /// <summary>
        /// Resolved from the IoC container on every access rather than held in a field.
        /// </summary>
        private IConfigDbAccess Database
        {
            get { return IoContainer.Container.GetInstanceOf<BELROBEX.ConfigurationDatabaseAccess.IConfigDbAccess>(); }
        }

        public override void SendCallbackForStates()
        {
            // Connection state is sent before alarm state; each notification carries the
            // property's identifier and its current value for this element's address.
            IPropertyOP<int> connectionState = GetProperty<BELROBEX.ElementManager.ConnectionState>() as IPropertyOP<int>;
            GenericPropertyData<int> property = new GenericPropertyData<int>()
            {
                PropertyId = connectionState.GetPropertyIdentifier(),
                Value = connectionState.Value
            };

            ElementStateNotificationHandler.StateChange(GetElementAddress(), property);

            IPropertyOP<int> alarmStateProperty = GetProperty<BELROBEX.ElementManager.AlarmStateProperty>() as IPropertyOP<int>;
            property = new GenericPropertyData<int>()
            {
                PropertyId = alarmStateProperty.GetPropertyIdentifier(),
                Value = alarmStateProperty.Value
            };

            ElementStateNotificationHandler.StateChange(GetElementAddress(), property);
        }

        public IElement AddPort(Address address, string type, ref MethodResult result)
        {
            NetworkElementData elementData = new NetworkElementData(address, type);


            // The new element is parented to this node and gets the node's component id.
            Element port = CreateElement(ComponentId, elementData, this, ref result);

            if (result.Success)
            {
                // Each later step runs only if the previous one left result successful. A failed
                // insert therefore keeps the port out of the children, and no callbacks are
                // committed.
                port.Serialize(Database, -1, ref result);

                if (result.Success)
                {
                    AddToChildren(port, ref result);

                    if (result.Success)
                    {
                        NotificationHandler<IWCFModelSynchronisationCallback>.CommitCallbacks();
                    }
                }
            }
            // The port is returned even when a step failed, so callers must check result before
            // using it.
            return port;
        }

        public void RemovePort(Address address, ref MethodResult result)
        {
            // A lookup failure or a missing port makes this a no-op. Otherwise the database record
            // is removed before the in-memory child, and callbacks are committed only when both
            // steps succeed.
            Port port = GetElement<Port>(address, ref result);
            if (result.Success && port != null)
            {
                port.Unserialize(Database, -1, ref result);
                if (result.Success)
                {
                    RemoveFromChildren(port, ref result);
                    if (result.Success)
                    {
                        NotificationHandler<IWCFModelSynchronisationCallback>.CommitCallbacks();
                    }
                }
            }
        }

        /// <summary>
        /// Goes through the NodeName property, so NodeNameConfiguredValue.Set updates both the
        /// database record and the element name; no result from that call reaches this method's
        /// caller.
        /// </summary>
        public void ChangeName(string newName)
        {
            (GetProperty<NodeName>() as IPropertyOP<string>).Value = newName;
        }
    }

    /// <summary>
    /// Marks the node name as a database-backed property.
    /// </summary>
    public class NodeName : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.DatabaseProperty;
        }
    }

    /// <summary>
    /// Connects the name property to the element's Name for reads and to the configuration database
    /// record for writes.
    /// </summary>
    public class NodeNameConfiguredValue : IConfiguredValue<string>
    {
        IPropertyOP<string> owningProperty;
        public IProperty OwningProperty
        {
            set
            {
                // Assigned by PropertyOP's constructor; if the owner is not an IPropertyOP<string>
                // this is null, and Get and Set would then throw.
                owningProperty = value as IPropertyOP<string>;
            }
        }

        public string Get(ref MethodResult result)
        {
            return owningProperty.ParentElement.Name;
        }

        private IConfigDbAccess Database
        {
            get { return IoContainer.Container.GetInstanceOf<BELROBEX.ConfigurationDatabaseAccess.IConfigDbAccess>(); }
        }

        public bool Set(NullableValue<string> nullableValue, ref MethodResult result)
        {
            bool notify = false;
            // Loads the record by the element's DatabaseId with transaction id -1, so the node
            // must already have been serialized for the lookup to find it.
            Belrobex_Networkelement belrobexNetworkElement = Database.GetNetworkElement(-1, owningProperty.ParentElement.DatabaseId, ref result);
            if(result.Success)
            {
                belrobexNetworkElement.NetworkElement_Name = nullableValue.Value;
                Database.UpdateNetworkElement(-1, belrobexNetworkElement, ref result);
                if (result.Success)
                {
                    // This is compared before SetName so it reflects an actual change: renaming
                    // "A" to "B" gives true, and "A" to "A" gives false. It stays false whenever
                    // the database read or update failed.
                    notify = owningProperty.ParentElement.Name != nullableValue.Value;
                    owningProperty.ParentElement.SetName(nullableValue.Value, ref result);
                    if (result.Success)
                    {
                        NotificationHandler<IWCFModelSynchronisationCallback>.CommitCallbacks();
                    }
                }
            }
            // notify can be true even if SetName then fails, because it is decided after the
            // database update and before the rename.
            return notify;
        }

        public void Delete(bool setToDefault, ref MethodResult result)
        {
            throw new NotImplementedException();
        }
    }

    public class NodeType : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.DatabaseProperty;
        }
    }

    public class NodeTypeConfiguredValue : IConfiguredValue<string>
    {
        IPropertyOP<string> owningProperty;
        public IProperty OwningProperty
        {
            set
            {
                owningProperty = value as IPropertyOP<string>;
            }
        }

        public string Get(ref MethodResult result)
        {
            // Reads the element's Type on every call; nothing here stores the type.
            return owningProperty.ParentElement.Type;
        }

        public bool Set(NullableValue<string> nullableValue, ref MethodResult result)
        {
            throw new NotImplementedException();
        }

        public void Delete(bool setToDefault, ref MethodResult result)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Number and subnet are Information properties, unlike name and type, which are
    /// DatabaseProperty.
    /// </summary>
    public class NodeNumber : IPropertyImplementationCommon<int>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.Information;
        }
    }

    public class Subnet : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.Information;
        }
    }
}
