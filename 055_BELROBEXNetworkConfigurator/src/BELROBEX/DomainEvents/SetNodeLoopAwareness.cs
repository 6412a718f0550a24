using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.DomaineventInterfaces;

namespace BELROBEX.DomainEvents
{
    /// <summary>
    /// This class is an transparent encapsulation of the types specified
    /// in DomainEvents.Outbound Interfaces for Node LoopAware changing.
    /// 
    /// This is done to avoid cyclic references and namespace trouble.
    /// </summary>
    public class SetNodeLoopAwareness : ISetNodeLoopAwareness
    {
        /// <summary>
        /// This carries the requested loop awareness flag for a node to whoever handles
        /// ISetNodeLoopAwareness.
        /// </summary>
        public SetNodeLoopAwareness(Node node, bool loopAware)
        {
            Node = node;
            LoopAware = loopAware;
        }

        public Node Node { get; set; }

        public bool LoopAware { get; set; }
    }
}
