/*
 * Gathers one tunnel's configuration report: name, type and status beside lists of per-link rows,
 * LPS settings, ring protection entries and pseudowires. The constructor creates every list empty
 * and fills TXCareInfo, which queries the database server once per tunnel object. The row types
 * beneath it do no work of their own.
 */
using System.Collections.Generic;

namespace BELROBEX.ReportServer
{
    public class TunnelConfigurationReportObject
    {
        public TunnelConfigurationReportObject()
        {
            TXCareInfo = new TXCareBasicDataObject();
            Tunnel = new List<TunnelConfigurationReportTunnelObject>();
            LPS = new List<TunnelConfigurationReportLPSObject>();
            RingProtection = new List<TunnelConfigurationReportRingProtectionObject>();
            PseudoWires = new List<TunnelConfigurationReportPWObject>();
        }

        public TXCareBasicDataObject TXCareInfo { get; set; }

        public List<TunnelConfigurationReportTunnelObject> Tunnel { get; set; }

        public List<TunnelConfigurationReportLPSObject> LPS { get; set; }

        public List<TunnelConfigurationReportRingProtectionObject> RingProtection { get; set; }

        public List<TunnelConfigurationReportPWObject> PseudoWires { get; set; }

        public string TunnelName { get; set; }

        public string TunnelType { get; set; }

        public string Status { get; set; }
    }

    public class TunnelConfigurationReportTunnelObject
    {
        public string LinkName { get; set; }

        public int ForwardLabel { get; set; }

        public int ReverseLabel { get; set; }

        public string LinkTermDevice1 { get; set; }

        public string LinkTermDevice2 { get; set; }

        /// <summary>
        /// It is nullable, so a link row with no maintenance ID stays null instead of reading 0.
        /// </summary>
        public int? MaintenanceID { get; set; }

        public string Shared { get; set; }
    }

    public class TunnelConfigurationReportLPSObject
    {
        public int WTRTime { get; set; }

        public string Revertive { get; set; }

        /// <summary>
        /// BFDInterval is a double here but an int in the ring protection row, so moving a value
        /// from this field to that one needs an explicit conversion.
        /// </summary>
        public double BFDInterval { get; set; }
    }

    public class TunnelConfigurationReportRingProtectionObject
    {
        public int RingID { get; set; }

        public string DeviceName { get; set; }

        public string DeviceRole { get; set; }

        public string RPLPort { get; set; }

        public int WTRTime { get; set; }

        public string Revertive { get; set; }

        public int BFDInterval { get; set; }

        public int RingPriority { get; set; }
    }

    /// <summary>
    /// It has the same fields as the service report's pseudowire row, but with MaintenanceID in
    /// place of the source and destination indices.
    /// </summary>
    public class TunnelConfigurationReportPWObject
    {
        public int PWID { get; set; }

        public string PWName { get; set; }

        public string TunnelName { get; set; }

        public string SourceDevice { get; set; }

        public string DestinationDevice { get; set; }

        public int ForwardLable { get; set; }

        public int ReverseLable { get; set; }

        public int Priority { get; set; }

        /// <summary>
        /// Unlike the tunnel row's MaintenanceID, this one is not nullable, so an unset value reads
        /// 0.
        /// </summary>
        public int MaintenanceID { get; set; }
    }
}
