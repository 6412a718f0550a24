using BELROBEX.Common.Model;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// A node of the configured model (as stored, not as measured), built from its data by the
    /// network element factory.
    /// </summary>
    public class NodeConfiguredModel : NetworkElement
    {
        public NodeConfiguredModel(NetworkElementData data, INetworkElement parent)
            : base(data)
        {
        }

        /// <summary>
        /// The element manager (component id) that manages the node.
        /// </summary>
        public int ElementManagerId { get; set; }
    }
}
