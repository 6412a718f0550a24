using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.STP
{
    /// <summary>
    /// A port that takes part in (R)STP/MSTP: the MSTP instances set its link type, port fast,
    /// priority, hello time, cost and forced state through its IRstpNode.
    /// </summary>
    public interface IRstpPort : INCPort
    {
    }
}
