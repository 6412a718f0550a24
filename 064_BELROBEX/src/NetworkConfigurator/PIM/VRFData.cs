/*
 * Holds one VRF's address and id along with its VLANs and router ports, keeping those two
 * collections in DataTables rather than lists. The Vlans and RouterPorts properties convert
 * between lists and tables on each get and set: a null table reads as an empty list, and a null
 * list clears the table. The two Add methods append a single item. Once a table exists, they turn
 * the item into a one-row table and copy its columns by name into a new row of the stored table;
 * before that, they go through the property so its setter builds the table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.VRFWizard.DAO;

namespace BELROBEX.NetworkConfigurator.PIM
{
    [Serializable]
    public class VRFData 
    {
        private DataTable vlansTable;
        private DataTable portsTable;

        /// <summary>
        /// Defaults to 1, since neither constructor assigns it.
        /// </summary>
        public int VRFId { get; set; } = 1;

        public VRFData(Address vrfAddress)
        {
            VRFAddress = vrfAddress;
        }

        public VRFData()
        {
        }

        public Address VRFAddress { get; set; }

        public List<VRFVirtualLan> Vlans
        {
            get
            {
                // With no table yet, as on a fresh instance or after assigning null, an empty list
                // is returned instead of null.
                if (vlansTable != null)
                {
                    return vlansTable.ToList<VRFVirtualLan>();
                }
                else
                {
                    return new List<VRFVirtualLan>();
                }
            }
            set
            {
                if (value != null)
                {
                    vlansTable = value.ToDataTable(typeof(VRFVirtualLan).Name);
                }
                else
                {
                    vlansTable = null;
                }
            }
        }

        public void AddRouterPortToList(VRFPort vrfPort)
        {
            if (portsTable != null)
            {
                // The port goes through the same ToDataTable conversion the setter uses, so its
                // one row should carry the columns portsTable was built with; the copy below
                // relies on every column of this row also existing in portsTable.
                List<VRFPort> ports = new List<VRFPort> { vrfPort };
                DataTable dt = ports.ToDataTable(typeof(VRFPort).Name);

                DataRow dr = dt.Rows[0];

                DataRow drNewRow = portsTable.NewRow();
                foreach (DataColumn dc in dt.Columns)
                {
                    drNewRow[dc.ColumnName] = dr[dc.ColumnName];
                }
                drNewRow.EndEdit();
                portsTable.Rows.Add(drNewRow);
            }
            else
            {
                // No table yet: read the empty list, add the port and assign it back so the setter
                // creates portsTable holding just this port.
                List<VRFPort> ports = RouterPorts;
                ports.Add(vrfPort);
                RouterPorts = ports;
            }
        }

        public void AddVlanToList(VRFVirtualLan vrfVirtualLan)
        {
            if (vlansTable != null)
            {
                // Same one-row copy as for ports, here into vlansTable; without a table the else
                // branch lets the Vlans setter create it.
                List<VRFVirtualLan> vlans = new List<VRFVirtualLan> { vrfVirtualLan };
                DataTable dt = vlans.ToDataTable(typeof(VRFVirtualLan).Name);

                DataRow dr = dt.Rows[0];

                DataRow drNewRow = vlansTable.NewRow();
                foreach (DataColumn dc in dt.Columns)
                {
                    drNewRow[dc.ColumnName] = dr[dc.ColumnName];
                }
                drNewRow.EndEdit();
                vlansTable.Rows.Add(drNewRow);
            }
            else
            {
                List<VRFVirtualLan> vlans = Vlans;
                vlans.Add(vrfVirtualLan);
                Vlans = vlans;
            }
        }

        public List<VRFPort> RouterPorts
        {
            get
            {
                if (portsTable != null)
                {
                    return portsTable.ToList<VRFPort>();
                }
                else
                {
                    return new List<VRFPort>();
                }
            }
            set
            {
                if (value != null)
                {
                    portsTable = value.ToDataTable(typeof(VRFPort).Name);
                }
                else
                {
                    portsTable = null;
                }
            }
        }
    }
}
