using BELROBEX.Common;
using IGMPS = BELROBEX.NetworkConfigurator.IGMPSnooping;

namespace BELROBEX.NetworkConfigurator.IGMPSnooping
{
    /// <summary>
    /// Class representing the domain event triggered when igmp protocol is deleted.
    /// </summary>
    public class DeleteIgmpSnoopingDomainEvent : IDomainEvent
    {
        #region Properties (2)

        /// <summary>
        /// Gets or sets the method result.
        /// </summary>
        /// <value>
        /// The method result.
        /// </value>
        public MethodResult Result { get; set; }
        /// <summary>
        /// Gets or sets the setting the igmp snooping protocol.
        /// </summary>
        /// <value>
        /// The igmp snooping protocol.
        /// </value>
        public IGMPS.IGMPSnooping IGMPSnoopingProtocol { get; set; }

        #endregion
    }
}
