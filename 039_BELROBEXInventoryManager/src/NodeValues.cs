using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// A node's number in its DCN: the node's id.
    /// </summary>
    public class NodeNumberValue : StatePropertyValueIM<int>
    {
        public override int Get(ref MethodResult result)
        {
            return (OwningPropertyIM.Parent as INetworkElement).Id;
        }
    }

    /// <summary>
    /// The name of the entry point a node is reached through.
    /// </summary>
    public class ParentEntryPointValue : StatePropertyValueIM<string>
    {
        public override string Get(ref MethodResult result)
        {
            return (OwningPropertyIM.Parent as INetworkElement).Parent?.Name;
        }
    }

    /// <summary>
    /// The node's DCN (front port) address as the node reports it.
    /// </summary>
    public class DcnIPv4AddressValue : MeasuredValueIM<string>
    {
    }
}
