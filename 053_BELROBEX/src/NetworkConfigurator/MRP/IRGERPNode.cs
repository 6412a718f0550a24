namespace BELROBEX.NetworkConfigurator.MRP
{
    /// <summary>
    /// A node that can take part in RGERP rings.
    /// </summary>
    public interface IRGERPNode : MSTP.IRingProtectionNode
    {
    }
}
