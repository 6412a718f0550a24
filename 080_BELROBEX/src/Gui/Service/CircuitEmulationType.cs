/*
 * Service-type node for circuit emulation that reports itself as a layer 2 service type.
 * Construction registers the generic expander group for its runtime type, and only elementAddress
 * is passed on. The static context menu holds a single translated configure-element entry.
 * LoadServiceChildren reports success without loading anything and ProcessServiceChildren always
 * returns false.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;

namespace BELROBEX.Gui.Service
{
    public class CircuitEmulationType : GUIModel.ServiceType
    {
        #region Statics
        /// <summary>
        /// Static, so the menu can be built without an instance; each call returns a new list.
        /// </summary>
        public static List<AMenuItem> GetContextMenu()
        {
            List<AMenuItem> resultList = new List<AMenuItem>();
            resultList.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuConfigureElement"), true, EnumCommand.ncGeneralElementProperty));
            return resultList;
        }
        #endregion // Statics

        public CircuitEmulationType(Model guimodel, Address elementAddress)
            : base(elementAddress, EnumLedStatus.Init)
        {
            // base.GetType() still yields the runtime type, so a subclass registers the group
            // under its own type.
            Statics.ItsIModel.AddExpanderGroup(base.GetType(), 0, "Generic", Model.GROUP_DEF_GENERIC_KEY, true, false, true);
        }

        public override EWhichServiceType WhichServiceType
        {
            get { return EWhichServiceType.layer2; }
        }

        public override bool LoadServiceChildren()
        {
            return true;
        }

        public override bool ProcessServiceChildren()
        {
            return false;
        }
    }
}
