using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.DHCPRelay
{
    /// <summary>
    /// Passed to IDHCPRelayEnabledElement when it generates load and unload scenarios.
    /// </summary>
    public interface IDHCPRelayLoadHelper
    {
        Address LoadableElementAddress { get; }
        IDHCPRelay Protocol { get; set; }
        void DoUnloadPreparations();

        IDHCPRelay MeasuredProtocol { get; set; }

        /// <summary>
        /// The loadable element.
        /// </summary>
        IDHCPRelayEnabledElement LoadableElement { get; }

        /// <summary>
        /// The protocol dependent elements to load.
        /// </summary>
        ICollection<IProtocolDependentElement> PdesToLoad { get; set; }

        /// <summary>
        /// The list of protocol dependent elements to unload.
        /// </summary>
        ICollection<IProtocolDependentElement> PdesToUnload { get; set; }

        ICollection<PDEModificationInfo> PdesToModify { get; set; }

        /// <summary>
        /// The helper exposes servers to add and to remove as separate lists, and callers only read
        /// them.
        /// </summary>
        List<DHCPRelayServer> DHCPServersToAdd { get; }
        List<DHCPRelayServer> DHCPServersToRemove { get; }
        /// <summary>
        /// Nullable, so it can also carry no value for the option.
        /// </summary>
        bool? RelayInformationOption { get; }

        int VRFId { get; }
        void DoPreparations();
    }
}
