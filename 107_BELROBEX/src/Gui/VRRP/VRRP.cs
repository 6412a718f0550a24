using BELROBEX.GUIModel;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;
using System.Collections.Generic;

namespace BELROBEX.Gui.VRRP
{
    public class VRRP : Protocol
    {
        /// <summary>
        /// The constructor of the VRRP class. This method initializes the local variables.
        /// </summary>
        /// <param name="guimodel"></param>
        /// <param name="databaseId"></param>
        /// <param name="protocolName"></param>
        /// <param name="protAdd"></param>
        public VRRP(Model guimodel, int databaseId, string protocolName, Address protAdd): base(guimodel, EnumLedStatus.Init, protAdd)
        {

        }

        /// <summary>
        /// Get a new datahandler for the class
        /// </summary>
        /// <param name="createNew">[in] If true a new datahandler is returned even if one already exists</param>
        /// <returns>Instance of a datahandler</returns>
        public override WizardDataHandler GetDatahandler(bool createNew = false)
        {
            // A cached handler is reused first. If there is none, one is wrapped around the stored
            // wizard data. Otherwise, or when createNew is true, an empty handler is returned.
            if (createNew == false)
            {
                if (this.ItsWizardDataHandler != null)
                {
                    return this.ItsWizardDataHandler;
                }
                else if (this.ItsWizardData != null)
                {
                    // If ItsWizardData is not VRRPWizardData, the cast yields null and the handler
                    // receives null.
                    return new VRRPDataHandler(this.ItsWizardData as VRRPWizardData);
                }
            }
            return new VRRPDataHandler();
        }
        /// <summary>
        /// Returns the context menu for this element
        /// </summary>
        /// <returns></returns>
        public static List<AMenuItem> GetContextMenu()
        {
            // The order of the items is the order they appear in the browser menu.
            List<AMenuItem> menuItems = new List<AMenuItem>();

            menuItems.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuView"), true, EnumCommand.ncViewSelectedMap));
            menuItems.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuMonitor"), true, EnumCommand.ncViewSelectedMap));
            menuItems.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuModify"), true, EnumCommand.ncGeneralElementProperty));
            menuItems.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuDelete"), true, EnumCommand.ncDeleteNetworkElement));
            return menuItems;
        }
    }
}
