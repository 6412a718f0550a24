/*
 * Placeholder element monitor whose MonitorBaseControl is a label view model with empty text,
 * created once in the constructor and returned on every read.
 */
namespace BELROBEX.GuiRD
{
    using BELROBEX.Common;

    using yWorks.Graph;
    using yWorks.Utils;
    using yWorks.View;

    public class NotImplemented : IElementMonitor
    {
        private BaseControl monitorBaseControl;

        public BaseControl MonitorBaseControl => this.monitorBaseControl;

        public NotImplemented()
        {
            this.monitorBaseControl = new LabelControlViewModel("");
        }
    }
}
