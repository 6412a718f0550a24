namespace BELROBEX.NetworkConfigurator.DHCPRelay
{
    #region Using_Statements

    using Protocol;
    using System.Collections.Generic;
    using System.Linq;

    #endregion

    /// <summary>
    /// Helper class for loading and unloading of <see cref="DHCPRelay"/> Protocols in <see cref="DHCPRelay"/> objects.
    /// </summary>
    public class DHCPRelayLoadHelper : IDHCPRelayLoadHelper
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DHCPRelayLoadHelper"/> class.
        /// </summary>
        public DHCPRelayLoadHelper()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DHCPRelayLoadHelper"/> class and sets the <see cref="IDHCPRelayLoadHelper.LoadableElement"/>
        /// </summary>
        /// <param name="element"><see cref="IDHCPRelayEnabledElement"/></param>
        /// <param name="vrfId">The VRF id the DHCP relay settings are connected with</param>
        public DHCPRelayLoadHelper(IDHCPRelayEnabledElement element, int vrfId)
        {
            // Only this constructor sets LoadableElement. With the parameterless one,
            // LoadableElementAddress throws until it is assigned.
            LoadableElement = element;
            VRFId = vrfId;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a list of addresses of DHCP severs to add to the network configurator protocol when loading
        /// </summary>
        public List<DHCPRelayServer> DHCPServersToAdd { get; private set; } = new List<DHCPRelayServer>();
        /// <summary>
        /// Gets a list of addresses of DHCP severs to remove to the network configurator protocol when loading
        /// </summary>
        public List<DHCPRelayServer> DHCPServersToRemove { get; private set; } = new List<DHCPRelayServer>();

        /// <summary>
        /// Gets the address of the <see cref="IDHCPRelayLoadHelper.LoadableElement"/>
        /// </summary>
        public Common.Address LoadableElementAddress
        {
            get
            {
                return LoadableElement.Address;
            }
        }
        /// <summary>
        /// Gets or sets the network configurators <see cref="IDHCPRelay"/>
        /// </summary>
        public IDHCPRelay Protocol { get; set; }


        #endregion

        #region Implementation of IDHCPRelayLoadHelper
        /// <summary>
        /// Marks all servers of the measured protocol to be removed.
        /// </summary>
        public void DoUnloadPreparations()
        {
            // Every measured server is marked for removal, and nothing is marked for adding.
            // MeasuredProtocol must be set first.
            DHCPServersToRemove = MeasuredProtocol.DHCPServers;
        }

        /// <summary>
        /// Gets or sets a reference to the current <see cref="IDHCPRelay"/> protocol in <see cref="IDHCPRelayLoadHelper.MeasuredProtocol"/>
        /// </summary>
        public IDHCPRelay MeasuredProtocol { get; set; }

        /// <summary>
        /// Gets the element that will have its OSI3 protocol measured by this load helper
        /// </summary>
        public IDHCPRelayEnabledElement LoadableElement { get; private set; }

        /// <summary>
        /// Gets or sets the PDEs to be created
        /// </summary>
        public ICollection<IProtocolDependentElement> PdesToLoad { get; set; }

        /// <summary>
        /// Gets or sets the PDEs to be removed
        /// </summary>
        public ICollection<IProtocolDependentElement> PdesToUnload { get; set; }

        /// <summary>
        /// Gets or sets the PDEs to be updated (where an old PDE is replaced by a new one).
        /// </summary>
        public ICollection<PDEModificationInfo> PdesToModify { get; set; }

        /// <summary>
        /// Gets if the Relay Information Option is on or off
        /// </summary>
        public bool? RelayInformationOption { get; private set; }
        /// <summary>
        /// Gets the VRF id the dhcp relay settings are connected with
        /// </summary>
        public int VRFId { get; private set; }
        /// <summary>
        /// Protocol must be set before this runs. MeasuredProtocol may be null, which means nothing
        /// exists on the device yet.
        /// </summary>
        public void DoPreparations()
        {
            if (MeasuredProtocol != null)
            {
                // This is a set difference by server equality, with duplicates dropped. For
                // example, wanted {A, B} and measured {B, C} give add {A} and remove {C}.
                DHCPServersToAdd = Protocol.DHCPServers.Except(MeasuredProtocol.DHCPServers).ToList();
                DHCPServersToRemove = MeasuredProtocol.DHCPServers.Except(Protocol.DHCPServers).ToList();
                // RelayInformationOption is set only when it differs, so null afterwards means
                // "leave unchanged".
                if (Protocol.RelayInformationOption != MeasuredProtocol.RelayInformationOption)
                {
                    RelayInformationOption = Protocol.RelayInformationOption;
                }
            }
            else
            {
                // With nothing measured, every wanted server is added and the option is always
                // set.
                DHCPServersToAdd = Protocol.DHCPServers;
                RelayInformationOption = Protocol.RelayInformationOption;
            }
        }
        #endregion
    }
}
