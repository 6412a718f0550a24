/*
 * Holds one port's Ethernet setting: its address and an enabled flag, both set through the
 * constructor or the properties. The debugger shows each instance as address=enabled.
 */
using System.Diagnostics;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.SyncE
{
    /// <summary>
    /// Keeps Port Ethernet settings.
    /// </summary>
    [DebuggerDisplay("{PortAddress}={IsEnabled}")]
    public class SyncEPortSettings
    {
        public SyncEPortSettings()
        {
        }

        public SyncEPortSettings(Address portAddress, bool enabled)
        {
            PortAddress = portAddress;
            IsEnabled = enabled;
        }
        public Address PortAddress { get; set; }
        public bool IsEnabled { get; set; }
    }

}
