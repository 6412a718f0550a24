/*
 * QoS question page of the TDM wizard that reuses the base page unchanged, has nothing extra to
 * release on dispose and always steps back exactly one page.
 */
using DevExpress.Xpf.Core;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.Common;


namespace BELROBEX.Gui.WizardService
{
    public class WizardTdmQosQuestionPageViewModel : WizardQosQuestionPageViewModel
    {

        public WizardTdmQosQuestionPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
        }

        protected override void OnDispose()
        {
        }

        public override int GetPrevPageDiff()
        {
            return 1;
        }
    }
}
