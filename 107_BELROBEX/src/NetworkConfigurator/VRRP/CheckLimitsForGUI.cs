namespace BELROBEX.NetworkConfigurator.VRRP
{
    using BELROBEX.Common;
    using BELROBEX.NetworkConfigurator.Interface;
    using BELROBEX.NetworkConfigurator.VRF;
    using BELROBEX.NetworkConfigurator.Wizard;
    using System.Linq;

    /// <summary>
    /// Checks limits for vrrp wizards
    /// </summary>
    public class CheckLimitsForGUI : WizardStepHandler<IVRRPDataHandler, IVRRP>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CheckLimitsForGUI"/> class.
        /// </summary>
        /// <param name="nc">Network Configurator</param>
        public CheckLimitsForGUI(INetworkConfigurator nc) : base(nc)
        {
        }

        /// <summary>
        /// Implement this method to define which processing has to be done in this network configurator step handler.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The "global" result of the Method.</param>
        public override void HandleThisStep(IVRRPDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Marks every virtual router whose VRRP instance count would reach its owner's limit,
            // so the wizard can offer it as unusable before the user commits.
            foreach (VirtualRouter vrfInstance in this.NetworkConfigurator.ProtocolList.OfType<VirtualRouter>())
            {
                IVRRPEnabledElement loadOwner = vrfInstance.LoadOwner as IVRRPEnabledElement;
                int number = 0;
                // The protocol being edited is left out so its own groups are not counted twice
                // alongside the selected interfaces below.
                foreach (var enabledProtocol in vrfInstance.GetEnabledProtocols<IVRRP>().Where(p => !p.Address.Equals(wizardDataHandler.CreatedProtocol)))
                {
                    // Each distinct group id on this router counts as one instance; several
                    // details with the same group id count once.
                    number += enabledProtocol.VRRPDetails.Where(d => d.ProtocolAddress.Equals(vrfInstance.Address)).Select(d => d.GroupId).Distinct().Count();
                }

                // Every selected interface on this router counts as a new instance, whether or not
                // its group id repeats.
                number += wizardDataHandler.SelectedInterfaces.Count(i => i.ProtocolAddress.Equals(vrfInstance.Address));
                // The check uses >=, so a router already at the limit cannot be picked. For
                // example, with a limit of 4 and 3 existing groups plus 1 selected interface, the
                // router is marked unusable.
                if (loadOwner != null && number >= loadOwner.MaxNumberVRRPInstancesPerVRF)
                {
                    // VRFs must contain an entry for every virtual router in the protocol list, or
                    // First throws.
                    wizardDataHandler.VRFs.First(v => v.VRFAddress.Equals(vrfInstance.Address)).CanBeUsedInVRRP = false;
                    wizardDataHandler.VRFs.First(v => v.VRFAddress.Equals(vrfInstance.Address)).VRFUnuseableReason.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpMaxNumberVRRPGroupsPerL3VRFReached, loadOwner.MaxNumberVRRPInstancesPerVRF, vrfInstance.Address));
                }
            }
        }
    }
}
