namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// A card of a measured node.
    /// </summary>
    public interface ICardMeasuredModel : INetworkElementIM
    {
    }
}
