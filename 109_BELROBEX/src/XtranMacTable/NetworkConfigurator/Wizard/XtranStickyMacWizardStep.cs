namespace BELROBEX.XtranMacTable.NetworkConfigurator.Wizard
{
    /// <summary>
    /// Members take implicit values 0 to 2 in declaration order.
    /// </summary>
    public enum XtranStickyMacWizardStep
    {
        /// <summary>
        /// Load Sticky Mac Config from net model
        /// </summary>
        RetrieveStickyMacConfig,

        /// <summary>
        /// Update Net Model with modifications to sticky mac config
        /// </summary>
        ApplyStickyMacConfig,

        /// <summary>
        /// Gets the option sticky mac enabled on nodes
        /// </summary>
        GetStickyMacStateForService
    }
}
