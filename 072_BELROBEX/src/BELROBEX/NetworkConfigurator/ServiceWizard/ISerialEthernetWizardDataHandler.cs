using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{ 

    /// <summary>
    /// Interface for the Serial Ethernet Port Service wizard data handler
    /// </summary>
    public interface ISerialEthernetWizardDataHandler : IServiceWizardDataHandler, ISerialEthernetServiceData
    {
        /// <summary>
        /// Specific wizard step. If not defined default 
        /// service wizard step determination process will be continued.
        /// </summary>
        ServiceSerialEthernetWizardStep? SpecificWizardStep { get; set; }

        /// <summary>
        /// Built from the stored port list on each read; it throws if an address appears twice.
        /// </summary>
        Dictionary<Address, bool> SelectedModePerPort { get; }
        /// <summary>
        /// Changes only ports already selected; other addresses are ignored.
        /// </summary>
        void SetSelectedMode(Address portAddress, bool master);

        SerialEthernetDefines.SerialAsyncInterface SerialAsyncInterface { get; set; }
        SerialEthernetDefines.DceDteModes DceDte { get; set; }
        int StopBits { get; set; }
        bool Polling { get; set; }

        /// <summary>
        /// The line termination character is an int, matching the stored property.
        /// </summary>
        int AdvancedModeLineTerminationCharacter { get; set; }
    }
}
