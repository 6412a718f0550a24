/*
 * Each class captures the arguments of one network-monitor change event in readonly fields at
 * construction, and later replays them through DoCallback. DoCallback calls the matching method on
 * an IWCFNetworkMonitorCallback client, passing the values in the order the constructor received
 * them. Nothing is reassigned after the constructor, so one object can be passed to DoCallback for
 * any number of clients and each client gets the same arguments. No argument is checked for null
 * or range here; whatever was stored is forwarded as is. Only the two group-element classes
 * override Clear, and each of those overrides empties its stored list.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Links;

namespace BELROBEX
{
    /// <summary>
    /// Alarm Severity changed
    /// </summary>
    public class DataNMAlarmSeverityChanged : CallbackDataNM
    {
        /// <summary>
        /// Both fields are set once in the constructor and never changed, so repeated DoCallback
        /// calls report the same address and severity.
        /// </summary>
        private readonly Address address;
        private readonly AlarmSeverity severity;

        public DataNMAlarmSeverityChanged(Address address, AlarmSeverity severity)
        {
            this.address = address;
            this.severity = severity;
        }

        public override void DoCallback(IWCFNetworkMonitorCallback client)
        {
            // Forwards the stored pair unchanged; nothing checks the client first, so a null
            // client throws a NullReferenceException at this call.
            client.AlarmSeverityChanged(address, severity);
        }
    }

    /// <summary>
    /// Signal connection state changed
    /// </summary>
    public class DataNMConnectionStateChanged : CallbackDataNM
    {
        private readonly Address address;
        private readonly PropertyData data;

        public DataNMConnectionStateChanged(Address address, PropertyData data)
        {
            this.address = address;
            this.data = data;
        }

        public override void DoCallback(IWCFNetworkMonitorCallback client)
        {
            // Stores the same types in the same order as the alarm-state event below, so the class
            // chosen at creation is what decides which client method receives the pair.
            client.ConnectionStateChanged(address, data);
        }
    }

    /// <summary>
    /// Alarm state changed
    /// </summary>
    public class DataNMAlarmStateChanged : CallbackDataNM
    {
        private readonly Address address;
        private readonly PropertyData data;

        public DataNMAlarmStateChanged(Address address, PropertyData data)
        {
            this.address = address;
            this.data = data;
        }

        public override void DoCallback(IWCFNetworkMonitorCallback client)
        {
            client.AlarmStateChanged(address, data);
        }
    }

    /// <summary>
    /// Measurement added
    /// </summary>
    public class DataNMMeasurementAdded : CallbackDataNM
    {
        private readonly Address address;
        private readonly MeasurementSummary summary;

        public DataNMMeasurementAdded(Address address, MeasurementSummary summary)
        {
            this.address = address;
            this.summary = summary;
        }

        public override void DoCallback(IWCFNetworkMonitorCallback client)
        {
            // Stores the same pair of types as the summary-changed event further down but calls
            // MeasurementAdded, so picking the wrong class at creation would send the wrong
            // notification.
            client.MeasurementAdded(address, summary);
        }
    }

    /// <summary>
    /// Measurement deleted
    /// </summary>
    public class DataNMMeasurementDeleted : CallbackDataNM
    {
        private readonly Address address;

        /// <summary>
        /// Deletion events carry only the address, because the client call they make takes nothing
        /// else.
        /// </summary>
        public DataNMMeasurementDeleted(Address address)
        {
            this.address = address;
        }

        public override void DoCallback(IWCFNetworkMonitorCallback client)
        {
            client.MeasurementDeleted(address);
        }
    }

    /// <summary>
    /// Measurement summary changed
    /// </summary>
    public class DataNMMeasurementSummaryChanged : CallbackDataNM
    {
        private readonly Address address;
        private readonly MeasurementSummary summary;

        public DataNMMeasurementSummaryChanged(Address address, MeasurementSummary summary)
        {
            this.address = address;
            this.summary = summary;
        }

        /// <summary>
        /// Passes the latest summary under MeasurementSummaryChanged rather than MeasurementAdded,
        /// even though the stored fields match the added event exactly.
        /// </summary>
        public override void DoCallback(IWCFNetworkMonitorCallback client)
        {
            client.MeasurementSummaryChanged(address, summary);
        }
    }

    /// <summary>
    /// Result added
    /// </summary>
    public class DataNMResultAdded : CallbackDataNM
    {
        private readonly Address address;
        private readonly ResultSummary summary;

        public DataNMResultAdded(Address address, ResultSummary summary)
        {
            this.address = address;
            this.summary = summary;
        }

        public override void DoCallback(IWCFNetworkMonitorCallback client)
        {
            client.ResultAdded(address, summary);
        }
    }

    /// <summary>
    /// Result deleted
    /// </summary>
    public class DataNMResultDeleted : CallbackDataNM
    {
        private readonly Address address;

        public DataNMResultDeleted(Address address)
        {
            this.address = address;
        }

        public override void DoCallback(IWCFNetworkMonitorCallback client)
        {
            client.ResultDeleted(address);
        }
    }

    /// <summary>
    /// Result summary changed
    /// </summary>
    public class DataNMResultSummaryChanged : CallbackDataNM
    {
        private readonly Address address;
        private readonly ResultSummary summary;

        public DataNMResultSummaryChanged(Address address, ResultSummary summary)
        {
            this.address = address;
            this.summary = summary;
        }

        public override void DoCallback(IWCFNetworkMonitorCallback client)
        {
            client.ResultSummaryChanged(address, summary);
        }
    }

    /// <summary>
    /// Result details changed
    /// </summary>
    public class DataNMResultDetailsChanged : CallbackDataNM
    {
        private readonly Address address;
        private readonly ResultDetails details;

        public DataNMResultDetailsChanged(Address address, ResultDetails details)
        {
            this.address = address;
            this.details = details;
        }

        /// <summary>
        /// This is the only result event that stores and forwards a ResultDetails value instead of
        /// a ResultSummary.
        /// </summary>
        public override void DoCallback(IWCFNetworkMonitorCallback client)
        {
            client.ResultDetailsChanged(address, details);
        }
    }

    /// <summary>
    /// Measurement notification (for Tile app)
    /// </summary>
    public class DataNMMeasurementNotification : CallbackDataNM
    {
        /// <summary>
        /// Both counts are plain ints with no bounds check, so zero or negative values reach the
        /// client exactly as given.
        /// </summary>
        private readonly int amountOfRunningMeasurements;
        private readonly int amountOfFailedMeasurements;

        public DataNMMeasurementNotification(int amountOfRunningMeasurements, int amountOfFailedMeasurements)
        {
            this.amountOfRunningMeasurements = amountOfRunningMeasurements;
            this.amountOfFailedMeasurements = amountOfFailedMeasurements;
        }

        public override void DoCallback(IWCFNetworkMonitorCallback client)
        {
            // The running count goes first and the failed count second; swapping the constructor
            // arguments would swap the two numbers at the client.
            client.TileNotification(amountOfRunningMeasurements, amountOfFailedMeasurements);
        }
    }

    /// <summary>
    /// Group created
    /// </summary>
    public class DataNMGroupCreated : CallbackDataNM
    {
        private readonly Address group;
        private readonly GroupData data;

        public DataNMGroupCreated(Address group, GroupData data)
        {
            this.group = group;
            this.data = data;
        }

        public override void DoCallback(IWCFNetworkMonitorCallback client)
        {
            client.GroupCreated(group, data);
        }
    }

    /// <summary>
    /// Group renamed
    /// </summary>
    public class DataNMGroupRenamed : CallbackDataNM
    {
        /// <summary>
        /// The old and new addresses sit in separate fields and are forwarded in that order, so the
        /// client's first argument is always the previous address.
        /// </summary>
        private readonly Address oldGroup;
        private readonly Address newGroup;

        public DataNMGroupRenamed(Address oldGroup, Address newGroup)
        {
            this.oldGroup = oldGroup;
            this.newGroup = newGroup;
        }

        public override void DoCallback(IWCFNetworkMonitorCallback client)
        {
            client.GroupRenamed(oldGroup, newGroup);
        }
    }

    /// <summary>
    /// Group deleted
    /// </summary>
    public class DataNMGroupDeleted : CallbackDataNM
    {
        private readonly Address group;

        public DataNMGroupDeleted(Address group)
        {
            this.group = group;
        }

        public override void DoCallback(IWCFNetworkMonitorCallback client)
        {
            client.GroupDeleted(group);
        }
    }

    /// <summary>
    /// Group elements added
    /// </summary>
    public class DataNMGroupElementsAdded : CallbackDataNM
    {
        private readonly Address group;
        /// <summary>
        /// Keeps the caller's list reference rather than a copy, because List&lt;Address&gt; is a
        /// reference type. Readonly only stops the field from being reassigned; it does not stop
        /// the list from being changed by this object or by whoever built it.
        /// </summary>
        private readonly List<Address> elements;

        public DataNMGroupElementsAdded(Address group, List<Address> elements)
        {
            this.group = group;
            this.elements = elements;
        }

        public override void DoCallback(IWCFNetworkMonitorCallback client)
        {
            // Passes the stored list as it is at call time. If Clear has already run, the client
            // receives an empty list, so DoCallback must come before Clear.
            client.GroupElementsAdded(group, elements);
        }

        public override void Clear()
        {
            // Empties the shared list in place, which also empties it for the code that created
            // this event; the group address is left as it was.
            elements.Clear();
        }
    }

    /// <summary>
    /// Group elements removed
    /// </summary>
    public class DataNMGroupElementsRemoved : CallbackDataNM
    {
        private readonly Address group;
        /// <summary>
        /// Holds the caller's list by reference, exactly as the added-elements event does, so the
        /// same sharing and Clear-ordering rules apply.
        /// </summary>
        private readonly List<Address> elements;

        public DataNMGroupElementsRemoved(Address group, List<Address> elements)
        {
            this.group = group;
            this.elements = elements;
        }

        public override void DoCallback(IWCFNetworkMonitorCallback client)
        {
            client.GroupElementsRemoved(group, elements);
        }

        public override void Clear()
        {
            // Empties the list in place; any DoCallback after this reports the removal of no
            // elements from the group.
            elements.Clear();
        }
    }

    /// <summary>
    /// Configured property changed
    /// </summary>
    public class DataNMConfiguredPropertyChange : CallbackDataNM
    {
        private readonly Address address;
        private readonly PropertyData data;

        public DataNMConfiguredPropertyChange(Address address, PropertyData data)
        {
            this.address = address;
            this.data = data;
        }

        public override void DoCallback(IWCFNetworkMonitorCallback client)
        {
            // Uses the same address and PropertyData pair as the connection-state and alarm-state
            // events, routed to ConfiguredPropertyChange instead.
            client.ConfiguredPropertyChange(address, data);
        }
    }

    /// <summary>
    /// Link added
    /// </summary>
    public class DataNMLinkAdded : CallbackDataNM
    {
        /// <summary>
        /// Link events carry no Address; an added link is described entirely by the LinkData value
        /// given to the constructor.
        /// </summary>
        private readonly LinkData linkData;

        public DataNMLinkAdded(LinkData linkData)
        {
            this.linkData = linkData;
        }

        public override void DoCallback(IWCFNetworkMonitorCallback client)
        {
            client.LinkAdded(linkData);
        }
    }

    /// <summary>
    /// Link deleted
    /// </summary>
    public class DataNMLinkDeleted : CallbackDataNM
    {
        private readonly LinkAddress linkAddress;

        public DataNMLinkDeleted(LinkAddress linkAddress)
        {
            this.linkAddress = linkAddress;
        }

        public override void DoCallback(IWCFNetworkMonitorCallback client)
        {
            // Deletion forwards only the LinkAddress, the single value this event stores.
            client.LinkDeleted(linkAddress);
        }
    }
}
