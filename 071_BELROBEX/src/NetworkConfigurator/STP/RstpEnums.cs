using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.STP
{
    /// <summary>
    /// MSTP protocol wizard steps.
    /// </summary>
    public enum RstpWizardStep
    {
        /// <summary>
        /// Gets the available virtual lans (external LANs).
        /// </summary>
        getAvailableVirtualLans,

        /// <summary>
        /// Fills the wizard with default data for the default instance.
        /// </summary>
        provideDefaultValues,

        /// <summary>
        /// Enables the configuration of an mstp protocol by the user.
        /// </summary>
        enableConfiguration,

        /// <summary>
        /// Retrieves the configuration dynamically from the NetworkElement
        /// </summary>
        retrieveCurrentConfiguration,

        /// <summary>
        /// Changes the configuration of an existing mstp protocol.
        /// </summary>
        changeConfiguration,

        /// <summary>
        /// Gets the Available Instance IDs, Mst Instance maximum and flags if there is any.
        /// </summary>
        getAvailableInstanceIDs
    }
    /// <summary>
    /// Values are fixed at 0 to 2. MSTPPort stores the link type as an int with -1 meaning unset,
    /// so no member may use -1.
    /// </summary>
    public enum MStpLinkType
    {
        /// <summary>
        /// Port will assume link type auto.
        /// </summary>
        Auto = 0,

        /// <summary>
        /// Port is point-to-point link.
        /// </summary>
        PointToPoint = 1,

        /// <summary>
        /// Port is shared link.
        /// </summary>
        Shared = 2
    }
}
