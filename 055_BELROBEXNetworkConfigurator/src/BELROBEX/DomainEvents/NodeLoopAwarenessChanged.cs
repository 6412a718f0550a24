using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.DomaineventInterfaces;

namespace BELROBEX.DomainEvents
{
    /// <summary>
    /// This class is an transparent encapsulation of the types specified
    /// in DomainEvents.Outbound Interfaces to indicate that the loop aware flag
    /// has changed.
    /// 
    /// This is done to avoid cyclic references and namespace trouble.
    /// </summary>
    public class NodeLoopAwarenessChanged : INodeLoopAwarenessChanged
    {
        /// <summary>
        /// This reports a loop aware flag that has already changed. Handlers receive the node and
        /// its new value.
        /// </summary>
        public NodeLoopAwarenessChanged(Node node, bool loopAware)
        {
            Node = node;
            LoopAware = loopAware;
        }

        public Node Node { get; set; }

        public bool LoopAware { get; set; }
    }
}
