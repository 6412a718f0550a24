/*
 * Uses the same node, IFM and port tree as the hardware inventory report, with Children lists
 * linking each level, but this node has no LineStatus or ConnectionStatus. Each node's constructor
 * fills TXCareInfo, which calls the database server; IFM and port objects make no such call.
 */
using System.Collections.Generic;

namespace BELROBEX.ReportServer
{
    public class HardwareInventoryStatusReportIFMObject
    {
        public HardwareInventoryStatusReportIFMObject()
        {
            Children = new List<HardwareInventoryStatusReportPortObject>();
        }

        public string IFMType { get; set; }

        public string IFMName { get; set; }

        public string IFMAddress { get; set; }

        public string Status { get; set; }

        public List<HardwareInventoryStatusReportPortObject> Children { get; set; }
    }

    public class HardwareInventoryStatusReportNodeObject
    {
        public HardwareInventoryStatusReportNodeObject()
        {
            // Both are created here so callers can append IFM entries and read TXCareInfo without
            // null checks.
            Children = new List<HardwareInventoryStatusReportIFMObject>();
            TXCareInfo = new TXCareBasicDataObject();
        }

        public string ChassisType { get; set; }

        public string ChassisName { get; set; }

        public int NodeID { get; set; }

        public string ChassisAddress { get; set; }

        public string Status { get; set; }

        public List<HardwareInventoryStatusReportIFMObject> Children { get; set; }

        public TXCareBasicDataObject TXCareInfo { get; set; }
    }

    /// <summary>
    /// This is the leaf of the tree: it has no Children list, so ports end the hierarchy.
    /// </summary>
    public class HardwareInventoryStatusReportPortObject
    {
        public string PortType { get; set; }

        public string PortName { get; set; }

        public string PortAddress { get; set; }

        public string Status { get; set; }
    }
}
