using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;

namespace BELROBEX.NetworkConfigurator.Mirroring
{
	public enum PortFamily
	{
		csm,
		l3,
		l2
	};
	public interface IMirroringPort : IFrontPort, ICanBeMeasuredModel
	{
		/// <summary>
		/// Returns whether the port may be chosen as a session destination port.
		/// </summary>
		bool CanBeUsedAsPortMirroringDestination { get; }

		/// <summary>
		/// Part of the key GetMirroringPorts uses to merge duplicate ports.
		/// </summary>
		PortFamily PortFamily { get; }
	}
}
