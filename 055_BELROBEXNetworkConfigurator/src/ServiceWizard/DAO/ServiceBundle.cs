/*
 * Aggregates bandwidth use on a link as a three-level tree: LinkUsage per link, one
 * LinkConnectionUsage per tunnel address, and one LinkServiceUsage per LinkUsageDAO record.
 * Records enter through AddLinkUsage, either as a ready DAO or built from a connection, a service
 * and two profiles, and leave again as flat records through Daos, so the tree can be stored and
 * rebuilt. Totals are recomputed on every read by folding profiles with BandwidthProfile.Add,
 * starting from Empty. Each added record overwrites the link's capacity and reserved bandwidth, so
 * the last record added decides them.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.ServiceWizard.DAO
{
    public class LinkUsage
    {
        /// <summary>
        /// Keyed by tunnel address; an entry is created only when a record with a non-null tunnel
        /// arrives.
        /// </summary>
        readonly Dictionary<Address, LinkConnectionUsage> connectionUsages = new Dictionary<Address, LinkConnectionUsage>();

        public LinkUsage(LinkAddress linkAddress)
        {
            LinkAddress = linkAddress;
        }

        /// <summary>
        /// Fixed when the object is created; every record produced by this object carries it.
        /// </summary>
        public LinkAddress LinkAddress { get; private set; }

        public long LinkCapacityLayer1 { get; internal set; }

        public long LinkCapacityLayer2 { get; internal set; }

        public long ReservedBandwidth { get; internal set; }

        /// <summary>
        /// Adds up the forward total of every tunnel, each of which already adds up its own
        /// records; with no tunnels the result is BandwidthProfile.Empty.
        /// </summary>
        public BandwidthProfile TotalForwardBandwidthProfile
        {
            get { 
                BandwidthProfile result = BandwidthProfile.Empty;
                foreach (var item in this.connectionUsages.Values)
                {
                    result = result.Add(item.TotalForwardBandwidthProfile);
                }
                return result;
            }
        }

        /// <summary>
        /// Mirrors the forward total, using each tunnel's reverse total.
        /// </summary>
        public BandwidthProfile TotalReverseBandwidthProfile
        {
            get
            {
                BandwidthProfile result = BandwidthProfile.Empty;
                foreach (var item in this.connectionUsages.Values)
                {
                    result = result.Add(item.TotalReverseBandwidthProfile);
                }
                return result;
            }
        }

        /// <summary>
        /// A new dictionary is built on each read, so changing it does not affect the stored usage.
        /// </summary>
        public Dictionary<Address, BandwidthProfile> ForwardBandwidthProfilePerTunnel
        {
            get
            {
                Dictionary<Address, BandwidthProfile> result = new Dictionary<Address, BandwidthProfile>();
                foreach (KeyValuePair<Address, LinkConnectionUsage> data in connectionUsages)
                {
                    result.Add(data.Key, data.Value.TotalForwardBandwidthProfile);
                }
                return result;
            }
        }

        public Dictionary<Address, BandwidthProfile> ReverseBandwidthProfilePerTunnel
        {
            get
            {
                Dictionary<Address, BandwidthProfile> result = new Dictionary<Address, BandwidthProfile>();
                foreach (KeyValuePair<Address, LinkConnectionUsage> data in connectionUsages)
                {
                    result.Add(data.Key, data.Value.TotalReverseBandwidthProfile);
                }
                return result;
            }
        }

        /// <summary>
        /// Outer key is the tunnel address; each inner map comes from
        /// LinkConnectionUsage.ForwardBandwidthProfiles and is also built fresh on each read.
        /// </summary>
        public Dictionary<Address, Dictionary<Address, BandwidthProfile>> ForwardBandwidthProfilePerService
        {
            get
            {
                Dictionary<Address, Dictionary<Address, BandwidthProfile>> result = new Dictionary<Address, Dictionary<Address, BandwidthProfile>>();
                foreach (KeyValuePair<Address, LinkConnectionUsage> data in connectionUsages)
                {
                    result.Add(data.Key, data.Value.ForwardBandwidthProfiles);
                }

                return result;
            }
        }

        /// <summary>
        /// Mirrors the forward view, using the reverse profiles.
        /// </summary>
        public Dictionary<Address, Dictionary<Address, BandwidthProfile>> ReverseBandwidthProfilePerService
        {
            get
            {
                Dictionary<Address, Dictionary<Address, BandwidthProfile>> result = new Dictionary<Address, Dictionary<Address, BandwidthProfile>>();
                foreach (KeyValuePair<Address, LinkConnectionUsage> data in connectionUsages)
                {
                    result.Add(data.Key, data.Value.ReverseBandwidthProfiles);
                }

                return result;
            }
        }


        public Dictionary<Address, LinkConnectionUsage> ConnectionUsage
        {
            // A shallow copy: adding or removing keys leaves the internal map alone, but the
            // LinkConnectionUsage values are the same instances, so adding usage through them
            // changes this link's totals.
            get { return new Dictionary<Address, LinkConnectionUsage>(this.connectionUsages); }
        }

        /// <summary>
        /// The link-level figures are overwritten before the tunnel check, so a record without a
        /// tunnel still updates capacity and reserved bandwidth.
        /// </summary>
        internal void AddLinkUsage(LinkUsageDAO dao)
        {
            this.LinkCapacityLayer1 = dao.LinkCapacityL1;
            this.LinkCapacityLayer2 = dao.LinkCapacityL2;
            this.ReservedBandwidth = dao.LinkReservedBandwidth;

            if (dao.TunnelAddress == null)
                return;

            // The first record for a tunnel creates its bucket; later records for the same tunnel
            // are appended to it, and duplicates are kept rather than merged.
            if (!this.connectionUsages.ContainsKey(dao.TunnelAddress))
                this.connectionUsages.Add(dao.TunnelAddress, new LinkConnectionUsage(dao.TunnelAddress));

            this.connectionUsages[dao.TunnelAddress].AddLinkUsage(dao);
        }

        /// <summary>
        /// Copies the current link-level figures into the new record, so when AddLinkUsage(dao)
        /// reassigns them they stay unchanged. connection and service are dereferenced for their
        /// addresses, and a connection with a null address adds no tunnel entry.
        /// </summary>
        internal void AddLinkUsage(IConnection connection, IService service, BandwidthProfile forwardBandwidthProfile, BandwidthProfile reverseBandwidthProfile)
        {
            var dao = new LinkUsageDAO();
            dao.LinkCapacityL1 = this.LinkCapacityLayer1;
            dao.LinkCapacityL2 = this.LinkCapacityLayer2;
            dao.LinkReservedBandwidth = this.ReservedBandwidth;
            dao.LinkAddress = LinkAddress;
            dao.TunnelAddress = connection.Address;
            dao.ServiceAddress = service.Address;
            dao.ForwardBandwidthProfile = forwardBandwidthProfile;
            dao.ReverseBandwidthProfile = reverseBandwidthProfile;
            AddLinkUsage(dao);
        }

        /// <summary>
        /// Flattens the tree back into records: either one link-only record, or one record per
        /// stored service record, never both.
        /// </summary>
        internal List<LinkUsageDAO> Daos
        {
            get
            {
                List<LinkUsageDAO> itemList = new List<LinkUsageDAO>();

                //Link has not been carveout, so add it to interface list
                if (connectionUsages.Values.Count == 0)
                {
                    // Only the link-level members are filled; tunnel, service and both profiles
                    // stay null, so re-adding this record creates no tunnel entry.
                    var dao = new LinkUsageDAO();
                    dao.LinkCapacityL1 = this.LinkCapacityLayer1;
                    dao.LinkCapacityL2 = this.LinkCapacityLayer2;
                    dao.LinkReservedBandwidth = this.ReservedBandwidth;
                    dao.LinkAddress = LinkAddress;
                    itemList.Add(dao);
                }

                foreach (LinkConnectionUsage bundle in connectionUsages.Values)
                {
                    // These are the stored record instances themselves, not copies.
                    itemList.AddRange(bundle.Daos);
                }

                return itemList;
            }
        }
    }

    #region LinkConnectionUsage

    /// <summary>
    /// Holds the records of one tunnel on one link, kept in insertion order.
    /// </summary>
    public class LinkConnectionUsage
    {
        /// <summary>
        /// Each call to AddLinkUsage appends one entry, so the same service can appear more than
        /// once.
        /// </summary>
        private List<LinkServiceUsage> serviceUages = new List<LinkServiceUsage>();

        public LinkConnectionUsage(Address tunnelAddress)
        {
            this.Tunnel = tunnelAddress;
        }

        public Address Tunnel { get; set; }

        public void AddLinkUsage(LinkUsageDAO dao)
        {
            serviceUages.Add(new LinkServiceUsage(dao));
        }

        /// <summary>
        /// Includes every record, even those with a null ServiceAddress, which the per-service maps
        /// leave out.
        /// </summary>
        public BandwidthProfile TotalReverseBandwidthProfile
        {
            get
            {
                BandwidthProfile result = BandwidthProfile.Empty;
                foreach (LinkServiceUsage usage in serviceUages)
                {
                    result = result.Add(usage.ReverseBandwidthProfile);
                }
                return result;
            }
        }

        public BandwidthProfile TotalForwardBandwidthProfile
        {
            get
            {
                BandwidthProfile result = BandwidthProfile.Empty;
                foreach (LinkServiceUsage usage in serviceUages)
                {
                    result = result.Add(usage.ForwardBandwidthProfile);
                }
                return result;
            }
        }

        /// <summary>
        /// Records without a service address are skipped, and only the first record for each
        /// service is kept; with two records for the same service, this map shows the first profile
        /// while TotalForwardBandwidthProfile adds both.
        /// </summary>
        public Dictionary<Address, BandwidthProfile> ForwardBandwidthProfiles
        {
            get
            {
                Dictionary<Address, BandwidthProfile> result = new Dictionary<Address, BandwidthProfile>();
                foreach (LinkServiceUsage usage in serviceUages)
                {
                    if (usage.ServiceAddress == null)
                        continue;

                    if (!result.ContainsKey(usage.ServiceAddress))
                        result.Add(usage.ServiceAddress, usage.ForwardBandwidthProfile);
                }

                return result;
            }
        }

        /// <summary>
        /// Same first-record-wins rule as the forward map, using reverse profiles.
        /// </summary>
        public Dictionary<Address, BandwidthProfile> ReverseBandwidthProfiles
        {
            get
            {
                Dictionary<Address, BandwidthProfile> result = new Dictionary<Address, BandwidthProfile>();
                foreach (LinkServiceUsage usage in serviceUages)
                {
                    if (usage.ServiceAddress == null)
                        continue;

                    if (!result.ContainsKey(usage.ServiceAddress))
                        result.Add(usage.ServiceAddress, usage.ReverseBandwidthProfile);
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the stored records themselves, so changing them alters this tunnel's totals.
        /// </summary>
        internal List<LinkUsageDAO> Daos
        {
            get
            {
                List<LinkUsageDAO> list = new List<LinkUsageDAO>();

                foreach (LinkServiceUsage usage in serviceUages)
                {
                    list.Add(usage.Dao);
                }

                return list;
            }
        }
    }

    /// <summary>
    /// A read-only view over one stored record; every property reads through to the record, so
    /// later changes to the record show up here.
    /// </summary>
    internal class LinkServiceUsage
    {
        public LinkServiceUsage(LinkUsageDAO dao)
        {
            Dao = dao;
        }

        internal LinkUsageDAO Dao { get; private set; }

        public Address ServiceAddress { get { return Dao.ServiceAddress; } }

        public BandwidthProfile ReverseBandwidthProfile
        {
            get
            {
                return Dao.ReverseBandwidthProfile;
            }
        }

        public BandwidthProfile ForwardBandwidthProfile
        {
            get { return Dao.ForwardBandwidthProfile; }
        }
    }

    #endregion

}
