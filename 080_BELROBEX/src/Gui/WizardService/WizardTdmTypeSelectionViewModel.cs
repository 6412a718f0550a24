using System.Collections.Generic;
using DevExpress.Xpf.Core;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.Common;
using IdCollection = System.Collections.Generic.HashSet<int>;


namespace BELROBEX.Gui.WizardService
{
    public class WizardTdmTypeSelectionViewModel : WizardTypeSelectionViewModel
    {
        public WizardTdmTypeSelectionViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
        }

        protected override void OnDispose()
        {
        }

        public override int GetNextPageDiff()
        {
            // In modify mode the next page is skipped, because the pseudo wire parameters page
            // loads differently here.
            if (ItsGuiWizard.ModifyAction)
            {
                return 2;//slight different than SHDSL in Load of WizardPseudoWireParamsPage, so skipping to second page based on what it expects
            }
            else
            { 
                return base.GetNextPageDiff(); 
            }
        }
    }
}
