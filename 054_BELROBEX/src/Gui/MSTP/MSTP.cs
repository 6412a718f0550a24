using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.MSTP
{
    /// <summary>
    /// Protocol element for one MSTP instance; its wizard data is handled through MstpDataHandler,
    /// and the database ID and protocol name passed to the constructor are not kept.
    /// </summary>
    public class MSTP : Protocol
    {
        /// <summary>
        /// Create MSTP for protocol selected
        /// </summary>
        /// <param name="guimodel">GUI-model object</param>
        /// <param name="databaseId">Database ID</param>
        /// <param name="protocolName">Name of protocol</param>
        /// <param name="protAdd">address</param>
        public MSTP(Model guimodel, int databaseId, string protocolName, Address protAdd)
            : base(guimodel, EnumLedStatus.Init, protAdd)
        {
        }

        /// <summary>
        /// Returns a new empty list on every call, so this protocol adds no context menu entries.
        /// </summary>
        public static List<AMenuItem> GetContextMenu()
        {
            List<AMenuItem> contextMenuItems = new List<AMenuItem>();

            return contextMenuItems;
        }

        /// <summary>
        /// Get the Data handler for the protocol.
        /// </summary>
        /// <param name="createNew">If true create a new data handler.
        /// If false return the internal data handler or if this is null the
        /// data handler from the wizardData</param>
        public override WizardDataHandler GetDatahandler(bool createNew = false)
        {
            // Order of preference: the cached handler, then a new handler built from
            // ItsWizardData, then an empty handler. createNew skips the first two.
            if (!createNew)
            {                    
                if (ItsWizardDataHandler != null)
                {
                    return ItsWizardDataHandler;
                }
                else if (ItsWizardData != null)
                {
                    // If ItsWizardData is not MstpWizardData, the "as" cast passes null to the
                    // handler. The new handler is not cached in ItsWizardDataHandler.
                    return new MstpDataHandler(ItsWizardData as MstpWizardData);
                }
            }
            return new MstpDataHandler();
        }


        /// <summary>
        /// Set the data handler for the protocol
        /// </summary>
        /// <param name="wcfWizardData">dataset with mstp protocol data</param>
        public override void SetDatahandler(WCFWizardData wcfWizardData)
        {
            // Replaces the cached handler, so later GetDatahandler(false) calls return this one
            // instead of building one from ItsWizardData.
            ItsWizardDataHandler = new MstpDataHandler(wcfWizardData as MstpWizardData);
        }
    }
}
