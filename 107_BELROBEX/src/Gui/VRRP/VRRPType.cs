using BELROBEX.GUIModel;
using GuiModel.Model.HelperClasses;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using System.Collections.Generic;

namespace BELROBEX.Gui.VRRP
{
    /// <summary>
    /// This class represents VRRP Type, in our case the Element that configures the VRRP
    /// </summary>
    [OrderAttribute(Order = 360, DisplayNameKey = "VRRPType")]
    public class VRRPType : ProtocolType
    {
        /// <summary>
        /// This constructor initializes the class and set some element.
        /// </summary>
        /// <param name="guimodel"></param>
        public VRRPType(Model guimodel, Address elementAddress) : base(elementAddress, EnumLedStatus.Init)
        {
            // Registers the Generic expander group at index 0 for this element type each time an
            // instance is constructed.
            Statics.ItsIModel.AddExpanderGroup(this.GetType(), 0, "Generic", Model.GROUP_DEF_GENERIC_KEY, true, false, true);
        }

        /// <summary>
        /// Method that gets the context menu for the element
        /// </summary>
        /// <returns>The list of <see cref="AMenuItem"/> in the context menu.</returns>
        public static List<AMenuItem> GetContextMenu()
        {
            List<AMenuItem> returnItems = new List<AMenuItem>();
            returnItems.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuConfigureElement"), true, EnumCommand.ncGeneralElementProperty));

            return returnItems;
        }

        /// <summary>
        /// Returns the category for the icon of this protocol type.
        /// </summary>
        public override ProtocolCategory ProtocolCategory
        {
            get { return ProtocolCategory.Other; }
        }
    }
}
