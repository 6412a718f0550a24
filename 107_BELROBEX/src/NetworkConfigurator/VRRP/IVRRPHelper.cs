namespace BELROBEX.NetworkConfigurator.VRRP
{
    /// <summary>
    /// The helpers that carry what a VRRP scenario needs (VRRPCreateHelper, VRRPModifyHelper).
    /// </summary>
    public interface IVRRPHelper
    {
    }
}
