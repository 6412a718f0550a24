using System.Collections.Generic;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.LinkAggregation
{
    /// <summary>
    /// This Element contains all ports that could be used for a LAG. It is a replacement for the owned list that was previously owned by EM.
    /// </summary>
    public interface IAvailableLagPortsElement : INetworkElementElementNc, ICanBeMeasuredModel, ISerializable
    {
        /// <summary>
        /// The ports that could be grouped into a LAG; membership here makes a port available for
        /// aggregation.
        /// </summary>
        ICollection<INCPort> PortList { get; }
    }
}
