namespace BELROBEX.NetworkConfigurator.OSPF
{
    /// <summary>
    /// The helpers that carry what an OSPF scenario needs (OSPFCreateHelper, OSPFModifyHelper).
    /// </summary>
    public interface IOSPFHelper
    {
    }
}
