using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.MRP
{
    /// <summary>
    /// Common interface for unified Scenarios.
    /// RGERP element should implement this interface to use all the common methods.
    /// </summary>
    public interface IRGERPLoadableElementNC : ILoadableElementNC
    {
        /// <summary>
        /// Get load scenarios for the implementing element
        /// </summary>
        /// <param name="rgerp">RGERP Protocol that should be used</param>
        /// <returns>Loading scenario</returns>
        Scenario GetLoadNCElementScenarios(RGERP rgerp);

        /// <summary>
        /// Get modification scenarios for the implementing element
        /// </summary>
        /// <param name="rgerp">RGERP Protocol with new properties</param>
        /// <param name="changedProperties">The modified properties</param>
        /// <param name="measuredModel">DB with old properties</param>
        /// <returns>Modification scenario</returns>
        Scenario GetModifyNCElementScenarios(RGERP rgerp, System.Collections.Generic.ICollection<string> changedProperties, IMeasuredModel measuredModel);

        /// <summary>
        /// Get PDE modification scenarios for the implementing element
        /// </summary>
        /// <param name="helper">Helper that should be used</param>
        /// <returns>Unloading scenario</returns>
        Scenario GetPDEModificationScenarios(RGERPLoadHelper helper);

        /// <summary>
        /// Get unload scenarios for the implementing element
        /// </summary>
        /// <param name="helper">Unload helper that should be used</param>
        /// <returns>Unloading scenario</returns>
        Scenario GetUnloadNCElementScenarios(RGERPUnloadHelper helper);
    }
}
