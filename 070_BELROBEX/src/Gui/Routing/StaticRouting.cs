/*
 * Represents a configured static routing protocol element in the GUI, providing the wizard data
 * handler used to edit it and the context menu shown for it.
 */
namespace BELROBEX.Gui.Routing {
  using System.Collections.Generic;
  using Common;
  using GUIModel;
  using GuiRD;
  using NetworkConfigurator.RoutingWizard;
  using NetworkConfigurator.Wizard;

  public class StaticRouting : Protocol {
    public StaticRouting(GUIModel.Model guimodel, int databaseId, string protocolName, Address protAdd)
      : base(guimodel, EnumLedStatus.Init, protAdd) {
    }

    /// <summary>
    /// Without createNew, an existing handler is reused first, then one is built from the stored
    /// wizard data; with createNew, or when neither exists, an empty handler is returned.
    /// </summary>
    public override WizardDataHandler GetDatahandler(bool createNew = false) {
      if (!createNew) {
        if (ItsWizardDataHandler != null) {
          return ItsWizardDataHandler;
        } else if (ItsWizardData != null) {
          return new StaticRoutingDataHandler(ItsWizardData as RoutingWizardData);
        }
      }

      return new StaticRoutingDataHandler();
    }

    public static List<AMenuItem> GetContextMenu() {
      var l = new List<AMenuItem> {
        new AMenuItem(GuiTranslation.Translate("ContextMenuView"), true, EnumCommand.ncViewSelectedMap),
        new AMenuItem(GuiTranslation.Translate("ContextMenuModify"), true, EnumCommand.ncGeneralElementProperty),
        new AMenuItem(GuiTranslation.Translate("ContextMenuDelete"), true, EnumCommand.ncDeleteNetworkElement)
      };

      return l;
    }
  }
}
