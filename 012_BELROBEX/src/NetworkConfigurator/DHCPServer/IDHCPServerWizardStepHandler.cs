using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.DHCPServer;
using BELROBEX.NetworkConfigurator.Protocol;


namespace BELROBEX.NetworkConfigurator.DHCPServer
{
	/// <summary>
	/// Interface for DHCP Server Wizard steps.
	/// </summary>
	public interface IDHCPServerWizardStepHandler
	{
		/// <summary>
		/// Link to the protocol (for e.g. when step is the last of a list and we want to traverse the changed callback through all the steps).
		/// </summary>
		IDHCPServer Protocol { get; }

		/// <summary>
		/// Execute the handler.
		/// </summary>
		void HandleThisStep(IDHCPServerDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result);
	}
}
