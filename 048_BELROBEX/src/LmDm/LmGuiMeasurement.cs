/*
 * Loss measurement GUI model that passes its arguments straight to GuiMeasurement.
 */
using BELROBEX.Common;
using BELROBEX.NetworkMonitor;

namespace BELROBEX.LmDm
{
    public class LmGuiMeasurement : GUIModel.GuiMeasurement
    {
        public LmGuiMeasurement(Address measurementAddress, string name, MeasurementSummary summary) : base(measurementAddress, name, summary) { }
    }
}
