/*
 * Parses IPv4 text of the form address/prefix into an address and a subnet mask, and answers
 * network questions about them: network and broadcast address, overlap, containment and multicast
 * range. The three string parsers differ in which checks they run. Each reports problems through a
 * MethodResult passed by reference and returns null when the address fails to parse. All three
 * share ParseSubnetMask, which builds the mask from the prefix length. The parsed text is kept in
 * OriginalString and returned by ToString, while the mask-based properties work on 32-bit integers
 * read from the address bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace BELROBEX.Common
{
    public class IPAddressHelper
    {
        public IPAddressHelper()
        {
        }

        private IPAddressHelper(IPAddress ip, IPAddress mask, string original)
        {
            IP = ip;
            SubnetMask = mask;
            OriginalString = original;
        }

        public static IPAddressHelper FromString(string input, ref MethodResult result)
        {
            IPAddressHelper ipAddressHelper = null;

            input = Regex.Replace(input, "0*([0-9]+)", "${1}");
            var ip = ParseIpAddress(input, ref result);
            if (result.Success)
            {
                var mask = ParseSubnetMask(input, ref result);
                if (result.Success)
                {
                    ipAddressHelper = new IPAddressHelper(ip, mask, input);
                }
            }
            return ipAddressHelper;
        }

        /// <summary>
        /// Leading zeros are not removed, and the prefix is optional. Without a "/", the mask stays
        /// null and HasSubnetmask is false. A helper is built whenever the address parses.
        /// </summary>
        public static IPAddressHelper FromStringNoSuffix(string input, ref MethodResult result)
        {
            IPAddressHelper ipAddressHelper = null;

            var ip = ParseIpAddress(input, ref result);
            if (result.Success)
            {
                IPAddress mask = null;
                if (input.Contains("/"))
                {
                    mask = ParseSubnetMask(input, ref result);
                }

                ipAddressHelper = new IPAddressHelper(ip, mask, input);
            }
            return ipAddressHelper;
        }

        /// <summary>
        /// Uses the same flow as FromString, but applies the multicast check and does not strip
        /// zeros. The prefix is checked twice: once in ParseMulticastIpAddress for a minimum of 4,
        /// and once in ParseSubnetMask for the range 0 to 32.
        /// </summary>
        public static IPAddressHelper FromStringMulticastAddress(string input, ref MethodResult result)
        {
            IPAddressHelper ipAddressHelper = null;

            var ip = ParseMulticastIpAddress(input, ref result);
            if (result.Success)
            {
                var mask = ParseSubnetMask(input, ref result);
                if (result.Success)
                {
                    ipAddressHelper = new IPAddressHelper(ip, mask, input);
                }
            }
            return ipAddressHelper;
        }

        /// <summary>
        /// The text stays empty, so ToString and Suffix derive the prefix from the mask. A
        /// non-contiguous mask adds an error, but the helper is still returned.
        /// </summary>
        public static IPAddressHelper FromIPAddress(IPAddress ip, IPAddress mask, ref MethodResult result)
        {
            var ipAddressHelper = new IPAddressHelper(ip, mask, string.Empty);
            if (!ipAddressHelper.HasValidSubnetMask)
            {
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.illegalIPAddress, mask.ToString()));
            }
            return ipAddressHelper;
        }

        /// <summary>
        /// Uses the part before any "/". That part is accepted when it has four dot-separated
        /// numbers from 0 to 255, or otherwise when IPAddress.Parse accepts it.
        /// </summary>
        private static IPAddress ParseIpAddress(string ipAddress, ref MethodResult result)
        {
            IPAddress ip = null;
            var split = ipAddress.Split('/');
            if (split.Length != 0)
            {
                try
                {
                    var ipstring = split[0];
                    var splittedIpv4 = ipstring.Split('.');
                    if (splittedIpv4.Length == 4)
                    {
                        var subnetMaskBytes = new byte[4];

                        for (int i = 0; i < splittedIpv4.Length; i++)
                        {
                            // Convert.ToByte throws on values above 255 or on non-numeric parts,
                            // and the catch then records illegalIPAddress.
                            subnetMaskBytes[i] = Convert.ToByte(splittedIpv4[i]);
                        }

                        ip = new IPAddress(subnetMaskBytes);
                    }
                    else
                    {
                        ip = IPAddress.Parse(ipstring);
                    }
                    // Clears any errors already held in result, so only this parse and the steps
                    // after it decide success.
                    result.Clear();
                    var addressBytes = ip.GetAddressBytes();
                    if (ipAddress != "0.0.0.0/0")
                    {
                        if (addressBytes[0] > 223 || addressBytes[0] == 0)
                        {
                            result.AddErrorCode(new CommonMethodResult(CommonErrorCode.illegalIPAddress, ipAddress));
                        }
                    }
                    
                }
                catch (Exception)
                {
                    result.AddErrorCode(new CommonMethodResult(CommonErrorCode.illegalIPAddress, ipAddress));
                }
            }
            else
            {
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.illegalIPAddress, ipAddress));
            }
            return ip;
        }

        private static IPAddress ParseMulticastIpAddress(string ipAddress, ref MethodResult result)
        {
            IPAddress ip = null;
            var split = ipAddress.Split('/');
            if (split.Length != 0)
            {
                try
                {
                    var ipstring = split[0];
                    var splittedIpv4 = ipstring.Split('.');
                    if (splittedIpv4.Length == 4)
                    {
                        var subnetMaskBytes = new byte[4];

                        for (int i = 0; i < splittedIpv4.Length; i++)
                        {
                            subnetMaskBytes[i] = Convert.ToByte(splittedIpv4[i]);
                        }

                        ip = new IPAddress(subnetMaskBytes);
                    }
                    else
                    {
                        ip = IPAddress.Parse(ipstring);
                    }
                    result.Clear();
                    var addressBytes = ip.GetAddressBytes();
                    if (ipAddress != "0.0.0.0/0")
                    {
                        if ((addressBytes[0] < 224) || (addressBytes[0] >= 240) || (addressBytes[0] == 0))
                        {
                            result.AddErrorCode(new CommonMethodResult(CommonErrorCode.illegalMulticastIPAddress, ipAddress));
                        }
                    }

                    // If there is no "/", split[1] does not exist. The resulting exception is
                    // caught and recorded as illegalIPAddress rather than
                    // illegalMulticastIPAddress.
                    var suffix = Convert.ToInt32(split[1]);
                    if (suffix < 4)
                    {
                        result.AddErrorCode(new CommonMethodResult(CommonErrorCode.illegalMulticastIPAddress, ipAddress));
                    }

                }
                catch (Exception)
                {
                    result.AddErrorCode(new CommonMethodResult(CommonErrorCode.illegalIPAddress, ipAddress));
                }
            }
            else
            {
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.illegalIPAddress, ipAddress));
            }
            return ip;
        }

        private static IPAddress ParseSubnetMask(string ipAddress, ref MethodResult result)
        {
            IPAddress subnetMask = null;
            var split = ipAddress.Split('/');
            // Requires exactly one "/"; any other count records an error and returns null.
            if (split.Length == 2)
            {
                try
                {
                    var suffix = Convert.ToInt32(split[1]);
                    if ((suffix <= 32 && suffix >= 1) || suffix == 0)
                    {
                        // BitConverter.GetBytes writes the mask in machine order. On a
                        // little-endian machine, reversing the bytes puts the most significant
                        // byte first, which is the order IPAddress takes.
                        subnetMask = new IPAddress(ReverseBytes(BitConverter.GetBytes((uint)GetMaskBitsFromSuffix(suffix))));
                    }
                    else
                    {
                        result.AddErrorCode(new CommonMethodResult(CommonErrorCode.illegalIPAddress, ipAddress));
                    }

                }
                catch (Exception)
                {
                    result.AddErrorCode(new CommonMethodResult(CommonErrorCode.illegalIPAddress, ipAddress));
                }
            }
            else
            {
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.illegalIPAddress, ipAddress));
            }
            return subnetMask;
        }

        private static byte[] ReverseBytes(byte[] inArray)
        {
            var highCtr = inArray.Length - 1;
            for (int ctr = 0; ctr < inArray.Length / 2; ctr++)
            {
                byte temp = inArray[ctr];
                inArray[ctr] = inArray[highCtr];
                inArray[highCtr] = temp;
                highCtr -= 1;
            }
            return inArray;
        }

        /// <summary>
        /// Builds suffix one-bits and shifts them to the top of 32 bits. For 24, the loop gives
        /// 0xFFFFFF and the shift gives 0xFFFFFF00. For 0, the starting bit moves to bit 32, and
        /// the caller's uint cast drops it, leaving 0.
        /// </summary>
        private static long GetMaskBitsFromSuffix(int suffix)
        {
            long mask = 1;
            for (var i = 0; i < suffix - 1; i++)
            {
                mask = (mask << 1) + 1;
            }
            mask = mask << (32 - suffix);

            return mask;
        }

        public IPAddress IP { get; private set; }

        /// <summary>
        /// Setting this changes only the mask; a non-empty OriginalString keeps its old prefix
        /// text.
        /// </summary>
        public IPAddress SubnetMask { get; set; }

        public string OriginalString { get; private set; }

        public bool HasValidSubnetMask
        {
            get
            {
                return CalcSuffix != -1;
            }
        }

        private int CalcSuffix
        {
            get
            {
                var map = new Dictionary<byte, int>();
                map.Add(0, 0);
                map.Add(128, 1);
                map.Add(192, 2);
                map.Add(224, 3);
                map.Add(240, 4);
                map.Add(248, 5);
                map.Add(252, 6);
                map.Add(254, 7);
                map.Add(255, 8);

                int suffix = 0;
                var valid = true;
                var valueGreaterThanZero = false;
                foreach (var maskByte in SubnetMask.GetAddressBytes())
                {
                    if (valueGreaterThanZero && maskByte != 0)
                    {
                        valid = false;
                        break;
                    }

                    if (map.ContainsKey(maskByte))
                    {
                        suffix += map[maskByte];

                        if (maskByte != 255)
                        {
                            valueGreaterThanZero = true;
                        }
                    }
                    else
                    {
                        valid = false;
                        break;
                    }
                }

                if (!valid)
                {
                    return -1;
                }
                return suffix;
            }
        }

        /// <summary>
        /// When OriginalString is empty, the prefix is computed from the mask. Otherwise the text
        /// after "/" is returned as typed, or an empty string if there is no "/".
        /// </summary>
        public string Suffix
        {
            get
            {
                var suffix = "";
                if (string.IsNullOrEmpty(OriginalString))
                {
                    suffix = CalcSuffix.ToString();
                }

                var split = OriginalString.Split('/');
                if (split.Length == 2)
                {
                    suffix = split[1];
                }

                return suffix;
            }
            // Replaces or appends the text after "/" in OriginalString; IP and SubnetMask stay as
            // they are.
            set
            {
                var split = OriginalString.Split('/');
                OriginalString = split[0] + "/" + value;
            }
        }

        public IPAddress NetworkAddress
        {
            get
            {
                uint ip = BitConverter.ToUInt32(IP.GetAddressBytes(), 0);
                uint subnetMask = BitConverter.ToUInt32(SubnetMask.GetAddressBytes(), 0);
                return new IPAddress(ip & subnetMask);
            }
            set
            {
                uint ip = BitConverter.ToUInt32(IP.GetAddressBytes(), 0);
                uint subnetMask = BitConverter.ToUInt32(SubnetMask.GetAddressBytes(), 0);
                uint networkAdr = BitConverter.ToUInt32(value.GetAddressBytes(), 0);
                ip = ip & (~subnetMask);
                IP = new IPAddress(ip | networkAdr);
            }
        }

        public string GetNetworkAddressAsString()
        {
            return NetworkAddress.ToString() + "/" + Suffix;
        }

        public bool HasSubnetmask
        {
            get { return SubnetMask != null; }
        }

        public bool IsNetworkAdress
        {
            get
            {
                return HasSubnetmask && IP.Equals(NetworkAddress);
            }
        }

        public bool IsMulticastAddress
        {
            get
            {
                var firstByte = IP.GetAddressBytes()[0];
                return firstByte >= 224 && firstByte < 240;
            }
        }

        public IPAddress BroadcastAddress
        {
            get
            {
                uint ip = BitConverter.ToUInt32(IP.GetAddressBytes(), 0);
                uint subnetMask = BitConverter.ToUInt32(SubnetMask.GetAddressBytes(), 0);
                return new IPAddress((ip & subnetMask) + (UInt32.MaxValue - subnetMask));
            }
        }

        public bool IsBroadcastAdress
        {
            get
            {
                return HasSubnetmask && IP.Equals(BroadcastAddress);
            }
        }

        public bool OverlapsWith(IPAddressHelper other)
        {
            uint ip = BitConverter.ToUInt32(IP.GetAddressBytes(), 0);
            uint otherIp = BitConverter.ToUInt32(other.IP.GetAddressBytes(), 0);
            uint subnetMask = BitConverter.ToUInt32(SubnetMask.GetAddressBytes(), 0);
            uint otherSubnetMask = BitConverter.ToUInt32(other.SubnetMask.GetAddressBytes(), 0);
            uint smallerMask = Math.Min(subnetMask, otherSubnetMask);
            return (ip & smallerMask) == (otherIp & smallerMask);
        }

        public bool IsSmallerIp(IPAddress checkIP)
        {
            var ourByte = IP.GetAddressBytes();
            var checkIPByte = checkIP.GetAddressBytes();

            for (int i = 0; i < ourByte.Length; i++)
            {
                if (ourByte[i] < checkIPByte[i])
                {
                    return true;
                }
                if (ourByte[i] > checkIPByte[i])
                {
                    return false;
                }

            }

            return false;
        }

        public bool NetworkContainsIPAddress(IPAddress other)
        {
            var result = false;

            if (OriginalString != "0.0.0.0/0")
            {
                if (HasSubnetmask)
                {
                    var ipToBeChecked = new IPAddressHelper(other, SubnetMask, "");

                    result = NetworkAddress.Equals(ipToBeChecked.NetworkAddress);
                }
            }

            return result;
        }

        public override string ToString()
        {
            if (string.IsNullOrEmpty(OriginalString))
            {
                return string.Format("{0}/{1}", IP, Suffix);
            }
            else
            {
                return OriginalString;
            }
        }

        /// <summary>
        /// Compares address and mask only, as GetHashCode does, while the protected overload also
        /// includes OriginalString without regard to case.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as IPAddressHelper;
            return other != null && Equals(IP, other.IP) && Equals(SubnetMask, other.SubnetMask);
        }

        protected bool Equals(IPAddressHelper other)
        {
            return Equals(IP, other.IP) && Equals(SubnetMask, other.SubnetMask) && string.Equals(OriginalString, other.OriginalString, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Hashes the same two fields that the public Equals compares, so equal helpers hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return (IP != null ? IP.GetHashCode() : 0) * 397 ^ (SubnetMask != null ? SubnetMask.GetHashCode() : 0);
            }
        }
    }
}
