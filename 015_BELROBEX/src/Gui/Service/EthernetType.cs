/*
 * Ethernet service type node in the GUI model. It starts with LED status Init and registers a
 * generic expander group. Its context menu holds one configure-element entry. It reports itself as
 * a layer-3 service type, loads its service children and does not process them.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.Service {
  public class EthernetType : GUIModel.ServiceType {
    public EthernetType(Model guimodel, Address elementAddress)
      : base(elementAddress, EnumLedStatus.Init) {
      Statics.ItsIModel.AddExpanderGroup(GetType(), 0,
        "Generic", Model.GROUP_DEF_GENERIC_KEY, true, false, true);
    }

    public static List<AMenuItem> GetContextMenu() {
      return new List<AMenuItem> {
        new AMenuItem(GuiTranslation.Translate("ContextMenuConfigureElement"), true, EnumCommand.ncGeneralElementProperty)
      };
    }

    public override EWhichServiceType WhichServiceType => EWhichServiceType.layer3;

    public override bool LoadServiceChildren() => true;

    public override bool ProcessServiceChildren() => false;
  }
}
