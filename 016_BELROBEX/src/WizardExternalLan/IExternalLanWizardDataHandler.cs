/*
 * Adds the external LAN values a wizard step reads and writes to the port and general wizard
 * handling: name, connection type, trunking mode, step and created LAN address.
 */
using System;
using BELROBEX.Common;
using static BELROBEX.NetworkConfigurator.Layer2.ExternalLan;

namespace BELROBEX.WizardExternalLan
{
    public interface IExternalLanWizardDataHandler : IPortDependentWizardDataHandler, IWizardDataHandler
    {
        String ExternalLanName { get; set; }
        NCDefinitions.ConnectionTypes ExternallanType { get; set; }
        TrunkingMode AcceptableFrameTypes { get; set; }
        ExternalLanWizardDataHandler.ExternalLanWizardStep ExternalLanWizardStepSelection { get; set; }
        Address CreatedExternalLan  { get; set; }
    }
}
