/*
 * Defines the GUI-side measurement type for LSP pings; it adds nothing to GuiMeasurement and only
 * passes the address, name and summary to the base constructor.
 */
using BELROBEX.GUIModel;
using BELROBEX.NetworkMonitor;
using BELROBEX.GuiRD;
using BELROBEX.Common;
using System.Media;
using System.Windows;
using BELROBEX.Common.Util;

namespace BELROBEX.LspPingAndTrace
{
    public class LspPingGuiMeasurement : GuiMeasurement
    {
        public LspPingGuiMeasurement(Address measurementAddress, string name, MeasurementSummary summary)
            : base(measurementAddress, name, summary)
        {
        }
    }
}
