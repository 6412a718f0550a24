/*
 * Holds a node's IP, its Address and a list of other IPs, and passes them to a callback client's
 * IpAddressChange when DoCallback runs.
 */
namespace BELROBEX
{
    using System.Collections.Generic;
    using BELROBEX.Common;

    public class DataIMIpAddressChange : CallbackDataIM
    {
        private string nodeIp;

        private Address nodeAddress;

        private IList<string> otherIps;

        public DataIMIpAddressChange(string nodeIp, Address nodeAddress, IList<string> otherIps)
        {
            this.nodeIp = nodeIp;
            this.nodeAddress = nodeAddress;
            // The caller's list is stored without copying, so changes the caller makes to it later
            // show up in the callback.
            this.otherIps = otherIps;
        }

        public override void DoCallback(IWCFInventoryManagerCallback client)
        {
            client.IpAddressChange(nodeIp, nodeAddress, otherIps);
        }
    }
}
