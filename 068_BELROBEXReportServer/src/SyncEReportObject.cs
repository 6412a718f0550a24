/*
 * Gathers a SyncE report: one object holds a single enable flag and EEC mode, the database
 * details, and a list of per-node detail rows. Each detail row names its node and stores
 * selection, priority, quality-level, switch and timing values as strings.
 */
using System.Collections.Generic;

namespace BELROBEX.ReportServer
{
    public class SyncEReportObject
    {
        public SyncEReportObject()
        {
            // Only the top object fetches database details, so a report makes one request no
            // matter how many detail rows it holds.
            SyncEDetail = new List<SyncEReportDetailObject>();
            TXCareInfo = new TXCareBasicDataObject();
        }

        public bool SynceEnabled { get; set; }

        public string SyncEEecMode { get; set; }

        public TXCareBasicDataObject TXCareInfo { get; set; }

        public List<SyncEReportDetailObject> SyncEDetail { get; set; }
    }

    public class SyncEReportDetailObject
    {
        public int NodeID { get; set; }

        public string NodeName { get; set; }

        public string SelectPort { get; set; }

        public string ClockID { get; set; }

        public string ClockPriority { get; set; }

        public string ProvisionedQL { get; set; }

        public string Lockout { get; set; }

        public string SwitchRequest { get; set; }

        public string ClearWTR { get; set; }

        public string ActiveSource { get; set; }

        public string SwitchStatus { get; set; }

        public string ActiveTimingMode { get; set; }

        public string TimingStatus { get; set; }

        public string TimingQL { get; set; }
    }
}
