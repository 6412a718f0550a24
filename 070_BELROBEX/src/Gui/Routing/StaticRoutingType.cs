/*
 * Describes the static routing protocol type as a layer 3 protocol, placed at order 340 in type
 * listings, with a single configure command in its context menu.
 */
namespace BELROBEX.Gui.Routing {
  using System.Collections.Generic;
  using GUIModel;
  using GuiModel.Model.HelperClasses;
  using GuiRD;

  [Order(Order = 340, DisplayNameKey = "StaticRoutingType")]
  public class StaticRoutingType : ProtocolType {
    public StaticRoutingType(GUIModel.Model guimodel, Common.Address elementAddress) : base(elementAddress, EnumLedStatus.Init) {
      // Registers the Generic expander group for this type with the shared model when the type is
      // constructed.
      Statics.ItsIModel.AddExpanderGroup(GetType(), 0, "Generic", GUIModel.Model.GROUP_DEF_GENERIC_KEY, true, false, true);
    }

    public static List<AMenuItem> GetContextMenu() {
      return new List<AMenuItem> {
                                   new AMenuItem(GuiTranslation.Translate("ContextMenuConfigureElement"), true, EnumCommand.ncGeneralElementProperty)
                                 };
    }

    public override ProtocolCategory ProtocolCategory {
      get {
        return ProtocolCategory.Layer3;
      }
    }
  }
}
