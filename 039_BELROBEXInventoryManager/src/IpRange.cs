using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// A subnet: its network address and mask.
    /// </summary>
    public class IpRange
    {
        public IpRange(IPAddress ipAddress, IPAddress mask)
        {
            IpAddress = ipAddress;
            Mask = mask;
        }

        public IPAddress IpAddress { get; }

        public IPAddress Mask { get; }
    }

    public static class IpRangeExtensions
    {
        /// <summary>
        /// The smallest subnet holding every address; null when there is none or it would need a
        /// prefix shorter than minimumPrefix.
        /// </summary>
        public static IpRange GetSpanningIpRange(this IEnumerable<IPAddress> addresses, int minimumPrefix)
        {
            List<uint> values = addresses.Select(a => a.ToInt()).ToList();
            if (values.Count == 0)
            {
                return null;
            }
            int prefix = 32;
            uint mask = uint.MaxValue;
            while (prefix > 0 && values.Any(v => (v & mask) != (values[0] & mask)))
            {
                prefix--;
                mask = prefix == 0 ? 0 : uint.MaxValue << (32 - prefix);
            }
            if (prefix < minimumPrefix)
            {
                return null;
            }
            return new IpRange(ToAddress(values[0] & mask), ToAddress(mask));
        }

        private static IPAddress ToAddress(uint value)
        {
            return new IPAddress(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value });
        }
    }
}
