namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    /// <summary>
    /// Serial Ethernet specific wizard steps
    /// </summary>
    public enum ServiceSerialEthernetWizardStep
    {
        /// <summary>
        /// Set to 100 so it does not overlap the general service step numbers, and the handler can
        /// tell specific steps apart.
        /// </summary>
        CheckPortMasterSlaveMode = 100
    }
}
