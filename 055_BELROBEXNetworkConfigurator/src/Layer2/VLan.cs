using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Layer2
{
    /// <summary>
    /// A VLAN on one node: its VID, the rows of the node's interface table and MPLS interface table
    /// that hold it, and the layer 2 service that owns it. The VIDs handed out network-wide
    /// (FindFreeNetworkVID, ReserveNetworkVID) are kept for the whole configurator.
    /// </summary>
    public class VLan
    {
        /// <summary>The highest valid VID (IEEE 802.1Q: 1 to 4094).</summary>
        public const int MAXVID = 4094;

        private static readonly HashSet<int> networkVids = new HashSet<int>();

        public VLan(INode node, int vid, int ifTableIndex, int ifMplsTableIndex)
        {
            Node = node as Node;
            VID = vid;
            IFTableIndex = ifTableIndex;
            IFMplsTableIndex = ifMplsTableIndex;
            DatabaseId = -1;
        }

        public Node Node { get; private set; }

        public int VID { get; private set; }

        public int IFTableIndex { get; set; }

        public int IFMplsTableIndex { get; set; }

        public int DatabaseId { get; set; }

        /// <summary>The layer 2 service that uses this VLAN, null while it is unused.</summary>
        public IService L2Service { get; set; }

        public static bool IsValidVid(int vid)
        {
            return vid >= 1 && vid <= MAXVID;
        }

        /// <summary>
        /// The lowest VID from 2 up (VID 1 is the default VLAN) not yet reserved network-wide, or -1
        /// when all are taken.
        /// </summary>
        public static int FindFreeNetworkVID()
        {
            lock (networkVids)
            {
                for (int vid = 2; vid <= MAXVID; vid++)
                {
                    if (!networkVids.Contains(vid))
                    {
                        return vid;
                    }
                }
            }
            return -1;
        }

        public static void ReserveNetworkVID(int vid)
        {
            lock (networkVids)
            {
                networkVids.Add(vid);
            }
        }

        /// <summary>
        /// Writes the VLAN as a row of its node (and of its service, if any): inserted the first
        /// time, then deleted and inserted again, so the row follows the VLAN's values.
        /// </summary>
        public void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            if (DatabaseId != -1)
            {
                database.DeleteVlan(transactionId, DatabaseId, ref result);
            }
            if (result.Success)
            {
                var row = new Belrobex_Vlan
                {
                    Vlan_Vid = VID,
                    Vlan_Iftable_Row = IFTableIndex,
                    Vlan_IfMPLStable_Row = IFMplsTableIndex,
                    Lnk_Belrobex_NetworkElements = Node.DatabaseId,
                    Lnk_Belrobex_Services = (L2Service != null && L2Service.DatabaseId != -1) ? L2Service.DatabaseId : (int?)null
                };
                DatabaseId = database.InsertVlan(transactionId, row, ref result);
            }
        }

        public void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            if (DatabaseId != -1)
            {
                database.DeleteVlan(transactionId, DatabaseId, ref result);
                if (result.Success)
                {
                    DatabaseId = -1;
                }
            }
        }

        public override string ToString()
        {
            return string.Format("VLan {0} on {1}", VID, Node);
        }
    }
}
