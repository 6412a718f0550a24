/*
 * Delay measurement GUI model that passes address, name and summary unchanged to GuiMeasurement
 * and adds nothing.
 */
using BELROBEX.Common;
using BELROBEX.NetworkMonitor;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;

namespace BELROBEX.LmDm
{
    public class DmGuiMeasurement : GUIModel.GuiMeasurement
    {
        public DmGuiMeasurement(Address measurementAddress, string name, MeasurementSummary summary) : base(measurementAddress, name, summary) { }
    }
}
