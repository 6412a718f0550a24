/*
 * A select-LSP wizard page typed for LSP ping configuration data. All of its behaviour comes from
 * the generic base page.
 */
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;

namespace BELROBEX.Gui.LspPingAndTraceAssurance
{
    public class LspPingWizardSelectLSPPageVM : WizardSelectLSPPageVM<LspPingMeasurementConfigData>
    {
        public LspPingWizardSelectLSPPageVM(IGuiAssurance assurance) : base(assurance)
        {
        }
    }
}
