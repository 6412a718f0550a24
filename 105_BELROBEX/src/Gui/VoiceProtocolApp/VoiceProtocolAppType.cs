/*
 * GUI model element for the voice protocol app type. It is ordered at 500 with its display-name
 * key and registers a Generic expander group on construction. It offers an empty context menu and
 * reports the Other protocol category.
 */
using System.Collections.Generic;
using GuiModel.Model.HelperClasses;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.VoiceProtocolApp
{
    [OrderAttribute(Order = 500, DisplayNameKey = "VoiceProtocolAppType")]
    public class VoiceProtocolAppType : ProtocolType
    {
        public VoiceProtocolAppType(Model guimodel, Address elementAddress)
            : base(elementAddress, EnumLedStatus.Active)
        {
            Statics.ItsIModel.AddExpanderGroup(GetType(), 0, "Generic", Model.GROUP_DEF_GENERIC_KEY, true, false, true);
        }

        public static List<AMenuItem> GetContextMenu()
        {
            return new List<AMenuItem>();
        }

        public override ProtocolCategory ProtocolCategory
        {
            get { return ProtocolCategory.Other; }
        }
    }
}
