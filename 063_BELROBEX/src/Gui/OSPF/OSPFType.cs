/*
 * Category node for OSPF in the element tree, ranked 330 through the Order attribute and labeled
 * by the OSPFType key. It offers a single "configure element" menu entry. Its constructor
 * registers a Generic expander group for this type with the model. It reports Layer3, and both
 * child hooks report true without doing any work.
 */
using System.Collections.Generic;
using GuiModel.Model.HelperClasses;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.Gui.VRF;

namespace BELROBEX.Gui.OSPF
{
    [Order(Order = 330, DisplayNameKey = "OSPFType")]
    public class OSPFType : ProtocolType
    {
        public static List<AMenuItem> GetContextMenu()
        {
            return new List<AMenuItem>
            {
                new AMenuItem(GuiTranslation.Translate("ContextMenuConfigureElement"), true, EnumCommand.ncGeneralElementProperty),
            };
        }

        public OSPFType(Model guimodel, Address elementAddress)
            : base(elementAddress, EnumLedStatus.Active)
        {
            // The expander group is keyed on the runtime type, at index 0, with the generic group
            // key.
            Statics.ItsIModel.AddExpanderGroup(GetType(), 0, "Generic",
                Model.GROUP_DEF_GENERIC_KEY, true, false, true);
        }

        public override ProtocolCategory ProtocolCategory
        {
            get { return ProtocolCategory.Layer3; }
        }

        /// <summary>
        /// Returns true without loading anything.
        /// </summary>
        public override bool LoadProtocolChildren()
        {
            return true;
        }


        /// <summary>
        /// Returns true without processing anything.
        /// </summary>
        public override bool ProcessProtocolChildren()
        {
            return true;
        }
    }



}
