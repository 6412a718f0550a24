/*
 * Shared base for the OSPF wizard pages. GetWizardDataHandler wraps the given wizard data in a new
 * OSPFDataHandler on every call.
 */
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardOSPF
{
    public abstract class WizardOspfPageViewModel : WizardBasePageViewModel
    {
        public WizardOspfPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
        }

        protected IOSPFDataHandler GetWizardDataHandler(WCFWizardData wizData)
        {
            return new OSPFDataHandler(wizData);
        }
    }
}
