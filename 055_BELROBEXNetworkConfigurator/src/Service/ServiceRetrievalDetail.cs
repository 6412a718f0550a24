/*
 * Selects how much of a service GetWizardData returns; All is the default.
 */
namespace BELROBEX.NetworkConfigurator.Service
{
    public enum ServiceRetrievalDetail
    {
        All,
        NetworkMonitorProperties,
        NoQos
    }
}
