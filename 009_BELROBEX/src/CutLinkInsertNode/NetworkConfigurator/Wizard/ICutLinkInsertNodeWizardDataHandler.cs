/*
 * Declares the state a cut-link/insert-node wizard carries between steps: the current step, the
 * chosen link, node, port mappings and LSP labels, the candidate address lists that step handlers
 * fill, and whether applying succeeded.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard
{
    public interface ICutLinkInsertNodeWizardDataHandler : IWizardDataHandler
    {
        /// <summary>
        /// CutLinkInsertNodeWizard.FindHandler reads this value to choose which step handler runs.
        /// </summary>
        CutLinkInsertNodeWizardStep WizardStep { get; set; }

        Address CutLinkAddress { get; set; }
        Address InsertNodeAddress { get; set; }
        List<PortMapping> PortTerminationList { get; set; }
        Address ModifyLspLabelNodeAddress { get; set; }
        List<LspLabel> LspLabels { get; set; }

        /// <summary>
        /// Candidate lists are written by step handlers. For example,
        /// RetrieveAvailablePortsWizardStep sets AvailableCutLinkPorts, AvailableConnectionPorts
        /// and InvolvedNodes.
        /// </summary>
        List<Address> AvailableLinks { get; set; }
        List<Address> AvailableNodes { get; set; }
        List<Address> AvailableCutLinkPorts { get; set; }
        List<Address> AvailableConnectionPorts { get; set; }
        List<Address> AvailableModifyLspLabelNodes { get; set; }
        List<Address> InvolvedNodes { get; set; }
        List<Address> InvolvedPorts { get; }

        bool ApplySuccess { get; set; }

        LinkAddress GetLinkAddress(PortMapping mapping, IWanLink link);
    }
}
