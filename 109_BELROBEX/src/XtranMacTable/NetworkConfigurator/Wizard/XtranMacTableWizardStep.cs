namespace BELROBEX.XtranMacTable.NetworkConfigurator.Wizard
{
    /// <summary>
    /// Members take implicit values 0 to 4 in declaration order, so reordering them changes the
    /// value of each step.
    /// </summary>
    public enum XtranMacTableWizardStep
    {
        /// <summary>
        /// Step to retrieve the communication status for all nodes of the service and
        /// the Mac TabeEntries from one node to determine Min/MaxValue of the trackbar
        /// </summary>
        RetrieveMacTableLimitsForAllNodes,

        /// <summary>
        /// Step to retrieve the communication status and the Mac TableEntries from the actual node
        /// </summary>
        RetrieveMacTableLimits,

        /// <summary>
        /// Getting Default values from the csm, which can differ from csm to csm
        /// </summary>
        GetDefaultLimitValues,

        /// <summary>
        /// Sends the set method of the csm to the Node
        /// </summary>
        ApplyMacTableLimits,

        /// <summary>
        /// Show Measured MAC Address Results
        /// </summary>
        RetrieveCurrentMacTable
    }
}
