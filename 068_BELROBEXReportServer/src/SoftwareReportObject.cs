/*
 * Lists software versions by node: each node object holds IFM entries in Children. Each IFM entry
 * records active and backup versions, upgrade status, and hardware, bootloader, power-file and PLD
 * editions as strings. IFM entries do no work when created, while each node fetches database
 * details through TXCareInfo when built.
 */
using System.Collections.Generic;

namespace BELROBEX.ReportServer
{
    public class SoftwareReportIFMObject
    {
        public string IFMType { get; set; }

        public string IFMName { get; set; }

        public string IFMAddress { get; set; }

        public string ActiveVersion { get; set; }

        public string UpgradeStatus { get; set; }

        public string BackupVersion { get; set; }

        public string HardwareEdition { get; set; }

        public string BootloaderEdition { get; set; }

        public string PowerFileVersion { get; set; }

        public string PLDVersion { get; set; }
    }

    public class SoftwareReportNodeObject
    {
        /// <summary>
        /// Both are set here, so a new node has an empty IFM list and has already made its
        /// database-information request.
        /// </summary>
        public SoftwareReportNodeObject()
        {
            Children = new List<SoftwareReportIFMObject>();
            TXCareInfo = new TXCareBasicDataObject();
        }

        public string ChassisType { get; set; }

        public string ChassisName { get; set; }

        public int NodeID { get; set; }

        public string ChassisAddress { get; set; }

        public List<SoftwareReportIFMObject> Children { get; set; }

        public TXCareBasicDataObject TXCareInfo { get; set; }
    }
}
