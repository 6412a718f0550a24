/*
 * Defines the IGMP wizard steps and the data handler that carries values between them. Step
 * handlers read the selected VLAN, VRFs, name and IGMP settings from it. They write back
 * CreatedProtocol so that later steps can find the protocol, and they fill the lists of available
 * VLANs and VRFs.
 */
using BELROBEX.Common;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    public enum IgmpWizardStep
    {
        InitializeIgmp,
        CreateIgmp,
        RetreiveIgmp,
        RetrieveAvailableVrfs
    };

    public interface IIgmpDataHandler : IWizardDataHandler
    {
        #region Public Properties

        /// <summary>
        /// CreateIgmpHandler checks this to choose between creating a new protocol and updating the
        /// one at CreatedProtocol.
        /// </summary>
        bool ModifyMode { get; set; }

        string Name { get; set; }

        IgmpWizardStep WizardStep { get; set; }

        Address CreatedProtocol { get; set; }

        Address SelectedVLAN { get; set; }

        bool IsValid(ref MethodResult result);

        #endregion Public Properties

        List<Address> AvailableVlans { get; }
        List<Address> AvailableVRFs { get; }

        List<Address> SelectedVRFs { get; }

        void AddSelectedVRF(Address vrfAddress);

        void RemoveSelectedVRF(Address vrfAddress);

        bool ImmediateLeave { get; set; }
        int LastMemberQueryInterval { get; set; }
        int QueryInterval { get; set; }
        int QueryMaxResponseTime { get; set; }
        int Robustness { get; set; }
        int Version { get; set; }

        #region Public Methods and Operators

        void LoadAvailableVLANs(List<Address> vlans);
        void LoadAvailableVRFs(List<Address> availableVrfs);
        void LoadSelectedVRFs(List<Address> selectedVrfAddresses);
        #endregion Public Methods and Operators
    }
}
