/*
 * Port-combination page of the MRP wizard, which plugs MRP handling into the shared
 * ring-protection page.
 */
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.MRP
{
    public class WizardMRPSelectPortCombinationVM : WizardRingProtectionSelectPortCombinationVM
    {
        public WizardMRPSelectPortCombinationVM (GuiWizard gWiz)
            : base(gWiz)
        {
        }   

        /// <summary>
        /// Clears the loaded flag of the MRP VLAN/service page, located by its type name, so that
        /// page is treated as not yet loaded.
        /// </summary>
        protected override void ReloadOtherPages()
        {
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardMRPSelectVLANServiceVM).Name), false);
        }

        /// <summary>
        /// Returns a new MRPDataHandler over the wizard's current data on every call.
        /// </summary>
        protected override IRingProtectionDataHandler CreateDataHandler ()
        {
            return new MRPDataHandler (ItsGuiWizard.WizardData);
        }
    }
}
