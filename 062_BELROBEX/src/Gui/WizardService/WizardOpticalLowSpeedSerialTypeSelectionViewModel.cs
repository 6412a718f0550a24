/*
 * Wizard type selection page for optical low-speed serial services. In modify mode, Next jumps two
 * pages, matching the port parameters page's Back jump; disposal does nothing extra.
 */
namespace BELROBEX.Gui.WizardService
{
    using GuiRD;
    using WizardService;

    public class WizardOpticalLowSpeedSerialTypeSelectionViewModel : WizardTypeSelectionViewModel
    {
        public WizardOpticalLowSpeedSerialTypeSelectionViewModel(GuiWizard gWiz) : base(gWiz)
        {
        }

        protected override void OnDispose()
        {
        }

        public override int GetNextPageDiff()
        {
            bool modifyAction = this.ItsGuiWizard.ModifyAction;
            if (modifyAction)
            {
                return 2;
            }

            return base.GetNextPageDiff();
        }
    }
}
