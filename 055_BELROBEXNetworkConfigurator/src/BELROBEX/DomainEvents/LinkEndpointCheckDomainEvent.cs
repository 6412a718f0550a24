using System;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;

namespace BELROBEX.DomainEvents
{
    /// <summary>
    /// Domain event used to signal link endpoint ports
    /// is going to be added and the front port needs to check 
    /// that all ports of the related ports are on the same line/switch card.
    /// </summary>
    public class LinkEndpointCheckDomainEvent : IDomainEvent
    {
        /// <summary>
        /// Which port the link endpoint is going to change.
        /// </summary>
        public IFrontPort FrontPort { get; set; }

        /// <summary>
        /// This is the result of the event.
        /// In the handling class it can be altered to raise an error.
        /// </summary>
        public MethodResult Result { get; set; }

        /// <summary>
        /// The link type.
        /// </summary>
        public string LinkType { get; }

        /// <summary>
        /// To distinguish monitored link.
        /// </summary>
        public bool IsMonitoredLink { get { return LinkType.Equals("MonitoredLink");} }
        /// <summary>
        /// The link type is fixed once set. IsMonitoredLink compares it exactly and
        /// case-sensitively with "MonitoredLink", and a null link type makes that check throw.
        /// </summary>
        public LinkEndpointCheckDomainEvent(IFrontPort frontPort, string linktype)
        {
            FrontPort = frontPort;
            // The result starts as OK, and a handler adds an error when the endpoint ports are not
            // on the same card.
            Result = MethodResult.OK;
            LinkType = linktype;
        }
    }
}
