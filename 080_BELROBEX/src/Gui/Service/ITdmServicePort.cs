using static BELROBEX.NetworkConfigurator.Service.TdmDefines;

namespace BELROBEX.Gui.Service
{
	/// <summary>
	/// Port view used by the GUI layer; only exposes timeslot freedom and the protocol.
	/// </summary>
	public interface ITdmServicePort
	{
        /// <summary>
        /// User can do timeslot selection in cases where link to far end is not established.
        /// </summary>
	    bool UserCanFreelySelectTimeslots { get; }

		TdmProtocol Protocol { get; }
	}
}
