using System.Collections.Generic;

using BELROBEX.Common;
using BELROBEX.GUIModel;
using GuiModel.Model.HelperClasses;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.MirroringProtocol
{

	/// <summary>
	/// The protocol type model for port mirroring.
	/// </summary>
	[Order(Order = 1030, DisplayNameKey = "PortMirroringType")]
	public class PortMirroringType : ProtocolType
	{
		/// <summary>
		/// Constructor of the port mirroring protocol type.
		/// </summary>
		/// <param name="guimodel">GUI model</param>
		/// <param name="elementAddress">Address of the element</param>
		public PortMirroringType(Model guimodel, Address elementAddress) : base(elementAddress, EnumLedStatus.Standby)
		{
			// optional if this Protocol should be added to a new Element group
			Statics.ItsIModel.AddExpanderGroup(GetType(), 0, "Generic", Model.GROUP_DEF_GENERIC_KEY, true, false, true);
		}

		/// <summary>
		/// Context menu for the protocol type node: load the element from the device or configure
		/// it. Both entries are built enabled and translated when the menu is requested.
		/// </summary>
		public static List<AMenuItem> GetContextMenu()
		{
			return new List<AMenuItem>
			{
				new AMenuItem(GuiTranslation.Translate("ContextMenuLoadElement"), true, EnumCommand.ncLoadElement),
				new AMenuItem(GuiTranslation.Translate("ContextMenuConfigureElement"), true, EnumCommand.ncGeneralElementProperty),
			};
		}

		/// <summary>
		/// Marks this type as loadable, so its protocols come from reading the device rather than
		/// being created locally.
		/// </summary>
		public override ProtocolCategory ProtocolCategory
		{
			get { return ProtocolCategory.Layer2; }
		}
	}

}
