using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// Interface for the Serial Ethernet service.
    /// </summary>
    public interface IServiceSerialEthernet : IService, IPortIdAwareService
    {
        /// <summary>
        /// Returns a SerialEthernetServiceTermination from the item.
        /// </summary>
        SerialEthernetServiceTermination GetServiceTermination(INCPortServiceSerialEthernet serEthPort);

        /// <summary>
        /// SelectedModePerPort contains information about the selected ports and if they are Masters or Slaves
        /// </summary>
        Dictionary<INCPort, bool> SelectedModePerPort { get; }

        /// <summary>
        /// Port roles are keyed by port here, while the wizard data keys them by address.
        /// </summary>
        bool Polling { get; set; }

        // Advanced Mode properties
        SerialEthernet.AdvancedModeProperty.SerialMode AdvancedMode { get; set; }
        /// <summary>
        /// The advanced mode values are ints; their ranges are not checked on this interface.
        /// </summary>
        int AdvancedModeLineTerminationCharacter { get; set; }
        int AdvancedModeNumberOfBytes { get; set; }
        int AdvancedModeTimerTimeout { get; set; }

        /// <summary>
        /// The serial line settings the wizard copies into a new service.
        /// </summary>
        int Baudrate { get; set; }
        int DataBits { get; set; }
        SerialEthernetDefines.SerialParitySetting Parity { get; set; }
        int StopBits { get; set; }
    }
}
