namespace BELROBEX.NetworkConfigurator.Wizard
{
    using System.Collections.Generic;

    using Common;

    using BELROBEX.NetworkConfigurator.PIM;

    /// <summary>
    /// Steps the wizard can be asked to perform, selected through WizardStep. The members after the
    /// first take the implicit values 1, 2 and 3 in declaration order. Inserting or reordering a
    /// member therefore changes the number of every member after it, which matters wherever a step
    /// is passed or stored as its integer value.
    /// </summary>
    public enum PIMWizardStep
    {
        /// <summary>
        /// Zero is the default of any PIMWizardStep field, so a WizardStep that was never set reads
        /// as InitializePIM.
        /// </summary>
        InitializePIM = 0,

        ValidateName,

        CreatePIM,

        /// <summary>
        /// Implicitly 3. New steps appended after it leave the existing numbers unchanged.
        /// </summary>
        RetrievePIM
    }

    /// <summary>
    /// Interface for the WizardDataHandler for PIM
    /// </summary>
    public interface IPIMDataHandler : IWizardDataHandler
    {
        /// <summary>
        /// Gets or sets a value indicating whether port assignment is allowed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if port assignment is enabled; otherwise, <c>false</c>.
        /// </value>
        bool AllowPorts { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is in instance modify mode or is creating a new instance.
        /// </summary>
        /// <value>
        ///   <c>true</c> if modify mode is enabled; otherwise, <c>false</c>.
        /// </value>
        bool ModifyMode { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the component number.
        /// </summary>
        /// <value>
        /// The component number.
        /// </value>
        int ComponentNumber { get; set; }

        /// <summary>
        /// Sets the new component number
        /// </summary>
        /// <param name="number">New component number to be set</param>
        /// <param name="result"><see cref="MethodResult"/> of change</param>
        void SetComponentNumber(int number, out MethodResult result);

        /// <summary>
        /// Gets or sets the available component numbers.
        /// </summary>
        /// <value>
        /// The available component numbers.
        /// </value>
        List<int> AvailableComponentNumbers { get; set; }

        /// <summary>
        /// Gets or sets the used component numbers.
        /// </summary>
        /// <value>
        /// The used component numbers.
        /// </value>
        List<int> UsedComponentNumbers { get; set; }

        /// <summary>
        /// Gets or sets the time in seconds an entry in the available RP-candidate listing is considered active. An RP-candidate that requests to be a candidate RP for a particular group will have its request accepted until its announcement interval timer exceeds the advertised RP hold time. If, however, he is dropped from the list of RP-candidates by the Bootstrap Control Center before the hold time expires, he will be dropped from the listing immediately.
        /// </summary>
        /// <value>
        /// The hold time in seconds.
        /// </value>
        int HoldTime { get; set; }

        /// <summary>
        /// Gets or sets the selected load owners.
        /// </summary>
        /// <value>
        /// The selected load owners.
        /// </value>
        List<Address> SelectedLoadOwners { get; set; }
        /// <summary>
        /// Gets or sets the available VRFs.
        /// </summary>
        /// <value>
        /// The available VRFs.
        /// </value>
        List<VRFData> AvailableVrfs { get; set; }

        /// <summary>
        /// Gets or sets the selected VRFs.
        /// </summary>
        /// <value>
        /// The selected VRFs.
        /// </value>
        List<Address> SelectedVrfs { get; set; }

        /// <summary>
        /// Adds a VRF to the selected VRFs list.
        /// </summary>
        /// <param name="vrfAddress">The VRF address to be added.</param>
        /// <param name="addAllInterfaces">if set to <c>true</c> add all interfaces of this VRF.</param>
        /// <param name="result">The result.</param>
        void AddVrf(Address vrfAddress, bool addAllInterfaces, ref MethodResult result);

        /// <summary>
        /// Removes a VRF from the selected VRFs list.
        /// </summary>
        /// <param name="vrfAddress">The VRF.</param>
        /// <param name="result">The result.</param>
        void RemoveVrf(Address vrfAddress, ref MethodResult result);

        /// <summary>
        /// Gets or sets the selected interfaces keyed by VRF and interface address.
        /// </summary>
        /// <value>
        /// The selected interfaces.
        /// </value>
        Dictionary<ProtocolAndInterfaceAddressKey, PIMInterface> SelectedInterfaces { get; set; }

        /// <summary>
        /// Adds an address interface pair to the selected interface list.
        /// </summary>
        /// <param name="vrfAddress">The VRF.</param>
        /// <param name="interfaceAddress">The interface.</param>
        /// <param name="result">The method's result.</param>
        void AddInterface(Address vrfAddress, Address interfaceAddress, ref MethodResult result);

        /// <summary>
        /// Sets the message interval of the passed interface
        /// </summary>
        /// <param name="vrfAddress">The <see cref="Address"/> of the VRF.</param>
        /// <param name="interfaceAddress">The <see cref="Address"/> of the interface.</param>
        /// <param name="value">The value of the message interval.</param>
        /// <param name="result">An empty result object to store the status of this function call.</param>
        void SetInterfaceMessageInterval(Address vrfAddress, Address interfaceAddress, int value, ref MethodResult result);

        /// <summary>
        /// Sets the query interval of the passed interface
        /// </summary>
        /// <param name="vrfAddress">The <see cref="Address"/> of the VRF.</param>
        /// <param name="interfaceAddress">The <see cref="Address"/> of the interface.</param>
        /// <param name="value">The value of the query interval.</param>
        /// <param name="result">An empty result object to store the status of this function call.</param>
        void SetInterfaceQueryInterval(Address vrfAddress, Address interfaceAddress, int value, ref MethodResult result);

        /// <summary>
        /// Sets the DR priority of the passed interface
        /// </summary>
        /// <param name="vrfAddress">The <see cref="Address"/> of the VRF.</param>
        /// <param name="interfaceAddress">The <see cref="Address"/> of the interface.</param>
        /// <param name="value">The value of the DR priority.</param>
        /// <param name="result">An empty result object to store the status of this function call.</param>
        void SetInterfaceDrPriority(Address vrfAddress, Address interfaceAddress, int value, ref MethodResult result);

        /// <summary>
        /// Sets the hold time of the passed interface
        /// </summary>
        /// <param name="vrfAddress">The <see cref="Address"/> of the VRF.</param>
        /// <param name="interfaceAddress">The <see cref="Address"/> of the interface.</param>
        /// <param name="value">The value of the hold time.</param>
        /// <param name="result">An empty result object to store the status of this function call.</param>
        void SetInterfaceHoldTime(Address vrfAddress, Address interfaceAddress, int value, ref MethodResult result);

        /// <summary>
        /// Removes an address interface pair from the selected interface list.
        /// </summary>
        /// <param name="vrfAddress">The VRF.</param>
        /// <param name="interfaceAddress">The interface.</param>
        /// <param name="result">The method's result.</param>
        void RemoveInterface(Address vrfAddress, Address interfaceAddress, ref MethodResult result);

        /// <summary>
        /// Gets or sets the selected RV-Points arranged by VRF and interface
        /// </summary>
        /// <value>
        /// The selected RV-Points.
        /// </value>
        Dictionary<ProtocolAndInterfaceAddressKey, PIMRvPoint> SelectedRvPoints { get; set; }

        /// <summary>
        /// Sets the <see cref="PIMInterface"/> as possible RP candidate.
        /// </summary>
        /// <param name="vrfAddress">The <see cref="Address"/> of the VRF.</param>
        /// <param name="interfaceAddress">The <see cref="Address"/> of the interface.</param>
        /// <param name="state">if set to <c>true</c> the interface will be a candidate.</param>
        /// <param name="priority">The priority if this RP candidate to be elected as RP.</param>
        /// <param name="result">An empty result object to store the status of this function call.</param>
        void SetInterfaceAsRvPointCandidate(Address vrfAddress, Address interfaceAddress, bool state, int priority, ref MethodResult result);

        /// <summary>
        /// Sets the <see cref="PIMInterface"/> as possible bootstrap candidate.
        /// </summary>
        /// <param name="vrfAddress">The <see cref="Address"/> of the VRF.</param>
        /// <param name="interfaceAddress">The <see cref="Address"/> of the interface.</param>
        /// <param name="state">if set to <c>true</c> the interface will be a candidate.</param>
        /// <param name="priority">The priority if this bootstrap candidate to be elected as active bootstrap.</param>
        /// <param name="result">An empty result object to store the status of this function call.</param>
        void SetInterfaceAsBootstrapCandidate(Address vrfAddress, Address interfaceAddress, bool state, int priority, ref MethodResult result);

        /// <summary>
        /// Attaches the multicast group to the selected rv-point. This is prefix that is used to announce multicast routers
        /// </summary>
        /// <param name="vrfAddress">The <see cref="Address"/> of the VRF.</param>
        /// <param name="interfaceAddress">The <see cref="Address"/> of the interface.</param>
        /// <param name="value">The string value.</param>
        /// <param name="result">An empty result object to store the status of this function call.</param>
        void AddRvPointRange(Address vrfAddress, Address interfaceAddress, string value, ref MethodResult result);

        /// <summary>
        /// Removes a multicast group from the selected rv-point. This prefix will not be used to announce multicast routers
        /// </summary>
        /// <param name="vrfAddress">The <see cref="Address"/> of the VRF.</param>
        /// <param name="interfaceAddress">The <see cref="Address"/> of the interface.</param>
        /// <param name="value">The string value.</param>
        /// <param name="result">An empty result object to store the status of this function call.</param>
        void RemoveRvPointRange(Address vrfAddress, Address interfaceAddress, string value, ref MethodResult result);

        /// <summary>
        /// Gets or sets the selected bootstraps arranged by VRF and interface
        /// </summary>
        /// <value>
        /// The selected bootstraps.
        /// </value>
        Dictionary<ProtocolAndInterfaceAddressKey, PIMBootstrap> SelectedBootstraps { get; set; }

        /// <summary>
        /// Clears the multicast groups from the selected rv-point. This prefix will not be used to announce multicast routers
        /// </summary>
        /// <param name="vrfAddress">The <see cref="Address"/> of the VRF.</param>
        /// <param name="interfaceAddress">The <see cref="Address"/> of the interface.</param>
        /// <param name="result">An empty result object to store the status of this function call.</param>
        void RemoveAllRvPointRanges(Address vrfAddress, Address interfaceAddress, ref MethodResult result);

        /// <summary>
        /// Gets or sets the wizard step.
        /// </summary>
        /// <value>
        /// The wizard step.
        /// </value>
        PIMWizardStep WizardStep { get; set; }

        /// <summary>
        /// Gets or sets the created protocol.
        /// </summary>
        /// <value>
        /// The created protocol.
        /// </value>
        Address CreatedProtocol { get; set; }

        /// <summary>
        /// Gets or sets the load owner.
        /// </summary>
        /// <value>
        /// The load owner.
        /// </value>
        Address LoadOwner { get; set; }

        /// <summary>
        /// Calculated amount of free interfaces for each VRF
        /// </summary>
        Dictionary<Address, int> NumberOfSelectableInterfacesPerVRF { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance has valid interface selection.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has valid interface selection; otherwise, <c>false</c>.
        /// </value>
        bool HasValidInterfaceSelection { get; }

        /// <summary>
        /// Checks the validity of the request.
        /// </summary>
        /// <param name="result">Object to receive results</param>
        /// <returns><c>true</c> if valid</returns>
        bool IsValid(ref MethodResult result);

        /// <summary>
        /// Calculated amount of multi cast ranges for each VRF
        /// </summary>
        Dictionary<Address, int> AmountOfMCRangesPerVRF { get; set; }
    }
}
