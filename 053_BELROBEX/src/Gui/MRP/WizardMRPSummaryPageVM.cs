/*
 * Summary page of the MRP wizard that flags itself as a summary page and gives its ring-protection
 * base an MRPDataHandler over the owning wizard's data.
 */
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.MRP
{
    public class WizardMRPSummaryPageVM : WizardRingProtectionSummaryPageVM
    {
        public WizardMRPSummaryPageVM(GuiWizard gWiz)
            : base(gWiz)
        {
            IsSummaryPage = true;
        }

        protected override IRingProtectionDataHandler CreateDataHandler()
        {
            return new MRPDataHandler(ItsGuiWizard.WizardData);
        }
    }
}
