using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.XtranMacTable.NetworkConfigurator.Service
{
    /// <summary>
    /// An Ethernet port that can be configured with the sticky MAC add-on.
    /// </summary>
    public interface IStickyMacEnabledPort : INCPort
    {
    }
}
