/*
 * QoS parameter page for TDM services: it uses TDM service info, steps back one page, and reports
 * graph setup errors instead of letting them propagate.
 */
using System;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.WizardService;

namespace BELROBEX.Gui.WizardService
{
    public class WizardTdmQosParamsPageViewModel : WizardQosParamsPageViewModel
    {
        public WizardTdmQosParamsPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            this.ItsServiceInfo = new GuiTdmServiceInfo();
        }

        public override int GetPrevPageDiff()
        {
            // Going back moves exactly one page.
            return 1;
        }

        protected override void Graph_InitGraphModelDone(object sender, EventArgs e)
        {
            // An exception during graph model setup is shown in a message box and logged, and the
            // page stays open.
            try
            {
                base.Graph_InitGraphModelDone(sender, e);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.GUI);
            }
        }
    }
}
