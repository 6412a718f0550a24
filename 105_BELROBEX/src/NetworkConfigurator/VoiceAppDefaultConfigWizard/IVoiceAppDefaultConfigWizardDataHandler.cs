using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.VoiceService;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.VoiceAppDefaultConfigWizard
{
    /// <summary>
    /// All wizard steps in the order in which they will be executed.
    /// </summary>
    public enum VoiceAppDefaultConfigWizardStep
    {
        SetVoiceAppDefaultConfigProperty,
        SetAllVoiceAppDefaultConfigProperty,
        GetVoiceAppDefaultConfigProperty,
        GetAllAvailableProperties,
        RetrieveVoiceAppDefaultConfig
    }

    /// <summary>
    /// Interface for the Voice Application Default Configuration Data Wrapper,
    /// </summary>
    public interface IVoiceAppDefaultConfigWizardDataHandler : IWizardDataHandler
    {
        /// <summary>
        /// The wizard step of the Voice Default Account Configuration.
        /// </summary>
        VoiceAppDefaultConfigWizardStep WizardStep { get; set; }

        /// <summary>
        /// The properties for the Voice Default Account Configuration.
        /// </summary>
        Dictionary<Address, List<ExpertPropertyValue>> CardPropertiesDictionary { get; }

        /// <summary>
        /// All available FXS cards on the node.
        /// </summary>
        List<Address> AvailableCards { get; }

        /// <summary>
        /// Retrieves the full list of properties to let the user select from.
        /// </summary>
        List<ExpertPropertyValue> GetCommonProperties();
    }
}
