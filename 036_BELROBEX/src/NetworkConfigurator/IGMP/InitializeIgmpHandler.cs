/*
 * Handles the first IGMP wizard step by offering the VLANs on which a new IGMP protocol can be
 * created. A VLAN qualifies when it is a VRF-enabled service with an interface in some default VRF
 * and no existing IGMP protocol runs on it. The resulting address list is passed to the data
 * handler.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.NetworkConfigurator.VRFWizard;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.IGMP
{
    /// <summary>
    /// Separate contract for this step; the class below derives from WizardStepHandler directly,
    /// not from IgmpWizardStepHandler.
    /// </summary>
    public interface IInitializeIgmpHandler
    {
        void HandleThisStep(IIgmpDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result);
    }

    public class InitializeIgmpHandler
        : WizardStepHandler<IIgmpDataHandler, IIGMP>, IInitializeIgmpHandler
    {
        #region Public Constructors

        public InitializeIgmpHandler(INetworkConfigurator nc) : base(nc)
        {
        }

        #endregion Public Constructors

        #region Public Methods and Operators

        public override void HandleThisStep(IIgmpDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            LoadAvailableVLANs(wizardDataHandler, ref result);
        }

        #endregion Public Methods and Operators
      
        #region Private Methods

        private void LoadAvailableVLANs(IIgmpDataHandler wizardDataHandler, ref MethodResult result)
        {
            List<Address> vlans = new List<Address>();
            foreach (IVrfEnabledInterface vlan in NetworkConfigurator.ServiceList.OfType<IVrfEnabledInterface>())
            {
                // The IGMP check compares services by reference, so a VLAN used by any IGMP
                // protocol is left out even if it has a default-VRF interface.
                if (vlan.HasInterfaceInSomeDefaultVRF() && !NetworkConfigurator.ProtocolList.OfType<IGMP>()
                    .Where(p => p.Service == vlan).Any())
                {
                    // AddIfNotInList keeps each address at most once in the offered list.
                    vlans.AddIfNotInList(vlan.Address);
                }
            }
            wizardDataHandler.LoadAvailableVLANs(vlans);
        }

        #endregion Private Methods
    }
}
