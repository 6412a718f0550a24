using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.IGMPSnooping
{
    /// <summary>
    /// Class which helps the loading process of data into an IEEE IGMPv2 Snooping instance with already created ports.
    /// </summary>
    public class IgmpSnoopingLoadHelper
    {

        #region Properties (17)

        /// <summary>
        /// Gets or sets a value indicating whether this instance is the first igmp snooping instance.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is the first igmp snooping instance; otherwise, <c>false</c>.
        /// </value>
        public bool IsFirstIgmpSnoopingInstance { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is card modified.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is card modified; otherwise, <c>false</c>.
        /// </value>
        public bool IsCardModified { get; set; }

        /// <summary>
        /// Gets or sets the vlan id.
        /// </summary>
        /// <value>
        /// The vlan id.
        /// </value>
        public int VlanId { get; set; }

        /// <summary>
        /// Gets or sets the igmp snooping mode.
        /// </summary>
        /// <value>
        /// Is the igmp snooping mode.
        /// </value>
        public IGMPSnoopingMode SnoopingMode { get; set; }

        /// <summary>
        /// Gets or sets the igmp snooping report process config level.
        /// </summary>
        /// <value>
        /// The igmp snooping report process config level.
        /// </value>
        public IGMPSnoopingReportProcessConfigLevel ReportProcessConfigLevel { get; set; }

        /// <summary>
        /// Defines the forwarding mode of Membership Reports.
        /// </summary>
        public IGMPSnoopingReportFwdOnAllPorts ReportForwardOnAllPorts { get; set; }

        /// <summary>
        /// Defines the forwarding mode of Query messages.
        /// </summary>
        public IGMPSnoopingQueryFwdOnAllPorts QueryForwardOnAllPorts { get; set; }

        /// <summary>
        /// Defines the value of BlockedMulticastPorts property.
        /// </summary>
        public BinaryOctetString BlockedMultiCastPorts { get; set; }

        /// <summary>
        /// Defines the value of StaticRouterPorts property.
        /// </summary>
        public BinaryOctetString StaticRouterPorts { get; set; }

        /// <summary>
        /// Defines the value of LearningDisabledRouterPorts property.
        /// </summary>
        public BinaryOctetString LearningDisabledRouterPorts { get; set; }

        /// <summary>
        /// Ports which don't belong to the igmp snooping instance will be created from this list.
        /// </summary>
        public List<INCPort> PortsToCreate { get; set; }

        /// <summary>
        /// These values will be added to the igmp snooping instance.
        /// </summary>
        public Dictionary<INCPort, IGMPSnoopingPortProperty> AddedPorts { get; set; }

        /// <summary>
        /// These values will be modified.
        /// </summary>
        public Dictionary<INCPort, IGMPSnoopingPortProperty> ModifiedPorts { get; set; }

        /// <summary>
        /// These values will be deleted from the igmp snooping instance.
        /// </summary>
        public List<INCPort> DeletedPorts { get; set; }

        /// <summary>
        /// Defines the Igmp Snooping Operational version.
        /// </summary>
        public int OperationalVersion { get; set; }

        /// <summary>
        /// Defines the query interval of Igmp Snooping.
        /// </summary>
        public int QueryInterval { get; set; }

        /// <summary>
        /// Defines the Maximum Response Time of Igmp Snooping.
        /// </summary>
        public int MaximumResponseTime { get; set; }

        #endregion
        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="IgmpSnoopingLoadHelper" /> class.
        /// </summary>
        public IgmpSnoopingLoadHelper()
        {
            // Defaults to IGMP version 2, matching the IGMPv2 instance this helper loads.
            OperationalVersion = 2;

            // All collections start empty rather than null, so the loader can add to them or
            // iterate them without null checks.
            PortsToCreate = new List<INCPort>();

            // Keyed by port, so a port can appear only once as added and once as modified; adding
            // the same port twice throws.
            AddedPorts = new Dictionary<INCPort, IGMPSnoopingPortProperty>();
            ModifiedPorts = new Dictionary<INCPort, IGMPSnoopingPortProperty>();
            DeletedPorts = new List<INCPort>();

            // Each port mask is created with 64 as its size argument. The three masks are separate
            // instances, so setting a bit in one does not affect the others.
            BlockedMultiCastPorts = new BinaryOctetString(64);

            StaticRouterPorts = new BinaryOctetString(64);

            LearningDisabledRouterPorts = new BinaryOctetString(64);
        }

        #endregion
    }
}
