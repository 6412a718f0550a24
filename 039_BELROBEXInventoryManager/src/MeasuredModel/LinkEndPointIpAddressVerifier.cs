/*
 * Splits an IP address into a node-id part and a host part and checks whether it lies in a given
 * node's pool. The string constructor also accepts a 32-character form, which GeneratedIpAddress
 * turns into readable text before parsing. Null or unparsable input gives a null address with both
 * parts left at zero.
 */
using System.Net;
using BELROBEX.Common;

namespace BELROBEX.InventoryManager.MeasuredModel
{
    public class LinkEndPointIpAddressVerifier
    {
        public IPAddress IpAddress { get; }

        public int NodeIdPart { get; }

        public int HostPart { get; }

        private readonly byte[] bytes;

        public LinkEndPointIpAddressVerifier(IPAddress ip)
        {
            IpAddress = ip;

            if(ip != null)
            {
                bytes = ip.GetAddressBytes();
                NodeIdPart = 1 + ((bytes[1] << 6) | ((bytes[2] & 0xFC) >> 2));
                HostPart = bytes[3] & 0x03;
            }
        }

        public LinkEndPointIpAddressVerifier(string stringIp) : this(ConvertToIpAddress(stringIp)) { }

        private static IPAddress ConvertToIpAddress(string stringIp)
        {
            if (stringIp != null && stringIp.Length == 32)
            {
                stringIp = new GeneratedIpAddress(stringIp).ToReadableString();
            }
            if (stringIp != null && IPAddress.TryParse(stringIp, out var ip))
            {
                return ip;
            };
            return null;
        }

        public bool IsInNodeIpPool(int nodeId)
        {
            // Null addresses and addresses that are not four bytes long, such as IPv6, are never
            // in a pool.
            if (bytes == null || bytes.Length != 4)
                return false;

            if (bytes[0] != 0x0A) //Not a 10.x.x.x address
                return false;
            
            if (NodeIdPart != nodeId)
                return false;

            if (HostPart != 0x01 && HostPart != 0x2) // Host 0 and 3 are reserved, they should not be part of a link.
                return false;

            return true;
        }
    }
}
