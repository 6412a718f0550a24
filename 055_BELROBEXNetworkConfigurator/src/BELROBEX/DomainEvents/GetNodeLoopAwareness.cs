using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.DomaineventInterfaces;

namespace BELROBEX.DomainEvents
{
    /// <summary>
    /// This class is an transparent encapsulation of the types specified
    /// in DomainEvents.Outbound Interfaces for Node LoopAware getting.
    /// 
    /// This is done to avoid cyclic references and namespace trouble.
    /// </summary>
    public class GetNodeLoopAwareness : IGetNodeLoopAwareness
    {
        /// <summary>
        /// Only the node is given. LoopAware starts as false and is an out-value that a handler
        /// fills in, so false also means no handler answered.
        /// </summary>
        public GetNodeLoopAwareness(Node node)
        {
            Node = node;
        }

        public Node Node { get; set; }

        public bool LoopAware { get; set; }
    }
}
