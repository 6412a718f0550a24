/*
 * Wraps another BaseControl as ItsContent, set in the constructor, together with a maximum width
 * whose setter raises no change notification.
 */
using DevExpress.Xpf.LayoutControl;

namespace BELROBEX.EvveLia
{
    public class CommonContentControlVM : BELROBEX.GuiRD.BaseControl
    {
        public CommonContentControlVM(BELROBEX.GuiRD.BaseControl content)
        {
            this.ItsContent = content;
        }

        public BELROBEX.GuiRD.BaseControl ItsContent
        {
            get;
            set;
        }

        private double controlMaxWidth;
        public double ControlMaxWidth
        {
            get
            {
                return controlMaxWidth;
            }

            set
            {
                this.controlMaxWidth = value;
            }
        }
    }
}
