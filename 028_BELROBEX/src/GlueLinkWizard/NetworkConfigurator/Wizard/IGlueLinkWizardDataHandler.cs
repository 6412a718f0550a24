/*
 * Defines the glue-link wizard's steps and the state its step handlers share. The wizard picks a
 * handler from WizardStep, and handlers read and fill lists such as GlueLinkList, AvailableLinks
 * and AvailableModifyLspLabelNodes for later steps to use.
 */
namespace BELROBEX.GlueLinkWizard.NetworkConfigurator.Wizard
{
    using System.Collections.Generic;

    using BELROBEX.Common;
    using BELROBEX.NetworkConfigurator.Interface;

    public enum GlueLinkWizardStep
    {
        RetrieveAllAvailableLinks,
        RetrieveSecondAvailableLinks,
        RetrieveAvaiableModifyLspLabelNodes,
        RetrieveLspLabels,
        ApplyGlueLinkWizardConfig
    }

    public interface IGlueLinkWizardDataHandler : IWizardDataHandler
    {
        GlueLinkWizardStep WizardStep { get; set; }

        List<LinkAddress> GlueLinkList { get; set; }

        Address ModifyLspLabelNodeAddress { get; set; }

        List<LinkAddress> AvailableLinks { get; set; }

        List<Address> AvailableModifyLspLabelNodes { get; set; }

        List<LspLabel> LspLabels { get; set; }

        /// <summary>
        /// Read-only; the modify-LSP-label step builds AvailableModifyLspLabelNodes by removing the
        /// common node from this list.
        /// </summary>
        List<Address> InvolvedNodes { get; }

        List<Address> InvolvedPorts { get; }

        Address CommonNodeAddress { get; }

        Address UnchangedNodeAddress { get; }

        LinkAddress NewLinkAddress { get; }

        bool ApplySuccess { get; set; }
    }
}
