/*
 * Describes MSTP as a Layer2 protocol type in the GUI model. It starts with an Init LED status,
 * and building it registers a "Generic" expander group for its own type. Its context menu has no
 * entries.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;
using GuiModel.Model.HelperClasses;

namespace BELROBEX.Gui.MSTP
{
    [Order(Order = 200, DisplayNameKey = "MSTPType")]
    public class MSTPType : ProtocolType
    {
        public MSTPType(Model guimodel, Address elementAddress)
            : base(elementAddress, (EnumLedStatus) EnumLedStatus.Init)
        {
             Statics.ItsIModel.AddExpanderGroup(GetType(), 0, "Generic", Model.GROUP_DEF_GENERIC_KEY, true, false, true);
        }

        public static List<AMenuItem> GetContextMenu()
        {
            List<AMenuItem> contextMenuItems = new List<AMenuItem>();
            return contextMenuItems;
        }

        public override ProtocolCategory ProtocolCategory
        {
            get { return ProtocolCategory.Layer2; }
        }
    }
}
