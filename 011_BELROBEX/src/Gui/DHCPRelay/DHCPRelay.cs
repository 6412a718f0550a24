using System.Collections.Generic;
using GuiModel.Model.HelperClasses;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.DHCPRelay;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.DHCPRelay
{
    /// <summary>
    /// A DHCP relay in the browser; its settings are read and changed through the DHCP relay wizard.
    /// </summary>
    public class DHCPRelay : Protocol
    {
        public DHCPRelay(Model guimodel, int databaseId, string protocolName, Address protAdd)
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
                    return new DHCPRelayDataHandler(ItsWizardData);
                }
            }
            return new DHCPRelayDataHandler(DHCPRelayWizard.WizardType);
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
    /// The DHCP relay protocol type in the browser: configuring it opens the DHCP relay wizard.
    /// </summary>
    [OrderAttribute(Order = 370, DisplayNameKey = "DHCPRelayType")]
    public class DHCPRelayType : ProtocolType
    {
        public DHCPRelayType(Model guimodel, Address elementAddress)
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
