namespace BELROBEX.NetworkConfigurator.Wizard
{
    using Common;
    using Interface;
    using MSTP;

    /// <summary>
    /// Gets the current regions info.
    /// </summary>
    internal class GetRegionInfo : MstpXtranWizardStep
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetRegionInfo"/> class.
        /// </summary>
        /// <param name="owner">The owning NC.</param>
        public GetRegionInfo(INetworkConfigurator owner) : base(owner)
        {
        }

        /// <summary>
        /// Handle this step using given data handler, cookie and method result.
        /// </summary>
        /// <param name="wizardDataHandler">The data handler.</param>
        /// <param name="cookie">A cookie.</param>
        /// <param name="result">The method result.</param>
        public override void HandleThisStep(MstpDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // A missing region name adds an error but does not return, so the lookup below still
            // runs with a null or empty name.
            if (string.IsNullOrEmpty(wizardDataHandler.RegionName))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpRegionNotProvided));
            }

            // The region's IST instance is the source of the services, interface modules and L2CP
            // ports the wizard starts from.
            BELROBEX.NetworkConfigurator.MSTP.MSTP istInstance = BELROBEX.NetworkConfigurator.MSTP.MSTP.GetIstInstance(NetworkConfigurator, wizardDataHandler.RegionName);
            wizardDataHandler.SelectedServices = istInstance.ProtocolServices.ToAddressList();
            wizardDataHandler.SelectedInterfaceModules = istInstance.InterfaceModules.ToAddressList();
            wizardDataHandler.SelectedL2CPPorts = istInstance.L2CpPorts.ToAddressList();
        }
    }
}
