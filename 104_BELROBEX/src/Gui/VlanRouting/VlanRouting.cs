using System.Collections.Generic;

using BELROBEX.GUIModel;
using BELROBEX.Common;
using BELROBEX.GuiRD;


namespace BELROBEX.Gui.VlanRouting
{
    /// <summary>
    /// Defines a VLAN routing protocol instance as element in the Data model
    /// </summary>
    /// <seealso cref="BELROBEX.GUIModel.Protocol" />
    public class VlanRouting : Protocol
    {
        /// <summary>
        /// Initializes a new instance of the VlanRouting class
        /// </summary>
        /// <param name="guimodel">Reference to the Data model</param>
        /// <param name="databaseId">Id of the DB entry</param>
        /// <param name="protocolName">Name of the protocol instance</param>
        /// <param name="protAdd">Address of the VLAN routing protocol instance</param>
        public VlanRouting(Model guimodel, int databaseId, string protocolName, Address protAdd)
            : base(guimodel, EnumLedStatus.Active, protAdd)
        {
        }

        /// <summary>
        /// Gets a list of the menu items of the instance
        /// </summary>
        /// <returns>List of the menu items of the instance</returns>
        public static List<AMenuItem> GetContextMenu()
        {
            // A protocol instance offers View and Modify. A new list is built on each call with
            // texts translated at that moment.
            return new List<AMenuItem>()
                            {
                                new AMenuItem(GuiTranslation.Translate("ContextMenuView"), true, EnumCommand.ncViewSelectedMap),
                                new AMenuItem(GuiTranslation.Translate("ContextMenuModify"), true, EnumCommand.ncGeneralElementProperty)
                            };
        }
    }
}
