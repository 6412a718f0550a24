/*
 * Reports one port's state: its node and identity, status strings, a Specific block of link and
 * frame settings, a StormControl block of rate values, and a list of services using the port. The
 * constructor builds every nested object and the list at once, so code can set Specific.LinkState
 * or StormControl.BurstSize on a fresh object without null checks. Its TXCareInfo step queries the
 * database server for each port object built.
 */
using System.Collections.Generic;

namespace BELROBEX.ReportServer
{
    public class PortOccupancyReportObject
    {
        public PortOccupancyReportObject()
        {
            TXCareInfo = new TXCareBasicDataObject();
            Specific = new PortOccupancyReportSpecificObject();
            StormControl = new PortOccupancyReportStormControlObject();
            // The list is empty, not null, for a port with no services, so code can test Count
            // instead of null.
            Service = new List<PortOccupancyReportServiceObject>();
        }

        public int NodeID { get; set; }

        public string NodeName { get; set; }

        public string PortAddress { get; set; }

        public string PortType { get; set; }

        public string AlarmStatus { get; set; }

        public string CRCErrors { get; set; }

        public string ServiceStatus { get; set; }

        public string IEEE1588Status { get; set; }

        public string PoEStatus { get; set; }

        public string BPDUGuardStatus { get; set; }

        public PortOccupancyReportSpecificObject Specific { get; set; }

        public PortOccupancyReportStormControlObject StormControl { get; set; }

        public TXCareBasicDataObject TXCareInfo { get; set; }

        public List<PortOccupancyReportServiceObject> Service { get; set; }
    }

    public class PortOccupancyReportSpecificObject
    {
        public string LinkState { get; set; }

        public string AdminStatus { get; set; }

        public string OperationalStatus { get; set; }

        public string PortMode { get; set; }

        public string MTU { get; set; }

        public string AllowedFrameType { get; set; }
    }

    public class PortOccupancyReportStormControlObject
    {
        /// <summary>
        /// Every storm control value is held as a string, so any numeric limit arrives already
        /// formatted.
        /// </summary>
        public string DLFStromControl { get; set; }

        public string BCStromControl { get; set; }

        public string MCStromControl { get; set; }

        public string OutputRateLimit { get; set; }

        public string BurstSize { get; set; }
    }

    public class PortOccupancyReportServiceObject
    {
        public string ServiceType { get; set; }

        public string ServiceName { get; set; }

        public string ServiceInfo { get; set; }
    }
}
