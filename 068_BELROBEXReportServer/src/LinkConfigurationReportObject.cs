/*
 * Describes links for a configuration report as a tree: each link lists its tunnels, and each
 * tunnel lists its services with forward and reverse CIR and CBS figures. Bandwidth and CIR values
 * are long integers whose units are set by the code that fills them. The link's total CIR fields
 * are plain properties, and nothing here keeps them equal to the sum over its services.
 */
using System.Collections.Generic;

namespace BELROBEX.ReportServer
{
    public class LinkConfigurationReportLinkObject
    {
        public LinkConfigurationReportLinkObject()
        {
            Tunnels = new List<LinkConfigurationReportTunnelObject>();
            // Only the link level fetches database details; tunnels and services carry none.
            TXCareInfo = new TXCareBasicDataObject();
        }

        public string LinkName { get; set; }

        public string LinkTermination1 { get; set; }

        public string LinkTermination2 { get; set; }

        public long LinkBandwidth { get; set; }

        public long MinTotalLinkBandwidth { get; set; }

        public long DcnBandwidth { get; set; }

        public long TotalForwardCIR { get; set; }

        public long TotalReverseCIR { get; set; }

        public string LinkType { get; set; }

        public string Status { get; set; }

        public List<LinkConfigurationReportTunnelObject> Tunnels { get; set; }

        public TXCareBasicDataObject TXCareInfo { get; set; }
    }

    public class LinkConfigurationReportTunnelObject
    {
        public LinkConfigurationReportTunnelObject()
        {
            Services = new List<LinkConfigurationReportServiceObject>();
        }

        public string TunnelAddress { get; set; }

        public List<LinkConfigurationReportServiceObject> Services { get; set; }
    }

    public class LinkConfigurationReportServiceObject
    {
        public string ServiceAddress { get; set; }

        public string ServicePriority { get; set; }

        public long ForwardCIR { get; set; }

        public long ForwardCBS { get; set; }

        public long ReverseCIR { get; set; }

        public long ReverseCBS { get; set; }
    }
}
