/*
 * TestETS is an ETS device with a fixed count of seven ports, and it maps port numbers to names.
 * TestEtsPort and TestDorbevoPort are monitored ports that add nothing to their base class.
 */
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Port;

namespace BELROBEX.GenericDevice.NetworkConfigurator
{
    public class TestETS : ETS
    {
        /// <summary>
        /// This is static readonly rather than const, so the value is read when the code runs and
        /// is not copied into calling code when it is compiled.
        /// </summary>
        public static readonly int NUM_PORTS = 7;

        public TestETS(INetworkConfigurator owner, NetworkElementData networkElementData, INetworkElement parent)
            : base(owner, networkElementData, parent)
        {
        }

        internal static string PortNameForPortNumber(int portNumber)
        {
            string result = null;

            // Only 1 through NUM_PORTS give a name: 3 gives "P3", while 0, a negative number or 8
            // gives null.
            if (portNumber > 0 && portNumber <= NUM_PORTS)
            {
                result = "P" + portNumber;
            }

            return result;
        }
    }

    public class TestEtsPort : MonitoredPort
    {
        public TestEtsPort(INetworkConfigurator nc, NetworkElementData data, INetworkElement parent)
            : base(nc, data, parent)
        {
        }
    }

    public class TestDorbevoPort : MonitoredPort
    {
        public TestDorbevoPort(INetworkConfigurator nc, NetworkElementData data, INetworkElement parent)
            : base(nc, data, parent)
        {
        }
    }
}
