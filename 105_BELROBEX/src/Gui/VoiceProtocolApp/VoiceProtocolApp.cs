/*
 * GUI model element for a voice protocol app. It is always created in the Active LED state at the
 * given address and offers an empty context menu. GetDatahandler supplies the wizard data handler
 * used to edit it.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard;
using DataHandler = BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.VoiceProtocolAppWizardDataHandler;
namespace BELROBEX.Gui.VoiceProtocolApp
{

    public class VoiceProtocolApp : BELROBEX.GUIModel.Protocol
    {
        public VoiceProtocolApp(BELROBEX.GUIModel.Model guimodel, int databaseId, string protocolName, Address protAdd)
            : base(guimodel, EnumLedStatus.Active, protAdd)
        {
        }

        public static List<AMenuItem> GetContextMenu()
        {
            return new List<AMenuItem>();
        }

        /// <summary>
        /// Unless createNew is set, this returns the cached handler, or else wraps the stored
        /// wizard data. When createNew is set, or neither exists, it returns a new empty handler.
        /// </summary>
        public override WizardDataHandler GetDatahandler(bool createNew = false)
        {
            if (!createNew)
            {
                if (ItsWizardDataHandler != null)
                {
                    return ItsWizardDataHandler;
                }
                else if (ItsWizardData != null)
                {
                    return new DataHandler(ItsWizardData as VoiceProtocolAppWizardData);
                }
            }
            return new DataHandler();
        }
    }
}
