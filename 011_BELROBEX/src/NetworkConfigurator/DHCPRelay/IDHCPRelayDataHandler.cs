/*
 * Defines the wizard-side view of DHCP relay data that step handlers read and write. It holds the
 * current step, the relay's name and servers, router choices, and address-keyed reforward policies
 * and interface texts. Adding or removing a server and setting a policy take plain values and
 * report problems through result.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;
using ReforwardPolicy = BELROBEX.NetworkConfigurator.DHCPRelay.DHCPRelay.ReforwardPolicy;

namespace BELROBEX.NetworkConfigurator.DHCPRelay
{
    public interface IDHCPRelayDataHandler : IWizardDataHandler
    {
        List<DHCPRelayServer> DHCPServers { get; set; }
        void RemoveDHCPServer(string ipV4, ref MethodResult result);
        void AddDHCPServer(string ipV4, ref MethodResult result);
        string Name { get; set; }
        bool RelayInformationOption { get; set; }
        bool IsValid(ref MethodResult result);
        Address CreatedProtocol { get; set; }
        DHCPRelayWizardStep WizardStep { get; set; }
        Address SelectedRouter { get; set; }
        List<Address> AvailableRouters { get; set; }
        Dictionary<Address, ReforwardPolicy> ReforwardPolicy { get; set; }
        Dictionary<Address, string> VRFInterfaces { get; set; }
        void SetReforwardPolicy(Address vlanAddress, ReforwardPolicy policy, ref MethodResult result);
    }
}
