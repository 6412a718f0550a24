/*
 * TDM pseudowire label selection page that adds no behaviour of its own; label filling is done by
 * the base page.
 */
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardService
{
    public class WizardTdmPseudoWireLabelSelectionViewModel : WizardPseudoWireLabelSelectionViewModel
    {
        public WizardTdmPseudoWireLabelSelectionViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
        }

        protected override void FillLabels()
        {
            base.FillLabels();
        }
    }
}
