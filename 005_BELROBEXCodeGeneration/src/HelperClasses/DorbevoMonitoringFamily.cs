/*
 * Two monitoring families, compared to detect when a device's family changes.
 */
namespace BELROBEX.CodeGeneration.HelperClasses
{
    /// <summary>
    /// This enum will be used to compare the Dorbevo Monitoring Family on change
    /// </summary>
    public enum DorbevoMonitoringFamily
    {
        Classic,HiOS,
    }
}
