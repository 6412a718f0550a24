using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.LinkAggregation
{
    /// <summary>
    /// Interface for Aggregatable Ports, that means physical ports that are physical ports by EM but in Layer 2 configuration of SE can be marked as a Physical keep alive port.
    /// </summary>
    public interface IAggregatablePort : INCPort, ICanBeMeasuredModel
    {
        /// <summary>
        /// Gets the parent card.
        /// </summary>
        /// <value>The IAggregatableElementNC.</value>
        BELROBEX.NetworkConfigurator.Interface.IAggregatableElement ParentCard { get; }

    }
}
