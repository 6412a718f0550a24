/*
 * A select-LSP wizard page typed for LSP trace configuration data. It adds nothing beyond the
 * generic base page and its constructor.
 */
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;

namespace BELROBEX.Gui.LspPingAndTraceAssurance
{
    public class LspTraceWizardSelectLSPPageVM : WizardSelectLSPPageVM<LspTraceMeasurementConfigData>
    {
        public LspTraceWizardSelectLSPPageVM(IGuiAssurance assurance) : base(assurance)
        {
        }
    }
}
