using System.Collections.Generic;
using BELROBEX.GUIModel;

using BELROBEX.Common;


namespace BELROBEX.Gui.VlanRouting
{
    /// <summary>
    /// Defines the VLAN Routing type element
    /// </summary>
    [GuiModel.Model.HelperClasses.Order(Order = 1040, DisplayNameKey = "VlanRoutingType")]
    public class VlanRoutingType : BELROBEX.GUIModel.ProtocolType
    {
        /// <summary>
        /// Initializes a new instance of the VlanRoutingType class
        /// </summary>
        /// <param name="guimodel">Reference to the Data model</param>
        /// <param name="elementAddress">Element address</param>
        public VlanRoutingType(BELROBEX.GUIModel.Model guimodel, Address elementAddress)
            : base(elementAddress, GuiRD.EnumLedStatus.Active)
        {
            // Adds this type's Generic expander group with every element constructed, so the group
            // exists before any of its properties are shown.
            Statics.ItsIModel.AddExpanderGroup(GetType(), 0, "Generic", Model.GROUP_DEF_GENERIC_KEY, true, false, true);
        }

        /// <summary>
        /// Gets a list of the menu items of the instance
        /// </summary>
        /// <returns>List of the menu items of the instance</returns>
        public static List<AMenuItem> GetContextMenu()
        {
            // The element type offers only Configure. A new list is built on each call, so callers
            // may change it freely.
            return new List<AMenuItem>()
                { new AMenuItem(GuiRD.GuiTranslation.Translate("ContextMenuConfigureElement"), true, EnumCommand.ncGeneralElementProperty) };
        }
    }
}
