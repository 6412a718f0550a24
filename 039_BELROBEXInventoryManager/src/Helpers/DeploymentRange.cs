/*
 * Represents an IP start address plus subnet mask. It can be built from one combined string, a
 * start-and-mask string pair, IPAddress objects, or a copy of another range. Each constructor sets
 * IsValid by its own rule, so validity depends on how the range was built. Equality compares start
 * and mask, and OverlapsWith wraps both ranges in MaskedIpAddress to test subnet intersection.
 * ToString prints a slash form, or an empty string for empty or invalid ranges.
 */
using System;
using System.Net;
using BELROBEX.Common;
using BELROBEX.Common.Util;

namespace BELROBEX.InventoryManager.Helpers
{
    public class DeploymentRange
    {
        public IPAddress IpRangeStart { get; }
        public IPAddress IpRangeMask { get; }

        public DeploymentRange(string ipWithMask)
        {
            // need to handle empty and null a bit differently
            if (!string.IsNullOrWhiteSpace(ipWithMask))
            {
                MethodResult idPairResult = MethodResult.OK;
                // If parsing fails, the range stays invalid with both addresses null.
                var ipHelper = IPAddressHelper.FromString(ipWithMask, ref idPairResult);
                if (ipHelper != null && idPairResult.Success)
                {
                    IpRangeStart = ipHelper.IP;
                    IpRangeMask = ipHelper.SubnetMask;
                    IsValid = true;
                }
            }
            else if (ipWithMask == null)
            {
                IsValid = true;
            }
        }

        /// <summary>
        /// Each string goes through TryParseIP: null or "empty" gives null, and unparsable text
        /// gives IPAddress.Any, which the next constructor treats as invalid.
        /// </summary>
        public DeploymentRange(string ipStart, string mask) : this(TryParseIP(ipStart), TryParseIP(mask))
        {
        }

        public DeploymentRange(IPAddress ipStart, IPAddress mask)
        {
            IpRangeStart = ipStart;
            IpRangeMask = mask;
            if (!Equals(IpRangeStart, IPAddress.Any) && !Equals(IpRangeMask, IPAddress.Any))
                IsValid = true;
        }

        public DeploymentRange(DeploymentRange range)
        {
            IpRangeStart = range.IpRangeStart;
            IpRangeMask = range.IpRangeMask;
            IsValid = range.IsValid;
        }

        public static DeploymentRange TryParse(string strRange, ref MethodResult result)
        {
            var range = new DeploymentRange(strRange);
            if (range.IsValid)
                return range;

            // The parser is run again only so it fills result; its returned value is discarded.
            IPAddressHelper.FromString(strRange, ref result);
            return null;
        }

        public static IPAddress TryParseIP(string ip)
        {
            if (ip == "empty" || ip == null)
                return null;

            return IPAddress.TryParse(ip, out var address) ? address : IPAddress.Any;
        }

        public bool IsValid { get; private set;}

        public bool IsEmpty => IpRangeMask == null && IpRangeMask == null;

        public bool OverlapsWith(DeploymentRange other)
        {
            // Equal ranges return true at once; otherwise both are wrapped as masked addresses and
            // tested for intersection.
            if (Equals(other))
                return true;

            var self = new MaskedIpAddress(IpRangeStart, IpRangeMask);
            var that = new MaskedIpAddress(other.IpRangeStart, other.IpRangeMask);

            return self.IntersectsSubnet(that);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is DeploymentRange range))
                return base.Equals(obj);
            return Equals(range);
        }

        private bool Equals(DeploymentRange other)
        {
            return Equals(IpRangeStart, other.IpRangeStart) && Equals(IpRangeMask, other.IpRangeMask);
        }

        public override int GetHashCode()
        {
            // The hash is built from the same two fields Equals compares, so equal ranges hash
            // equally.
            return new { IpRangeStart = IpRangeStart, IpRangeMask }.GetHashCode();
        }

        public override string ToString()
        {
            if(IsEmpty)
            {
                return "";
            }

            if (!IsValid)
            {
                return "";
            }
            // Prints the start address, a slash, then the mask's GetCidr() value.
            return $"{IpRangeStart}/{IpRangeMask.GetCidr()}";
        }
    }
}
