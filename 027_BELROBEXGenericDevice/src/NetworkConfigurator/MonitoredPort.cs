/*
 * MonitoredPort is a front port whose connections use the MonitoredLink type, and MonitoredLink is
 * a link that names its type "MonitoredLink".
 */
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Port;
using System;

namespace BELROBEX.GenericDevice.NetworkConfigurator
{
    public class MonitoredPort : FrontPort
    {
        public MonitoredPort(INetworkConfigurator nc, NetworkElementData data, INetworkElement parent)
            : base(nc, data, parent)
        {
        }

        /// <summary>
        /// Display name shared by every subclass, including TestEtsPort and TestDorbevoPort.
        /// </summary>
        public override string PortType { get { return "Monitored Port"; } }

        /// <summary>
        /// This returns a Type rather than an instance, so it tells callers which link class to
        /// create for this port.
        /// </summary>
        public override Type LinkType { get { return typeof(MonitoredLink); } }
    }

    public class MonitoredLink : Link
    {
        public MonitoredLink(IFrontPort from, IFrontPort to) : base(from, to)
        {
        }

        /// <summary>
        /// Unlike the port's LinkType, this is a plain string label.
        /// </summary>
        public override string LinkType { get { return "MonitoredLink"; } }
    }
}
