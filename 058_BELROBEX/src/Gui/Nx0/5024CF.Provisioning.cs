/*
 * Supplies this element type's context menu as a list of eight entries, each pairing a translated
 * label with the command it issues. Every entry passes true as its second constructor argument.
 */
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using System.Collections.Generic;

namespace BELROBEX.Gui.Nx0
{
    public partial class N5024CF
    {
        /// <summary>
        /// Builds a new list on every call, so one caller's changes to it never reach another
        /// caller.
        /// </summary>
        public static List<AMenuItem> GetContextMenu()
        {
            return new List<AMenuItem>()
			{
				new AMenuItem(GuiTranslation.Translate("ContextMenuView"), true, EnumCommand.ncViewSelectedMap),
				new AMenuItem(GuiTranslation.Translate("ContextMenuViewProperty"), true, EnumCommand.ncGeneralElementProperty),
				new AMenuItem(GuiTranslation.Translate("ContextMenuCLI"), true, EnumCommand.ncCLI),
				new AMenuItem(GuiTranslation.Translate("ContextMenuLoadElement"), true, EnumCommand.ncLoadElement),
				new AMenuItem(GuiTranslation.Translate("ContextMenuClear"), true, EnumCommand.ncClear),
				new AMenuItem(GuiTranslation.Translate("ContextMenuRollback"), true, EnumCommand.ncElementRollbackPage),
				new AMenuItem(GuiTranslation.Translate("ContextMenuReboot"), true, EnumCommand.ncRebootElement),
				new AMenuItem(GuiTranslation.Translate("ContextMenuAddVirtualPort"), true, EnumCommand.ncAddVirtualPort)
			};
        }
    }
}
