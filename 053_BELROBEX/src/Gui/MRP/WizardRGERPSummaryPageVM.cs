/*
 * Summary page of the RGERP wizard. It supplies an RGERPDataHandler over the current wizard data
 * to the shared ring-protection summary page, which lists affected nodes and cards and runs the
 * create or modify step.
 */
using System.Windows;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;
using DevExpress.Xpf.Core;
using BELROBEX.EvveLia.ViewModel;


namespace BELROBEX.Gui.MRP
{
    public class WizardRGERPSummaryPageVM : WizardRingProtectionSummaryPageVM
    {
        public WizardRGERPSummaryPageVM (GuiWizard gWiz)
            : base(gWiz)
        {
            IsSummaryPage = true;
        }

        protected override IRingProtectionDataHandler CreateDataHandler ()
        {
            return new RGERPDataHandler (ItsGuiWizard.WizardData);
        }
    }
}
