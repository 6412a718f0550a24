/*
 * VLAN/service page of the MRP wizard. It supplies the MRP tooltip text, plus an MRPDataHandler
 * over the wizard's current data, to the shared ring-protection page.
 */
using DevExpress.Xpf.Editors;
using GalaSoft.MvvmLight.Command;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.MRP
{
    public class WizardMRPSelectVLANServiceVM : WizardRingProtectionSelectVLANServiceVM
    {
        public override string RingProtectionServiceRequirementsTooltip
        {
            get { return GuiTranslation.Translate("MRPServiceRequirementToolTip", ModuleType.Wizard);}
        }

        public WizardMRPSelectVLANServiceVM(GuiWizard gWiz)
            : base(gWiz)
        {
        }

        /// <summary>
        /// Builds a fresh handler on each call, so it always wraps the wizard data current at that
        /// moment.
        /// </summary>
        protected override IRingProtectionDataHandler CreateDataHandler ()
        {
            return new MRPDataHandler (ItsGuiWizard.WizardData);
        }
    }
}
