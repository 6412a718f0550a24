/*
 * Turns inventory manager callbacks into IM_WCF_Command_Object instances and hands them to the GUI
 * model's inventory manager event queue through Statics.ItsIModel. In its constructor,
 * IM_WCF_Client, derived from the WCF inventory manager client, subscribes handlers for entry
 * point added and deleted events and for entry point, configured and measured property changes.
 * Property-change commands carry an address and PropertyData, entry point commands carry only
 * EntryPointData, and every other field stays null. IM_WCF_Command_LicenseInfo_Object holds
 * license counts for one resource, which a command can carry in its LicenseInfo field. The
 * explicit IIM_WCF_Client members forward to the inherited members of the same name.
 */
using System;
using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Plain holder for the license counts of one resource type together with the severity shown on
    /// its tile; the counts are stored as given, with no check between them.
    /// </summary>
    public class IM_WCF_Command_LicenseInfo_Object
    {
        /// <summary>
        /// Arguments arrive in the order available, reserved, used and each is stored in the
        /// matching property.
        /// </summary>
        public IM_WCF_Command_LicenseInfo_Object(LicenseType licenseType, int avail, int reserved, int used,
                                                 LicensesTileSeverity tileAlarm)
        {
            LicenseType = licenseType;
            Avail = avail;
            Used = used;
            Reserved = reserved;
            TileAlarm = tileAlarm;
        }

        /// <summary>
        ///     The type of the licensed resource/element
        /// </summary>
        public LicenseType LicenseType { get; set; }

        /// <summary>
        ///     The number of <i> available </i> licenses for that resource
        /// </summary>
        public int Avail { get; set; }

        /// <summary>
        ///     The number of <i> used </i> licenses for that resource
        /// </summary>
        public int Used { get; set; }

        /// <summary>
        ///     The number of <i> reserved </i> licenses for that resource
        /// </summary>
        public int Reserved { get; set; }

        public LicensesTileSeverity TileAlarm { get; set; }

        /// <summary>
        /// Builds a one-line summary with abbreviated labels; for Avail 10, Reserved 2 and Used 3
        /// the middle reads " A:10 R:2 U:3", with the names of LicenseType and TileAlarm before and
        /// after it.
        /// </summary>
        public override string ToString()
        {
            return "LicenseType: " + LicenseType + " A:" + Avail + " R:" + Reserved + " U:" + Used + " TileAlarm:" + TileAlarm;
        }
    }

    /// <summary>
    ///     Command Object used to transport events from the inventory manager listener to the event queue of the GUI model.
    /// </summary>
    public class IM_WCF_Command_Object
    {
        /// <summary>
        /// Stores every argument as given; callers pass null for the parts that do not apply to
        /// evttype.
        /// </summary>
        public IM_WCF_Command_Object(ImEventType evttype, LinkAddress linkAddress, EntryPointData entryPointData, Address address,
                                     PropertyData propertyData, IM_WCF_Command_LicenseInfo_Object licenseInfo)
        {
            Eventtype = evttype;
            LinkAddress = linkAddress;
            EntryPointData = entryPointData;
            PropertyData = propertyData;
            Address = address;
            LicenseInfo = licenseInfo;
        }

        public ImEventType Eventtype { get; set; }

        /// <seealso cref="EntryPointData" />
        public LinkAddress LinkAddress { get; set; }

        /// <summary>
        ///     The additional data set in EntryPoint
        /// </summary>
        /// <seealso cref="LinkAddress" />
        public EntryPointData EntryPointData { get; set; }

        /// <summary>
        ///     For events concerning entries of the inventory manager
        /// </summary>
        public Address Address { get; set; }

        /// <summary>
        ///     For events concerning entry points
        /// </summary>
        public PropertyData PropertyData { get; set; }

        /// <summary>
        /// None of the handlers in IM_WCF_Client set this or LinkAddress, so both stay null on the
        /// commands it queues.
        /// </summary>
        public IM_WCF_Command_LicenseInfo_Object LicenseInfo { get; set; }
    }

    /// <summary>
    ///     Wrapper around the WCF Client
    /// </summary>
    public class IM_WCF_Client : WCFInventoryManagerClient, IIM_WCF_Client
    {
        /// <summary>
        /// Unlike the element manager and network monitor clients, this one takes no id, so its
        /// commands carry no marker of which inventory manager sent them.
        /// </summary>
        public IM_WCF_Client(string endpoint) : base(endpoint)
        {
            EntryPointAddedEvent += IM_WCF_Client_EntryPointAddedEvent;
            EntryPointDeletedEvent += IM_WCF_Client_EntryPointDeletedEvent;
            MeasuredPropertyChangeEvent += IM_WCF_Client_MeasuredPropertyChangeEvent;
            ConfiguredPropertyChangeEvent += IM_WCF_Client_ConfiguredPropertyChangeEvent;
            EntryPointPropertyChangeEvent += IM_WCF_Client_EntryPointPropertyChangeEvent;
        }

        /// <summary>
        /// Calls address.ToString() and reads data.PropertyName for the trace before queuing, so a
        /// null address or null data ends the handler with an exception and nothing is queued.
        /// </summary>
        private void IM_WCF_Client_EntryPointPropertyChangeEvent(Address address, PropertyData data)
        {
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, "IM WCF Event: IM_WCF_Client_EntryPointPropertyChangeEvent: {0} {1}",
                          address.ToString(), data.PropertyName);
            var command = new IM_WCF_Command_Object(ImEventType.EntryPointPropertyChange, null, null, address, data, null);
            Statics.ItsIModel.AddToImEventQueue(command);
        }

        /// <summary>
        /// Same shape as the entry point property handler; only
        /// ImEventType.ConfiguredPropertyChangeEvent tells the GUI model which kind of change
        /// arrived.
        /// </summary>
        private void IM_WCF_Client_ConfiguredPropertyChangeEvent(Address address, PropertyData data)
        {
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug,
                          "IM WCF Event: IM_WCF_Client_ConfiguredPropertyChangeEvent: {0} {1}",
                          address.ToString(), data.PropertyName);
            var command = new IM_WCF_Command_Object(ImEventType.ConfiguredPropertyChangeEvent, null, null, address, data, null);
            Statics.ItsIModel.AddToImEventQueue(command);
        }

        private void IM_WCF_Client_MeasuredPropertyChangeEvent(Address address, PropertyData data)
        {
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug,
                          "IM WCF Event: IM_WCF_Client_MeasuredPropertyChangeEvent: {0} {1}",
                          address.ToString(), data.PropertyName);
            var command = new IM_WCF_Command_Object(ImEventType.MeasuredPropertyChangeEvent, null, null, address, data, null);
            Statics.ItsIModel.AddToImEventQueue(command);
        }

        /// <summary>
        /// The trace reads Name and IpAddress from entryPointData, so both must be non-null for the
        /// deletion to reach the queue.
        /// </summary>
        private void IM_WCF_Client_EntryPointDeletedEvent(EntryPointData entryPointData)
        {
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug,
                          "IM WCF Event: EntryPointDeletedEvent: {0} {1}",
                          entryPointData.Name.ToString(), entryPointData.IpAddress.ToString());
            var command = new IM_WCF_Command_Object(ImEventType.EntryPointDeleted, null, entryPointData, null, null, null);
            Statics.ItsIModel.AddToImEventQueue(command);
        }

        /// <summary>
        /// Added and deleted entry points share the same command layout, with EntryPointData as the
        /// only payload, and Eventtype alone separates them.
        /// </summary>
        private void IM_WCF_Client_EntryPointAddedEvent(EntryPointData entryPointData)
        {
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug,
                          "IM WCF Event: EntryPointAddedEvent: {0} {1}",
                          entryPointData.Name.ToString(), entryPointData.IpAddress.ToString());
            var command = new IM_WCF_Command_Object(ImEventType.EntryPointAdded, null, entryPointData, null, null, null);
            Statics.ItsIModel.AddToImEventQueue(command);
        }

        /// <summary>
        /// Gives interface callers read and write access to the inherited Client itself, so a value
        /// set here is the one the base class holds.
        /// </summary>
        IWCFInventoryManager IIM_WCF_Client.Client
        {
            get { return Client; }
            set { Client = value; }
        }

        event EntryPointAddedDelegate IIM_WCF_Client.EntryPointAddedEvent
        {
            add { EntryPointAddedEvent += value; }
            remove { EntryPointAddedEvent -= value; }
        }

        event EntryPointDeleteDelegate IIM_WCF_Client.EntryPointDeletedEvent
        {
            add { EntryPointDeletedEvent += value; }
            remove { EntryPointDeletedEvent -= value; }
        }

        event EntryPointPropertyChangeDelegate IIM_WCF_Client.EntryPointPropertyChangeEvent
        {
            add { EntryPointPropertyChangeEvent += value; }
            remove { EntryPointPropertyChangeEvent -= value; }
        }

        event ConfiguredPropertyChangeDelegate IIM_WCF_Client.ConfiguredPropertyChangeEvent
        {
            add { ConfiguredPropertyChangeEvent += value; }
            remove { ConfiguredPropertyChangeEvent -= value; }
        }

        event MeasuredPropertyChangeDelegate IIM_WCF_Client.MeasuredPropertyChangeEvent
        {
            add { MeasuredPropertyChangeEvent += value; }
            remove { MeasuredPropertyChangeEvent -= value; }
        }

        /// <summary>
        /// No handler of this class is attached to IpAddressChangeEvent, so address changes reach
        /// only subscribers added through this interface and do not pass through the GUI model's
        /// queue.
        /// </summary>
        event IpAddressChangeDelegate IIM_WCF_Client.IpAddressChangeEvent
        {
            add { IpAddressChangeEvent += value; }
            remove { IpAddressChangeEvent -= value; }
        }

        void IIM_WCF_Client.InitializeModelCallback(INetworkElement root, NetworkElementFactory factory)
        {
            InitializeModelCallback(root, factory);
        }

        void IIM_WCF_Client.UpdateEndpoint()
        {
            UpdateEndpoint();
        }

        void IIM_WCF_Client.CloseConnection()
        {
            CloseConnection();
        }

        void IIM_WCF_Client.CreateChannel()
        {
            CreateChannel();
        }

        void IIM_WCF_Client.Connect()
        {
            Connect();
        }
    }
}
