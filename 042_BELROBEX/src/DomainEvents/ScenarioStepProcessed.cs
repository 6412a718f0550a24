using BELROBEX.Common;

namespace BELROBEX.DomainEvents
{
    /// <summary>
    /// Domain event introduced to notify the network configurator of a processed step.
    /// </summary>
    public class ScenarioStepProcessed : IScenarioStepProcessed, IDomainEvent
    {
        /// <summary>
        /// The address of the node.
        /// </summary>
        public Address Node { get; set; }
    }
}
