using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.MSTP
{
    /// <summary>
    /// A port that ring protection protocols can use; like an IMstpPort, it makes a service whose
    /// ports lie on an MSTP participating element usable for MSTP.
    /// </summary>
    public interface IRingProtectionPort : INCPort
    {
    }
}
