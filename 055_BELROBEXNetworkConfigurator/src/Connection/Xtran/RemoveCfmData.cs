namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    /// <summary>
    /// Parameters used to remove CFM from an end node
    /// </summary>
    public class RemoveCfmData
    {
        /// <summary>
        /// CFM group ID.
        /// </summary>
        public int MaintenanceEntityGroupId { get; set; }

        /// <summary>
        /// CFM domain ID.
        /// </summary>
        public int MaintenanceDomainId { get; set; }
    }
}
