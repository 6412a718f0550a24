namespace BELROBEX.NetworkConfigurator.VRRP
{
    using BELROBEX.Common;
    using BELROBEX.NetworkConfigurator.Interface;
    using BELROBEX.NetworkConfigurator.Wizard;
    using System.Linq;

    /// <summary>
    /// Check if the VRRP name has a valid format
    /// </summary>
    public class CheckVRRPNameHandler : VRRPWizardStepHandler
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CheckVRRPNameHandler"/> class.
        /// </summary>
        /// <param name="nc">Network Configurator</param>
        public CheckVRRPNameHandler(INetworkConfigurator nc)
            : base(nc)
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
            // An empty name passes this step; the requirement for a name is reported later by the
            // setup check.
            if (string.IsNullOrEmpty(wizardDataHandler.Name))
            {
                return;
            }

            // Names longer than 31 characters are rejected, but the uniqueness check still runs,
            // so both errors can be reported together.
            if (wizardDataHandler.Name.Length > 31)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpNameIllegal, wizardDataHandler.Name));
            }

            foreach (IVRRP p in this.NetworkConfigurator.ProtocolList.OfType<IVRRP>())
            {
                // The protocol being created or edited is left out so keeping its own name does
                // not count as a clash. The comparison is ordinal and case sensitive.
                if (!p.Address.Equals(wizardDataHandler.CreatedProtocol) && p.Name == wizardDataHandler.Name)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpAlreadyExists, p.Address));
                }
            }
        }
    }
}
