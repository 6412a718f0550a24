using DevExpress.XtraReports.UI;

namespace BELROBEX.ReportServer.ReportServerDevExReport
{
    // The report layouts made in the DevExpress report designer (bands, labels, tables bound to the
    // fields of the report objects) are not in the sources: each report here has no layout of its
    // own, and XtraReport exports the rows of its data source as they are.

    /// <summary>
    /// The EventReport layout.
    /// </summary>
    public class EventReport : XtraReport
    {
    }

    /// <summary>
    /// The FiberOpticsReport layout.
    /// </summary>
    public class FiberOpticsReport : XtraReport
    {
    }

    /// <summary>
    /// The HardwareInventoryReport layout.
    /// </summary>
    public class HardwareInventoryReport : XtraReport
    {
    }

    /// <summary>
    /// The LinkConfigurationReport layout.
    /// </summary>
    public class LinkConfigurationReport : XtraReport
    {
    }

    /// <summary>
    /// The PortOccupancyReport layout.
    /// </summary>
    public class PortOccupancyReport : XtraReport
    {
    }

    /// <summary>
    /// The ServiceConfigurationReportEthernet layout.
    /// </summary>
    public class ServiceConfigurationReportEthernet : XtraReport
    {
    }

    /// <summary>
    /// The ServiceConfigurationReportCircuitEmulation layout.
    /// </summary>
    public class ServiceConfigurationReportCircuitEmulation : XtraReport
    {
    }

    /// <summary>
    /// The SoftwareReport layout.
    /// </summary>
    public class SoftwareReport : XtraReport
    {
    }

    /// <summary>
    /// The SyncEReport layout.
    /// </summary>
    public class SyncEReport : XtraReport
    {
    }

    /// <summary>
    /// The TunnelConfigurationReport layout.
    /// </summary>
    public class TunnelConfigurationReport : XtraReport
    {
    }
}
