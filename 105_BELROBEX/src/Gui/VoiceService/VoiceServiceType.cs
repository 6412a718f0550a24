using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;
using DataHandler = BELROBEX.NetworkConfigurator.VoiceServiceWizard.VoiceServiceWizardDataHandler;
using DataHandlerData = BELROBEX.NetworkConfigurator.VoiceServiceWizard.VoiceServiceWizardData;


namespace BELROBEX.Gui.VoiceService
{
    /// <summary>
    /// The tree node that groups voice services. It always starts with the LED status on.
    /// </summary>
    public class VoiceServiceType : GUIModel.ServiceType
    {
        /// <summary>
        /// Create a new voice service type model element.
        /// </summary>
        public VoiceServiceType(Model guimodel, Address elementAddress)
            : base(elementAddress, EnumLedStatus.Active)
        {
            // The arguments to AddExpanderGroup are in a different order than in VoiceService,
            // which passes the key before the translated caption.
            Statics.ItsIModel.AddExpanderGroup(GetType(), 0, "Generic", Model.GROUP_DEF_GENERIC_KEY, true, false, true);
        }
        /// <summary>
        /// Creates the context menu for voice service types.
        /// </summary>
        /// <returns>A list of menu items</returns>
        public static List<AMenuItem> GetContextMenu()
        {

            // The only menu entry configures the service if needed.
            List<AMenuItem> returnList = new List<AMenuItem>();
            AMenuItem menuItem;

            menuItem = new AMenuItem(GuiTranslation.Translate("ContextMenuConfigureElement"), true, EnumCommand.ncGeneralElementProperty);
            returnList.Add(menuItem);

            return returnList;
        }


        /// <summary>
        /// Service type for voice services
        /// </summary>
        public override GUIModel.ServiceType.EWhichServiceType WhichServiceType
        {
            get { return EWhichServiceType.layer2; }
        }

        /// <summary>
        /// No children yet
        /// </summary>
        /// <returns></returns>
        public override bool LoadServiceChildren()
        {
            // Reports that loading succeeded, since there are no children to load.
            return true;
        }

        /// <summary>
        /// No children yet
        /// </summary>
        /// <returns></returns>
        public override bool ProcessServiceChildren()
        {
            // Returns false, meaning no child processing took place.
            return false;
        }
    }
}
