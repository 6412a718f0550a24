using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// An IPv4 address with its subnet mask ("a.b.c.d/n"): the subnet arithmetic of the deployment
    /// ranges and of this machine's network interfaces.
    /// </summary>
    public class MaskedIpAddress
    {
        public MaskedIpAddress(IPAddress address, IPAddress mask)
        {
            Address = address;
            Mask = mask;
        }

        /// <summary>
        /// From an address and a mask in dotted text ("a.b.c.d"); throws FormatException on any other text.
        /// </summary>
        public MaskedIpAddress(string address, string mask)
            : this(IPAddress.Parse(address), IPAddress.Parse(mask))
        {
        }

        /// <summary>
        /// From "a.b.c.d/n"; throws FormatException on any other text.
        /// </summary>
        public MaskedIpAddress(string addressWithPrefix)
        {
            var parts = addressWithPrefix.Split('/');
            if (parts.Length != 2) throw new FormatException(addressWithPrefix);
            Address = IPAddress.Parse(parts[0]);
            Mask = IpAddressExtensions.FromCidr(int.Parse(parts[1]));
        }

        public IPAddress Address { get; private set; }

        public IPAddress Mask { get; private set; }

        /// <summary>
        /// True when the other's address lies in this subnet.
        /// </summary>
        public bool IsInSameSubnet(MaskedIpAddress other)
        {
            return IpAddressExtensions.IsInSameSubnet(this, other.Address);
        }

        public IPAddress GetNetworkAddress()
        {
            return IpAddressExtensions.ToAddress(IpAddressExtensions.ToUInt(Address) & IpAddressExtensions.ToUInt(Mask));
        }

        /// <summary>
        /// The last address of the subnet (105's card ranges).
        /// </summary>
        public IPAddress GetBroadcastAddress()
        {
            return IpAddressExtensions.ToAddress(IpAddressExtensions.ToUInt(Address) | ~IpAddressExtensions.ToUInt(Mask));
        }

        /// <summary>
        /// True when the two subnets share an address, that is when one contains the other.
        /// </summary>
        public bool IntersectsSubnet(MaskedIpAddress other)
        {
            uint widerMask = IpAddressExtensions.ToUInt(Mask) & IpAddressExtensions.ToUInt(other.Mask);
            return (IpAddressExtensions.ToUInt(Address) & widerMask) == (IpAddressExtensions.ToUInt(other.Address) & widerMask);
        }

        /// <summary>
        /// The number of host addresses, without the network and broadcast address.
        /// </summary>
        public long UseableHosts()
        {
            return Math.Max(0L, (1L << (32 - Mask.GetCidr())) - 2);
        }

        /// <summary>
        /// The host addresses of the subnet in ascending order.
        /// </summary>
        public IEnumerable<IPAddress> GetUsableIpRange()
        {
            uint network = IpAddressExtensions.ToUInt(GetNetworkAddress());
            return Enumerable.Range(1, (int)UseableHosts()).Select(i => IpAddressExtensions.ToAddress(network + (uint)i));
        }

        public override string ToString()
        {
            return $"{Address}/{Mask.GetCidr()}";
        }
    }

    public static class IpAddressExtensions
    {
        /// <summary>
        /// The address as an unsigned number in network order, so addresses compare in order.
        /// </summary>
        public static uint ToInt(this IPAddress address)
        {
            return ToUInt(address);
        }

        /// <summary>
        /// True when the address lies in the subnet.
        /// </summary>
        public static bool IsInSameSubnet(this MaskedIpAddress subnet, IPAddress address)
        {
            uint mask = ToUInt(subnet.Mask);
            return (ToUInt(subnet.Address) & mask) == (ToUInt(address) & mask);
        }

        /// <summary>
        /// The number of host addresses a subnet mask leaves (105's card ranges).
        /// </summary>
        public static long UseableHosts(this IPAddress mask)
        {
            return new MaskedIpAddress(IPAddress.Any, mask).UseableHosts();
        }

        /// <summary>
        /// The prefix length of a subnet mask: its number of leading one bits.
        /// </summary>
        public static int GetCidr(this IPAddress mask)
        {
            uint bits = ToUInt(mask);
            int cidr = 0;
            while (cidr < 32 && (bits & (0x80000000u >> cidr)) != 0)
            {
                cidr++;
            }
            return cidr;
        }

        /// <summary>
        /// The address of a number as ToInt gives it, as the bytes an IPAddress is made from (105's card ranges).
        /// </summary>
        public static byte[] BackFromInt(this uint value)
        {
            return ToAddress(value).GetAddressBytes();
        }

        /// <summary>
        /// Null for an address that is not set: null or 0.0.0.0 (IPAddress.Any, the voice wizards' default).
        /// </summary>
        public static IPAddress DefaultToNull(this IPAddress address)
        {
            return address == null || address.Equals(IPAddress.Any) ? null : address;
        }

        /// <summary>
        /// The address a text holds, or 0.0.0.0 where it holds none (the voice service's stored addresses).
        /// </summary>
        public static IPAddress ToValidIpAddress(this string text)
        {
            IPAddress address;
            return IPAddress.TryParse(text, out address) ? address : IPAddress.Any;
        }

        internal static IPAddress FromCidr(int cidr)
        {
            return ToAddress(cidr == 0 ? 0u : 0xFFFFFFFFu << (32 - cidr));
        }

        internal static uint ToUInt(IPAddress address)
        {
            byte[] bytes = address.GetAddressBytes();
            return ((uint)bytes[0] << 24) | ((uint)bytes[1] << 16) | ((uint)bytes[2] << 8) | bytes[3];
        }

        internal static IPAddress ToAddress(uint value)
        {
            return new IPAddress(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value });
        }
    }
}
