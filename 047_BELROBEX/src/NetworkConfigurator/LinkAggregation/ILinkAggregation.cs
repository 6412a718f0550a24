using System.Collections.Generic;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.LinkAggregation
{
    /// <summary>
    /// A representation of a LAG a substitution for a Port. It is part of a card.
    /// </summary>
    public interface ILinkAggregation : INCPort, ICanBeMeasuredModel, ISerializable
    {
        /// <summary>
        /// The LAG Protocol can be none, static or LACP Dynamics
        /// </summary>
        LinkAggregation.LinkAggregationProtocol LagProtocol { get; set; }
        
        /// <summary>
        /// Gets the ports associated to this LAG.
        /// </summary>
        /// <value>A List of ports.</value>
        List<INCPort> AggregatedPorts { get; }


    }
}
