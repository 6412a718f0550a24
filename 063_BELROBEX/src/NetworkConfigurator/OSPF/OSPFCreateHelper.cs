/*
 * Holds an optional node address as an IOSPFHelper; the parameterless constructor leaves
 * NodeAddress null.
 */
namespace BELROBEX.NetworkConfigurator.OSPF
{
    public class OSPFCreateHelper : IOSPFHelper
    {
        public OSPFCreateHelper()
        {
        }
        public Common.Address NodeAddress { get; set; }

        public OSPFCreateHelper(Common.Address nodeAddress)
        {
            NodeAddress = nodeAddress;
        }
    }
}
