/*
 * Lists operational states numbered 0 to 3: InService, Minor, Major, Critical.
 */
namespace BELROBEX.NetworkConfigurator
{
    public enum OperationalState
    {
        InService = 0,
        Minor,
        Major,
        Critical
    }
}
