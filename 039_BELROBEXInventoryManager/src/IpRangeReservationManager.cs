/*
 * Works out which IP address each measured node under an entry point gets inside a deployment
 * range, and reads a node's current range over SNMP. NodeIpAssignments holds a node-to-address map
 * and, when built from a range, a pool of free usable addresses that Reserve draws from and
 * UnReserve returns to. IpRangeReservationManager builds these maps from the entry point's child
 * nodes. It can return the current addresses, a cleared map, or a map for a new range that keeps
 * old addresses where they still fit and fills the rest from the pool.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;

using BELROBEX.InventoryManager.Helpers;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// Without a range, usableIps stays null and the object only records reservations: Reserve
    /// accepts any address, GetNextAvailable returns null and IsAvailableAndInRange returns false.
    /// An empty range gives an empty pool, so every Reserve fails.
    /// </summary>
    public class NodeIpAssignments
    {
        private readonly Dictionary<INodeMeasuredModel, IPAddress> reservations = new Dictionary<INodeMeasuredModel, IPAddress>();
        private readonly List<IPAddress> usableIps;

        public DeploymentRange Range { get; }
        public Dictionary<INodeMeasuredModel, IPAddress> Reservations => reservations.ToDictionary();
        public int Count => reservations.Count;

        public NodeIpAssignments(DeploymentRange range = null)
        {
            if (range != null)
            {
                Range = new DeploymentRange(range);
                usableIps = Range.IsEmpty ? new List<IPAddress>() : new MaskedIpAddress(Range.IpRangeStart, Range.IpRangeMask).GetUsableIpRange().ToList();
            }
        }

        public IPAddress GetNextAvailable()
        {
            // Returns the first free address in pool order, or null when the pool is empty or
            // absent.
            return usableIps?.FirstOrDefault();
        }

        public bool Reserve(INodeMeasuredModel node, IPAddress ip)
        {
            // With a pool, the address must still be in it, and removing it there is what marks it
            // taken. Dictionary.Add throws if the node already has a reservation.
            if (usableIps == null || usableIps.Remove(ip))
            {
                reservations.Add(node, ip);

                return true;
            }

            return false;
        }

        public bool UnReserve(INodeMeasuredModel node)
        {
            IPAddress ip = null;
            if (reservations.TryGetValue(node, out ip))
            {
                reservations.Remove(node);

                if (usableIps != null)
                {
                    usableIps.Add(ip);
                    // Re-sorting keeps the pool in IPAddressComparer order after the append, so
                    // GetNextAvailable keeps handing out addresses in that order.
                    usableIps.Sort(new IPAddressComparer());
                }

                return true;
            }

            return false;
        }

        public bool IsAvailableAndInRange(IPAddress ip)
        {
            return usableIps?.Contains(ip) ?? false;
        }
    }

    public class IpRangeReservationManager : IIpRangeReservationManager
    {
        public IEntryPoint EntryPoint { get; }

        public IpRangeReservationManager(IEntryPoint entrypoint)
        {
            EntryPoint = entrypoint;
        }

        public NodeIpAssignments GetCurrentNodeIpAssignments()
        {
            var nia = new NodeIpAssignments();

            // The cast throws if the entry point is not an INetworkElement, and IPAddress.Parse
            // throws on a node address that is null or malformed. The map has no range, so every
            // reservation is accepted.
            foreach (var node in ((INetworkElement)EntryPoint).GetAllChildrenOfType<INodeMeasuredModel>())
            {
                nia.Reserve(node, IPAddress.Parse(node.DeploymentIpAddress));
            }

            return nia;
        }

        public NodeIpAssignments GetClearedNodeIpAssignments(NodeIpAssignments currentAssignments)
        {
            var nia = new NodeIpAssignments();

            foreach (var node in currentAssignments.Reservations)
            {
                nia.Reserve(node.Key, IPAddress.Parse("0.0.0.0"));
            }

            return nia;

        }

        public NodeIpAssignments GetNodeIpAssignments(DeploymentRange newRange, NodeIpAssignments currentAssignments = null)
        {
            // A null newRange leaves no pool, so no old address is kept, and any node needing an
            // address makes the method return null.
            var nia = new NodeIpAssignments(newRange);

            var nodes = ((INetworkElement)EntryPoint).GetAllChildrenOfType<INodeMeasuredModel>().ToList();

            if (currentAssignments != null)
            {
                var reservations = currentAssignments.Reservations;

                //try to reserve current ips if they still exist in the new range
                foreach (var ipReservationPair in nodes.ToDictionary(n => n, n => reservations.FirstOrDefault(kvp => kvp.Key.GetElementAddress().Equals(n.GetElementAddress()))).Where(kvp => kvp.Value.Key != null))
                {
                    // An old address is kept only if it lies in the new range and no earlier node
                    // has already taken it.
                    if (nia.IsAvailableAndInRange(ipReservationPair.Value.Value))
                    {
                        nia.Reserve(ipReservationPair.Key, ipReservationPair.Value.Value);
                    }
                }
            }

            //reserve ips for the remaining nodes
            foreach (var node in nodes.Except(nia.Reservations.Keys))
            {
                var ip = nia.GetNextAvailable();
                if (ip == null)
                {
                    // For example, with three nodes and two free addresses, the third lookup finds
                    // none, and the method returns null rather than a partial map.
                    return null;
                }

                nia.Reserve(node, ip);
            }

            if (nodes.Count == nia.Count)
            {
                return nia;
            }

            return null;
        }

        /// <summary>
        /// Returns null and adds an error to result on any failure. ipAddress is the node queried,
        /// and snmpManager defaults to the entry point's manager.
        /// </summary>
        public DeploymentRange GetDeploymentRange(string ipAddress, ref MethodResult result, BELROBEX.SNMP.ISNMP snmpManager = null)
        {
            snmpManager = snmpManager ?? EntryPoint.SnmpManager;

            IList<string> ipAddresses;

            // The lock is held across both SNMP reads so they run back to back on the shared
            // manager.
            lock (snmpManager)
            {
                var nodeIpAddressProperty = new DcnNodeIpAddressProperty(new DummyNodeSnmp(ipAddress, snmpManager));
                ipAddresses = nodeIpAddressProperty.ReadMeasuredTable(result).ToList();

                // The main address is read with its own result, so a failed read here is ignored
                // instead of failing the whole method.
                MethodResult methodResult = MethodResult.OK;
                var mainIpAddress = new DcnNodeMainIpAddressSNMP();

                var ipAddr = snmpManager.Read<string>(ipAddress, $"{mainIpAddress.GetOid()}0",
                                                      mainIpAddress.GetSNMPType(), ref methodResult);

                if (methodResult.Success && !string.IsNullOrWhiteSpace(ipAddr))
                {
                    ipAddresses.Add(ipAddr);
                }
            }

            // Only the outcome of the table read decides whether a range is computed.
            if (result.Success)
            {
                if (ipAddresses.Any())
                {
                    // Builds a subnet covering every address read, with 16 passed to
                    // GetSpanningIpRange; null means none was found.
                    var range = ipAddresses.Select(ip => IPAddress.Parse(ip)).GetSpanningIpRange(16);

                    if (range != null)
                    {
                        var deploymentRange = new DeploymentRange(range.IpAddress, range.Mask);

                        if (deploymentRange.IsValid)
                        {
                            return deploymentRange;
                        }

                        // A spanning subnet that does not form a valid DeploymentRange is reported
                        // with its address and mask.
                        result.AddErrorCode(new IMMethodResult(IMErrorCode.ipAddressIllegalInvalidRange, range.IpAddress, range.Mask));
                    }
                    else
                    {
                        result.AddErrorCode(new IMMethodResult(IMErrorCode.noSpanningSubnetFound));
                    }
                }
                else
                {
                    result.AddErrorCode(new IMMethodResult(IMErrorCode.deploymentRangeIpReadFailure));
                }
            }

            return null;
        }
    }

}
