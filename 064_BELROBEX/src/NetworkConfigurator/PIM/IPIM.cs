namespace BELROBEX.NetworkConfigurator.PIM
{
    using System.Collections.Generic;

    using Protocol;

    using Common;

    /// <summary>
    /// Interface for PIM instance
    /// </summary>
    public interface IPIM : INCProtocol, ConfigurationDatabaseAccess.ISerializable, ICanBeMeasuredModel
    {
        /// <summary>
        /// Gets or sets id, used to link PIM instance to PIM.
        /// </summary>
        /// <value>
        /// The interface id.
        /// </value>
        int ComponentNumber { get; set; }

        /// <summary>
        /// Gets or sets the time in seconds an entry in the available RP-candidate listing is considered active. An RP-candidate that requests to be a candidate RP for a particular group will have its request accepted until its announcement interval timer exceeds the advertised RP hold time. If, however, he is dropped from the list of RP-candidates by the Bootstrap Control Center before the hold time expires, he will be dropped from the listing immediately.
        /// </summary>
        /// <value>
        /// The hold time in seconds.
        /// </value>
        int HoldTime { get; set; }

        /// <summary>
        /// Gets the VRFs this PIM instance is created on
        /// </summary>
        List<Address> SelectedVrfs { get; }

        /// <summary>
        /// Gets the interface this PIM instance is created on
        /// </summary>
        Dictionary<ProtocolAndInterfaceAddressKey, PIMInterface> SelectedInterfaces { get; }

        /// <summary>
        /// Gets RV-POints if this PIM instance is a rendezvous point
        /// </summary>
        Dictionary<ProtocolAndInterfaceAddressKey, PIMRvPoint> SelectedRvPoints { get; }

        /// <summary>
        /// Gets the Bootstrap settings if this interface is selected as a possible bootstrap candidate
        /// </summary>
        Dictionary<ProtocolAndInterfaceAddressKey, PIMBootstrap> SelectedBootstraps { get; }

        /// <summary>
        /// Loads the selected interfaces, RV-Points and bootstraps into this PIM instance.
        /// </summary>
        /// <param name="selectedInterfaces">The selected interfaces.</param>
        /// <param name="selectedRvPoints">The selected RV-Points.</param>
        /// <param name="selectedBootstraps">The selected bootstraps.</param>
        void LoadSelectedInterfaces(
            Dictionary<ProtocolAndInterfaceAddressKey, PIMInterface> selectedInterfaces
            , Dictionary<ProtocolAndInterfaceAddressKey, PIMRvPoint> selectedRvPoints
            , Dictionary<ProtocolAndInterfaceAddressKey, PIMBootstrap> selectedBootstraps);
    }
}
