using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;
using BELROBEX.NetworkConfigurator.VoiceService;

using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard
{
    /// <summary>
    /// All wizard steps in the order in which they will be executed.
    /// </summary>
    public enum VoiceProtocolAppWizardStep
    {
        RetrieveVoiceProtocolApp,
        GetAvailableVoiceServices,
        RetrieveVoiceServicePropertiesForService,
        RetrieveFxsPortPropertiesForService,
        VerifyFxsPortPropertiesForService,
        ApplyVoiceProtocolApp,
    }

    /// <summary>
    /// Interface for VoiceProtocolAppWizardDataHandler.
    /// </summary>
    public interface IVoiceProtocolAppWizardDataHandler : IProtocolWizardDataHandler
    {
        /// <summary>
        /// The next wizard step to execute.
        /// </summary>
        VoiceProtocolAppWizardStep WizardStep { get; set; }

        /// <summary>
        /// All available Voice Service addresses.
        /// </summary>
        List<Address> AvailableVoiceServiceAddresses { get; }

        /// <summary>
        /// The currently selected Voice Service address.
        /// </summary>
        Address SelectedServiceAddress { get; set; }

        /// <summary>
        /// The currently selected Voice Service mode.
        /// </summary>
        Mode SelectedServiceMode { get; set; }

        /// <summary>
        /// The currently set Voice Service properties.
        /// </summary>
        VoiceServiceProperties ServiceProperties { get; set; }

        /// <summary>
        /// The currently set Fxs Port properties.
        /// </summary>
        Dictionary<Address, FxsPortProperties> FxsPortPropertiesDictionary { get; }
    }
}
