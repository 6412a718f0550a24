namespace BELROBEX.NetworkConfigurator.VRFWizard
{
    using System.Linq;
    using BELROBEX.Common;
    using BELROBEX.NetworkConfigurator.Interface;
    using BELROBEX.NetworkConfigurator.Protocol;
    using BELROBEX.NetworkConfigurator.VRF;

    /// <summary>
    /// Class to check if the VRF name is already used.
    /// </summary>
    internal class CheckRouterName : VrfInstanceStepHandler
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CheckRouterName"/> class.
        /// </summary>
        /// <param name="nc">Network configurator.</param>
        public CheckRouterName(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        ///  Check if the wizardDataHandler.InstanceName is already in use or if its length is more than 31 characters.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="cookie">Use the cookie for events.</param>
        /// <param name="result">The Method Result</param>
        public override void HandleThisStep(IVrfDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // FRS does not specify the length of the name. It is defined by Dimension.
            // The NE are limited to 32 bytes but they need a /00 too, since this is the
            // internal tmnx way to store an ASCII value. Also the first character needs
            // to be an alphabetic character. This is checked in the GUI via RegEx
            if (string.IsNullOrEmpty(wizardDataHandler.InstanceName) || wizardDataHandler.InstanceName.Length > 31)
            {
                // An empty name and a name over 31 characters share one error code; the check does
                // not return, so the duplicate-name loop below still runs and both errors can be
                // reported together.
                result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalVRFName, wizardDataHandler.InstanceName));
            }

            // Only virtual routers are compared, so a protocol of another kind may carry the same
            // name without an error.
            foreach (var protocol in NetworkConfigurator.ProtocolList.OfType<IVirtualRouter>())
            {
                // The instance being edited is skipped by address, so saving an unchanged name
                // while modifying does not report the instance as conflicting with itself.
                if (!protocol.Address.Equals(wizardDataHandler.CreatedVRFInstance) && protocol.Name == wizardDataHandler.InstanceName)
                {
                    // One error is added per clashing instance, each carrying that instance's
                    // address.
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.vrfAlreadyExists, protocol.Address));
                }
            }
        }
    }
}
