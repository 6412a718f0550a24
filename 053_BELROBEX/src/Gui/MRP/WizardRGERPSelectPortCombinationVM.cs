/*
 * Port-combination page of the RGERP wizard, which plugs RGERP handling into the shared
 * ring-protection page.
 */
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.MRP
{
    public class WizardRGERPSelectPortCombinationVM : WizardRingProtectionSelectPortCombinationVM
    {

        public WizardRGERPSelectPortCombinationVM (GuiWizard gWiz)
            : base(gWiz)
        {
        }

        /// <summary>
        /// Clears the loaded flag of the RGERP VLAN/service page, found by type name. This lets
        /// that page's LoadPage get past its IsPageContentLoaded check and reload the ring id.
        /// </summary>
        protected override void ReloadOtherPages()
        {
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardRGERPSelectVLANServiceVM).Name), false);
        }

        /// <summary>
        /// Returns a new RGERPDataHandler over the current wizard data on every call.
        /// </summary>
        protected override IRingProtectionDataHandler CreateDataHandler ()
        {
            return new RGERPDataHandler (ItsGuiWizard.WizardData);
        }
    }
}
