/*
 * Service-type node for optical low-speed serial services. It registers a "Generic" expander
 * group, offers a context menu with one configure-element command, and reports itself as a layer-2
 * service type. Its child hooks return fixed answers: loading always reports true, and processing
 * always reports false.
 */
namespace BELROBEX.Gui.Service
{
    using System.Collections.Generic;
    using Common;
    using GuiModel;
    using GuiRD;
    using GUIModel;

    public class OpticalLowSpeedSerialType : ServiceType
    {
        public OpticalLowSpeedSerialType(Model guimodel, Address elementAddress) : base(elementAddress, EnumLedStatus.Init)
        {
            GUIModel.Statics.ItsIModel.AddExpanderGroup(base.GetType(), 0, "Generic", GUIModel.Model.GROUP_DEF_GENERIC_KEY, true, false, true);
        }

        public static List<AMenuItem> GetContextMenu()
        {
            return new List<AMenuItem>
            {
                new AMenuItem(GuiTranslation.Translate("ContextMenuConfigureElement"), true, EnumCommand.ncGeneralElementProperty)
            };
        }

        public override ServiceType.EWhichServiceType WhichServiceType
        {
            get
            {
                return ServiceType.EWhichServiceType.layer2;
            }
        }

        /// <summary>
        /// Reports success without loading any children.
        /// </summary>
        public override bool LoadServiceChildren()
        {
            bool retValue = true;
            return retValue;
        }

        /// <summary>
        /// Always reports false; no children are processed.
        /// </summary>
        public override bool ProcessServiceChildren()
        {
            bool retValue = false;
            return retValue;
        }
    }
}
