using System.Collections.Generic;

using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.MirroringProtocol
{

	/// <summary>
	/// The protocol model for port mirroring.
	/// </summary>
	public class PortMirroring : Protocol
	{
		/// <summary>
		/// Constructor of the port mirroring protocol.
		/// </summary>
		/// <param name="guimodel">GUI model</param>
		/// <param name="databaseId">Unique ID for loaded protocol</param>
		/// <param name="protocolName">Name of the Protocol</param>
		/// <param name="protAdd">Address of the Protocol</param>
		public PortMirroring(Model guimodel, int databaseId, string protocolName, Address protAdd) : base(guimodel, EnumLedStatus.Standby, protAdd)
		{
		}

		/// <summary>
		/// Context menu for a loaded mirroring protocol: view the current configuration, modify it
		/// or delete it. Labels are translated on each call.
		/// </summary>
		public static List<AMenuItem> GetContextMenu()
		{
			return new List<AMenuItem>
			{				
				new AMenuItem(GuiTranslation.Translate("ContextMenuView"), true, (EnumCommand.ncViewSelectedMap)),
				new AMenuItem(GuiTranslation.Translate("ContextMenuModify"), true, (EnumCommand.ncGeneralElementProperty)),
				new AMenuItem(GuiTranslation.Translate("ContextMenuDelete"), true, (EnumCommand.ncDeleteNetworkElement)),
			};
		}

	}
}
