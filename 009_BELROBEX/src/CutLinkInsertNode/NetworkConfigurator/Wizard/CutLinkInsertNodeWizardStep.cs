/*
 * Lists the wizard's steps; CutLinkInsertNodeWizard.FindHandler switches on these values to pick
 * the handler to run.
 */
namespace BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard
{
    public enum CutLinkInsertNodeWizardStep
    {
        RetrieveAvailableLinks,
        RetrieveAvaiableNodes,
        RetrieveAvailableConnectionPorts,
        RetrieveAvaiableModifyLspLabelNodes,
        RetrieveAvaiableLspLabels,
        CheckLspLabels,
        ApplyCutLinkInsertNodeConfig
    }
}
