using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// This interface is used to share VlanIds across serices. The intention is that it could be
    /// already decided that a nother service uses a service on a specific node. This could then 
    /// perform some coordination tasks so that e.g. H-QoS services will coordinate the usage of
    /// VlanIds and not cause any collisions
    /// </summary>
    public interface ISharedAutoVlanIdCalculator
    {
        /// <summary>
        /// forceNew asks for a fresh id even where an existing one could be reused; nodes are
        /// passed so the id stays free of collisions on every node listed.
        /// </summary>
        int GetNewVlanId(IEnumerable<INode> nodes, IVlanService service, bool forceNew);
    }
}
