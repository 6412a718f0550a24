using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.InventoryManager.Helpers;
using BELROBEX.IocContainer;
using BELROBEX.TxcareFeatureToggles;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// Holds the entry point being configured and a snapshot of all entry points. ThisEntryPoint
    /// may be null; then every entry point is compared and the edge-node capacity check is skipped.
    /// </summary>
    public class DeploymentRangeVerifier
    {
        public IEntryPoint ThisEntryPoint { get; }
        public IList<IEntryPoint> AllEntryPoints { get; }

        /// <summary>
        /// Two fixed /24 subnets that no deployment range may overlap; an overlap with either stops
        /// verification with deploymentRangeIntersectsWithReservedRange.
        /// </summary>
        private readonly List<MaskedIpAddress> excludedRanges = new List<MaskedIpAddress>
        {
            new MaskedIpAddress("172.30.20.0/24"),
            new MaskedIpAddress("172.30.30.0/24")
        };

        public DeploymentRangeVerifier(IEntryPoint thisEntrypoint, IEnumerable<IEntryPoint> allEntrypoints)
        {
            ThisEntryPoint = thisEntrypoint;
            // The sequence is materialised once here, so later changes to the source enumerable
            // are not seen by Verify.
            AllEntryPoints = allEntrypoints.ToList();
        }

        /// <summary>
        /// Nothing is returned; the outcome is the set of codes added to result, which the caller
        /// inspects afterwards.
        /// </summary>
        public void Verify(DeploymentRange range, ref MethodResult result)
        {
            // If the range is 0.0.0.0/0 it is a removal so not need to verify any other criteria than needed.
            if (range.IsEmpty)
            {
                return;
            }

            var maskedIp = new MaskedIpAddress(range.IpRangeStart, range.IpRangeMask);

            // A start that differs from the network address computed for its mask fails here, and
            // the else-if chain then skips every later check.
            if (!maskedIp.GetNetworkAddress().Equals(range.IpRangeStart))
            {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.deploymentRangeIsNotANetworkAddress, range.ToString()));
            }
            else if (maskedIp.Mask.GetCidr() < 16)
            {
                // Prefixes shorter than /16 are rejected, and 16 is passed along as the limit for
                // the message.
                result.AddErrorCode(new IMMethodResult(IMErrorCode.deploymentRangeMaskTooSmall, maskedIp.ToString(), 16));
            }
            else
            {
                // A non-null ThisEntryPoint that is not an INetworkElement throws
                // InvalidCastException here. A null one leaves thisElement null, so the node
                // counts below become null.
                var thisElement = (INetworkElement)ThisEntryPoint;

                if (maskedIp.Mask.GetCidr() >= 31) // 30 requires 4 IPs
                {
                    // A /31 or /32 is refused outright, reporting the edge-node count (null
                    // without an entry point) against 0 usable hosts.
                    result.AddErrorCode(new IMMethodResult(IMErrorCode.deploymentRangeIsTooSmall, range.ToString(), thisElement?.GetAllChildrenOfType<INodeMeasuredModel>().Count(), 0));
                    return;
                }

                foreach (var excludedRange in excludedRanges)
                {
                    if (excludedRange.IntersectsSubnet(maskedIp))
                    {
                        result.AddErrorCode(new IMMethodResult(IMErrorCode.deploymentRangeIntersectsWithReservedRange, range.ToString(), excludedRange.ToString()));
                        return;
                    }
                }

                // From here the address-window checks compare only the start address as an
                // integer, not the whole range.
                var startIpValue = range.IpRangeStart.ToInt();

                if (!TxcareFeatureToggle.IsFeatureEnabled<FreeReservedDcnRange>())
                {
                    if ((startIpValue >= System.Net.IPAddress.Parse("10.0.0.0").ToInt()) &&
                        (startIpValue <= System.Net.IPAddress.Parse("10.140.255.255").ToInt()))
                    {
                        result.AddErrorCode(new IMMethodResult(IMErrorCode.deploymentRangeIntersectsWithReservedRange, range.ToString(), "10.0.0.0 - 10.140.255.255"));
                    }
                }

                // Only other entry points are checked: entries whose name matches this entry
                // point's name or its backup name are skipped. With no ThisEntryPoint, every entry
                // point is compared, and empty ranges are ignored.
                foreach (var entrypoint in AllEntryPoints.Where(e => ThisEntryPoint == null || (!e.EntryPointName.Equals(ThisEntryPoint.EntryPointName) && !e.EntryPointName.Equals(ThisEntryPoint.BackupEntryPointName))))
                {
                    if (!entrypoint.DeploymentRange.IsEmpty && new MaskedIpAddress(entrypoint.DeploymentRange.ToString()).IntersectsSubnet(maskedIp))
                    {
                        result.AddErrorCode(new IMMethodResult(IMErrorCode.deploymentRangeIntersectsExistingEntrypoint, range.ToString(), entrypoint.EntryPointName, entrypoint.DeploymentRange.ToString()));
                        return;
                    }
                }

                // Unlike the loop above, this one includes this entry point and its backup, so a
                // range containing their own configured or redundant address is refused.
                // IPAddress.Parse throws on a non-empty string that is not an address.
                foreach (var entrypoint in AllEntryPoints)
                {
                    //config addr
                    if (!string.IsNullOrEmpty(entrypoint.ConfiguredIpAddress) && IpAddressExtensions.IsInSameSubnet(maskedIp, System.Net.IPAddress.Parse(entrypoint.ConfiguredIpAddress)))
                    {
                        result.AddErrorCode(new IMMethodResult(IMErrorCode.deploymentRangeIntersectsExistingEntrypointFrontIpRange, range.ToString(), entrypoint.EntryPointName, entrypoint.ConfiguredIpAddress));
                        return;
                    }

                    //red addr
                    if (!string.IsNullOrEmpty(entrypoint.RedundantIpAddress) && IpAddressExtensions.IsInSameSubnet(maskedIp, System.Net.IPAddress.Parse(entrypoint.RedundantIpAddress)))
                    {
                        result.AddErrorCode(new IMMethodResult(IMErrorCode.deploymentRangeIntersectsExistingEntrypointFrontIpRange, range.ToString(), entrypoint.EntryPointName, entrypoint.RedundantIpAddress));
                        return;
                    }
                }

                // check ips of this network
                foreach (var ipDictEntry in IoContainer.Container.GetInstanceOf<INicIpAddressResolver>().GetNicIpAddresses())
                {
                    if (maskedIp.IntersectsSubnet(ipDictEntry.Value))
                    {
                        result.AddErrorCode(new IMMethodResult(IMErrorCode.deploymentRangeIntersectsExistingNic, range.ToString(), ipDictEntry.Key.Name, ipDictEntry.Value.ToString()));
                        return;
                    }
                }

                // Enough space for edge nodes
                var usableHosts = maskedIp.UseableHosts();
                var edgeNodes = thisElement?.GetAllChildrenOfType<INodeMeasuredModel>().Count();
                // The capacity check runs only when there is an entry point. When the child-node
                // count exceeds UseableHosts, the error carries both numbers.
                if (ThisEntryPoint != null && edgeNodes > usableHosts)
                {
                    result.AddErrorCode(new IMMethodResult(IMErrorCode.deploymentRangeIsTooSmall, range.ToString(), edgeNodes, usableHosts));
                    return;
                }

                const string fixedIpRange1 = "172.16.0.0 - 172.20.101.31";
                // The last two checks only warn and exclude each other, so a start in the first
                // window never gets the second warning. Both bounds are inclusive.
                if (startIpValue >= System.Net.IPAddress.Parse("172.16.0.0").ToInt() &&
                    startIpValue <= System.Net.IPAddress.Parse("172.20.101.31").ToInt())
                {
                    result.AddErrorCode(new IMMethodResult(IMErrorCode.deploymentRangeIntersectsWithDefaultRangeWarning, range.ToString(), fixedIpRange1));
                }
                else
                {
                    const string fixedIpRange2 = "10.255.0.0 - 10.255.90.1";
                    if (startIpValue >= System.Net.IPAddress.Parse("10.255.0.0").ToInt() &&
                        startIpValue <= System.Net.IPAddress.Parse("10.255.90.1").ToInt())
                    {
                        result.AddErrorCode(new IMMethodResult(IMErrorCode.deploymentRangeIntersectsWithDefaultDeploymentRangeWarning, range.ToString(), fixedIpRange2));
                    }
                }
            }
        }
    }
}
