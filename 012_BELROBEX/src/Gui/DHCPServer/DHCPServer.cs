using System.Collections.Generic;
using GuiModel.Model.HelperClasses;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.DHCPServer;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.DHCPServer
{
    /// <summary>
    /// A DHCP server in the browser; its settings are read and changed through the DHCP server wizard.
    /// </summary>
    public class DHCPServer : Protocol
    {
        public DHCPServer(Model guimodel, int databaseId, string protocolName, Address protAdd)
            : base(guimodel, EnumLedStatus.Init, protAdd)
        {
        }

        /// <summary>
        /// The existing handler, then one over the stored wizard data, else a fresh one; createNew skips both.
        /// </summary>
        public override WizardDataHandler GetDatahandler(bool createNew = false)
        {
            if (!createNew)
            {
                if (ItsWizardDataHandler != null)
                {
                    return ItsWizardDataHandler;
                }
                if (ItsWizardData != null)
                {
                    return new DHCPServerDataHandler(ItsWizardData);
                }
            }
            return new DHCPServerDataHandler(DHCPServerWizard.WizardType);
        }

        public static List<AMenuItem> GetContextMenu()
        {
            return new List<AMenuItem>()
                       {
                           new AMenuItem(GuiTranslation.Translate("ContextMenuView"), true, EnumCommand.ncViewSelectedMap),
                           new AMenuItem(GuiTranslation.Translate("ContextMenuModify"), true, EnumCommand.ncGeneralElementProperty),
                           new AMenuItem(GuiTranslation.Translate("ContextMenuDelete"), true, EnumCommand.ncDeleteNetworkElement),
                       };
        }
    }

    /// <summary>
    /// The DHCP server protocol type in the browser: configuring it opens the DHCP server wizard.
    /// </summary>
    [OrderAttribute(Order = 380, DisplayNameKey = "DHCPServerType")]
    public class DHCPServerType : ProtocolType
    {
        public DHCPServerType(Model guimodel, Address elementAddress)
            : base(elementAddress, EnumLedStatus.Init)
        {
            Statics.ItsIModel.AddExpanderGroup(GetType(), 0, "Generic", Model.GROUP_DEF_GENERIC_KEY, true, false, true);
        }

        public static List<AMenuItem> GetContextMenu()
        {
            return new List<AMenuItem>()
                       {
                           new AMenuItem(GuiTranslation.Translate("ContextMenuConfigureElement"), true, EnumCommand.ncGeneralElementProperty)
                       };
        }

        public override ProtocolCategory ProtocolCategory => ProtocolCategory.Layer3;
    }
}
