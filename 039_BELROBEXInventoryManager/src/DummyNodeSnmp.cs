using System.Threading;
using BELROBEX.Common;
using BELROBEX.SNMP;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// An address reached through a given SNMP manager, for reads made before any node model
    /// exists for it (the deployment range of a new entry point).
    /// </summary>
    public class DummyNodeSnmp : ISNMPElement
    {
        public DummyNodeSnmp(string ipAddress, ISNMP snmpManager)
        {
            IpAddress = ipAddress;
            SnmpManager = snmpManager;
        }

        public ISNMP SnmpManager { get; }

        public string IpAddress { get; }

        public SNMPSecurityParameters SecurityParameters
        {
            get { return null; }
        }

        public void Update(CancellationToken token, ref MethodResult result)
        {
        }

        public void NotifyTrapReceived(INetworkElementIM reporter, INetworkElementIM source)
        {
        }

        public Address GetElementAddress()
        {
            return null;
        }
    }
}
