using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.ElementManager;

namespace BELROBEX.NetworkMonitor
{
    /// <summary>
    /// A port in the network monitor's model. It is the end point of at most one link and may
    /// belong to connections and services. Its end point state follows the LinkState its element
    /// manager reports (the monitor subscribes to it for every port); a change updates the link's
    /// state and the connections that use the port as external port.
    /// </summary>
    public class Port : MonitoredNetworkElement, IPort
    {
        private readonly List<Service> services = new List<Service>();
        private readonly ThreadsafeList<Connection> connections = new ThreadsafeList<Connection>();

        /// <summary>
        /// The parent argument is accepted but not stored, as for the card.
        /// </summary>
        public Port(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData)
        {
        }

        public List<Service> Services
        {
            get { return services; }
        }

        public ILink Link { get; set; }

        /// <summary>
        /// True when the port is an end point of an external LAN connection rather than one of the
        /// connection's own ports.
        /// </summary>
        public bool IsExternalPort { get; set; }

        public LinkState.Values EndPointState { get; private set; }

        public void AddConnection(Connection connection)
        {
            connections.AddIfNotInList(connection);
        }

        public void RemoveConnection(Connection connection)
        {
            connections.Remove(connection);
        }

        /// <summary>
        /// The severity that matches the end point state: none while in service or not known.
        /// </summary>
        public override AlarmSeverity GetLocalAlarmSeverity()
        {
            switch (EndPointState)
            {
                case LinkState.Values.OutOfServiceMinor:
                    return AlarmSeverity.Minor;
                case LinkState.Values.OutOfServiceMajor:
                    return AlarmSeverity.Major;
                case LinkState.Values.OutOfServiceCritical:
                    return AlarmSeverity.Critical;
                default:
                    return AlarmSeverity.None;
            }
        }

        public override void OnPropertyChanged(Address address, PropertyData data, Selection selection)
        {
            if (data.PropertyId.PropertyName.Equals(typeof(LinkState).Name, StringComparison.OrdinalIgnoreCase))
            {
                EndPointState = (LinkState.Values)data.GetValue();
                UpdateAlarmState();
                Link?.UpdateLinkState();
                foreach (Connection connection in connections.ToList(false))
                {
                    connection.UpdateExtLanOperState();
                }
            }
            else
            {
                base.OnPropertyChanged(address, data, selection);
            }
        }
    }
}
