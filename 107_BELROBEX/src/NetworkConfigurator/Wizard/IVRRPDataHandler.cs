using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.VRRP;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    /// <summary>
    /// Describes the steps for the VRRP wizard
    /// </summary>
    public enum VRRPWizardStep
    {
        /// <summary>
        /// Loads the routers, their interfaces and the free ids.
        /// </summary>
        InitializeVRRPStep,
        /// <summary>
        /// Only refreshes the free ids, for example after the selection changes.
        /// </summary>
        GetAvailableVRRPIds,
        GetVRRPDetailsList,
        CreateModifyVRRP,
        RetrieveVRRP,
        RetrieveVRRPWithTableIndexes,
        CheckVRRPName,
        CheckValidSetUp,
        CheckLimitsForGUI
    }

    /// <summary>
    /// Shared state that holds the wizard's data between steps and handlers.
    /// </summary>
    public interface IVRRPDataHandler : IWizardDataHandler
    {
        /// <summary>
        /// Maps each VLAN, port and connection address to its router IPs, including the IPs of
        /// router ports on connected VLANs.
        /// </summary>
        Dictionary<Address, InterfaceIpAdressList> InterfacesIpAddresses { get; set; }

        void RemoveGroup(int groupId);

        int AddGroupOfInterfacesToSelection(List<SelectedInterface> selectedInterfaces);

        string GetVRFIpForInterface(SelectedInterface selectedInterface);

        /// <summary>
        /// Gets or sets the list of available VRRP Ids
        /// </summary>
        List<int> AvailableVRRPIds { get; set; }

        /// <summary>
        /// Gets or sets the name of the group
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the wizard step
        /// </summary>
        VRRPWizardStep WizardStep { get; set; }

        /// <summary>
        /// Gets or sets the address of the protocol being created (or maybe modified)
        /// </summary>
        Address CreatedProtocol { get; set; }

        /// <summary>
        /// Gets the selected VRRP id
        /// </summary>
        int VRRPId { get; set; }

        /// <summary>
        /// Gets or sets the list of selected interfaces
        /// </summary>
        List<SelectedInterface> SelectedInterfaces { get; set; }

        /// <summary>
        /// Gets or sets the list of available VRFs and their interfaces
        /// </summary>
        List<VRFData> VRFs { get; set; }

        /// <summary>
        /// Set the VRRP id and the 
        /// </summary>
        /// <param name="id">The VRRP id</param>
        /// <param name="result">The method result</param>
        void SetVRRPId(int id, ref MethodResult result);

        /// <summary>
        /// Adds an interface or VRF to the selected interfaces for VRRP
        /// </summary>
        /// <param name="address">The address of the interface or VRF</param>
        void AddInterfaceToSelection(Address address, Address protocolAddress, int groupId);

        /// <summary>
        /// Remove an interface from the selection
        /// </summary>
        /// <param name="address">The interface or VRF adddress</param>
        void RemoveInterfaceFromSelection(Address address, Address nodeAddress);

        /// <summary>
        /// Gets or sets the list of VRRP Details
        /// </summary>
        List<VRRPDetail> VRRPDetails { get; set; }

        /// <summary>
        /// Sets the value of one VRRP Detail
        /// </summary>
        /// <param name="address">The interface or vrf address</param>
        /// <param name="value">The value</param>
        /// <param name="result">The result</param>
        void SetIPv4Address(Address address, Address nodeAddress, string value, ref MethodResult result);

        /// <summary>
        /// Sets the value of one VRRP Detail
        /// </summary>
        /// <param name="address">The interface or vrf address</param>
        /// <param name="value">The value</param>
        /// <param name="result">The result</param>
        void SetPriority(Address address, Address nodeAddress, int value, ref MethodResult result);

        /// <summary>
        /// Test function to set the interval
        /// </summary>
        /// <param name="address">The interface or vrf address</param>
        /// <param name="value">The value</param>
        /// <param name="result">The result</param>
        void SetInterval(Address address, Address nodeAddress, int value, ref MethodResult result);

        /// <summary>
        /// Sets the value of one VRRP Detail
        /// </summary>
        /// <param name="address">The interface or vrf address</param>
        /// <param name="value">The value</param>
        /// <param name="result">The result</param>
        void SetPreempt(Address address, Address nodeAddress, bool value, ref MethodResult result);

        /// <summary>
        /// Test function to set the text authentication
        /// </summary>
        /// <param name="address">The interface or vrf address</param>
        /// <param name="value">The value</param>
        /// <param name="result">The result</param>
        void SetTextAuthentication(Address address, Address nodeAddress, string value, ref MethodResult result);

        /// <summary>
        /// Gets or sets the list of nodes involved before changes
        /// </summary>
        List<Address> NodesBeforeChanges { get; set; }

        /// <summary>
        /// Gets or sets the indexes for the VRRP table for every card
        /// </summary>
        Dictionary<Address, Dictionary<string, int>> TableIndexes { get; set; }
    }
}
