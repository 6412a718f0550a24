using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.Port
{
    /// <summary>
    /// Interface to virtual Port of an NC Element
    /// </summary>
    public interface IVirtualPort :
        INCPort
    {
        /// <summary>
        /// Returns the pseudo wire attached to this port or null if not attached to any pwe
        /// </summary>
        IPseudoWire PseudoWire
        {
            // Null when no pseudo wire is attached, so callers have to check before using the
            // wire.
            get;
        }
    }
}
