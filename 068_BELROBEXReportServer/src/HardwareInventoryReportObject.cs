/*
 * Models a hardware inventory as a three-level tree: a node object holds IFM objects in Children,
 * and each IFM object holds its ports in its own Children. Only the node level carries NodeID,
 * line and connection status and TXCareInfo. As a result, one database-information request is made
 * per node, and none for each IFM or port.
 */
using System.Collections.Generic;

namespace BELROBEX.ReportServer
{
    public class HardwareInventoryReportIFMObject
    {
        public HardwareInventoryReportIFMObject()
        {
            // The list starts empty rather than null, so ports can be added at once; the public
            // setter can still replace it with null.
            Children = new List<HardwareInventoryReportPortObject>();
        }

        public string IFMType { get; set; }

        public string IFMName { get; set; }

        public string IFMAddress { get; set; }

        public string Status { get; set; }

        public List<HardwareInventoryReportPortObject> Children { get; set; }
    }

    public class HardwareInventoryReportNodeObject
    {
        public HardwareInventoryReportNodeObject()
        {
            Children = new List<HardwareInventoryReportIFMObject>();
            TXCareInfo = new TXCareBasicDataObject();
        }

        public string ChassisType { get; set; }

        public string ChassisName { get; set; }

        public int NodeID { get; set; }

        public string ChassisAddress { get; set; }

        public string Status { get; set; }

        public string LineStatus { get; set; }

        public string ConnectionStatus { get; set; }

        public List<HardwareInventoryReportIFMObject> Children { get; set; }

        public TXCareBasicDataObject TXCareInfo { get; set; }
    }

    public class HardwareInventoryReportPortObject
    {
        public string PortType { get; set; }

        public string PortName { get; set; }

        public string PortAddress { get; set; }

        public string Status { get; set; }
    }
}
