namespace BELROBEX.NetworkConfigurator.MRP
{
    /// <summary>
    /// A node that can take part in MRP (media redundancy protocol) rings.
    /// </summary>
    public interface IMRPNode : MSTP.IRingProtectionNode
    {
    }
}
