/*
 * Contract requiring a monitor to expose a GuiRD base control.
 */
namespace BELROBEX.GuiRD {
    public interface IElementMonitor
    {
        BELROBEX.GuiRD.BaseControl MonitorBaseControl { get; }
    }
}
