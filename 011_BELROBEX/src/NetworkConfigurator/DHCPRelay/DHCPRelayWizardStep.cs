/*
 * Numbers the DHCP relay wizard's steps; ValidateDHCPRelayHandler relies on their numeric order.
 */
namespace BELROBEX.NetworkConfigurator.DHCPRelay
{
    public enum DHCPRelayWizardStep
    {
        InitializeDHCPRelay = 0,
        InitializeVirtualRouter = 1,
        ValidateName = 2,
        CreateModifyDHCPRelay = 3,
        RetrieveDHCPRelay = 4,
    }
}
