/*
 * GUI-side measurement for the LSP trace; it adds nothing to GuiMeasurement and only forwards the
 * address, name and summary to its constructor.
 */
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.ElementManager.MELREMEX;
using MELREMEX = BELROBEX.ElementManager.MELREMEX;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;

namespace BELROBEX.LspPingAndTrace
{
    public class LspTraceGuiMeasurement : GuiMeasurement
    {
        public LspTraceGuiMeasurement(Address measurementAddress, string name, MeasurementSummary summary)
            : base(measurementAddress, name, summary)
        {
        }
    }
}
